// The start: registers the game's scenes and prefabs with the engine stand-in (what the editor's build settings held).
using UnityEngine;

public static class GameScenes
{
    public static void Register()
    {
        MenuUi.Register();
        IngameUi.Register();
        LevelWorld.Register();
        EngineHost.RegisterScene("Menu", 0, MenuScene.Build);
        EngineHost.RegisterScene("Level0", 1, () => LevelScene.Build(Level.Level0));
        EngineHost.RegisterScene("Level1", 2, () => LevelScene.Build(Level.Level1));
    }
}
