/// <summary>
/// Steps of the stage guides, each guide's steps in the order they run from 0 (the guides move
/// to the next step by adding one). Two guides share this enum, so their values overlap.
/// </summary>
public enum StageGuiderStep
{
    // StageGuiderF1_1: the gift gun guide.
    STAGE_ONE_STIP_ONE = 0,
    STAGE_ONE_STIP_TWO = 1,
    STAGE_ONE_STIP_THREE = 2,
    STAGE_ONE_STIP_THREE_BACK = 3,
    STAGE_ONE_STIP_FIVE = 4,

    // StageGuiderF1_4: the weapon upgrade guide.
    CLICK_GUN = 0,
    CLICK_ADD_SHOP = 1,
    CLICK_ADD_UPGRADE = 2,
    CLICK_ADD_UPGRADE_BACK = 3,
    CLICK_BATTLE = 4
}
