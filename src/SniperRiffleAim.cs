using UnityEngine;

/// <summary>
/// Прицел снайперской винтовки.
/// </summary>
public class SniperRiffleAim : UnityBehaviour
{
    /// <summary>
    /// Показать или скрыть прицел.
    /// </summary>
    public void Show(bool show)
    {
        // The scope is shown or hidden by turning the whole object on or off.
        Active(this.Transform, show, true);
    }
}
