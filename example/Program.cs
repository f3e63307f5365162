// The start: does the engine's part (scenes, prefabs, frame loop, input) for the game's own code.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int scene = 0;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            RuntimePlatform platform;
            if (args[i] == "--platform" && Enum.TryParse(args[i + 1], true, out platform)) EngineHost.SetPlatform(platform);
            if (args[i] == "--scene") int.TryParse(args[i + 1], out scene);
        }
        GameScenes.Register();
        EngineHost.LoadScene(0);
        // A level scene started on its own, as the editor's play button does: no stage is waiting.
        if (scene != 0)
        {
            EngineHost.RunFrames(1);
            EngineHost.LoadScene(scene);
        }
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int n;
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            if (words[0] == "frames" && words.Length == 2 && int.TryParse(words[1], out n)) EngineHost.RunFrames(n);
            else if (!UiCommands.Run(words)) Console.WriteLine("unknown command: " + line.Trim());
        }
        EngineHost.QuitApplication();
        return 0;
    }
}
