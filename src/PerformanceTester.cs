/*
 * Measures frame rate once per game version. InitiateTest creates the tester only if the current
 * profile has not yet sent statistics for this version code. Update keeps a running rate that is
 * sampled at 10 and 60 seconds. At three minutes, or on destroy if earlier, an analytics event is
 * logged. The version is recorded as sent only when both samples are positive.
 */
using System;
using UnityEngine;

public class PerformanceTester : UnityBehaviour
{
	public static void InitiateTest()
	{
		if (Profile.Current != null && Profile.Current.SentFPSStatistics != Version.VersionCode)
		{
			new GameObject("Performance tester", typeof(PerformanceTester));
		}
	}

	private void Awake()
	{
		Invoke("Get10SecondsFps", 10);
		Invoke("Get60SecondsFps", 60);
		Invoke("Get3MinFPS", 60 * 3);
	}

	private static long fps = -1;
	int frames;
	long lastUpdateTime;
	long frameBeginTime = -1;
	long[] fpsDuringGame = new long[] {-1, -1, -1 };

	private void Update()
	{
		frames++;

		lastUpdateTime = DateTime.Now.Ticks;
		if (frameBeginTime < 0)
		{
			frameBeginTime = lastUpdateTime;
		}

		if (lastUpdateTime - frameBeginTime > TimeSpan.TicksPerSecond)
		{
			// Each elapsed second halves the sum of the previous rate and that second's frames in
			// integer math: -1 then 60 frames gives 29, and another 60 gives 44.
			fps += frames;
			fps /= 2;
			frames = 0;
			frameBeginTime = -1;
		}
	}

	private void Get10SecondsFps()
	{
		fpsDuringGame[0] = fps;
	}

	private void Get60SecondsFps()
	{
		fpsDuringGame[1] = fps;
	}

	private void Get3MinFPS()
	{
		if (enabled)
		{
			Analytics.LogEvent("Performance ",
							   "FPS-Test-On:" + DeviceInfo.Model + " game v." + Version.VersionCode,
								DeviceInfo.Info + "; FPS:" + fpsDuringGame[0] + " - " + fpsDuringGame[1],
							   fps);
			if (Profile.Current != null && fpsDuringGame[0] > 0 && fpsDuringGame[1] > 0)
			{
				Profile.Current.SentFPSStatistics = Version.VersionCode;
				Profile.Current.Save();
			}
		}
		
		// Disabling stops Update and keeps OnDestroy from logging a second time.
		enabled = false;
	}

    private void OnDestroy()
    {
        Get3MinFPS();
		CancelInvoke("Get10SecondsFps");
		CancelInvoke("Get60SecondsFps");
		CancelInvoke("Get3MinFPS");
    }
}
