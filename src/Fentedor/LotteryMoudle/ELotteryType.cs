namespace Fentedor.LotteryMoudle
{
    /// <summary>
    /// What a draw is paid with; LotteryService picks the draw strategy by it.
    /// </summary>
    public enum ELotteryType
    {
        UseCoins,
        UseDiamond
    }
}
