namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;

    /// <summary>
    /// A way of drawing prizes (one per pay type): draws from the prize groups as the config data
    /// asks and returns the result.
    /// </summary>
    public interface ILotteryStrategy<T>
    {
        T getLotteryResult(Dictionary<int, List<LotteryItem>> lotteryItemDic, LotteryConfigData lotteryConigData);
    }
}
