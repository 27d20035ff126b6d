/*
 * Claims an achievement reward. Onclicked posts the type and Awards id. GetRewardResult turns each
 * key of the reply's consum object into a tip, adds the server drops, marks the matching done
 * achievements as got, disables the claim button, saves player data and plays the tips one after
 * another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fentedor.GameNetwork;
using LitJson;
public class RewardShow : MonoBehaviour {
	public Transform[] rewardPoints;
	public int Awards;
	public int type;
	public UILabel currentBtn;


	public void Onclicked()
	{
		JsonData jd = new JsonData ();
		jd ["cmd"] = "achieve";
		jd ["method"] = "getReward";
		jd ["type"] = type;
		jd ["id"] = Awards;
		HttpHelper.GetInstance().HttpReq (jd, GetRewardResult);
		
	}


	public void GetRewardResult(string text){
		if (text == null) {
			CommonUtils.ShowTips (ErrorState.NETWORK_FAILED);
			return;
		}
		Debug.Log (text);
		JsonData init_data = JsonMapper.ToObject (text);
		int errorcode = (int)init_data ["ret"];
		if (errorcode == 0) {
			List<string>  tips = new List<string> ();
			JsonData consum = init_data ["consum"];
			GoodsItemUtils.AddSvrDrop (init_data, true);
			foreach (string key in consum.Keys) {
				int value = (int)consum [key];
				switch (key) {
				case "coins":
					tips.Add (MyText.gold + "+" + value);
					break;
				case "cash":
					tips.Add (MyText.cash + "+" + value);
					break;
				case "egy":
					tips.Add (MyText.egy + "+" + value);
					
					break;
				default:
					// Any other key is read as an item id; a non-numeric key makes int.Parse
					// throw, and an unknown id gives a null name, so the tip is just "+value".
					int itemID = int.Parse (key);
					
					string GoodName = IDtoName (itemID);
					tips.Add (GoodName + "+" + value);
					break;
				}
			}
			int achieveId = (int)init_data ["body"] ["id"];
			List<PlayerData.TaskInfo> doneaAchiveL = InitData.instance.playerDatas.doneAchieveInfo;
			foreach (PlayerData.TaskInfo t in doneaAchiveL) {
				if (t.id == achieveId) {
					t.got = true;
				}
			}
			currentBtn.text =  MyText.got;
			// Inactive buttons are included, and only the first one found under the parent is
			// disabled.
			UIButton[] disablebtn = transform.parent.GetComponentsInChildren<UIButton> (true);
			disablebtn[0].isEnabled = false;
			Achieve.instance.NotifyValueUpdate ();
			//存储接口
			InitData.instance.UpdatePlayerData ();
			EffectManager.instance.ShowGetCoins();
			StartCoroutine(ShowTips(tips));
		} else {
			CommonUtils.ShowTips (errorcode);
		}	
	}

	protected IEnumerator ShowTips(List<string> tips)
	{
		foreach (string content in tips) {
			Tips.instance.ShowTips (content);
			// Each tip waits 1.8 seconds before the next, so three tips appear at 0, 1.8 and 3.6
			// seconds.
			yield return new WaitForSeconds(1.8f);
		}		
	}


	public string IDtoName(int id)
	{
		foreach(GoodsItem tempitem in InitData.instance.goodsItem_config)
		{
			if(tempitem.id == id)
			{
				return tempitem.name;
			}
		}
		return null;
	}

	public int IDtoType (int id)
	{
		foreach (GoodsItem tempitem in InitData.instance.goodsItem_config) {
			if(tempitem.id == id)
			{
				return tempitem.type;
			}
		}
		return 0;
	}

	
}
