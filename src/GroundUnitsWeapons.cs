/// <summary>
/// Weapons carried by ground units, kept apart from the PlayersWeapons list.
/// </summary>
public enum GroundUnitsWeapons
{
    m256,
    UUR,
    m16,
    m134Minigun,
    BrauningM2,
    m126,
}
