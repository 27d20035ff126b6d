/*
 * Builds a list of task rows and claims their rewards from the server. SetView gets a type id,
 * progress entries (donetaskinfo) and task definitions (data) from the subclass, then builds the
 * rows. A claim button calls OnGetClicked, which stores the pressed label and sends a getReward
 * request. GetRewardResult then adds the rewards, marks the task as got, disables the button and
 * shows one tip per reward.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using Fentedor.GameNetwork;

public abstract class BaseTask : MonoBehaviour {

	protected List<AllTask.AchieveInfo> data;
	public GameObject Grid;
	public GameObject item;
	protected List<PlayerData.TaskInfo> donetaskinfo;
	public GameObject single_reward;

	protected abstract int getTypeId();
	protected abstract void SetTaskinfoSource();
	protected abstract void GetData();
	public abstract void NotifyValueUpdate();

	public void Start () {
	}

	/// <summary>
	/// InitView needs type to be set here and needs data and donetaskinfo to be filled before it
	/// runs, so this order matters.
	/// </summary>
	public void SetView(){
		type = getTypeId();
		SetTaskinfoSource();
		GetData();
		InitView();
	}

	/// <summary>
	/// Holds the label of the last pressed claim button. GetRewardResult updates this label, so
	/// only the most recent claim is tracked.
	/// </summary>
	protected UILabel currentBtn;
	protected int type;
	/// <summary>
	/// Builds one row per task. taskDoneInfo returns null for an unknown id, and that task's row is
	/// then left out.
	/// </summary>
	protected virtual void InitView(){

		var grid = Grid.GetComponent<UIGrid>();
		int count = data.Count;
		for(int i= 0 ; i < count ; ++i){
			var tmpItem = NGUITools.AddChild(Grid,item);
			var labels = tmpItem.GetComponentsInChildren<UILabel>(true);
			var buttons = tmpItem.GetComponentsInChildren<UIButton>(true);
			var sprites = tmpItem.GetComponentsInChildren<UISprite>(true);
			var points = tmpItem.GetComponent<RewardShow>().rewardPoints;
			var currentAchieve = data[i];
			var cPTask = taskDoneInfo(currentAchieve.id);
			if(cPTask == null){
				NGUITools.Destroy(tmpItem);
				continue;
			}
			foreach(var label in labels){
				if(label.gameObject.tag == "details"){
					var tem = data[i].des;
					// For example, des "Kill %num% enemies" with num 10 and progress 4 gives "Kill
					// 10 enemies(4/10)".
					var result = tem.Replace("%con%",""+data[i].con).Replace("%num%",""+data[i].num);
					result += "("+cPTask.num+"/"+currentAchieve.num+")";
					label.text = result;
				}
			}
			foreach(var sp in sprites){
				if(sp.tag == "icon"){
					sp.spriteName = currentAchieve.icon;
					break;
				}
			}
			// Reward j is placed at rewardPoints[j], so the row prefab needs at least as many
			// points as the task has rewards.
			for(int j = 0 ; j < currentAchieve.reward.Count ; j++){
				var singleReward = NGUITools.AddChild(points[j].gameObject,single_reward);
				var sRObj = singleReward.GetComponent<SingleReward>();
				// A numeric item string is an item id, and that item's sourceid names the sprite.
				// Any other string is used as the sprite name itself.
				bool b = WeaponUtils.isNumber(currentAchieve.reward[j].item);
				if(!b){
					sRObj.icon.spriteName = currentAchieve.reward[j].item;
				}
				else{
					var id = int.Parse(currentAchieve.reward[j].item);
					var itemInfo = WeaponUtils.Id2Item(id);
					sRObj.icon.spriteName = itemInfo.sourceid;
				}

				sRObj.label.text = currentAchieve.reward[j].count.ToString();
			}
			UILabel btntext = buttons[0].gameObject.GetComponentsInChildren<UILabel>(true)[0];
			// A task can be claimed only when progress has reached the target and it is not yet
			// got. Otherwise the button is disabled and shows either not complete or got.
			if(cPTask.num >= currentAchieve.num && !cPTask.got){
				btntext.text = MyText.get;
				// EventDelegate finds OnGetClicked by name and passes this row's task definition
				// and button label as its two parameters.
				var eventDelegate = new EventDelegate(this,"OnGetClicked");
				eventDelegate.parameters[0].obj = currentAchieve;
				eventDelegate.parameters[1].obj = btntext;
				buttons[0].onClick.Add(
					eventDelegate);
			}else{
				buttons[0].isEnabled = false;
				if(cPTask.num < currentAchieve.num){
					btntext.text = MyText.Notcomplete;
				}else{
					btntext.text = MyText.got;
				}
			}
		}

		grid.repositionNow = true;
		grid.Reposition();
	}
	public void GetRewardResult(string text){
		Debug.Log(text);
		// A null reply means the request failed.
		if(text == null){
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
			return;
		}
		JsonData jsonData = JsonMapper.ToObject(text);

		int ret = (int)jsonData["ret"];
		// A ret of 0 means success. Any other value is shown as an error code.
		if (ret == 0) {
			List<string> tipsList = new List<string>();
			JsonData consum = jsonData["consum"];
			// consum maps keys to amounts. coins, cash and energy are added to the player's
			// totals, and any other key is parsed as an item id and added as equipment.
			foreach (string key in consum.Keys) {
				int value = (int)consum[key];
				switch(key){
				case "coins":
					InitData.instance.playerDatas.coins += value;
					tipsList.Add(MyText.gold +"+"+value);
					break;
				case "cash":
					InitData.instance.playerDatas.cash += value;
					tipsList.Add(MyText.cash + "+" + value);
					break;
				case "energy":
					InitData.instance.playerDatas.egy += value;
					tipsList.Add(MyText.egy+"+"+value);
					break;
				default:
					int id = int.Parse(key);
					var item = WeaponUtils.Id2Item(id);
					WeaponUtils.AddEuqip( item.id, value);
					tipsList.Add(item.name+"+"+value);
					break;
				}
			}

			// The claimed task id comes back in body.id, and every progress entry with that id is
			// marked as got.
			int update_id = (int)jsonData["body"]["id"];
			foreach(var item1 in donetaskinfo){
				if(item1.id == update_id){
					item1.got = true;
				}
			}
			currentBtn.text = MyText.got;
			currentBtn.GetComponentInParent<UIButton>().isEnabled = false;
			NotifyValueUpdate();
			InitData.instance.UpdatePlayerData();
			EffectManager.instance.ShowGetCoins();
			// The tips appear one after another, 1.8 seconds apart.
			StartCoroutine(ShowTips(tipsList));
		}else{
			CommonUtils.ShowTips(ret);
		}
	}
	public void OnGetClicked(AllTask.AchieveInfo bean,UILabel btntext){
		currentBtn = btntext;
		JsonData js = new JsonData();
		js["cmd"] = "achieve";
		js["method"] = "getReward";
		js["type"] = type;
		js["id"] = bean.id;
		HttpHelper.GetInstance().HttpReq(js,GetRewardResult);
	}

	protected IEnumerator ShowTips(List<string> tips){
		foreach(var text in tips){
			Tips.instance.ShowTips(text);
			yield return new WaitForSeconds(1.8f);
		}
	}

	/// <summary>
	/// Searches donetaskinfo in order and returns the first entry with the id. If none matches, it
	/// logs an error and returns null.
	/// </summary>
	public PlayerData.TaskInfo taskDoneInfo(int id){

		foreach(var task in donetaskinfo){
			if(task.id == id){
				return task;
			}
		}
		Debug.LogError("没有找到任务" + id);
		return null;
	}
}
