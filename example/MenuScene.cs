// The start: scene 0 ("Menu") as the editor held it: the game's start object and its managers.
using UnityEngine;
using static Parts;

/// <summary>
/// Builds the menu scene: game content, the UI root with GuiManager, and the managers.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        new GameObject("GameContent").AddComponent<GameContent>();

        var root = new GameObject("UI Root");
        var camera = Node("Camera", root);
        var gui = Node("GuiManager", camera).AddComponent<GuiManager>();
        gui.UiCamera = camera.AddComponent<Camera>();
        gui.LifeBarCamera = Node("LifeBarCamera", root).AddComponent<Camera>();
        // GetFields with no flags returns public fields only. Each GameObject-typed field gets the
        // prefab at "UI/" plus its name, so IngameUIprefab gets "UI/IngameUIprefab". A field name
        // with no registered path breaks this.
        foreach (var field in typeof(GuiManager).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(gui, EngineHost.Prefab("UI/" + field.Name));
            }
        }

        new GameObject("InputManager").AddComponent<InputManager>();
        new GameObject("WeaponManager").AddComponent<WeaponManager>();
        new GameObject("AudioManager").AddComponent<AudioManager>();
        new GameObject("MainMenuGraphicsSettingsApplier").AddComponent<MainMenuGraphicsSettingsApplier>();
        new GameObject("InApp").AddComponent<InApp>();
        var updates = new GameObject("Updates");
        updates.AddComponent<PackageCostUpdate>();
        updates.AddComponent<DailyBonus>();
        // The menu's MissionManager always loads Level0's routes.
        LevelWorld.AddMissionManager(Level.Level0);
    }
}
