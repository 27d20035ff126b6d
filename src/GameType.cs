/// <summary>
/// Game-mode names for Guider's battle state: NORMAL is compared with Guider.Type (the battle
/// type), CHALLENGE_BOSS is stored in Guider.game (the menu page to return to after the battle).
/// </summary>
public static class GameType
{
    /// <summary>The ordinary main-line battle.</summary>
    public const Guider.BattleType NORMAL = Guider.BattleType.NORMAL;

    /// <summary>The boss challenge page, as ChallengeGold and ChallengeSurvival store theirs.</summary>
    public const int CHALLENGE_BOSS = PageController.CHALLENGE_BOSS;
}
