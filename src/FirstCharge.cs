/*
 * Runs the first-purchase reward panel. It reads the reward item id from the recharge config,
 * finds that item's shop sourceid and spins an instantiated GunPic model of it. The player's
 * isFirstCharge value drives both the button label and the click action: 0 opens the purchase
 * dialog, 1 claims the gift from the server and 2 disables the button. A successful claim sets the
 * state to 2 and adds the gun locally.
 */
using UnityEngine;
using LitJson;
using Fentedor.GameNetwork;

public class FirstCharge : MonoBehaviour {
	private Quaternion qua;
	private Vector3 pos;
	private GameObject currentModel;
	public UILabel chargeLable;
	public GameObject firstChargeObject;

	private int gunid;
	private string iconStr;
	void Awake(){
		// Only the child matching the current language, zh-cn or en, is active; any other language
		// hides both.
		gameObject.transform.Find ("wenzi").gameObject.SetActive (Init.instance.language == "zh-cn");
		gameObject.transform.Find ("wenzi-en").gameObject.SetActive (Init.instance.language == "en");
	}
	void OnEnable(){
		if (InitData.instance.playerDatas.isFirstCharge == 0) {
			chargeLable.text=Language.getString("充值");
		} else if (InitData.instance.playerDatas.isFirstCharge == 1) {
			chargeLable.text=Language.getString("领取");
		} else if (InitData.instance.playerDatas.isFirstCharge == 2) {
			chargeLable.text=Language.getString("已领取");
		}
	}
	// Use this for initialization
	void Start () {
		gunid = GetFirstChargeId ();
		searchIconById (gunid);

		GameObject gun = Resources.Load ("GunPic/" + iconStr) as GameObject;
		if (gun == null) {
			return;
		}
		pos = new Vector3 (-0.79f, -0.5f, 1.0f);
		qua = Quaternion.Euler (new Vector3 (0, -90, 0)); 
		currentModel = Instantiate (gun, pos , qua) as GameObject;
		currentModel.transform.localScale *= 1.3f;
		currentModel.transform.parent = firstChargeObject.transform;

			
	}

	public static int GetFirstChargeId(){
		string originalJson = InitData.GetOriginalConfigText("recharge_config", ".txt");
		JsonData data = JsonMapper.ToObject(originalJson);
		// Reads chargecost.firstcharge."1".reward.itemId; the int cast requires a numeric value
		// there.
		return (int)data["chargecost"]["firstcharge"]["1"]["reward"]["itemId"];
	}
	private void searchIconById(int i){

		// There is no break, so the last matching item sets iconStr. With no match, iconStr keeps
		// its previous value.
		foreach (Shop.ItemInfo item in InitData.instance.shopinfo.itemlist) {
						
				if(item.id==i){
						iconStr=item.sourceid;
					
				}								
		}
	}

	void GoToFirstCharge(){
		JsonData jd=new JsonData();
		jd ["cmd"] = "rchGift";
		jd ["method"] = "getFirstGift";
		HttpHelper.GetInstance().HttpReq(jd,firstChargeResult);
		WaitingTips.Show();
	}
	private void firstChargeResult(string text){
		WaitingTips.Hide ();
		// A null reply means the request failed. A non-zero ret is passed to ShowTips as an error
		// code.
		if (text == null) {
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
			
		} else {
			JsonData jd = LitJson.JsonMapper.ToObject (text);
			int ret = (int)jd ["ret"];
			if (ret == 0) {
				InitData.instance.playerDatas.isFirstCharge=2;
				PlayerData.Gun gun=new PlayerData.Gun();
				// The granted gun enters the local list at jie 0 and level 1.
				gun.id=gunid;
				gun.jie=0;
				gun.lv=1;
				InitData.instance.playerDatas.guns.Add(gun);
				chargeLable.text=Language.getString("已领取");
			} else {	
				CommonUtils.ShowTips(ret);
			}
		}
	}

	public void OnFirstChargeClick(){
		if (InitData.instance.playerDatas.isFirstCharge == 0) {
			PageController.instance.PurchaseDia();
		}else if(InitData.instance.playerDatas.isFirstCharge==1)
		{
			GoToFirstCharge();
		}else{
			chargeLable.transform.parent.GetComponent<UIButton>().isEnabled=false;
		}
	}
	// Update is called once per frame
	void Update () {
		if (currentModel == null) {
			return;
		}
		// Spins 0.4 degrees per frame around its own vertical axis, so the turning speed depends
		// on frame rate.
		currentModel.transform.RotateAround(currentModel.transform.position, Vector3.up, 0.4f);
	}
	
}
