/*
 * Settings for one lottery request. LotteryType selects the coin or diamond strategy in
 * LotteryService, Group and SpecialGroup are keys into the item-pool dictionary, and LotteryTimes
 * sets the number of picks. Only the two cost properties can change after construction.
 */
namespace Fentedor.LotteryMoudle
    {
    public class LotteryConfigData
    {
        private ELotteryType lotteryType;
        private int lotteryTimes;
        private int group;
        private int specialGroup;


        /// <summary>
        /// specialGroup defaults to 0. It is read only when lotteryTimes is above 1, where it names
        /// the pool used for the first pick.
        /// </summary>
        public LotteryConfigData(ELotteryType lotteryType, int lotteryTimes, int group, int costCoinsNumber, int costDiamondNumber, int specialGroup = 0)
        {
            this.lotteryType = lotteryType;
            this.lotteryTimes = lotteryTimes;
            this.group = group;
            this.specialGroup = specialGroup;
            CostCoinsNumber = costCoinsNumber;
            CostDiamondNumber = costDiamondNumber;
        }
        public ELotteryType LotteryType { get => lotteryType;}

        public int LotteryTimes { get => lotteryTimes;}

        public int Group { get => group;}

        public int SpecialGroup { get => specialGroup;}

        public int CostCoinsNumber { get; set; }

        public int CostDiamondNumber { get; set; }

        public override string ToString()
        {
            return "抽奖配置数据：\n" +
                "抽奖概率组：" + Group +
                "\n 抽奖特殊组:" + SpecialGroup +
                "\n 消耗金币数量:" + CostCoinsNumber +
                "\n 消耗钻石数量:" + CostDiamondNumber +
                "\n 抽奖次数:" + LotteryTimes +
                "\n 抽奖方式:" + lotteryType.ToString();
        }
    }
}
