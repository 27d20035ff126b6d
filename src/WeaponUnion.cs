/*
 * Weapon screen that sorts the shop item list into four gun categories, builds one NGUI grid cell
 * per gun, and shows the selected gun as a rotating 3D model with its stats, prices and chip
 * count. Cell clicks reach SwitchGun, EquipTheGun or GotoSubPage by method name, each carrying a
 * ClickObj that holds the shop item. ShowingGun and ShowingWeapon hold the current selection; only
 * GetWeapon with isShowingGun true sets ShowingGun. UpdatePrice caches currentUpPrice and
 * currentEvolPrice, which the upgrade methods check before they send JSON HTTP requests. On a ret
 * of 0, the result handlers adjust coins, chips or level locally and redraw the model, the props
 * and the cell's power label.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using Fentedor.GameNetwork;

public class WeaponUnion:BaseWear{
	/// <summary>
	/// allItems is the whole shop list, set by SetData. currentShowItems is the one category chosen
	/// by Filter, and SwitchGunList always shows its first entry.
	/// </summary>
	List<Shop.ItemInfo> allItems;
	List<Shop.ItemInfo> currentShowItems;
	
	Camera Cam3d;
	Camera Camui;
	
	UIGrid grid;
	public GameObject weaponPrefab;
	GameObject currentModel;
	
	/// <summary>
	/// Spawn rotation and world position for the gun model. Start computes them once from point by
	/// mapping UI space to the weapon camera.
	/// </summary>
	Quaternion qua;
	Vector3 pos;
	public Transform point;
	
	public UILabel evolPrice;
	public UILabel upgradePrice;
	
	WeaponConfig.Weapon ShowingWeapon;
	PlayerData.Gun ShowingGun;
	
	public GameObject propPrefab;
	/// <summary>
	/// Both are cached by UpdatePrice. A value of -1 is displayed as the maxed-out text.
	/// </summary>
	int currentUpPrice;
	int currentEvolPrice;
	public class ClickObj:UnityEngine.Object{
		public Shop.ItemInfo item;
	}
	
	
	
	UIGrid propGrid;
	public GameObject[] upLevelButtons;
	public GameObject[] upEvolButtons;
	public UISprite costIcon;
	
	
	public Color purple;
	public Color blue;
	public UILabel[] modelLabels;
	/// <summary>
	/// Filter adds 2 to these values to get the shop item type, so HAND=2, MACHINE=3, SNIP=4 and
	/// SPECIAL=5.
	/// </summary>
	public enum ListType{HAND,MACHINE,SNIP,SPECIAL};
	
	ListType currentType;
	/// <summary>
	/// True only at chapter 1, point 4, while the "WeaponUpgrade" guide is unfinished. The first
	/// successful coin upgrade ends that guide.
	/// </summary>
	bool _forceGuide;
	
	// Use this for initialization
	void Start () {
		// These two events are registered once here, while "EvolupClose" is registered and
		// unregistered in OnEnable and OnDisable.
		EventManager.RegisterEventWithInt ("Buy_Gun", BuyGunCallBack);
		EventManager.RegisterEventWithInt ("Equip_Gun", EquipGunCallBack);
		grid=transform.Find("bottom/Background/Scroll View/Grid").GetComponent<UIGrid>();
		propGrid = transform.Find("TopRight/UpContainer/Props").GetComponent<UIGrid>();
		
		
		
		Cam3d=GameObject.Find ("WeaponCamera").GetComponent<Camera>();
		Camui=UnityEngine.Object.FindObjectOfType<UICamera>().GetComponent<Camera>();
		
		pos=WeaponUtils.UI2World(Camui,Cam3d,point.position);
		qua=Quaternion.Euler(new Vector3(0,-90,0));
		
		// This must run before ShowHandGun or ShowMachineGun, because Filter iterates allItems.
		SetData();
		_forceGuide = CheckForceGuide();
		if(!_forceGuide){
			ShowHandGun();
		}
		else{
			ShowMachineGun();
			SetForeGuide();
			
		}
		
		
	}
	bool CheckForceGuide(){
		PlayerData data = InitData.instance.playerDatas;
		if(data.maxChapter == 1 && data.maxPoint == 4 && !GuiderData.instance.IsEnd("WeaponUpgrade")){
			return true;
		}
		else{
			return false;
		}
	}
	void SetForeGuide(){
		Transform btn = upLevelButtons[0].transform.Find("forceguide");
		// The guide points at upLevelButtons[0], which UpdatePrice activates only for an owned gun
		// (idx 0).
		TestClick.instance.ShowNewUserStepV2(upLevelButtons[0],Language.getString("升级一次"),null,0,true,false);
	}
	void FinishForeGuide(){
		GuiderData.instance.SetGuide("WeaponUpgrade", 0, true);
	}
	
	/// <summary>
	/// Callers must set ShowingWeapon to the new gun first, because its scale sizes the model and
	/// its stats fill the labels and props. The old model is unregistered from TestClick before it
	/// is destroyed.
	/// </summary>
	public void ShowGunModel(string model){
		if(currentModel !=null){
			TestClick.instance.RemoveSpecialobj(currentModel);
			Destroy(currentModel);
		}
		
		GameObject g=Resources.Load("GunPic/"+model) as GameObject;
		
		currentModel=Instantiate(g, pos, qua) as GameObject;
		currentModel.transform.localScale *=(float)ShowingWeapon.scale;
		TestClick.instance.AddSpecialObj(currentModel);
		//开启武器属性
		UpdateModelLabels();
		UpdateGunProp();
		
	}
	void UpdateModelLabels(){
		// Label slots are 0 quality, 1 name, 2 total fire, 3 level and 4 damage stacking. For
		// example, an atk_coef of 0.15 gives "15" in place of "?".
		string quality = WeaponUtils.getItemInfo(ShowingWeapon.id).quality;
		string str = WeaponUtils.quality2string(quality);
		Color color = GetModelColor(quality);
		modelLabels[0].text = str;
		modelLabels[0].color = color;
		modelLabels[1].color = color;
		modelLabels[1].text = ShowingWeapon.name;
			modelLabels[2].text = Language.getString("火力:")+ ShowingWeapon.getTotalFire(InitData.instance.wconfigs.gunmax);
			modelLabels[3].text = Language.getString("LV:")+ ShowingGun.lv;
			modelLabels[4].text = Language.getString("购买后获得此枪?%伤害叠加").Replace("?", ((int)(ShowingWeapon.atk_coef*100)).ToString()) ;
	}
	Color GetModelColor(string quality){
		// The mapping matches quality2Pic: "1" gives green, "2" the blue field, "3" the purple
		// field, and any other value yellow.
		if("1" == quality){
			return Color.green;
		}
		else if("2" == quality){
			return blue;
		}
		else if("3" == quality){
			return purple;
		}
		return Color.yellow;
	}
	void SetSuiPainForEachGun(UILabel label, int id){
		Shop.ItemInfo itemInfo = WeaponUtils.getItemInfo(id)	;
		
		int need  = itemInfo.chip_num;
		int shi  = WeaponUtils.GetSuiPain(id);
		// Shows owned chips over chips needed, for example "3/10".
		label.text = shi +"/"+need;
		
	}
	void OnDisable(){
		// Leaving the page hides the model without destroying it, and OnEnable shows it again.
		// "EvolupClose" reaches the parameterless ShowGunModel overload.
		EventManager.UnRegisterEvent("EvolupClose", ShowGunModel);
		if(currentModel != null){
			ShowGunModel(false);
		}
	}
	
	void OnEnable(){
		EventManager.RegisterEvent("EvolupClose", ShowGunModel);
		if(currentModel != null){
			ShowGunModel(true);
		}
	}
	void SwitchGun(ClickObj obj){
		Shop.ItemInfo item = obj.item;
		if(item != null)
			ShowGun(item);
		// After the gun is shown, the clicked cell's EasyClick.SetPhotos updates the highlight.
		if(itemsDic.ContainsKey(obj.item.id)){
			
			GameObject topObj = itemsDic[obj.item.id];
			EasyClick c=topObj.GetComponent<EasyClick>();
			c.SetPhotos();
		
		}
		
	}
	/// <summary>
	/// Maps item id to its grid cell. InitGunListAndShow rebuilds it, and SwitchGun, RefreshPowers
	/// and EquipGunCallBack read it.
	/// </summary>
	Dictionary<int,GameObject> itemsDic= new Dictionary<int, GameObject>();
	
	public void ShowGun(Shop.ItemInfo item){
		// Passing true makes GetWeapon also store the gun as ShowingGun.
		ShowingWeapon = GetWeapon(WeaponUtils.getGun(item.id), item.id, true);		
		ShowGunModel(item.sourceid);

	}
	
	
	/// <summary>
	/// Destroys every old cell and clears itemsDic before rebuilding, so the map never keeps
	/// destroyed objects. Setting repositionNow has UIGrid lay out the new children.
	/// </summary>
	public void InitGunListAndShow(bool resetScrollView){
		//Destory
		foreach(Transform t in grid.GetChildList()){
			Destroy(t.gameObject);
		}
		itemsDic.Clear();
		
		bool chooseState = true ;
		
		EasyClick.getButtonGroups().Remove(1);
		foreach(Shop.ItemInfo	item in currentShowItems){
			// chooseState is true only for the first item, so only the first cell starts
			// highlighted.
			InstantiateGun(item, chooseState);
			if(chooseState){
				chooseState=false;
			}
		
		}
		grid.repositionNow=true;
		
		if(resetScrollView){
			ResetScrollView();
		}
	}
	
	
	/// <summary>
	/// An unowned gun gets a gray cell and shows NoHavePacks, with its chip count and an add button
	/// that leads to GotoSubPage. The equip button appears only for an owned, unequipped gun. The
	/// power label uses GetWeapon with false, so ShowingGun is untouched; an unowned gun is rated
	/// as level 1, jie 0.
	/// </summary>
	void InstantiateGun(Shop.ItemInfo shopItem, bool chooseState){
		PlayerData.Gun g = WeaponUtils.getGun(shopItem.id);
		bool hasTheGun = WeaponUtils.hasTheGun(shopItem.id);
		bool equiped = WeaponUtils.WeaponEquiped(shopItem.id);
		GameObject gg = NGUITools.AddChild(grid.gameObject, weaponPrefab);
		
		itemsDic[shopItem.id] = gg;
		UISprite top = gg.transform.Find("top").GetComponent<UISprite>();
		UISprite pic=gg.transform.Find("pic").GetComponent<UISprite>();
		UILabel name=gg.transform.Find("name").GetComponent<UILabel>();
		UILabel power=gg.transform.Find("power").GetComponent<UILabel>();
		Transform noHavePacks = gg.transform.Find("NoHavePacks");
		Transform equipIndication = gg.transform.Find("e");
		equipIndication.gameObject.SetActive(equiped);
		
		gg.GetComponent<UISprite>().color = hasTheGun? Color.white : Color.gray;
		pic.color = hasTheGun? Color.white : Color.gray;
		
		UILabel chip = noHavePacks.transform.Find("ChipInfo").GetComponent<UILabel>();
		ClickDelegate addBtn = noHavePacks.transform.Find("addbutton").GetComponent<ClickDelegate>();
		addBtn.target = gameObject;
		addBtn.methodname = "GotoSubPage";
		ClickObj obj1 = new ClickObj();
		
		obj1.item = shopItem;
		addBtn.SetParams(obj1);
		
		
		
		SetSuiPainForEachGun(chip, shopItem.id);
		
		noHavePacks.gameObject.SetActive(!hasTheGun);
		
		top.spriteName=quality2Pic(shopItem.quality);
		name.text=shopItem.name;
		pic.spriteName=shopItem.sourceid;
		
		power.text=Language.getString("火力")+GetWeapon(g,shopItem.id, false).getTotalFire(InitData.instance.wconfigs.gunmax);
		EasyClick c=gg.GetComponent<EasyClick>();
		c.target=gameObject;
		c.methodname="SwitchGun";
		// The same ClickObj is passed to the cell click (SwitchGun) and the equip button
		// (EquipTheGun).
		ClickObj obj=new ClickObj();
		obj.item=shopItem;
		c.SetParams(obj);
		
		GameObject light=gg.transform.Find("light").gameObject;
		c.lightObj = light;
		c.SetPhoto(chooseState);
		
		ClickDelegate btn = gg.transform.Find("EquipBtn").GetComponent<ClickDelegate>();
		btn.target = gameObject;
		btn.methodname = "EquipTheGun";
		btn.SetParams(obj);
		btn.gameObject.SetActive(hasTheGun && !equiped);
	}
	
	
	public void GoToSubWeaponPage(){
		ClickObj o = new ClickObj();
		o.item = WeaponUtils.getItemInfo(ShowingGun.id);
		GotoSubPage(o);
	}
	void GotoSubPage(ClickObj obj){
			// The static gun id must be set before the page is entered.
			SubWeapon._gunid = obj.item.id;
			PageController.instance.EnterPage(PageController.SUB_WEAPON,true);
		
	}
	
	public void UpdateAfterBuy(){
		InitGunListAndShow(false);
		
	}
	void ResetScrollView(){
		UIScrollView scroll=grid.transform.parent.GetComponent<UIScrollView>();
		scroll.ResetPosition();
	}
	
	/// <summary>
	/// A null gunInfo, meaning the gun is not owned, is replaced by a default at level 1, jie 0. A
	/// new Weapon is filled by GunToWeapon on every call.
	/// </summary>
	public WeaponConfig.Weapon GetWeapon(PlayerData.Gun gunInfo , int id, bool isShowingGun = false){
		if(gunInfo == null){
			gunInfo = new PlayerData.Gun();
			gunInfo.id = id;
			gunInfo.lv = 1;
			gunInfo.jie = 0;
		}
		if(isShowingGun){
			this.ShowingGun = gunInfo;
		}
		WeaponConfig.Weapon weapon=new WeaponConfig.Weapon();
		WeaponUtils.GunToWeapon(gunInfo, weapon);
		return weapon;
	}
	public void ShowHandGun(){
		SwitchGunList(ListType.HAND);
	}
	public void ShowMachineGun(){
		SwitchGunList(ListType.MACHINE);
	}
	public void ShowSnipGun(){
		SwitchGunList(ListType.SNIP);
	}
	public void ShowSpecialGun(){
		SwitchGunList(ListType.SPECIAL);
	}
	/// <summary>
	/// The category must contain at least one item, because index 0 is read right after the
	/// rebuild.
	/// </summary>
	void SwitchGunList(ListType type, bool resetScrollView = true){
		currentType = type;
		currentShowItems = Filter(type);
		InitGunListAndShow(resetScrollView);
		
		Shop.ItemInfo item = currentShowItems[0];
		this.ShowingWeapon = GetWeapon(WeaponUtils.getGun(item.id), item.id, true);
		ShowGunModel(item.sourceid);
	}
	string quality2Pic(string id){
		if(id=="1"){
			return "WQ_g";
		}else if(id=="2"){
			return "WQ_b";
		}else if(id == "3"){
			return "WQ_p";
		}else{
			return "WQ_y";
		}
		
	}
	
	//初始化背包数据
	public void SetData(){
		allItems=InitData.instance.shopinfo.itemlist;
		
		
	}
	List<Shop.ItemInfo > Filter(ListType type){
		// For example, SNIP is 2 and becomes shop type 4.
		int realType= (int)type+2;
		
		List<Shop.ItemInfo > ll=new List<Shop.ItemInfo >();
		foreach(Shop.ItemInfo item in allItems){
			if(item.type == realType ){
				ll.Add(item);
			}
		
		}
		return ll;
		
	}
	
	
	
	//升级枪械
	public void UpGunLevel(){
		// The order is: block at max level, then at too few coins against the cached
		// currentUpPrice, then request lv+1. The waiting tip stays up until UpByGoldToNetResult
		// hides it.
		if(!CheckLevel()){
			return;
		}
		if(InitData.instance.playerDatas.coins< currentUpPrice){
			ShowAskGoldDialog();
			return;
		}
		JsonData d1=new JsonData();
		d1["cmd"]="weapon";
		d1["method"]="upgradeGun";
		d1["id"]=this.ShowingWeapon.id;
		d1["tolv"]=ShowingGun.lv+1;
		d1["paytype"]="coins";
		HttpHelper.GetInstance().HttpReq(d1,UpByGoldToNetResult);
		WaitingTips.Show(string.Empty);
	
	}
	
	//升级枪阶
	public void UpGunEvol(){
		if(!CheckJie()){
			return;
		}
		// Owned chips are compared with the cached currentEvolPrice; the request asks for jie+1.
		if(WeaponUtils.GetSuiPain(ShowingGun.id) < currentEvolPrice){
			CommonUtils.ShowTips(Language.getString("碎片不足"));
			
			return ;
		}
		JsonData d1=new JsonData();
		d1["cmd"]="weapon";
		d1["method"]="jieUPGun";
		d1["id"]=ShowingWeapon.id;
		d1["tojie"]=ShowingGun.jie+1;

		HttpHelper.GetInstance().HttpReq(d1,UpEvolToNetResult);
		WaitingTips.Show(string.Empty);
		
	}
	public bool CheckLevel(){
		// Level counts up to the number of upgrade entries, so with 20 entries, level 20 is the
		// cap. jie starts at 0, so CheckJie caps it at evol.Count-1.
		if(this.ShowingGun.lv == InitData.instance.wconfigs.upgrade.Count){
			CommonUtils.ShowTips(Language.getString("您已升级到最高等级"));
			return false;
		}
		else{
			return true;
		}	
	}
	
	public bool CheckJie(){
		if(this.ShowingGun.jie == InitData.instance.wconfigs.evol.Count-1){
			CommonUtils.ShowTips(Language.getString("您已升级到最高等级"));
			return false;
			
		}else{
			return true;
		}
	}
	
	void RefreshPowers(){
		if(itemsDic.ContainsKey(ShowingGun.id)){
			GameObject gameobj = itemsDic[ShowingGun.id];
			// Reads the gun fresh from player data so the cell's power label reflects the level
			// just raised.
			PlayerData.Gun g=WeaponUtils.getGun(ShowingGun.id);
			
			gameobj.transform.Find("power").GetComponent<UILabel>().text=Language.getString("火力")+GetWeapon(g,ShowingGun.id).getTotalFire(InitData.instance.wconfigs.gunmax);
			
		}
	}
	
	void Update(){
		if(currentModel!=null){
			// Spins the model 30 degrees per second around Y.
			currentModel.transform.Rotate(0,-30*Time.deltaTime,0);
		}
	}
	
	void BuyGunCallBack(int id){
		foreach(Shop.ItemInfo item in currentShowItems){
			if(item.id == id){
				// The list is rebuilt only when the bought gun is in the shown category, keeping
				// the scroll position. This also reselects the first item.
				SwitchGunList(currentType, false);
				break;
			}
		}
		
		ShowGunModel(false);
		
	}
	void EquipGunCallBack(int id){
		if(!itemsDic.ContainsKey(id)){
			return;
		}
		
		// Every cell's equip mark and button is recomputed, not only the cell for the given id.
		foreach(KeyValuePair<int, GameObject> kv in itemsDic){
			int itemId = kv.Key;
			GameObject topObj = kv.Value;
			bool hasTheGun = WeaponUtils.hasTheGun(itemId);
			bool equiped = WeaponUtils.WeaponEquiped(itemId);
			topObj.transform.Find("e").gameObject.SetActive( equiped );
			topObj.transform.Find("EquipBtn").gameObject.SetActive(hasTheGun && !equiped);
		}
		
		
		
		
	}
	/// <summary>
	/// The local data is updated in this order: coins minus the cached price, then the matching
	/// gun's level raised. ShowGun runs after that, so the model, props and new price read the
	/// raised level.
	/// </summary>
	public void HandleUpSuc(){
		InitData.instance.playerDatas.coins-=currentUpPrice;
		EventManager.SendEvent("Value_Update",false);

		foreach(PlayerData.Gun g in InitData.instance.playerDatas.guns){
			if(g.id == ShowingWeapon.id){
				g.lv++;			
			}
		}
		Shop.ItemInfo itemInfo = WeaponUtils.getItemInfo(ShowingGun.id);
		ShowGun(itemInfo);
		
		RefreshPowers();
		
		if(_forceGuide){
			FinishForeGuide();
			TestClick.instance.ForceGuideBack(Language.getString("返回主界面"));
			
		}
		
		
		
	}
	public void HandleUpEvolSuc(){
		// Subtracts the cached evolution cost from the gun's chips.
		WeaponUtils.AddChip(ShowingGun.id, -currentEvolPrice);
		EventManager.SendEvent("Value_Update",false);
		WeaponUtils.ShowGunProps(ShowingGun,true,ShowingWeapon.name,true,ShowingWeapon.sourceid);
		Shop.ItemInfo itemInfo = WeaponUtils.getItemInfo(ShowingGun.id);
		ShowGun(itemInfo);
		RefreshPowers();
		ShowGunModel(false);
	}
	
	public void UpByGoldToNetResult(string text){
		// Null text means network failure, ret 0 means success, and any other ret is shown as a
		// tip. The waiting tip is hidden and the guide advanced in every case.
		if(text == null){
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
		}
		else{
			JsonData j=JsonMapper.ToObject(text);
			int ret=(int)j["ret"];
			if(ret==0){
				HandleUpSuc();
				
				GameEventReport.ReportEvent("up_gun");
			}else{
				CommonUtils.ShowTips(ret);
			}
		}
		
		WaitingTips.Hide();
		CheckDoNextGuide();
		
	}
	void CheckDoNextGuide(){
		GuiderManager.instance.RunAllNext(StageChoose.CNAME);
	}
	
	public void UpEvolToNetResult(string text){
		if(text == null){
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
		}
		else{
			JsonData j=JsonMapper.ToObject(text);
			int ret=(int)j["ret"];
			if(ret==0){
				HandleUpEvolSuc();
				
			}else{
				CommonUtils.ShowTips(ret);
			}
		}
		WaitingTips.Hide();
		
	}
	
	void UpdateGunProp(){
		// UpdatePrice also switches the owned and unowned button sets, so it runs before the props
		// are rebuilt.
		UpdatePrice();//需要根据是否购买过这个武器来更新最终的价格
		
		
		//destory props
		foreach(Transform t in propGrid.GetChildList()){
			Destroy(t.gameObject);
		}
		
		// Null becomes four zeros. Otherwise the array needs at least 8 entries, because GetCopy
		// reads index 7.
		int [] cupValues = WeaponUtils.GetUpData(ShowingGun);
		if(cupValues == null){
			cupValues = new int[4];
		}
		else{
			cupValues = GetCopy(cupValues);
		}
		double [] maxValues = WeaponUtils.getMaxValues(ShowingWeapon.id);
		maxValues = GetCopy(maxValues);
		
		for(int i=0; i<cupValues.Length;i++){
			GameObject gg=NGUITools.AddChild(propGrid.gameObject, propPrefab);
			Prop prop=gg.GetComponent<Prop>();
			prop.SetValues(id2Name(i), id2Prop(i),cupValues[i],(float) maxValues[i]);
			
		}
		propGrid.repositionNow=true;
	}
	/// <summary>
	/// Picks source entries 1, 3, 6 and 7 for rows 0 to 3, which id2Name labels damage, fire rate,
	/// clip and reload.
	/// </summary>
	int[] GetCopy(int[] upvalues){
		int[] res = new int[4];
		res[0] = upvalues[1];
		res[1] = upvalues[3];
		res[2] = upvalues[6];
		res[3] = upvalues[7];
		
		return res;
	}
	double[] GetCopy(double[] maxValues){
		double[] res = new double[4];
		res[0] = maxValues[1];
		res[1] = maxValues[3];
		res[2] = maxValues[6];
		res[3] = maxValues[7];
		
		return res;
	}
	
	
	/// <summary>
	/// Rows 0, 1 and 2 map to atk, spd and clip; any other row maps to load.
	/// </summary>
	public float id2Prop(int i){
		if(i==0){
			return (float)ShowingWeapon.atk;
		}else if(i==1){
			return (float)ShowingWeapon.spd;
		}else if(i==2){
			return (float)ShowingWeapon.clip;
		}else {
			return (float)ShowingWeapon.load;
		}
		
	}
	
	public string id2Name(int i){
		if(i==0){
			return Language.getString("伤害");
		}else if(i==1){
			return Language.getString("射速");
		}else  if(i==2){
			return Language.getString("弹夹");
		}else{
			return Language.getString("换弹");
		}
		
	}
	
	/// <summary>
	/// An owned gun uses idx 0, with prices from WeaponUtils and the coin icon. An unowned gun uses
	/// idx 1, with the shop price, its costitem icon and chip_num as the chip cost.
	/// </summary>
	void UpdatePrice(){
		int idx ;
		if(WeaponUtils.hasTheGun(ShowingGun.id)){
			idx=0;
			currentUpPrice = WeaponUtils.GetUpPrice(ShowingGun);
			
			currentEvolPrice = WeaponUtils.GetEvolPrice(ShowingGun);
			
			costIcon.spriteName="coins_pve";
		}
		else{
			idx=1;
			Shop.ItemInfo item = WeaponUtils.getItemInfo(ShowingWeapon.id);
			currentUpPrice = item.price;
			costIcon.spriteName=item.costitem+"_pve";
			
			currentEvolPrice = item.chip_num;
			
		}
		
		
		upgradePrice.text= currentUpPrice == -1? Language.getString("已满级"):currentUpPrice+"";
		
		int evolSuiPian = WeaponUtils.GetSuiPain(ShowingGun.id);
		// For example, 5 chips against a cost of 10 shows "5/10".
		evolPrice.text= currentEvolPrice == -1? Language.getString("已满阶"):evolSuiPian+"/"+currentEvolPrice;

		upLevelButtons[idx].SetActive(true);
		upLevelButtons[1-idx].SetActive(false);
		
		upEvolButtons[idx].SetActive(true);
		upEvolButtons[1-idx].SetActive(false);
		
		
		
		// The dot and the enabled state both require owned chips of at least currentEvolPrice.
		upEvolButtons[idx].transform.Find("dot").gameObject.SetActive(evolSuiPian >= currentEvolPrice);
		upEvolButtons[idx].GetComponent<UIButton>().isEnabled = evolSuiPian >= currentEvolPrice;
		
	}
	public void BuyGunUseOther(){
		PageController.instance.EnterPage(PageController.STORE,true);
	}
	public void BuyGunUseSuiPian(){
		this.BuyGun(true);
	}
	public void BuyGun(bool useSuipian){
		
		Shop.ItemInfo itemInfo = WeaponUtils.getItemInfo(ShowingGun.id);
		if(useSuipian){
			// costitem is set on the ItemInfo returned by getItemInfo before that item goes to
			// BuyWeapon.
			itemInfo.costitem = "suipian";
		}
		WeaponUtils.BuyWeapon(itemInfo,false, null,ShowAskGoldDialog, ShowDialog);
	}

	public void ShowGunModel(bool ifshow)
	{
		if (currentModel != null)
		{
			currentModel.SetActive(ifshow);
		}
	}
	
	
	public void EquipTheGun(ClickObj  gun){
		int type = gun.item.type;
		// Type 4 is the SNIP category from Filter, so sniper guns use "putonSnipeGun".
		string s2 = (type == 4)? "putonSnipeGun" :"putonGun";
		this.WearEquip2Net(0,gun.item.id,s2);
	}
	/// <summary>
	/// Called after a successful wear request. It writes upgradingID into the first battle slot,
	/// either the sniper slot or the normal slot; the gun it replaces moves into an empty second
	/// slot, as the server and the other wear handlers (BaseEquip, WeaponBagPanel) do.
	/// </summary>
	public override void HandleWear ()
	{
		bool bbb = WeaponUtils.IsSnipGun(upgradingID);
		List<int> slots = bbb ? InitData.instance.playerDatas.battleSnipeGun : InitData.instance.playerDatas.battleGuns;
		// -1 marks an empty second slot. For example, [7,-1] becomes [9,7] when 9 is worn, but
		// [7,8] becomes [9,8].
		if(slots[1] == -1) slots[1] = slots[0];
		
		if(!bbb){
			InitData.instance.playerDatas.battleGuns[0]=upgradingID ;
		}else{
			InitData.instance.playerDatas.battleSnipeGun[0]=upgradingID ;
			
		}
	}
	/// <summary>
	/// Parameterless form registered for "EvolupClose".
	/// </summary>
	public void ShowGunModel()
	{
		ShowGunModel(true);
	}
	
}
