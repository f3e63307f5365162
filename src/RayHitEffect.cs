/*
 * Hit effect with a quad that is turned toward the camera at Init and offset 0.1 along the hit
 * normal. The quad's vertex colour alpha fades from 1 to 0 over coolDownTime, and then the object
 * is deactivated. Init resets the fade timer and applies the base colour, and Update recomputes
 * alpha every frame.
 */
using UnityEngine;

public class RayHitEffect : HitEffectBase
{
	public float coolDownTime = 1.0f;
	public Color effColor = Color.white;
	public Transform hitPlaneTransform;

	private Mesh planeMesh;
	private float effTime = 0;

	public override void Init(ProjectileBase parent, int layerHit, Vector3 position, Vector3 normal)
	{
		base.Init(parent, layerHit, position, normal);
		if (hitPlaneTransform != null)
		{
			hitPlaneTransform.LookAt(GameViewCamera.MainCameraTransform);
			hitPlaneTransform.localPosition = normal * 0.1f;

			// The plane's mesh is fetched once and reused whenever the pooled effect is
			// initialised again.
			if (planeMesh == null)
			{
				MeshFilter mf = hitPlaneTransform.gameObject.GetComponent<MeshFilter>();

				if (mf != null)
				{
					planeMesh = mf.mesh;
					SetColor(effColor);
				}
				else
				{
					Debug.Log("Error: no meshfilter assigned");
				}
			}
			else
			{
				SetColor(effColor);
			}
		}

		effTime = 0;
		Active(Transform, false, coolDownTime, true);
	}

	public void Update()
	{
		if (planeMesh != null)
		{
			// Example: with a coolDownTime of 1 and an effTime of 0.25, alpha is 0.75.
			effColor.a = 1 - effTime / coolDownTime;
			SetColor(effColor);
		}

		effTime += Time.deltaTime;
	}

	private void SetColor(Color effColor)
	{
		Color32[] colors = planeMesh.colors32;
		// A mesh without vertex colours returns an empty array, so one colour per vertex is
		// allocated before filling.
		if (planeMesh.colors.Length == 0)
			colors = new Color32[planeMesh.vertexCount];
		for (int i = 0; i < colors.Length; i++)
			colors[i] = effColor;
		planeMesh.colors32 = colors;
	}
}
