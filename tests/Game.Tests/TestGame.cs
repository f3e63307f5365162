using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the example does: a fresh engine world, the example's scenes and prefabs,
/// scene 0 loaded and a few frames run. Each start gets a fresh PlayerPrefs folder unless the
/// save of the previous start is kept.
/// </summary>
public static class TestGame
{
    private static string saveDir;

    public static void Start(bool keepSave = false, int frames = 3)
    {
        if (!keepSave || saveDir == null)
        {
            if (saveDir != null && Directory.Exists(saveDir))
            {
                Directory.Delete(saveDir, true);
            }
            saveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveDir);
        }
        EngineHost.Reset();
        GameScenes.Register();
        EngineHost.LoadScene(0);
        EngineHost.RunFrames(frames);
    }
}
