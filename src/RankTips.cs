/*
 * Writes a PVP reward's coin and cash amounts into the label, then activates the object with a
 * punch ease.
 */
using UnityEngine;


public class RankTips : BaseTips
{
	public UILabel Reward;
	
	public void ShowTips(PVPConfig.MoneyReward pmr)
	{
		this.Reward.text = MyText.gold + "+" + pmr.coins + "! " + MyText.cash + "+" + pmr.cash;
		base.gameObject.ActivateMenu(null, iTween.EaseType.punch);
	}
}
