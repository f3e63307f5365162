using UnityEngine;

/// <summary>
/// Ой, все.
/// </summary>
[AddComponentMenu("Gui/Controls/StageFailed")]
public class StageFailed : UnityBehaviour
{
}
