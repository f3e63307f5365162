/// <summary>
/// Names the GUI container views, one value per view, with Hide as the first.
/// </summary>
public enum ContainerElementType
{
    Hide,
    ProfileCreate,
    ProfileEdit,
    Profiles,
    StagesCampaign,
    StagesSurvival,
    Briefing,
    Options,
    ShopItems,
    ShopWeaponDetailedItem,
    ShopShiledDetailedItem,
    Avatars,
    Achievements,
    DailyBonus,
}
