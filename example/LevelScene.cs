// The start: a level scene (Level0, Level1) as the editor held it: the turret places, the player's
// weapons, the ground and the camera; then the units' part (LevelWorld).
using System.Collections.Generic;
using UnityEngine;
using static Parts;

/// <summary>
/// Builds a level scene from code. It creates the ground, the turret places, the grass, the weapon
/// manager and the two cameras, then hands over to LevelWorld.Build.
/// </summary>
public static class LevelScene
{
    // Turret places per level: sector 0 is the front one, the next sectors fall back behind it.
    static readonly Dictionary<Level, Vector3[]> Places = new Dictionary<Level, Vector3[]>
    {
        { Level.Level0, new[] { new Vector3(0, 0, 0), new Vector3(-40, 0, -80), new Vector3(40, 0, -160) } },
        { Level.Level1, new[] { new Vector3(0, 0, 0), new Vector3(0, 0, -100) } },
    };

    public static void Build(Level level)
    {
        var ground = new GameObject("Terrain");
        ground.layer = (int)Assets.Scripts.Utils.Layer.Ground;
        // The box is 1 tall and centred at y = -0.5, so its top face lies at y = 0.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(4000, 1, 4000);
        ground.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Ground" };

        var places = new GameObject("places");
        // Only levels with an entry in Places can be built. Any other level makes this indexer
        // throw KeyNotFoundException.
        Vector3[] points = Places[level];
        for (int i = 0; i < points.Length; i++)
        {
            // The index becomes the sector, so the first point is sector 0.
            TurretPlace(places.transform, i, points[i]);
        }

        // The grass that the graphics setting shows or hides, in front of the turrets.
        var grass = new GameObject("Grass");
        var grassMaterial = new Material(Shader.Find("Transparent/Cutout/Diffuse")) { name = "Grass" };
        for (int i = 0; i < 3; i++)
        {
            var patch = Node("GrassPatch" + i, grass);
            // The three patches stand at x = -30, 0 and 30, all at z = 40.
            patch.transform.position = new Vector3(-30 + 30 * i, 0, 40);
            patch.AddComponent<Renderer>().sharedMaterial = grassMaterial;
        }
        grass.AddComponent<GrassParent>();
        // The HUD's debug overlay lists the level's geometry.
        foreach (GuiTest overlay in GuiManager.Instance.GetComponentsInChildren<GuiTest>(true))
        {
            overlay.RootGeometryTransforms = new[] { ground.transform, grass.transform };
        }

        var weapons = new GameObject("WeaponManager").AddComponent<WeaponManager>();
        foreach (PlayersWeapons w in System.Enum.GetValues(typeof(PlayersWeapons)))
        {
            // The paths match those registered in IngameUi.Weapons, in the same enum order.
            weapons.WeaponsPrefabs.Add(EngineHost.Prefab("Weapons/" + w));
        }

        new GameObject("InApp").AddComponent<InApp>();

        var cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        Camera camera = cam.AddComponent<Camera>();
        camera.fov = 55;
        camera.far = 2000;
        // The main camera draws every layer except the turret's.
        camera.cullingMask = ~(int)Assets.Scripts.Utils.LayerBitMask.Turret;
        cam.AddComponent<AudioListener>();
        cam.AddComponent<GameViewCamera>();
        var turretCam = Node("TurretCamera", cam);
        Camera tc = turretCam.AddComponent<Camera>();
        // Depth 1 renders after the main camera. Clearing only depth keeps the main image, so the
        // turret layer is drawn on top of it.
        tc.depth = 1;
        tc.clearFlags = CameraClearFlags.Depth;
        tc.cullingMask = (int)Assets.Scripts.Utils.LayerBitMask.Turret;
        turretCam.AddComponent<TurretCamera>();

        // The mission part comes last, after the turrets and cameras exist.
        LevelWorld.Build(level);
    }

    static void TurretPlace(Transform places, int sector, Vector3 position)
    {
        var go = Node("Turret" + sector, places.gameObject);
        go.transform.position = position;
        var turret = go.AddComponent<Turret>();
        turret.sector = sector;
        // The model hangs under HorizontalRotation, so it turns with the yaw only. The camera and
        // weapon points sit under VerticalRotation, so they also pitch.
        turret.horizontalRotation = Node("HorizontalRotation", go).transform;
        turret.horizontalRotation.localPosition = new Vector3(0, 2, 0);
        turret.verticalRotation = Node("VerticalRotation", turret.horizontalRotation.gameObject).transform;
        turret.cameraPoint = Node("CameraPoint", turret.verticalRotation.gameObject).transform;
        turret.cameraPoint.localPosition = new Vector3(0, 0.5f, -1.2f);
        turret.weaponPoint = Node("WeaponPoint", turret.verticalRotation.gameObject).transform;
        turret.weaponPoint.localPosition = new Vector3(0, 0, 0.5f);
        var model = Node("TurretModel", turret.horizontalRotation.gameObject);
        model.layer = 8;
        model.AddComponent<Renderer>();

        var objective = go.AddComponent<ObjectiveForEnemy>();
        // The aim offset of 2 up equals the height of HorizontalRotation.
        objective.OffsetFromTransformAimPoint = new Vector3(0, 2, 0);
        objective.DestroyObjectAfterExlode = true;
        // The explosion comes from the path registered in IngameUi.Projectiles.
        objective.DieEffect = EngineHost.Prefab("Prefabs/Effects/TurretExplosion");
    }
}
