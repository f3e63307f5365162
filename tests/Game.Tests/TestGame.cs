using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the example does: a fresh engine world, the example's scenes and prefabs,
/// scene 0 loaded and a few frames run. Each start gets a fresh PlayerPrefs folder unless the
/// save of the previous start is kept. The first-run screen, when shown, is closed by its button;
/// Start returns whether it was shown.
/// </summary>
public static class TestGame
{
    private static string saveDir;

    public static bool Start(bool keepSave = false, int frames = 3)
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
        bool firstRun = UnityEngine.Object.FindObjectOfType<FirstRunScreen>() != null;
        if (firstRun)
        {
            Ui("click FirstRunScreen(Clone)/Close");
        }
        return firstRun;
    }

    /// <summary>
    /// Starts the game (unless start is false), runs ready (what the profile is given first), loads
    /// the stage (Level0's first survival stage unless one is given) as its briefing's Play button
    /// does, starts play with a key and runs frames after it.
    /// </summary>
    public static void Play(StageInformation stage = null, Action ready = null, int frames = 2, bool start = true)
    {
        if (start)
        {
            Start();
        }
        if (ready != null)
        {
            ready();
        }
        MissionManager.LoadStage(stage ?? MissionManager.ReadMissionInformation("1", "Missions/Missions").SurvivalStages[0]);
        EngineHost.RunFrames(2);
        EngineHost.SetKey(KeyCode.Space, true);
        EngineHost.RunFrames(1);
        EngineHost.SetKey(KeyCode.Space, false);
        EngineHost.RunFrames(frames);
    }

    // A line of the example's commands, as a player types it.
    public static void Ui(string line)
    {
        UiCommands.Run(line.Split(' '));
    }
}
