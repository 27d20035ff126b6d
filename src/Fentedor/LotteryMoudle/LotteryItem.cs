/*
 * One entry of a lottery pool. groupId picks the pool, weight sets the entry's share of the draw,
 * and itemId, parsed as an int, receives number units in the result.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    [Serializable]
    public class LotteryItem
    {
        public string itemId;

        public int groupId;

        public int number;

        public int weight;

        public int itemNum;

        public string ItemId { get => itemId; }

        public int GroupId { get => groupId;}

        public int Number { get => number; }

        public int Weight { get => weight; }

        public int ItemNum { get => itemNum; }
    }
}
