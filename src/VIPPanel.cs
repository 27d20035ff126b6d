/*
 * Drives the VIP panel. BuyVip starts an SDK payment for "cost_4", and 1.5 seconds later asks the
 * server to confirm with vip/buy. On success, vipconfig.fnum cash is granted and vipconfig.day is
 * added to both sumdays and leftdays. GetVipReward calls vip/getReward; on success it grants
 * vipconfig.dnum cash, spends one day and records the claim time. OnEnable recomputes whether
 * today's reward can be claimed and refreshes the buttons and labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using LitJson;

using Fentedor.GameNetwork;


public class VIPPanel : MonoBehaviour {

	public UILabel leftnum;
	
	public UILabel priceLabel;

	/// <summary>
	/// Second timestamp taken in CheckCanget, and later stored as the claim time.
	/// </summary>
	int now;

	public UIButton btnget;

	public UIButton btnbuy;

	bool canget;

	string Cash;

	string price;

	public static VIPPanel Instance;

	public void BuyVip() {

		// Buying is allowed only when no VIP days remain.
		if(!CanBuy()) {
			CommonUtils.ShowTips(Language.getString("您已经是VIP，不需要再次购买!"));
			return;
		}

		if(HuaweiSdk.InitSuccess) {
			HuaweiSdk.Pay(HttpParam.HTTP_UID, "cost_4", 0);
			// The server check is sent after a fixed delay from the Pay call, not from a payment
			// callback.
			StartCoroutine(CheckGetMoney());
		}
		else {
			Tips.instance.ShowTips(MyText.SDK_FAIL);
		}

	}

	public void BuyVipCallBack(){
		SetView();
	}

	public void BuyVipResult(string text)
	{
		Debug.Log(text);
		// A null response text is treated as a network failure.
		if(text == null) {
			
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
			return;
		}
		JsonData jd = JsonMapper.ToObject(text);
		int ret = (int)jd["ret"];

		if(ret == 0) {

			// Mirrors the server grant in local player data so the view and the home page update
			// without reloading.
			InitData.instance.playerDatas.cash+=InitData.instance.vipconfig.fnum;
			
			InitData.instance.playerDatas.vip.sumdays+=InitData.instance.vipconfig.day;

			InitData.instance.playerDatas.vip.leftdays+=InitData.instance.vipconfig.day;
			
			SetView();
			
			//刷新首页
			EventManager.SendEvent (Const.VALUE_UPDATE);
		}
		else {
			CommonUtils.ShowTips(ret);
		}
	}

	IEnumerator CheckGetMoney() {
		yield return new WaitForSeconds(1.5f);

		JsonData data = new JsonData();
		data["cmd"] = "vip";
		data["method"] = "buy";
		
		HttpHelper.GetInstance().HttpReq(data, BuyVipResult);
	}

	void Awake() {
		Instance = this;
		Cash = Language.getString("钻石");
		price = Language.getString("?超值");
	}

	public void GetVipReward() {
		JsonData data = new JsonData();
		data["cmd"] = "vip";
		data["method"] = "getReward";
		
		HttpHelper.GetInstance().HttpReq(data, GetVipRewardResult);
	}
	
	public void GetVipRewardResult(string text) {
		
		Debug.Log(text);
		if(text == null) {
			
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
			return;
		}
		JsonData jd = JsonMapper.ToObject(text);
		int ret = (int)jd["ret"];
		
		if(ret == 0) {
			int n = InitData.instance.vipconfig.dnum;
			InitData.instance.playerDatas.cash+=n;
			InitData.instance.playerDatas.vip.leftdays--;
			// Records the timestamp from the last CheckCanget, which blocks another claim on the
			// same day.
			InitData.instance.playerDatas.vip.t = now;
			canget = false;
			SetView();
			
			//刷新首页
			EventManager.SendEvent (Const.VALUE_UPDATE);

			EffectManager.instance.ShowGetCoins();
			Tips.instance.ShowTips(Cash + "+" + n);
		}
		else {
			CommonUtils.ShowTips(ret);
		}
	}

	void OnEnable() {
		canget = CheckCanget();
		SetView();
	}

	bool CanBuy() {
		int leftvipdays = InitData.instance.playerDatas.vip.leftdays;
		return leftvipdays <= 0;
	}

	bool CheckCanget() {

		System.DateTime dt = System.DateTime.Now;

		long unixtime = InitData.instance.playerDatas.vip.t;
		// Packs the last claim time as yyyymmdd so it can be compared with today's packed date.
		int day = CommonUtils.StampToGarvedexDate(unixtime);

		int leftvipdays = InitData.instance.playerDatas.vip.leftdays;
		
		//秒级时间戳
		now = (int)CommonUtils.getCurrentTimeStamp();

		int year = dt.Year;
		int month = dt.Month;
		int d = dt.Day;

		int num = year * 10000 + month * 100 + d;

		// With 3 days left and a last claim on an earlier day, the result is true. A claim earlier
		// today makes it false.
		return leftvipdays > 0 && num != day;
	}

	void SetView() {
		btnget.isEnabled = canget;
		btnbuy.gameObject.SetActive(CanBuy());
		if(HuaweiSdk.InitSuccess) {
			// The "?" in the localized price template is replaced by the SDK's price string for
			// "cost_4".
			string cash = HuaweiSdk.GetCashinfo()["cost_4"];
			priceLabel.text = price.Replace("?", cash);
		}
		else {
			priceLabel.text = MyText.NA;
		}

		// Shows remaining days over total days, for example "25/30".
		leftnum.text = InitData.instance.playerDatas.vip.leftdays + "/" + InitData.instance.playerDatas.vip.sumdays;
	}
}
