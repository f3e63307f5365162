/*
 * Computes scale factors from the current screen to a 960 by 640 reference layout. The longer
 * screen side counts as width and the shorter as height, whatever the orientation. On iOS each
 * factor is computed once and cached; elsewhere it is recomputed on every read.
 */
using System;
using UnityEngine;

public static class DeviceMultipliers
{
	public static int DefaultHeight = 640;
	public static int DefaultWidth = 960;

	/// <summary>
	/// Pixels taken off the screen height on Kindle Fire.
	/// </summary>
	private const int AmazonFirePanelHeight = 4;

	public static float HorizontalMultiplier
	{
		get
		{
			if (!horizontalMultiplierIsSet || !Version.IsIOs)
			{
				horizontalMultiplier = (float)ScreenWidth / DefaultWidth;
				horizontalMultiplierIsSet = true;
			}

			return horizontalMultiplier;
		}
	}

	public static int ScreenHeight
	{
		get
		{
			var result = Screen.height < Screen.width
						 ? Screen.height
						 : Screen.width;

			if (Version.Device == Device.KindleFire)
			{
				result -= AmazonFirePanelHeight;
			}

			return result;
		}
	}

	public static int ScreenWidth
	{
		get
		{
			return Screen.width > Screen.height
						 ? Screen.width
						 : Screen.height;
		}
	}

	public static float SizeMultiplier
	{
		get
		{
			if (!sizeMultiplierIsSet || !Version.IsIOs)
			{
				// Takes the smaller ratio so a layout fits both ways; a 1920 by 1080 screen gives
				// 2.0 and 1.6875, so 1.6875.
				sizeMultiplier = Math.Min((float)ScreenHeight / DefaultHeight, (float)ScreenWidth / DefaultWidth);
				sizeMultiplierIsSet = true;
			}

			return sizeMultiplier;
		}
	}

	public static float VerticalMultiplier
	{
		get
		{
			if (!verticalMultiplierIsSet || !Version.IsIOs)
			{
				verticalMultiplier = (float)ScreenHeight / DefaultHeight;
				verticalMultiplierIsSet = true;
			}

			return verticalMultiplier;
		}
	}

	private static float horizontalMultiplier = 1;
	private static float sizeMultiplier = 1;
	private static float verticalMultiplier = 1;

	private static bool horizontalMultiplierIsSet;
	private static bool sizeMultiplierIsSet;
	private static bool verticalMultiplierIsSet;
}
