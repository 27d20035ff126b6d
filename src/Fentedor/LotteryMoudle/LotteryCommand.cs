/*
 * Handles a lottery draw notification whose body must be LotteryConfigData. It charges coins for
 * UseCoins draws and cash for any other type, then runs the draw through LotteryService. Every
 * drawn key and count is added to the character's equipment, and lotteryFinished is sent with the
 * same result dictionary. The cost is taken before the draw runs.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;

namespace Fentedor.LotteryMoudle{
	public class LotteryCommand : SimpleCommand{
		public override void Execute (INotification notification)
		{
			LotteryConfigData data = (LotteryConfigData)notification.Body;

			if(data.LotteryType == ELotteryType.UseCoins)
			{
				InitData.instance.CosumeCoins(data.CostCoinsNumber);
			}
			else
			{
				InitData.instance.CosumeCash(data.CostDiamondNumber);
			}

			Dictionary<int, int> lotteryResult = LotteryService.Instance.PlayingLottery(data);
			AddLotteryResult(lotteryResult);
			Facade.SendNotification("lotteryFinished", lotteryResult);
		}

		/// <summary>
		/// 将抽卡结果分条添加到用户数据中.
		/// </summary>
		/// <param name="lotteryResult">Lottery result.</param>
		void AddLotteryResult(Dictionary<int, int> lotteryResult)
		{
			// Each entry's key and value go to AddEquipment as its first two arguments, with -1 as
			// the third.
			foreach(KeyValuePair<int, int> gun in lotteryResult)
			{
				YYCharacterModel.GetInstance().AddEquipment(gun.Key, gun.Value, -1);
			}
		}
	}
}
