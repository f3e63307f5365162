using UnityEngine;

/// <summary>
/// Rank mark over a high-rank enemy unit; free again once the unit is dead or gone.
/// </summary>
public class HighRankUnitSpriteControl : UnityBehaviour
{
    public UISprite sprite;
    public float Height = 6;
    public bool free = true;
    public StageRank rank;

    private UnitBase unit;

    public void Attach(UnitBase unit)
    {
        this.unit = unit;
        rank = unit.UnitRank;
        free = false;
        sprite.spriteName = rank.ToString();
        Active(Transform, true);
        LateUpdate();
    }

    private void LateUpdate()
    {
        if (unit == null || unit.IsDead || !unit.gameObject.activeInHierarchy)
        {
            unit = null;
            free = true;
            Active(Transform, false);
            return;
        }
        Transform.localPosition = GameViewCamera.ScreenCoords(unit.Transform.position + Vector3.up * Height);
    }
}
