/*
 * Draws a square radar texture of units near the main camera, kept in static state. Instance
 * returns the cached texture and rebuilds it at most once per Time.time value. A rebuild makes
 * every texel transparent and maps world positions through the camera's position and yaw. It
 * stamps red marks for alive wave enemies, with larger black-bordered marks for non-ground
 * enemies, and green marks for alive allies in range, then uploads the pixels. TexSize recreates
 * the texture when changed, and Scale sets world units per texel.
 */
using Assets.Scripts.Utils;
using UnityEngine;

public class RadarProcTexture
{
	public static Texture2D Instance
	{
		get
		{
			// Time.time is the same throughout a frame, so every call in one frame after the first
			// returns the same texture without redrawing.
			if (lastCheckTime == Time.time && lastTexture != null)
			{
				return lastTexture;
			}

			UpdateTexture();
			return lastTexture;
		}
	}

	public static int TexSize
	{
		set
		{
			// Changing the size immediately builds a new, fully transparent texture and a pixel
			// buffer of the new size.
			if (texSize != value)
			{
				texSize = value;
				CreateTexture();
			}
		}

		get
		{
			return texSize;
		}
	}

	public static int Scale
	{
		set
		{
			if (pixelScale != value)
			{
				pixelScale = value;
				// The squared scale is cached because the range test in UpdateTexture multiplies
				// by it for every unit.
				pixelScaleSqr = pixelScale * pixelScale;
				UpdateTexture();
			}
		}

		get
		{
			return pixelScale;
		}
	}

	private static float lastCheckTime = 0;
	private static Texture2D lastTexture = null;
	private static Color32[] colorContent;
	private static int texSize = 128;
	/// <summary>
	/// Static initialisers run in textual order, so this sees texSize as 128 and stores 16384.
	/// CreateTexture recomputes it after a resize.
	/// </summary>
	private static int texSizeSqr = texSize * texSize;
	private static int pixelScale = 8;
	private static int pixelScaleSqr = pixelScale * pixelScale;
	private static Vector2 texCenter;
	private static Color32 enemyColor = new Color32(221, 17, 17, 255);
	private static Color32 allyColor = new Color32(17, 221, 17, 255);
	private static Matrix4x4 w2cam = Matrix4x4.identity;


	public static void UpdateTexture()
	{
		if (lastCheckTime == Time.time && lastTexture != null)
		{
			return;
		}

		if (lastTexture == null)
		{
			CreateTexture();
		}
		ClearTexture();

		Transform camTransform = GameViewCamera.MainCameraTransform;
		// Only the camera's position and yaw are used, so pitch and roll do not tilt the radar.
		// The inverse matrix maps world points into radar space.
		Quaternion rot = Quaternion.Euler(0, camTransform.rotation.eulerAngles.y - 180, 180);
		w2cam = Matrix4x4.TRS(camTransform.position, rot, Vector3.one).inverse;

		if (MissionManager.CurrentWave != null)
		{
			foreach (UnitBase enemy in MissionManager.CurrentWave.AliveUnits)
			{
				// The range test uses squared world distance, so a unit counts if it is closer
				// than texSize*scale/2. With the defaults of 128 and 8, that is 512 units,
				// compared as 16384*64*0.25 = 262144.
				if (enemy.gameObject.activeSelf && GameViewCamera.SqrDistanceToMe(enemy.Transform.position) < texSizeSqr * pixelScaleSqr * 0.25f)
				{
					// Every enemy that is not a GroundUnitBase gets the larger bordered mark.
					if (enemy is GroundUnitBase)
						SetEnemy(enemy.Transform.position);
					else
						SetHeli(enemy.Transform.position);
				}
			}
		}

		foreach (ObjectiveForEnemy ally in MissionManager.AliveAllies)
		{
			if (ally.gameObject.activeSelf && GameViewCamera.SqrDistanceToMe(ally.Transform.position) < texSizeSqr * pixelScaleSqr * 0.25f)
				SetAlly(ally.Transform.position);
		}

		ApplyContent();
		lastCheckTime = Time.time;
	}

