using UnityEngine;

/// <summary>
/// Renders the layers in ReplacementBitMask with a replacement shader into a shared depth texture,
/// either from the main camera itself or from a separate child camera.
/// </summary>
public class DepthPass : UnityBehaviour
{
	public Shader replacementShader;
	public float DepthTextureSizeFactor = 0.75f;

	/// <summary>
	/// Unit with this layer WILL be rendered in depth texture
	/// </summary>
	private Assets.Scripts.Utils.LayerBitMask ReplacementBitMask = Assets.Scripts.Utils.LayerBitMask.Water | Assets.Scripts.Utils.LayerBitMask.Turret | Assets.Scripts.Utils.LayerBitMask.Helicopter;
	

	private Camera thisCam;
	private Transform mainCameraTrans;
	public static RenderTexture DepthTexture;
	private bool OneCameraMode = false;
	private bool RenderDepthStart = false;

	private int InitCullungMask;
	private CameraClearFlags InitCameraClearFlags;

	private void Init()
	{
		// At the default factor of 0.75 a 1024x768 screen gives a 768x576 texture; the size is
		// fixed here and does not follow later screen changes. A texture from an earlier Init is
		// destroyed first.
		if (DepthTexture != null)
		{
			Destroy(DepthTexture);
		}
		DepthTexture = new RenderTexture((int)(Screen.width * DepthTextureSizeFactor), (int)(Screen.height * DepthTextureSizeFactor), 32, RenderTextureFormat.Default);
		DepthTexture.useMipMap = false;
		DepthTexture.filterMode = FilterMode.Bilinear;
		mainCameraTrans = Camera.mainCamera.transform;

		thisCam = gameObject.camera;

		if (thisCam != null)
		{

			// When attached to the main camera, the original culling mask and clear flags are
			// saved so they can be restored after each depth pass.
			if (camera == Camera.mainCamera) // if this script is attached to main camera
			{
				InitCullungMask = thisCam.cullingMask;
				InitCameraClearFlags = thisCam.clearFlags;

				OneCameraMode = true;
				Shader.EnableKeyword("ONE_CAMERA_MODE_ON");
				Shader.DisableKeyword("ONE_CAMERA_MODE_OFF");
			}
			else // if it is separated camera (init it manually)
			{
				thisCam.near = Camera.mainCamera.near;
				thisCam.far = Camera.mainCamera.far;
				
				thisCam.cullingMask = (int)ReplacementBitMask;

				thisCam.targetTexture = DepthTexture;

				// The separate camera is parented to the main camera with an identity local
				// transform, so it always shares its view.
				Transform.parent = mainCameraTrans;

				Transform.localRotation = Quaternion.identity;
				Transform.localPosition = Vector3.zero;
				Transform.localScale = new Vector3(1, 1, 1);

				thisCam.SetReplacementShader(replacementShader, "RenderType");

				Shader.EnableKeyword("ONE_CAMERA_MODE_OFF");
				Shader.DisableKeyword("ONE_CAMERA_MODE_ON");
			}

			// Only reached when a camera exists; the global _DepthTex binding lets shaders sample
			// the texture in both modes.
			DepthTexture.Create();
			Shader.SetGlobalTexture("_DepthTex", DepthTexture);
		}
		else
		{
			Debug.LogError("There is no camera on object \"" + gameObject.name + "\" which is containing this script");
			Destroy(this);
		}
	}

	private void Start()
	{
		Init();
	}

	private void OnPreCull()
	{
		// In one-camera mode the mask is narrowed before culling so that the depth pass in
		// OnPreRender culls only the replacement layers.
		if (OneCameraMode && !RenderDepthStart)
		{
			thisCam.cullingMask = (int)ReplacementBitMask;
		}
	}

	private void OnPreRender()
	{
        // The mask check ensures the depth pass runs only after OnPreCull narrowed it, and
        // RenderDepthStart stops the nested RenderWithShader call from re-entering this block.
        if (OneCameraMode && !RenderDepthStart && thisCam.cullingMask == (int)ReplacementBitMask)
		{
			RenderDepthStart = true;

			thisCam.targetTexture = DepthTexture;

			thisCam.clearFlags = CameraClearFlags.SolidColor;
			thisCam.DoClear();

			thisCam.RenderWithShader(replacementShader, "RenderType");
			// Target, mask and clear flags must be restored in this order before the normal frame
			// renders, or the main view would draw into the depth texture or with the narrowed
			// mask.
			thisCam.targetTexture = null;

			thisCam.cullingMask = InitCullungMask;

			thisCam.clearFlags = InitCameraClearFlags;

			RenderDepthStart = false;
		}
	}

	private void Update()
	{
		// A separate camera copies clip planes and field of view every frame so its depth matches
		// the main view.
		if (!OneCameraMode)
		{
			thisCam.nearClipPlane = Camera.mainCamera.nearClipPlane;
			thisCam.farClipPlane = Camera.mainCamera.farClipPlane;

			thisCam.fov = Camera.mainCamera.fov;
		}
	}
}
