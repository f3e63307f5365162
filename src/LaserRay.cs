/*
 * Does its whole hit test when fired instead of travelling: Init runs one 2000-unit raycast that
 * does not disable the object on hit, then Update fades the mesh vertex colours over timeToAlpha
 * seconds and deactivates the object. Update does not call base.Update, so the out-of-world check
 * is not applied to rays.
 */
using UnityEngine;

public class LaserRay : ProjectileBase
{
    [SerializeField]
    private int forwardOffset;

	private static bool effectRegistered = false;
    public Color color;
    private Mesh projectileMesh = null;
	public float timeToAlpha = 2.0f;
	private float elapsedTime;

	public override void Init(WeaponBase owner, Vector3 from, Vector3 direction, float speed, float damage)
	{
		this.ProjectileType = ProjectileType.Ray;
		base.Init(owner, from + direction * forwardOffset, direction, speed, damage  * Difficulty.DamageMultiplier);
        
		transform.forward = Direction;
		// Reset on every Init so the fade restarts from full alpha.
		elapsedTime = 0;
		if (RegisterEffects && !effectRegistered)
		{
			effectRegistered = ProjectileHelper.RegisterHitEffetcs(ProjectileType, this.HitEffects);
		}
        transform.RotateAroundLocal(Vector3.forward, - Mathf.PI/2);
        if (projectileMesh == null)
        {
            MeshFilter mf = gameObject.GetComponent<MeshFilter>();
            if (mf != null)
                projectileMesh = mf.mesh;
            else
                Debug.Log("Error: no meshfilter assigned");
        }

        UpdatePhysics(2000, false);
	}
	
	protected override void Update()
	{
		elapsedTime += Time.deltaTime;
        // Alpha falls linearly: with timeToAlpha 2, alpha is 0.75 after 0.5 s and 0 at 2 s.
        color.a = 1 - elapsedTime/timeToAlpha;
        if (projectileMesh != null)
            SetColor(projectileMesh, color);
		if (elapsedTime > timeToAlpha)
			Active(Transform, false, true);
	}

    private void SetColor(Mesh mesh, Color effColor)
    {
        Color32[] colors = mesh.colors32;
        // A mesh without vertex colours gets a new array sized to its vertex count.
        if (projectileMesh.colors.Length == 0)
        {
            colors = new Color32[projectileMesh.vertexCount];
        }
        for (int i = 0; i < colors.Length; i++)
            colors[i] = effColor;
        projectileMesh.colors32 = colors;
    }
}
