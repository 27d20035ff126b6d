/// <summary>
/// 对战状态, in the order a duel goes through them. The values start at 1: a new PVPController holds
/// 0, so its Awake setting Waiting is a change and starts the duel.
/// </summary>
public enum PvPState
{
    Waiting = 1,
    PreFight = 2,
    Start = 3,
    End = 4
}
