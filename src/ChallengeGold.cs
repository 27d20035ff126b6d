/*
 * Runs a daily challenge panel. On enable it finds its labels and start button by child path,
 * picks one random machine gun as the only weapon for the challenge, and spawns that gun's model
 * in front of the weapon camera, where it spins. It also shows the challenge requirement and
 * whether today's single attempt is still free. Pressing start copies the current character's
 * stats and the gun's settings into static Guider fields, then sends a "dailyfight" request. A
 * successful reply picks the stage by map id, stamps the attempt time, saves player data and loads
 * the battle scene after a sound and a 1.5 second wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Fentedor.Charater;
using Fentedor.GameNetwork;
using System.Globalization;
/// <summary>
/// Challenge 挑战模式 每日
/// </summary>
public class ChallengeGold : MonoBehaviour   
{
	 /// <summary>
	 /// InitComponent replaces whatever was assigned here with a one-element array holding the
	 /// bgEq0 child.
	 /// </summary>
	 public GameObject[] guns;
	 public GameObject[] gunsExtra; 
	
	 /// <summary>
	 /// InitComponent also overwrites this, with a single entry for award0.
	 /// </summary>
	 public GameObject[] stageBonus;
		
     private UILabel lbGunInfo;
    private UILabel lbTargetDesc;
    private UILabel lbRequmentDesc;
    private UILabel lbExtraTimes;
    private UIButton _startButton;

    /// <summary>
    /// UpdateModelLabels writes indexes 0, 1 and 2 (quality, name, fire power), so this array needs
    /// at least three labels.
    /// </summary>
    public UILabel[] modelLabels; //0,1 是 quality和武器名 修改颜色 
	
	//3D预览界面
	private Camera Cam3d;
	private Camera Camui;
	 public GameObject weaponPrefab;
	private GameObject currentModel;
	/// <summary>
	/// qua and pos are set in FormatDatas and used as the spawn rotation and position of every gun
	/// model.
	/// </summary>
	private Quaternion qua;
    private Vector3 pos;
    public Transform point;

    /// <summary>
    /// SetCanUseGunsInChal fills this with exactly one weapon, and both SwitchGunList and
    /// SetGunListAndWeaponId read index 0.
    /// </summary>
    private List<WeaponConfig.Weapon> ChalGuns;//可用的武器池
    private List<Shop.ItemInfo> allItems;
    private WeaponUnion.ListType currentType;//selected type gun
    private WeaponConfig.Weapon ShowingWeapon;//来决定model显示以及目标显示
    private PlayerData.Gun ShowingGun;
	public Color purple;
    public Color blue;
	/// <summary>
	/// The order matters: labels must be found before UpdatePanelLabels writes them, and ChalGuns
	/// must be filled before FormatDatas reaches SwitchGunList, which reads ChalGuns[0].
	/// </summary>
	void OnEnable(){
        InitComponent();
        SetCanUseGunsInChal();
        FormatDatas();
        UpdatePanelLabels();
    }
    /// <summary>
    /// The model is only unregistered and hidden here; the next OnEnable goes through ShowGunModel,
    /// which destroys it and spawns a new one.
    /// </summary>
    void OnDisable()
    {
        if (currentModel != null)
        {
            TestClick.instance.RemoveSpecialobj(currentModel);

            if (currentModel != null)
            {
                currentModel.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Each path must exist under this transform, or GetComponent is called on a missing child. The
    /// click handler is assigned with '=', so enabling the panel again replaces it instead of
    /// adding a second handler.
    /// </summary>
    void InitComponent()
    {
        _startButton = transform.FindChild("infoContainer/StartFight").GetComponent<UIButton>();
        lbTargetDesc = transform.FindChild("infoContainer/InfoBg/bgTarget/LbTargetDesc").GetComponent<UILabel>();
        lbGunInfo = transform.FindChild("middle/GunInfo/lbName").GetComponent<UILabel>();
        lbRequmentDesc = transform.FindChild("right/desc/Label").GetComponent<UILabel>();
        lbExtraTimes = transform.FindChild("right/times/Label").GetComponent<UILabel>();

        int stageBonusLen = 1;
        stageBonus = new GameObject[stageBonusLen];
        for (int i = 0; i < stageBonusLen; ++i)
        {
            stageBonus[i] = transform.FindChild("infoContainer/InfoBg/bgRewards/award" + i).gameObject;
        }
        int gunsLen = 1;
        guns = new GameObject[gunsLen];
        for (int i = 0; i < gunsLen; i++)
        {
            guns.SetValue(transform.FindChild("infoContainer/InfoBg/bgEquips/bgEq" + i).gameObject, i);
        }
        UIEventListener.Get(_startButton.gameObject).onClick = HandlerStartFb;
    }

    private void HandlerStartFb(GameObject go)
    {
        DebugCustom.Log("HandlerStartFb.." + go.name);
        StartBattle();
    }
    void FormatDatas()
    {
        Cam3d = GameObject.Find("WeaponCamera").GetComponent<Camera>();
        Camui = (Camera)FindObjectOfType<UICamera>().GetComponent<Camera>();
        pos = WeaponUtils.UI2World(Camui, Cam3d, point.position);
        qua = Quaternion.Euler(new Vector3(0, -90, 0));

        allItems = InitData.instance.shopinfo.itemlist;
        // The type is stored in currentType, but the weapon shown is ChalGuns[0] whatever type is
        // passed.
        SwitchGunList(WeaponUnion.ListType.MACHINE); //初始是冲锋枪
    }
    void UpdatePanelLabels()
    {
        // Random.Range with ints excludes the upper bound, so with 3 configs targetindex is 0, 1
        // or 2.
        int guncount = InitData.instance.gold_fb_config.Count;
        int targetindex = Random.Range(0, guncount);
       
        // The random index is kept in Guider.point until Proceed2Chall puts the server's map there.
        Guider.point = targetindex;
        
        DailyFightConfig mydfc = InitData.instance.gold_fb_config[targetindex];

        // The requirement text reads "hold the position" followed by the config's changeTime in
        // seconds.
        lbRequmentDesc.text = Language.getString("坚守阵地") + mydfc.changeTime + Language.getString("秒");

        //********************************每日数据***********************************
        string now = System.DateTime.Now.Date.ToString(CultureInfo.CurrentCulture);

        // dailyfight.t is read as Unix seconds of the last attempt.
        long time = InitData.instance.playerDatas.dailyfight.t;
        // 1970-01-01 is converted to local time so that adding t seconds gives the local date of
        // the last attempt; t = 0 yields 1970, which never equals today.
        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        System.DateTime now1 = startTime.AddSeconds(time);
        string now2 = now1.Date.ToString(CultureInfo.CurrentCulture);

        // One attempt per calendar day: if the local date of the last attempt differs from today's
        // date string, 1 attempt is left, otherwise 0, and 0 is shown in red with the [ff0000]
        // color tag.
        int chanlefttimes = (now != now2) ? 1 : 0;
        string sChance = (chanlefttimes > 0) ? chanlefttimes.ToString() : "[ff0000]" + chanlefttimes;

        lbExtraTimes.text = Language.getString("今日剩余挑战次数:") + sChance + Language.getString("次");
        _startButton.isEnabled = chanlefttimes > 0;
        DebugCustom.Log("..buttonEnable.."+_startButton.enabled+"..isEnabled."+_startButton.isEnabled);        
    }
    void Update()
    {
        if (currentModel != null)
        {
            // This spins the model about its Y axis at 30 degrees per second, scaled by frame
            // time.
            currentModel.transform.Rotate(0, -30 * Time.deltaTime, 0);
        }
    }
    void SwitchGunList(WeaponUnion.ListType type)
    {
        currentType = type;
        WeaponConfig.Weapon curw = ChalGuns[0];
        // GetWeapon uses the player's own copy of the gun when getGun finds one and a level 1, jie
        // 0 default otherwise. It also stores the gun in ShowingGun.
        ShowingWeapon = GetWeapon(WeaponUtils.getGun(curw.id), curw.id, true);
        ShowGunModel(curw.sourceid);
    }
    /// <summary>
    /// ShowingWeapon must be set before this runs, because the scale and labels read it. The
    /// previous model is unregistered and destroyed first, so only one spawned model exists at a
    /// time. The prefab is loaded from Resources under GunPic/&lt;model&gt;.
    /// </summary>
    public void ShowGunModel(string model)
    {
        if (currentModel != null)
        {
            TestClick.instance.RemoveSpecialobj(currentModel);
            Destroy(currentModel);
            
        }
        GameObject resource = Resources.Load("GunPic/" + model) as GameObject;
        currentModel = Instantiate(resource, pos, qua) as GameObject;
        currentModel.transform.localScale *= (float)ShowingWeapon.scale;
        TestClick.instance.AddSpecialObj(currentModel);
        UpdateModelLabels();
    }
    void UpdateModelLabels()//修改文本 颜色
    {
        // The quality string drives both the label text and the color from GetModelColor.
        string quality = WeaponUtils.getItemInfo(ShowingWeapon.id).quality;
        string sc = WeaponUtils.quality2string(quality);
        Color c = GetModelColor(quality);
        modelLabels[0].text = sc;
        modelLabels[0].color = c;
        modelLabels[1].color = c;
        modelLabels[1].text = ShowingWeapon.name;
        modelLabels[2].text = Language.getString("火力:") + ShowingWeapon.getTotalFire(InitData.instance.wconfigs.gunmax);
        lbGunInfo.color = c;
        lbGunInfo.text = string.Empty;
    }
    void UpdateGunIcon()
    {
        // The loop bound of 1 matches the single slot InitComponent puts in guns.
        for (int i = 0; i < 1; ++i )
		{
			//picked
			Transform spPick = guns[i].transform.Find("bgEqIcon");
			Transform spTitle = guns[i].transform.Find("bgTitle");

			int fire = (int)ShowingWeapon.getTotalFire( InitData.instance.wconfigs.gunmax );
			guns[i].GetComponentInChildren<UILabel>().text = Language.getString(ShowingWeapon.name)+Language.getString("Atk")+"："+ShowingWeapon.atk;
            UISprite gunIconSp = spPick.GetComponent<UISprite>();
			gunIconSp.spriteName = ShowingWeapon.sourceid; 

            UISprite gunTitleSp = spTitle.GetComponentInChildren<UISprite>();
			string gunTitle = WeaponUtils.getTitleSpriteNameById( ShowingWeapon.id );
			gunTitleSp.spriteName = gunTitle;
		}
    }
    /// <summary>
    /// Maps "1" to green and "2" and "3" to the inspector colors blue and purple; any other value,
    /// including "4", falls through to yellow.
    /// </summary>
    private Color GetModelColor(string quality)
    {
        if ("1" == quality)
            return Color.green;
        else if ("2" == quality)
            return blue;
        else if ("3" == quality)
            return purple;
        //4 是黄色
        return Color.yellow;
    }
    /// <summary>
    /// A null gunInfo is replaced by a level 1, jie 0 gun with the given id.
    /// WeaponUtils.GunToWeapon fills a new Weapon from it, so each call returns a fresh object.
    /// </summary>
    public WeaponConfig.Weapon GetWeapon(PlayerData.Gun gunInfo,int id , bool isShowingGun = false)
    {
        if (gunInfo == null)
        {
            gunInfo = new PlayerData.Gun();
            gunInfo.id = id;
            gunInfo.lv = 1;
            gunInfo.jie = 0;
        }
        if (isShowingGun)
        {
            ShowingGun = gunInfo;
        }
        WeaponConfig.Weapon weapon = new WeaponConfig.Weapon();
        WeaponUtils.GunToWeapon(gunInfo,weapon);
        return weapon;
    }
    public void StartBattle() //挑战模式
    {
        // The battle scene reads the current character's attack, defense and HP through static
        // Guider fields.
        YYCharacter myc = YYCharacterModel.GetInstance().getCurCharacter();
        Guider.atk = myc.m_curCharacterInfo.m_atk;
        Guider.def = myc.m_curCharacterInfo.m_def;
        Guider.hp = myc.m_curCharacterInfo.m_hp;
        Guider.Type = Guider.BattleType.CHALLENGE;
        Guider.playerdata = InitData.instance.playerDatas;

        // As written, SetGunListAndWeaponId returns true, so execution always goes on to the
        // request.
        if (!SetGunListAndWeaponId(Guider.Type))
        {
            return;
        }
        switch (Guider.Type)
		{
            case Guider.BattleType.CHALLENGE:
                GoRound2Net(Guider.BattleType.CHALLENGE, 0, 0);
                break;
        }
    }
    public int PickAMachineGun()
    {
        // When ChooseARandomGun returns -1, the id is drawn at random from the shop's machinegun
        // list instead.
        int id = WeaponUtils.ChooseARandomGun();
        if (id == -1)
        {
            List<Shop.ItemInfo> tankls = InitData.instance.shopinfo.typelist.machinegun;
            int r2 = Random.Range(0, tankls.Count);
            return tankls[r2].id;
        }
        return id;
    }
    private void SetCanUseGunsInChal()
    {
        int giftgunid = PickAMachineGun();
        WeaponConfig.Weapon curw = WeaponUtils.Id2Weapon(giftgunid);
        ChalGuns = new List<WeaponConfig.Weapon> { curw};
    }
    private bool SetGunListAndWeaponId(Guider.BattleType type)
    {
        switch(type){
            case Guider.BattleType.CHALLENGE:
                Guider.WeaponId = ChalGuns[0].id;
                Guider.GunList = WeaponList2GunConfigs(ChalGuns);
                break;
        }
        return true;
    }
    /// <summary>
    /// Copies one weapon's stats into a battle GunConfig, renaming fields (sta to hitProbability,
    /// cri to headDamage, clip to ammoCount) and casting to float or int as GunConfig needs.
    /// </summary>
    List<GunConfig> WeaponList2GunConfigs(List<WeaponConfig.Weapon> weapons)
    {
        List<GunConfig> gunConfigs = new List<GunConfig>();
        foreach (WeaponConfig.Weapon weapon in weapons)
        {
            GunConfig gc = new GunConfig();
            gc.id = weapon.id;
            gc.hitProbability = weapon.sta;
            gc.reloadTime = (float)weapon.load;
            gc.speed = (float)weapon.spd;
            gc.tapSpeed = (float)weapon.tapspd;
            gc.icon = weapon.sourceid;
            gc.headDamage = (float)weapon.cri;
            gc.zoomType = weapon.ismirror;
            gc.ammoCount = (int)weapon.clip;
            gc.attackDamage = (float)weapon.atk;
            gc.aim = (int)weapon.aim;
            gc.backfree =  weapon.backfre;
            gc.backmax =  weapon.backmax;
            gc.backup =  weapon.backp;
            gc.stacha = weapon.stacha;
            gunConfigs.Add(gc);
        }
        return gunConfigs;
    }
    public void GoRound2Net(Guider.BattleType type, int chapter, int level)
    {
        string method = null;
        string battletype = null;
        string cmd = null;
        JsonData note = new JsonData();
        switch (type)
        {
            case Guider.BattleType.CHALLENGE:
                cmd = "dailyfight";
                method = "startGame";
                // Enum.GetName yields the member name, so the request's type field is "daily".
                battletype = System.Enum.GetName(typeof(Guider.MethodType), Guider.MethodType.daily);
                break;
        }
        note["cmd"] = cmd;
        note["method"] = method;
        note["type"] = battletype;
        // The waiting tip opened here is closed at the end of ParseGoRoundResult.
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(note, ParseGoRoundResult);
    }  
    /// <summary>
    /// A null result counts as a network failure, and a nonzero ret is passed to ShowTips as an
    /// error code. WaitingTips.Hide runs after every branch.
    /// </summary>
    public void ParseGoRoundResult(string result)
    {
        if (result == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData respond = JsonMapper.ToObject(result);
            int ret = (int)respond["ret"];
            if (ret == 0)
            {
                string cmd = (string)respond["cmd"];
                string method = (string)respond["method"];
                
                if (cmd == "dailyfight")
                {
                    int mapID = (int)respond["body"]["mapID"];
                    Proceed2Chall(mapID);
                }
                // BattleKey is set after Proceed2Chall starts the coroutine. It is still in place
                // before the scene loads, because loadRound waits 1.5 seconds first.
                Guider.BattleKey = (string)respond["body"]["key"];
            }
            else
            {
                CommonUtils.ShowTips(ret);
            }
        }
        WaitingTips.Hide();
    }
    
    public void Proceed2Chall(int mapid)
    {
        // The server's map id replaces the random index set in UpdatePanelLabels. FindIndex gives
        // -1 when no config has that mapId.
        Guider.point = Guider.chooseStage = InitData.instance.gold_fb_config.FindIndex(c => c.mapId == mapid);
        Guider.game = PageController.CHALLENGE_GOLD;
        Guider.ShowDailyFavor = true;
        Guider.goldRewarded = 0;
        // Saving this stamp makes the next UpdatePanelLabels see today's date and show 0 attempts
        // left.
        InitData.instance.playerDatas.dailyfight.t = (int)CommonUtils.getCurrentTimeStamp(); //记录挑战次数
        InitData.instance.UpdatePlayerData(); //每日挑战
        StartCoroutine(loadRound());
    }
    IEnumerator loadRound()
   {
       // This needs an AudioSource on the same object; the 1.5 second wait lets the sound play
       // before the scene loads.
       this.audio.Play();
       yield return new WaitForSeconds(1.5f);
       LevelManager.Instance.LoadBattleScene(Guider.chooseStage, Guider.Type, Guider.point);
   }
	
}
/// <summary>
/// Plain data holder with public integer fields and no behavior of its own.
/// </summary>
public class SurvivalBuyInfo
{
	public int used;
	public int buytime;
	public int t; //记录购买continue的time
	public int leftTime; //剩余时间

}
