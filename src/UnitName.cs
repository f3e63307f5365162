/// <summary>
/// Unit types; their int values are saved in trigger XML.
/// </summary>
public enum UnitName
{
    None,
    Any,
    Soldier,
    NavySoldier,
    Engineer,
    Hummer,
    LPTV7,
    Abrams,
    M109,
    Destroyer,
    Gepard,
    Giant,
    Apache,
}
