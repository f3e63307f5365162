/// <summary>
/// Enum of route speed classes, with Any for no preference and Amphibia as a separate class.
/// </summary>
public enum RouteType                     // \brief Типы скоростей для выбора маршрутов.
{
    Any,
    Fast,
    Middle,
    Slow,
    Amphibia
}
