/*
 * Renders the game camera into a cached render texture at full, half or quarter screen size. The
 * texture is replaced only when missing, forced, or the quality changes, and the old one is
 * destroyed first.
 */
using UnityEngine;

public class ScreenShot : UnityBehaviour
{
	public static RenderTexture TakenScreen
	{
		get { return screen; }
	}

	public static void Take(Quality q, bool reinitTexture = false)
	{
		if (screen == null || reinitTexture || q != currentQuality)
		{
			if (screen != null)
			{
				Destroy(screen);
			}
			switch (q)
			{
				case Quality.Full:
					screen = new RenderTexture(Screen.width, Screen.height, 24);
					break;
				case Quality.Half:
					// Half gives 512 by 384 on a 1024 by 768 screen; every size has a 24-bit depth
					// buffer.
					screen = new RenderTexture(Screen.width / 2, Screen.height / 2, 24);
					break;
				case Quality.Quater:
					screen = new RenderTexture(Screen.width / 4, Screen.height / 4, 24);
					break;
			}
			screen.anisoLevel = 1;
			currentQuality = q;
		}
		GrabScreen();
	}

	private static Quality currentQuality;
	private static RenderTexture screen;

	private static void GrabScreen()
	{
		float near = GameViewCamera.Camera.near;
		var culling = GameViewCamera.Camera.cullingMask;

		// Extra layers and a 0.3 near plane apply only for this render; target, mask and near
		// plane are restored afterwards.
		GameViewCamera.Camera.cullingMask |= 933655;
		GameViewCamera.Camera.near = 0.3f;

		GameViewCamera.Camera.targetTexture = screen;
		GameViewCamera.Camera.RenderDontRestore();

		GameViewCamera.Camera.targetTexture = null;
		GameViewCamera.Camera.cullingMask = culling;
		GameViewCamera.Camera.near = near;
	}
}
