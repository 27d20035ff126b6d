/*
 * Runs the survival-challenge screen: it builds one tab per survive stage config, asks the server
 * for each stage's purchase and usage counts, and shows the selected stage's lock state, remaining
 * tries, power against a fixed need, equipped main guns and battle props. Start wires the UI and
 * builds the tabs, loads the main-gun list, selects the first tab and then sends the async info
 * request; the reply fills surviveDic, which gates the start button. Starting a fight copies
 * character stats, the chosen stage and the gun list into static Guider fields, sends a startGame
 * request and loads the battle scene after a short delay. The weapon and prop bag panels are
 * created on first use and report back through callbacks that refresh the slot displays.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

using Fentedor.GameNetwork;

using LitJson;

using Fentedor.Charater;

public class ChallengeSurvival : MonoBehaviour
{
    /// <summary>
    /// Fixed requirement that StartBattle compares with the player's power and UpdateFireShow
    /// prints as the recommended value; the shown code only sets it here.
    /// </summary>
    private int CurrentFireNeed = 100;
    /// <summary>
    /// Holds one tab per FbConfigs entry at the same index, so a tab's list index is also the
    /// config index and curToggleIndex. InitToggle replaces whatever the Inspector assigned.
    /// </summary>
    public List<GameObject> TogglesObjects;
    /// <summary>
    /// Keyed by the stage config ID as a string and stays null until HandleGetInfo succeeds;
    /// UpdateToggleStatus writes each entry's leftTime.
    /// </summary>
    protected Dictionary<string, SurvivalBuyInfo> surviveDic;

    /// <summary>
    /// SetGunInfo reads exactly indexes 0 and 1, so this array needs at least two slot objects.
    /// </summary>
    public GameObject[] guns;
    private UILabel _lbCurrentFire;

  
    private UILabel _lbGunInfo;
    private UILabel _lbTargetDesc;
    private UILabel _lbExtraTimes;
    private UILabel _lbStageTip;

    private UIButton _btnStartFight;
    private List<Shop.ItemInfo> allItems;
    /// <summary>
    /// extraProps, propPhotoes and propValues are indexed by position in playerDatas.battleProps,
    /// so each needs at least that many entries.
    /// </summary>
    public GameObject[] extraProps;
    public UISprite[] propPhotoes;
    public UILabel[] propValues;
    /// <summary>
    /// The player's equipped battle guns in slot order, rebuilt by SetCanUseGunsInMain; its first
    /// entry becomes Guider.WeaponId.
    /// </summary>
    private List<WeaponConfig.Weapon> MainGuns;
    private List<WeaponConfig.Weapon> AllGuns;


    private List<Shop.ItemInfo> allequip;
    #region 控制换武器，换配件
    public GameObject weaponBagPrefab;
    /// <summary>
    /// Created on first open by ShowBagPanel, then only toggled with SetActive.
    /// </summary>
    GameObject instanceWeaponBagPanel;

    public GameObject extraEqBagPrefab;
    /// <summary>
    /// Created on first open by ShowExtraEqBag, then only toggled with SetActive.
    /// </summary>
    GameObject instanceExtraEqBagPanel;
    #endregion
   
    /// <summary>
    /// SetView stores these two; the bag panel and the wear callback reuse them to refresh the
    /// current stage.
    /// </summary>
    private Guider.BattleType _currentBattleType;
    int _currentRound = 0;

    /// <summary>
    /// Refreshed from playerDatas.power by UpdateFireShow each time a view is set.
    /// </summary>
    private double myCurrentFire;
    private UILabel _lbRecommendFire;

    private GameObject _rightView;
    private GameObject _middleView;

    #region 每日任务和限时活动特别增加
    public GameObject prefabTab;
    #endregion

    public GameObject viewFireNotEnough;
    public GameObject viewMissionFailed;
   
    /// <summary>
    /// Zero-based tab index; the server request sends it plus one as the stage ID.
    /// </summary>
    protected int curToggleIndex = 0;

    // 上一个选中的toggle在主武器选择时变成false
    private UIToggle _lastToggle;

    /// <summary>
    /// Derived from playerDatas.mainPve by UpdateFbMaxInfo and used to lock stages whose story
    /// requirement is not yet reached.
    /// </summary>
    protected int maxChapter = 0;
    protected int maxPoint = 0;

    /// <summary>
    /// Tints applied to a tab's sprite and name label when it is locked or unlocked.
    /// </summary>
    public Color colorDark;
    public Color colorNormal;

    #region 初始化  
    /// <summary>
    /// InitComponent must run first because it finds the labels and builds the tabs.
    /// SetCanUseGunsInMain must come before SelectToggle, since SetView reaches SetGunInfo, which
    /// reads MainGuns. Until the async GetSvrInfo reply arrives, surviveDic is null, so the start
    /// button stays disabled.
    /// </summary>
    void Start()
    {
        InitComponent();
        SetCanUseGunsInMain();
        SelectToggle(0);
        GetSvrInfo();
    }

    /// <summary>
    /// Unity calls this before Start on the first activation, so HideAvatar checks for a null view
    /// and UpdateToggleStatus does nothing while surviveDic is null; on later re-enables it
    /// refreshes unlock state and remaining counts.
    /// </summary>
    void OnEnable()
    {
        HideAvatar(false);
        UpdateFbMaxInfo();
        UpdateToggleStatus();
    }

    private void GetSvrInfo()
    {
        JsonData jdReq = new JsonData();
        jdReq["cmd"] = "dailyfight";
        jdReq["method"] = "getInfo";
        HttpHelper.GetInstance().HttpReq(jdReq, this.HandleGetInfo);
    }

    /// <summary>
    /// Only a zero "ret" is handled; other codes leave the screen as it was. After parsing
    /// body.survive, it recomputes counts and locks and reselects the first tab, so the start
    /// button state reflects the new data.
    /// </summary>
    protected virtual void HandleGetInfo(string obj)
    {
        JsonData jd = JsonMapper.ToObject(obj);
        int ret = (int)jd["ret"];
        if (ret == 0)
        {
            surviveDic = JsonMapper.ToObject<Dictionary<string, SurvivalBuyInfo>>(jd["body"]["survive"].ToJson());
            UpdateFbMaxInfo();
            UpdateToggleStatus();
            SelectToggle(0);
        }
    }

    /// <summary>
    /// Requires every config ID to be present in surviveDic, because the dictionary indexer throws
    /// on a missing key.
    /// </summary>
    protected void UpdateToggleStatus()
    {
        if (surviveDic != null)
        {
            int count = this.FbConfigs.Count;
            for (int i = 0; i < count; i++)
            {
                var fbConfig = FbConfigs[i];
                var id = fbConfig.ID.ToString();
                // Remaining tries are free plus bought minus used; for example, freetime 3,
                // buytime 1 and used 2 give 2.
                surviveDic[id].leftTime = fbConfig.freetime + surviveDic[id].buytime - surviveDic[id].used;

                // A stage is locked when its chapter is beyond maxChapter, or in that same chapter
                // with a level beyond maxPoint. For example, with maxChapter 2 and maxPoint 5, a
                // stage needing chapter 2 level 6 is locked and chapter 2 level 5 is open.
                if (fbConfig.needchapter > maxChapter || (fbConfig.needchapter == maxChapter && fbConfig.needlevel > maxPoint))
                {
                    TogglesObjects[i].transform.FindChild("lbCnt").GetComponent<UILabel>().text = string.Empty;
                    TogglesObjects[i].transform.FindChild("lbCntStr").GetComponent<UILabel>().text = string.Empty;
                    TogglesObjects[i].transform.FindChild("lock").gameObject.SetActive(true);
                    TogglesObjects[i].transform.FindChild("lbName").GetComponent<UILabel>().color = colorDark;
                    TogglesObjects[i].transform.GetComponent<UISprite>().color = colorDark;
                }
                else
                {
                    TogglesObjects[i].transform.FindChild("lbCnt").GetComponent<UILabel>().text = surviveDic[id].leftTime.ToString();
                    TogglesObjects[i].transform.FindChild("lbCntStr").GetComponent<UILabel>().text = Language.getString("次");
                    TogglesObjects[i].transform.FindChild("lock").gameObject.SetActive(false);
                    TogglesObjects[i].transform.FindChild("lbName").GetComponent<UILabel>().color = colorNormal;
                    TogglesObjects[i].transform.GetComponent<UISprite>().color = colorNormal;
                }
            }
        }
    }

    /// <summary>
    /// Every lookup uses a fixed child path, so renaming a child in the prefab breaks it. The
    /// numbered slot names matter later, because the click handlers parse the digit out of the
    /// clicked object's name.
    /// </summary>
    private void InitComponent()
    {
        _rightView = transform.FindChild("right").gameObject;
        _middleView = transform.FindChild("middle").gameObject;
        _lbTargetDesc = transform.FindChild("right/desc/Label").GetComponent<UILabel>();
        _lbExtraTimes = transform.FindChild("right/times/Label").GetComponent<UILabel>();
        _lbStageTip = transform.FindChild("right/stageTip/Label").GetComponent<UILabel>();
        _lbCurrentFire = transform.FindChild("infoContainer/InfoBg/bgFireInfo/LbCurrent").GetComponent<UILabel>();
        _lbRecommendFire = transform.FindChild("infoContainer/InfoBg/bgFireInfo/LbNeed").GetComponent<UILabel>();
        _btnStartFight = transform.FindChild("infoContainer/StartFight").GetComponent<UIButton>();

        GameObject gun0 = transform.FindChild("infoContainer/InfoBg/bgEquips/bgEq0").gameObject;
        GameObject gun1 = transform.FindChild("infoContainer/InfoBg/bgEquips/bgEq1").gameObject;
        GameObject prop0 = transform.FindChild("infoContainer/InfoBg/bgExtraEquips/bgExtraEq0").gameObject;
        GameObject prop1 = transform.FindChild("infoContainer/InfoBg/bgExtraEquips/bgExtraEq1").gameObject;
        UIEventListener.Get(gun0).onClick = this.HandleChangeWeapon;
        UIEventListener.Get(gun1).onClick = this.HandleChangeWeapon;
        UIEventListener.Get(prop0).onClick = this.HandleChangeProp;
        UIEventListener.Get(prop1).onClick = this.HandleChangeProp;
        UIEventListener.Get(_btnStartFight.gameObject).onClick = this.HandleStartBattle;

		#region 添加点击事件
		// A dialog assigned in the Inspector takes precedence; otherwise it is looked up as a
		// child.
		if(viewFireNotEnough == null) {
			viewFireNotEnough = transform.FindChild("firenotenough").gameObject;
		}
		if(viewMissionFailed == null) {
			viewMissionFailed = transform.FindChild("MissionFailed").gameObject;
		}
		UIEventListener.Get(viewFireNotEnough.transform.FindChild("buttons/Buygun").gameObject).onClick = this.BuyGun;
		UIEventListener.Get(viewFireNotEnough.transform.FindChild("buttons/equip").gameObject).onClick = this.GetEquip;
		UIEventListener.Get(viewFireNotEnough.transform.FindChild("buttons/StillStart").gameObject).onClick = this.StillGo;
		UIEventListener.Get(viewFireNotEnough.transform.FindChild("buttons/Close").gameObject).onClick = this.HandlerCloseFireNotEnough;

		// All three mission-failed buttons only close that dialog.
		UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/Buygun").gameObject).onClick = this.HandlerCloseMissionFaild;
		UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/equip").gameObject).onClick = this.HandlerCloseMissionFaild;
		UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/Close").gameObject).onClick = this.HandlerCloseMissionFaild;
		#endregion

        InitToggle();
    }

    /// <summary>
    /// Adds one tab prefab under the grid for each config, labelled with the localized chapter
    /// name; clicks are mapped back to an index through TogglesObjects.IndexOf.
    /// </summary>
    protected virtual void InitToggle()
    {
        TogglesObjects = new List<GameObject>();
        int count = this.FbConfigs.Count;
        for (int i = 0; i < count; i++)
        {
            var tab = transform.FindChild("right/tabs/Grid").gameObject;
            var goGrid = NGUITools.AddChild(tab, prefabTab);
            TogglesObjects.Add(goGrid);
            UIEventListener.Get(goGrid).onClick = this.HandleToggleSelect;
            goGrid.transform.FindChild("lbName").GetComponent<UILabel>().text = Language.getString(FbConfigs[i].chaptername);
            goGrid.transform.FindChild("lbCnt").GetComponent<UILabel>().text = string.Empty;
        }
    }

    /// <summary>
    /// Records the page to return to in Guider before starting, so the battle side can tell which
    /// screen launched it.
    /// </summary>
    protected virtual void HandleStartBattle(GameObject go)
    {
        Guider.game = PageController.CHALLENGE_SURVIVAL;
        this.StartBattle(Guider.BattleType.CHALLENGE_SURVIAL);
    }
    #endregion

    #region 开始战斗
    /// <summary>
    /// Fills the static Guider state that the battle scene reads: character attack, defense and hp,
    /// the chosen tab as both point and stage, the battle type and the player data. It stops early
    /// when there is no main gun. When power is below CurrentFireNeed, it opens the not-enough
    /// dialog instead of contacting the server.
    /// </summary>
    public void StartBattle(Guider.BattleType type)
    {
        YYCharacter ychar = YYCharacterModel.GetInstance().getCurCharacter();
        Guider.atk = ychar.m_curCharacterInfo.m_atk;
        Guider.def = ychar.m_curCharacterInfo.m_def;
        Guider.hp = ychar.m_curCharacterInfo.m_hp;
        Guider.point = curToggleIndex;
        Guider.chooseStage = curToggleIndex;
        Guider.Type = type;
        Guider.playerdata = InitData.instance.playerDatas;

        if (!SetGunListAndWeaponId(Guider.Type))
        {
            return;
        }
        bool enoughFire = true;

        WeaponConfig.Max maxWeapon = InitData.instance.wconfigs.gunmax;
        // Snapshots the equipped props and their counts at this moment, before the fire check.
        Guider.props = GetBattleProps();


        // For example, power 85.7 against a need of 100 fails the check and opens the dialog.
        enoughFire = (myCurrentFire >= CurrentFireNeed);


        DebugCustom.Log(".StartBattle.");
        if (!enoughFire)
        { EventManager.SendEvent("Shadow_On", false);
            viewFireNotEnough.ActivateMenu(null, iTween.EaseType.punch);
            HideAvatar(true);
            return; 
        }
        GoRound2Net();
    }

    /// <summary>
    /// Passing true hides the middle view and false shows it. The null check covers OnEnable
    /// running before InitComponent has found the view.
    /// </summary>
    protected virtual void HideAvatar(bool visible)
    {
        if (_middleView != null)
            _middleView.gameObject.SetActive(!visible);
    }

    /// <summary>
    /// The type is sent as the enum member's name, and the ID is one-based: tab 0 is sent as ID 1.
    /// The waiting tip shown here is hidden in ParseGoRoundResult.
    /// </summary>
    public virtual void GoRound2Net()
    {
        JsonData jd = new JsonData();
        jd["cmd"] = "dailyfight";
        jd["method"] = "startGame";
        jd["type"] = System.Enum.GetName(typeof(Guider.MethodType), Guider.MethodType.survive);
        jd["ID"] = curToggleIndex + 1;
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(jd, this.ParseGoRoundResult);
    }

    //解析从服务器返回结果
    public void ParseGoRoundResult(string result)
    {
        // A null result is treated as a network failure; every path hides the waiting tip.
        if (result == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            WaitingTips.Hide();
            return;
        }
        JsonData jd = JsonMapper.ToObject(result);
        int ret = (int)jd["ret"];
        if (ret == 0)
        {
            // BattleKey is assigned after the load coroutine starts, but the coroutine pauses at
            // its first yield for 1.5 seconds, so the key is set before LoadBattleScene runs.
            Proceed2Chall();
            Guider.BattleKey = (string)jd["body"]["key"];
        }
        else
        {
            // A non-zero "ret" is passed to ShowTips as an error code.
            CommonUtils.ShowTips(ret);
        }
        WaitingTips.Hide();
    }

    /// <summary>
    /// Resets the reward flags and refreshes player data before the delayed scene load.
    /// </summary>
    public void Proceed2Chall()
    {
        Guider.ShowDailyFavor = true;
        Guider.goldRewarded = 0;
        InitData.instance.UpdatePlayerData();

        StartCoroutine(loadRound());
    }

    /// <summary>
    /// Plays this object's AudioSource, waits 1.5 seconds and then loads the battle with the stage,
    /// type and point stored in Guider.
    /// </summary>
    IEnumerator loadRound()
    {
        audio.Play();
        yield return new WaitForSeconds(1.5f);
        LevelManager.Instance.LoadBattleScene(Guider.chooseStage, Guider.Type, Guider.point);
    }

    /// <summary>
    /// The dialog's StillStart button goes straight to the server request, skipping the fire check
    /// in StartBattle.
    /// </summary>
    public void StillGo(GameObject go)
    {
        GoRound2Net();
    }

    /// <summary>
    /// Maps prop id to owned count for props listed in battleProps; a battle slot with no owned
    /// prop is left out. For example, battleProps [7, -1] and owned props {7:3, 9:1} give {7:3}.
    /// Dictionary.Add throws if props holds the same id twice.
    /// </summary>
    private Dictionary<int, int> GetBattleProps()
    {
        Dictionary<int, int> data = new Dictionary<int, int>();
        List<int> battlePropsID = InitData.instance.playerDatas.battleProps;
        foreach (PlayerData.Prop prop in InitData.instance.playerDatas.props)
        {
            if (battlePropsID.Contains(prop.id))
            {
                data.Add(prop.id, prop.count);
            }
        }
        return data;
    }

    /// <summary>
    /// Shows a tip and returns false when no main gun is equipped; otherwise the first main gun
    /// becomes the weapon in hand and all main guns become the battle gun list.
    /// </summary>
    private bool SetGunListAndWeaponId(Guider.BattleType type)
    {
        if (MainGuns.Count == 0)
        {
            Tips.instance.ShowTips(MyText.snipinmain);
            return false;
        }
        Guider.WeaponId = MainGuns[0].id;
        Guider.GunList = WeaponList2GunConfigs(MainGuns); 
        return true;
    }

    /// <summary>
    /// Copies the weapon's stats into a new GunConfig per weapon, keeping list order; aim and clip
    /// are truncated to int. The atk copied here already includes the character's attack added in
    /// ids2weapons.
    /// </summary>
    private List<GunConfig> WeaponList2GunConfigs(List<WeaponConfig.Weapon> weapons)
    {
        List<GunConfig> result = new List<GunConfig>();
        foreach (WeaponConfig.Weapon weapon in weapons)
        {
            GunConfig gun = new GunConfig();
            gun.id = weapon.id;
            gun.hitProbability = weapon.sta;
            gun.reloadTime = (float)weapon.load;
            gun.speed = (float)weapon.spd;
            gun.tapSpeed = (float)weapon.tapspd;
            gun.icon = weapon.sourceid;
            gun.headDamage = (float)weapon.cri;
            gun.zoomType = weapon.ismirror;
            gun.ammoCount = (int)weapon.clip;
            gun.attackDamage = (float)weapon.atk;
            gun.aim = (int)(weapon.aim);
            gun.backfree = weapon.backfre;
            gun.backmax = weapon.backmax;
            gun.backup = weapon.backp;
            gun.stacha = weapon.stacha;
            result.Add(gun);
        }
        return result;
    }

    /// <summary>
    /// The slot index comes from the first digit run in the object name, so "bgExtraEq1" gives 1; a
    /// name without digits makes int.Parse throw. The clicked slot is remembered so UnSelectToggle
    /// can clear its highlight when another slot opens or the bag closes.
    /// </summary>
    private void HandleChangeProp(GameObject go)
    {
        string goName = go.name;
        int index = int.Parse(Regex.Match(goName, @"\d+").Value);
        UnSelectToggle();
        _lastToggle = go.GetComponent<UIToggle>();
        switch (index)
        {
            // 更换自己的道具1
            case 0:
                ChangeMyExtraEq1();
                break;

            // 更换自己的道具2
            case 1:
                ChangeMyExtraEq2();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses the same digit parse as HandleChangeProp: "bgEq0" picks weapon slot 0 and "bgEq1" slot
    /// 1, and any other number does nothing.
    /// </summary>
    private void HandleChangeWeapon(GameObject go)
    {
        string goName = go.name;
        int index = int.Parse(Regex.Match(goName, @"\d+").Value);
        UnSelectToggle();
        _lastToggle = go.GetComponent<UIToggle>();

        switch (index)
        {
            // 更换自己的武器1
            case 0:
                ChangeMyWeapon1();
                break;

            // 更换自己的武器2
            case 1:
                ChangeMyWeapon2();
                break;
            default:
                break;
        }
    }
    #endregion

    #region toggle选择
    protected void HandleToggleSelect(GameObject go)
    {
        // Returns -1 for an object that is not a tab; only the tabs created in InitToggle register
        // this handler.
        int index = TogglesObjects.IndexOf(go);
        SelectToggle(index);
    }

    protected void SelectToggle(int index)
    {
        curToggleIndex = index;
        this.SetView(Guider.BattleType.CHALLENGE_SURVIAL, index);
    }
    #endregion

    /// <summary>
    /// 设置界面显示
    /// </summary>
    /// <param name="kind">战斗类型</param>
    /// <param name="round">第几个挑战</param>
    protected virtual void SetView(Guider.BattleType kind, int round)
    {
        // UpdateFireShow runs before SetGunInfo and UpdateButtonStates so they see the current
        // power, and UpdateButtonStates refreshes maxChapter and maxPoint itself before checking
        // the lock.
        _currentBattleType = kind;
        _currentRound = round;
        BossFbConfig config = this.GetPlayConfig(round);
        UpdateFireShow();
        SetGunInfo(kind, CurrentFireNeed);
        SetPropsInfo();
        UpdateButtonStates(config.ID);
        // Builds the goal text from localized pieces around the config's time value, in seconds.
        _lbTargetDesc.text = Language.getString("坚守阵地") + config.time + Language.getString("秒");
    }

    private void UpdateButtonStates(int fbID)
    {
        // Before the server reply this is null, which keeps the start button disabled.
        var surviveInfo = surviveDic != null ? surviveDic[fbID.ToString()] : null;
        UpdateFbMaxInfo();

        bool enable;
        // The lock is checked against the config at curToggleIndex; SetView sets that index to the
        // same round whose ID is passed in, so both refer to one stage.
        var config = GetPlayConfig(curToggleIndex);
        if (config.needchapter > maxChapter || (config.needchapter == maxChapter && config.needlevel > maxPoint))
        {
            enable = false;
            _lbStageTip.text = Language.getString("需要通关剧情副本" + "[ff0000]第" + config.needchapter + "章" + config.needlevel + "[-]关");
        }
        else
        {
            enable = true;
            _lbStageTip.text = Language.getString("利用各种资源坚持下去");
        }
        // Start is allowed only with server data, at least one remaining try and the stage
        // unlocked.
        _btnStartFight.isEnabled = surviveInfo != null && surviveInfo.leftTime > 0 && enable;
    }

    /// <summary>
    /// Scans the per-chapter progress list for the first zero. Its index becomes maxChapter and the
    /// entry before it becomes maxPoint: [10, 10, 4, 0] gives chapter 3, point 4. If the first
    /// entry is zero, both are 0; if there is no zero, maxPoint ends as the last entry and
    /// maxChapter keeps its previous value.
    /// </summary>
    protected void UpdateFbMaxInfo()
    {
        var mainPve = InitData.instance.playerDatas.mainPve;
        int length = mainPve.Count;
        for (int i = 0; i < length; i++)
        {
            maxPoint = mainPve[i];
            if (maxPoint == 0)
            {
                maxChapter = i;
                maxPoint = mainPve[Mathf.Max(0, i - 1)];
                break;
            }
        }
    }

    protected virtual BossFbConfig GetPlayConfig(int level)
    {
        // The index must be within FbConfigs, otherwise the list indexer throws.
        return this.FbConfigs[level];
    }

    /// <summary>
    /// 获取副本配置列表
    /// </summary>
    /// <returns>列表</returns>
    protected virtual List<BossFbConfig> FbConfigs
    {
        get
        {
            // Tabs, lock checks and server IDs all index this list, so an override changes every
            // stage this screen shows.
            return InitData.instance.survive_fb_config;
        }
    }
    private void UpdateFireShow()
    {
        BossFbConfig nextConfig = GetPlayConfig(_currentRound);

        WeaponConfig.Max maxWeapon = InitData.instance.wconfigs.gunmax;

        myCurrentFire = InitData.instance.playerDatas.power;
        // Drops the fractional part by splitting the text at the first '.', so 1234.56 shows as
        // "1234".
        _lbCurrentFire.text = myCurrentFire.ToString().Split('.')[0];
        _lbRecommendFire.text = CurrentFireNeed+ (string.Empty);
    }

    /// <summary>
    /// Fills the two gun slots from MainGuns in order and shows the empty look for slots beyond its
    /// count: one main gun fills slot 0 and leaves slot 1 empty.
    /// </summary>
    private void SetGunInfo(Guider.BattleType type, int fireneed)
    {
        List<WeaponConfig.Weapon> mygunlist = null;

        mygunlist = MainGuns;
        for (int i = 0; i < 2; i++)
        {
            Transform goStars = guns[i].transform.Find("bgEqIcon");
            Transform goTitles = guns[i].transform.Find("bgTitle");

            if (i >= mygunlist.Count)
            {
                SetWeaponState(guns[i], false);
                continue;
            }

            SetWeaponState(guns[i], true);
            int totalFire = (int)mygunlist[i].getTotalFire(InitData.instance.wconfigs.gunmax);
            guns[i].GetComponentInChildren<UILabel>().text = Language.getString(mygunlist[i].name);
            UISprite sps = goStars.GetComponent<UISprite>();
            sps.spriteName = mygunlist[i].sourceid;
            UISprite sp = goTitles.GetComponentInChildren<UISprite>();
            string Sprname = WeaponUtils.getTitleSpriteNameById(mygunlist[i].id);
            sp.spriteName = Sprname;
        }
    }

    /// <summary>
    /// The four item parts and noEquipBg are always opposite, so a slot shows either an equipped
    /// gun or the empty placeholder.
    /// </summary>
    private void SetWeaponState(GameObject go, bool show)
    {
        go.transform.Find("bgTitle").gameObject.SetActive(show);
        go.transform.Find("bgChange").gameObject.SetActive(show);
        go.transform.Find("LbEqInfo").gameObject.SetActive(show);
        go.transform.Find("bgEqIcon").gameObject.SetActive(show);
        go.transform.Find("noEquipBg").gameObject.SetActive(!show);
    }

    #region 加载扩展道具prefab
    /// <summary>
    /// Checks each battle prop slot in order: an id of -1 or zero owned shows the add look,
    /// otherwise the icon from the shop prop list and the count as text such as "X3". If no shop
    /// entry matches, the sprite keeps its earlier value.
    /// </summary>
    private void SetPropsInfo()
    {
        List<int> battleProps = InitData.instance.playerDatas.battleProps;

        List<Shop.ItemInfo> myProps = InitData.instance.shopinfo.typelist.prop;
        List<PlayerData.Prop> playerProps = InitData.instance.playerDatas.props;
        for (int i = 0; i < battleProps.Count; i++)
        {
            int count = GetPropCount(battleProps[i]);
            if (battleProps[i] == -1 || count == 0)
            {
                NoPropStatus(i);
            }
            else
            {
                HasPropStatus(i);
                foreach (Shop.ItemInfo item in myProps)
                {
                    if (item.id == battleProps[i])
                    {
                        propPhotoes[i].spriteName = item.sourceid;
                    }
                }
                foreach (PlayerData.Prop item in playerProps)
                {
                    if (item.id == battleProps[i])
                    {
                        propValues[i].text = "X" + item.count;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the count of the last owned entry with this id, or 0 when none matches.
    /// </summary>
    private int GetPropCount(int tid)
    {
        int result = 0;
        List<PlayerData.Prop> playerProps = InitData.instance.playerDatas.props;
        foreach (PlayerData.Prop item in playerProps)
        {
            if (item.id == tid)
            {
                result = item.count;
            }
        }
        return result;
    }

    /// <summary>
    /// Shows a filled slot: the add marker is hidden and the prop icon shown.
    /// </summary>
    private void HasPropStatus(int i)
    {
        extraProps[i].transform.FindChild("bgAdd").gameObject.SetActive(false);
        extraProps[i].GetComponent<UISprite>().spriteName = "WQ_a";
        propPhotoes[i].gameObject.SetActive(true);
    }
    /// <summary>
    /// Shows an empty slot: the add marker is visible and the prop icon hidden.
    /// </summary>
    private void NoPropStatus(int i)
    {
        extraProps[i].transform.FindChild("bgAdd").gameObject.SetActive(true);
        extraProps[i].GetComponent<UISprite>().spriteName = "add_equip_pvp ";
        propPhotoes[i].gameObject.SetActive(false);
    }
    #endregion

    #region 控换武器
    /// <summary>
    /// Hides the main views and any open prop bag so only one bag is visible, then opens the weapon
    /// bag for slot 0.
    /// </summary>
    public void ChangeMyWeapon1()
    {
        print("ChangeMyWeapon1............................");
        HideShowLeftInfo(true);
        HideExtraBagInstance();
        ShowBagPanel(0);

    }
    /// <summary>
    /// Same as ChangeMyWeapon1 but for weapon slot 1.
    /// </summary>
    public void ChangeMyWeapon2()
    {
        print("ChangeMyWeapon2............................");
        HideShowLeftInfo(true);
        HideExtraBagInstance();
        ShowBagPanel(1);

    }

    private void HideExtraBagInstance()
    {
        if (instanceExtraEqBagPanel != null)
        {
            instanceExtraEqBagPanel.SetActive(false);
        }
    }

    #endregion

    #region 换道具
    /// <summary>
    /// Hides the main views and any open weapon bag, then opens the prop bag for slot 0.
    /// </summary>
    public void ChangeMyExtraEq1()
    {
        HideShowLeftInfo(true);
        HideBagInstance();
        ShowExtraEqBag(0);
    }
    /// <summary>
    /// Same as ChangeMyExtraEq1 but for prop slot 1.
    /// </summary>
    public void ChangeMyExtraEq2()
    {
        HideShowLeftInfo(true);
        HideBagInstance();
        ShowExtraEqBag(1);

    }

    private void HideBagInstance()
    {
        if (instanceWeaponBagPanel != null)
        {
            instanceWeaponBagPanel.SetActive(false);
        }
    }

    #endregion

    #region 关闭子界面回调
    /// <summary>
    /// Passing true hides the right and middle views, the start button and the shared close button
    /// while a bag is open; false restores them.
    /// </summary>
    protected virtual void HideShowLeftInfo(bool isHide)
    {
        _rightView.SetActive(!isHide);
        _middleView.SetActive(!isHide);
        _btnStartFight.gameObject.SetActive(!isHide);
        TestClick.instance.CloseBtn.SetActive(!isHide);

    }
    /// <summary>
    /// Brings back the middle view that StartBattle hid when the dialog opened.
    /// </summary>
    public void HandlerCloseMissionFaild(GameObject go)
    {

        this.HideAvatar(false);
        this.CloseMissionFail();
    }

    /// <summary>
    /// Brings back the middle view and closes the not-enough-fire dialog.
    /// </summary>
    public void HandlerCloseFireNotEnough(GameObject go)
    {

        this.HideAvatar(false);
        this.CloseFireNotEnough();
    }
    #endregion
    #region 关闭提示界面
    public void CloseMissionFail()
    {
    }
    /// <summary>
    /// Ends the shadow that StartBattle turned on when it opened this dialog.
    /// </summary>
    public void CloseFireNotEnough()
    {
        viewFireNotEnough.SetActive(false);

        EventManager.SendEvent("Shadow_Off", false);
    }
    #endregion

    #region 不够火力弹出框按钮点击-去购买
    /// <summary>
    /// Closes the prompts and opens the weapon shop page.
    /// </summary>
    public void BuyGun(GameObject go)
    {
        CloseFireNotEnough();
        CloseMissionFail();
        PageController.instance.EnterPage((int)PageController.Page.SHOP_WEAPON, true);

    }
    #endregion

    #region 不够火力弹出框按钮点击-去获取装备
    /// <summary>
    /// Closes the prompts and opens the equipment upgrade page.
    /// </summary>
    public void GetEquip(GameObject go)
    {
        CloseFireNotEnough();
        CloseMissionFail();
        PageController.instance.EnterPage((int)PageController.Page.UPGRADE_EQUIP, true);
    }
    #endregion

    #region 升级武器
    /// <summary>
    /// Closes whichever prompt dialog is active before handling slot 0.
    /// </summary>
    public void Upgrade1()
    {
        if (viewFireNotEnough.activeSelf)
        {
            CloseFireNotEnough();
        }
        if (viewMissionFailed.activeSelf)
        {
            CloseMissionFail();
        }
        Upgrade(0);
    }

    public void Upgrade2()
    {
        Upgrade(1);
    }

    private void Upgrade(int id)
    {
        int gunId = 0;
        gunId = MainGuns[id].id;
    }
    #endregion

    #region 显示背包窗口

    public GameObject prefabPanelBag;
    GameObject goPanelBag = null;
    PanelBagContrl bagContrl = null;

    /// <summary>
    /// The panel is parented to this screen's parent rather than to this object, so hiding the
    /// right and middle views leaves it visible. Callbacks are wired once at creation; every open
    /// sets the slot and stage type and calls OnStart to refresh the panel.
    /// </summary>
    private void ShowBagPanel(int val)
    {
        if (instanceWeaponBagPanel == null)
        {
            instanceWeaponBagPanel = NGUITools.AddChild(this.transform.parent.gameObject, weaponBagPrefab);
            instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleCloseUnityAction = this.HideBagPanel;
            instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleLvUpUnityAction = this.ResetPanel;
            instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleWearAction = this.HandlerWearSuccess;
        }
        WeaponBagPanel panel = instanceWeaponBagPanel.GetComponent<WeaponBagPanel>();
        panel.selectPos = val;
        panel.StageType = _currentBattleType;
        instanceWeaponBagPanel.SetActive(true);
        panel.OnStart();
    }

    //点击致强穿戴界面武器上的升级按钮回调
    private void ResetPanel(int weaponId)
    {
        // Restores the hidden views before switching to the weapon shop page.
        HideShowLeftInfo(false);
        PageController.instance.EnterPage((int)PageController.Page.SHOP_WEAPON, true);
    }
    //穿戴武器成功后，更新界面信息
    private void HandlerWearSuccess()
    {
        // MainGuns must be rebuilt first, because the new battleGuns change which guns SetGunInfo
        // shows.
        this.SetCanUseGunsInMain();
        UpdateFireShow();
        BossFbConfig config = GetPlayConfig(_currentRound);
        SetGunInfo(_currentBattleType, CurrentFireNeed);
    }
    #endregion

    #region 取得玩家主武器列表
    /// <summary>
    /// Main guns come from the equipped battle slots and all guns from every owned gun; both are
    /// turned into weapon objects with character attack added.
    /// </summary>
    private void SetCanUseGunsInMain()
    {
        List<int> mainGunIds = GetMainGuns();
        MainGuns = ids2weapons(mainGunIds);
        List<int> allGunIds = GetAllGuns();
        AllGuns = ids2weapons(allGunIds);
    }

    /// <summary>
    /// Keeps only owned guns with a positive id.
    /// </summary>
    public List<int> GetAllGuns()
    {
        List<int> result = new List<int>();
        List<PlayerData.Gun> guns = InitData.instance.playerDatas.guns;
        foreach (PlayerData.Gun gun in guns)
        {
            if (gun.id > 0)
            {
                result.Add(gun.id);
            }
        }
        return result;
    }

    /// <summary>
    /// Builds a fresh Weapon for each id and adds the current character's attack, so gun atk 50
    /// with character atk 20 gives 70. Because the Weapon is new on each call, rebuilding the list
    /// does not stack the bonus.
    /// </summary>
    private List<WeaponConfig.Weapon> ids2weapons(List<int> origin)
    {
        List<WeaponConfig.Weapon> result = new List<WeaponConfig.Weapon>();
        foreach (int tid in origin)
        {
            PlayerData.Gun gun = WeaponUtils.getGun(tid);
            WeaponConfig.Weapon weapon = new WeaponConfig.Weapon();
            WeaponUtils.GunToWeapon(gun, weapon);
            YYCharacter ychar = YYCharacterModel.GetInstance().getCurCharacter();
            int atk = ychar.m_curCharacterInfo.m_atk;
            weapon.atk += atk;
            result.Add(weapon);
        }
        return result;
    }

    /// <summary>
    /// Keeps equipped slot order but skips empty slots (-1) and weapons whose type is 4: [12, -1,
    /// 30], where 30 has type 4, gives [12].
    /// </summary>
    public List<int> GetMainGuns()
    {
        List<int> result = new List<int>();
        List<int> mainGuns = InitData.instance.playerDatas.battleGuns;

        foreach (int mainGun in mainGuns)
        {
            if (mainGun == -1)
            {
                continue;
            }
            WeaponConfig.Weapon weapon = WeaponUtils.Id2Weapon(mainGun);
            if(weapon.type == 4) { continue; }
            result.Add(weapon.id);
        }
        return result;
    }
    #endregion

    #region 隐藏界面
    /// <summary>
    /// Close callback of the weapon bag; it restores the views and clears the highlighted slot.
    /// </summary>
    public void HideBagPanel()
    {
        HideShowLeftInfo(false);
        if (instanceWeaponBagPanel != null)
        {
            instanceWeaponBagPanel.SetActive(false);
        }
        UnSelectToggle();
    }
    /// <summary>
    /// Created and wired the same lazy way as the weapon bag; here only the slot is set before the
    /// panel is shown.
    /// </summary>
    private void ShowExtraEqBag(int val)
    {
        if (instanceExtraEqBagPanel == null)
        {
            instanceExtraEqBagPanel = NGUITools.AddChild(this.transform.parent.gameObject, extraEqBagPrefab);
            instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleCloseUnityAction = this.HideExtraBagPanel;
            instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleBuyAction = this.HandlerBuyPropSuccess;
            instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleWearAction = this.HandlerWearPropSuccess;
        }
        ExtraEqBagPanel panel = instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>();
        panel.selectPos = val;
        instanceExtraEqBagPanel.SetActive(true);
    }
    /// <summary>
    /// Buying or wearing a prop changes owned counts or battle slots, so the prop slots are
    /// redrawn.
    /// </summary>
    private void HandlerBuyPropSuccess()
    {
        this.SetPropsInfo();
    }
    private void HandlerWearPropSuccess()
    {
        this.SetPropsInfo();
    }
    /// <summary>
    /// Close callback of the prop bag; it restores the views and clears the highlighted slot.
    /// </summary>
    public void HideExtraBagPanel()
    {
        HideShowLeftInfo(false);
        if (instanceExtraEqBagPanel != null)
        {
            instanceExtraEqBagPanel.SetActive(false);
        }
        UnSelectToggle();
    }

    /// <summary>
    /// Clears the highlight of the last clicked equipment slot, if there is one.
    /// </summary>
    private void UnSelectToggle()
    {
        if (_lastToggle != null)
        {
            _lastToggle.value = false;
        }
    }

    #endregion
}