	private static void CreateTexture()
	{
		texCenter = new Vector2(texSize, texSize) * 0.5f;
		texSizeSqr = texSize * texSize;

		// The last argument requests linear colour space, and mipmaps are off, so texels are
		// uploaded as written.
		lastTexture = new Texture2D(TexSize, TexSize, TextureFormat.RGBA32, false, true);
		colorContent = new Color32[TexSize * TexSize];

		ClearTexture(true);
	}

	private static void ClearTexture(bool apply = false)
	{
		for (int i = 0; i < colorContent.Length; i++)
		{
			// Only alpha is reset, so old RGB values stay in the buffer but are invisible until a
			// mark overwrites them with full alpha.
			colorContent[i].a = 0;
		}

		lastTexture.SetPixels32(colorContent);
		
		if (apply)
		{
			lastTexture.Apply();
		}
	}

	private static void ApplyContent()
	{
		lastTexture.SetPixels32(colorContent);
		lastTexture.Apply();
	}

	private static Vector2 FromWorldToTex(Vector3 wsPos)
	{
		// The height is overwritten by a fixed matrix entry, so a mark depends only on the unit's
		// horizontal position.
		wsPos.y = w2cam.m32;
		wsPos = w2cam.MultiplyPoint3x4(wsPos);

		// Dividing by Scale turns world units into texels. Example: a camera-space point (16, y,
		// 40) at scale 8 gives (-2, 5), and with a 128 texture the method returns (64,64) - (-2,5)
		// = (66, 59).
		Vector2 pos = new Vector2(-wsPos.x, wsPos.z) / Scale;
		// Points outside the texture return Vector2.zero, which the callers treat as "skip". A
		// point that maps exactly onto texel (0,0) is skipped as well.
		if (pos.sqrMagnitude > texSizeSqr || Mathf.Abs(pos.x) > texCenter.x || Mathf.Abs(pos.y) > texCenter.y)
		{
			return Vector2.zero; // Object out of texture
		}

		return texCenter - pos;
	}

	private static void SetPixel(Vector2 texPos, Color32 color, int size = 1, bool border = false)
	{
		// The block spans -(size/2) to size/2, plus one extra ring when border is set. Size 2
		// covers 3x3 texels, and size 4 with a border covers 7x7, whose outer ring is black.
		int i0_size = -(size / 2 + (border ? 1 : 0));
		int i1_size = size / 2 + (border ? 1 : 0);
		for (int i = i0_size; i <= i1_size; i++)
		{
			for (int j = i0_size; j <= i1_size; j++)
			{
				int tex_y = (int)(texPos.y + i);
				// An off-texture row ends that row's inner loop, since every texel in it shares
				// tex_y. An off-texture column skips only that texel.
				if (tex_y < 0 || tex_y >= texSize)
					break;

				int tex_x = (int)(texPos.x + j);
				if (tex_x < 0 || tex_x >= texSize)
					continue;

				if (border && (i == i0_size || i == i1_size || j == i0_size || j == i1_size))
				{
					colorContent[tex_y * texSize + tex_x] = new Color32(0, 0, 0, 255);
				}
				else
					colorContent[tex_y * texSize + tex_x] = color;
			}
		}
	}

	private static void SetEnemy(Vector3 enemyPos)
	{
		Vector2 texPos = FromWorldToTex(enemyPos);

		if (texPos == Vector2.zero)
			return; // Object out of texture

		SetPixel(texPos, enemyColor, 2);
	}

	private static void SetHeli(Vector3 enemyPos)
	{
		Vector2 texPos = FromWorldToTex(enemyPos);

		if (texPos == Vector2.zero)
			return; // Object out of texture

		SetPixel(texPos, enemyColor, 4, true);
	}

	private static void SetAlly(Vector3 allyPos)
	{
		Vector2 texPos = FromWorldToTex(allyPos);

		if (texPos == Vector2.zero)
			return; // Object out of texture

		SetPixel(texPos, allyColor, 2);
	}
}
