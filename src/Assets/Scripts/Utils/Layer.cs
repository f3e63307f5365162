namespace Assets.Scripts.Utils
{
    // Unity layer numbers of the scenes.
    public enum Layer
    {
        Ground = 4,
        HelicopterHitBoxes = 9,
        GroundUnitHitBoxes = 11,
        JammerHitBoxes = 13,
        ExplodableHitBoxes = 19,
        MapShields = 20,
    }
}
