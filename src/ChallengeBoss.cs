/*
 * Runs the boss version of the survival challenge screen: one tab per boss_fb_config entry and a
 * rotatable 3D model of the selected boss. SetView calls UpdateMonsterModel, which replaces the
 * previous model with Enemy_Models[ModelId-1] at the world point behind model2DPoint. It scales
 * the model from Model_Scales, registers it with TestClick and points SpinWithMouse at it.
 * HandleGetInfo reads body.boss into surviveDic and selects tab 0. GoRound2Net sends a start
 * request of type boss whose ID is the tab index plus 1.
 */
using System.Collections.Generic;
using static Guider;
using LitJson;
using UnityEngine;
using Fentedor.GameNetwork;

internal class ChallengeBossToggleItem{

	public void SetData(JsonData valData){
	}

}

public class ChallengeBoss : ChallengeSurvival
{
	public UnityEngine.GameObject[] Enemy_Models;
	public SpinWithMouse SpinWithMouse;

	private GameObject _bossModel;

	public Transform model2DPoint;

	private Camera Cam3d;
	private Camera Camui;

	private Vector3 modelPos;
	private Quaternion modelQuaternion;

	/// <summary>
	/// Keyed by enemy ModelId; every model a boss uses needs an entry, or the lookup in
	/// UpdateMonsterModel throws.
	/// </summary>
	private Dictionary<int,float> Model_Scales;

	void Awake(){
		Model_Scales = new Dictionary<int, float>{
			{1,0.35f},	//舵手
			{15,0.01f},	//坦克
			{16,0.35f},	//肉弹
			{17,0.6f},	//火焰
			{18,3.5f},	//吉普车
			{19,0.35f},	//黄蜂
			{20,0.35f},	//毒狐
			{21,0.35f},	//蝎子
			{22,0.35f},	//蜜蜂
		};
		Cam3d = GameObject.Find("CharacterCamera").GetComponent<Camera>();
		Camui = Object.FindObjectOfType<UICamera>().GetComponent<Camera>();
		// The model spawn point is converted from the UI camera to the 3D camera once, so every
		// later boss appears at the same spot.
		modelPos = WeaponUtils.UI2World(Camui, Cam3d, model2DPoint.position);
		modelQuaternion = Quaternion.Euler(new Vector3(0, 160, 0));
	}

	void OnDisable()
	{
		// The model is only unregistered and hidden here; it is replaced on the next SetView.
		if (_bossModel != null)
		{
			TestClick.instance.RemoveSpecialobj(_bossModel);
			HideAvatar(true);
		}
	}

	void OnEnable(){
		HideAvatar(false);
	}

	protected override void InitToggle (){
		
		TogglesObjects = new List<GameObject>();

		int count = FbConfigs.Count;

		for (int i=0; i<count; i++) {
			GameObject grid = transform.FindChild ("right/tabs/Grid").gameObject;
			GameObject clone = NGUITools.AddChild (grid, prefabTab); 
			TogglesObjects.Add (clone);
			UIEventListener.Get (clone).onClick = HandleToggleSelect;

			BossFbConfig config = FbConfigs [i];

			clone.transform.FindChild ("lbName").GetComponent<UILabel> ().text = Language.getString (config.chaptername);
			clone.transform.FindChild ("lbCnt").GetComponent<UILabel> ().text = "0";
			// The tab icon's sprite name is the ModelId of the config's first enemy.
			string iconName = InitData.instance.enemyConfigDic[config.id[0]].ModelId+"";
			clone.transform.FindChild ("monsterIcon").GetComponent<UISprite> ().spriteName = iconName;
		}
	}

	/// <summary>
	/// Despite the name, true hides the model and false shows it.
	/// </summary>
	protected override void HideAvatar(bool visible)
	{
		if (_bossModel != null)
		{
			_bossModel.SetActive(!visible);
		}
	}

	protected override void SetView(Guider.BattleType kind, int round){
		base.SetView (kind, round);

		UpdateMonsterModel();
	}

	void UpdateMonsterModel(){
		BossFbConfig config = FbConfigs [curToggleIndex];

		int modelID = InitData.instance.enemyConfigDic[config.id[0]].ModelId;

		DebugCustom.Log ("UpdateMonsterModel..................."+curToggleIndex +"..modelID.."+modelID);

		if (_bossModel != null){
			TestClick.instance.RemoveSpecialobj (_bossModel);
			GameObject.Destroy(_bossModel);
		}

		// ModelId is 1-based, so id 1 uses the first prefab.
		GameObject enemyModel = Enemy_Models [modelID-1];

		_bossModel = GameObject.Instantiate(enemyModel, modelPos, modelQuaternion) as GameObject;


		// The indicator component is switched off because this copy is only for display.
		if (_bossModel.GetComponent<ZomIndicator>() != null){
			_bossModel.GetComponent<ZomIndicator>().enabled = false;
		}
		if (_bossModel != null)
		{
			float num = Model_Scales[modelID];
			_bossModel.transform.localScale = new Vector3(num, num, num);
		}
		TestClick.instance.AddSpecialObj (_bossModel);

		if (this.SpinWithMouse != null){
			this.SpinWithMouse.target = _bossModel.transform;
		}
	}

	protected override void HandleGetInfo(string obj){
		JsonData json = JsonMapper.ToObject (obj);

		// Only ret 0 is handled; any other reply leaves the tabs unchanged.
		if ((int)json ["ret"] == 0) {					
			surviveDic = JsonMapper.ToObject<Dictionary<string,SurvivalBuyInfo>>(json["body"]["boss"].ToJson());
			UpdateToggleStatus ();	

			SelectToggle (0);
		}
	}

	protected override List<BossFbConfig> FbConfigs
	{
		get
		{
			return InitData.instance.boss_fb_config;
		}
	}

	public override void GoRound2Net(){
		JsonData json = new JsonData ();
		json ["cmd"] = "dailyfight";
		json ["method"] = "startGame";
		json["type"] = System.Enum.GetName(typeof(MethodType), MethodType.boss);
		
		// The server expects a 1-based boss ID, so tab 0 is sent as 1.
		json ["ID"] = curToggleIndex+1;

		WaitingTips.Show (string.Empty);
		HttpHelper.GetInstance ().HttpReq (json, ParseGoRoundResult);
	}

	protected override void HandleStartBattle(GameObject go){
		Guider.game = GameType.CHALLENGE_BOSS;
		StartBattle (BattleType.CHALLENGE_BOSS);			
	}

	/// <summary>
	/// Hiding the left info also hides the boss model, and showing it shows the model.
	/// </summary>
	protected override void HideShowLeftInfo (	bool isHide)
	{
		base.HideShowLeftInfo (isHide);
		HideAvatar (isHide);
	}

}
