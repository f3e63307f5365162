// Stand-in only (not Unity's API): puts the static state of the physics, rendering, audio and GUI
// stand-ins back to its start values, for EngineHost.Reset.
namespace UnityEngine
{
    internal static class StandInReset
    {
        internal static void Reset()
        {
            Physics.Reset();
            Shader.Reset();
            QualitySettings.maximumLODLevel = QualitySettings.antiAliasing = 0;
            RenderSettings.fog = false;
            AudioListener.volume = 1;
            GUI.skin = new GUISkin();
            GUILayout.Drawn.Clear();
            GUILayout.Pressed = null;
        }
    }
}
