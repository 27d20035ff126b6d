/*
 * Runs draws against item pools grouped by groupId. Instance lazily creates the single service.
 * initData loads the pools from lottery_group_config and must be called before PlayingLottery: the
 * field is still null when the constructor runs, so the constructor's check does not load them.
 * PlayingLottery picks the coin or diamond strategy from the config's LotteryType on each call and
 * returns that strategy's result dictionary.
 */
namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using UnityEngine;

    public class LotteryService
    {
        private Dictionary<int, List<LotteryItem>> lotteryItemDic;
        private ILotteryStrategy<Dictionary<int, int>> concreateLotteryStrategy;
        private Dictionary<int, int> lotteryResluts;
        private static LotteryService _instance;
        private LotteryService()
        {
            if (lotteryItemDic != null)
            {
                initData();
            }
        }

        public static LotteryService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LotteryService();
                }

                return _instance;
            }
        }

        public void initData()
        {
            DataGetTools<Dictionary<int, List<LotteryItem>>> lotteryServiceDataTool = new DataGetTools<Dictionary<int, List<LotteryItem>>>(EDataGetType.LotteryServiceDataTool);

            // Calling initData again reloads the file and replaces all pools.
            lotteryItemDic = lotteryServiceDataTool.GetData("lottery_group_config");
        }

        /// <summary>
        /// 根据类型得到具体的抽奖类
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private ILotteryStrategy<Dictionary<int, int>> getConcreateLotteryStrategy(ELotteryType type)
        {
            ILotteryStrategy<Dictionary<int, int>> concreatelotteryStrategy = null;
            switch (type)
            {
                case ELotteryType.UseCoins:
                    concreatelotteryStrategy = new LotteryUseCoins();
                    break;
                case ELotteryType.UseDiamond:
                    concreatelotteryStrategy = new LotteryUseDiamond();
                    break;              
                default:
                    break;
            }
            return concreatelotteryStrategy;
        }

        /// <summary>
        /// 根据抽奖配置数据进行抽奖
        /// </summary>
        /// <param name="lotteryConfigData"></param>
        /// <returns></returns>
        public Dictionary<int, int> PlayingLottery(LotteryConfigData lotteryConfigData)
        {
            // A new strategy object is made on every call; neither strategy keeps state between
            // calls.
            concreateLotteryStrategy = getConcreateLotteryStrategy(lotteryConfigData.LotteryType);
            //每次抽奖之前都要清空上次的数据
            if (lotteryResluts!=null&&lotteryResluts.Count>0)
            {
                // The cleared dictionary is the one returned by the previous call, so a caller
                // still holding that result sees it empty; copy it if it must outlive the next
                // draw.
                lotteryResluts.Clear();
            }         
            if (concreateLotteryStrategy!=null)
            {
                // If initData has not run, lotteryItemDic is null and the strategy's pool lookup
                // throws.
                lotteryResluts = concreateLotteryStrategy.getLotteryResult(lotteryItemDic, lotteryConfigData);
            }
            else
            {
                // For a LotteryType other than UseCoins or UseDiamond, the previous (now cleared)
                // dictionary, or null, is returned after this log.
                Debug.LogError(LotteryMoudleDefins.GetMoudleAndClassName(GetType())+"具体的抽奖策略实例获取失败!");
            }
            return lotteryResluts;
        }


    }
}
