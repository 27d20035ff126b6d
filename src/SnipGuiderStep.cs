/// <summary>
/// Steps of the sniper-mode guide (SnipGuiderF3_10), in the order they run: the guide moves to
/// the next step by adding one, so the values must run 0, 1, 2, ...
/// </summary>
public enum SnipGuiderStep
{
    SN_CHOOSE_MODEL = 0,
    ENTRANCE_STIP_THREE = 1,
    BUY_GUN = 2,
    LEVEL_UP = 3,
    LEVEL_UP_BACK = 4,
    CLICK_BATTLE = 5
}
