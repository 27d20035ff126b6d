/*
 * Runs the sniper stage-selection screen. It reads how many stages the player has cleared in each
 * chapter, opens on the first unfinished chapter, and marks each stage point as passed, open or
 * locked. For the selected stage it fills in the stage text, the rewards, the gun slots, the prop
 * slots and a comparison of the player's fire power with the recommended value. Pressing start
 * copies character stats and the chosen stage into static Guider fields, checks energy and fire
 * power, and sends a pve request. The reply handler subtracts the energy, stores the battle key
 * and loads the battle scene after a short sound delay. Awake must fill toggleStagePoints and
 * totalPages before OnEnable builds the view, and per-page choices are cached in arrays that start
 * at -1.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SnipChoose : MonoBehaviour
{
	/// <summary>
	/// Stage chosen on each MAIN page, where -1 means not chosen yet. SetBattleField fills it on
	/// the first visit. It has ten slots, so page indices must stay below 10.
	/// </summary>
	private readonly int[] chooseRoundineachPage = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
	/// <summary>
	/// Battle type of each page. OnSnipePressed sets the current page to SNIPER before every view
	/// refresh, so the pages shown here all go through the SNIPER branches.
	/// </summary>
	private readonly Guider.BattleType[] kindsInEachPage = new Guider.BattleType[10];
	/// <summary>
	/// Sniper stage chosen on each page, where -1 means not initialised. OnSnipePressed and
	/// SetBattleField set it from the cleared count the first time a page is shown.
	/// </summary>
	private readonly int[] snipRoundineachPage = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

	/// <summary>
	/// Status codes stored in ToggleStagePoint.status. SetPointsView produces them,
	/// UpdateTogglePointByList draws them, and HandleToggleSelect disables the start button for
	/// LOCK.
	/// </summary>
	private const int STAGE_STATUS_OPEN = 2;
	private const int STAGE_STATUS_PASS = 1;
	private const int STAGE_STATUS_LOCK = 0;

	/// <summary>
	/// isNewUser lasts one visit, since OnDisable clears it. newUserMode is switched on in Start
	/// and off in FinalHandle. QuickMode is consumed by the next Update.
	/// </summary>
	public static bool isNewUser;
	public static bool newUserMode;
	public static bool QuickMode = false;
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened screen.
	/// </summary>
	public static SnipChoose instance;

	private AudioSource audio;

	public GameObject battleContainer;
	// 左右页切换按钮
	public GameObject btnNextButton;
	public GameObject btnPrevButton;
	public UIButton btnStartFight;

	/// <summary>
	/// Recommended fire power of the selected stage. UpdateFireShow writes it and SetBattleGuide
	/// compares it with myCurrentFire.
	/// </summary>
	public int CurrentFireNeed;
	/// <summary>
	/// Player fire power: stored power, or the sum computed by GetPlayerFire when the stored value
	/// is below 1.
	/// </summary>
	private double myCurrentFire;
	/// <summary>
	/// Zero-based chapter index; the UI and the server request use currentPage + 1.
	/// </summary>
	private int currentPage;
	/// <summary>
	/// Index of the first unfinished chapter, from getStage. Pages above it get no OPEN stage and
	/// have the start button disabled.
	/// </summary>
	private int mainStage;

	public LightMove effectMove;
	/// <summary>
	/// Energy cost stored by SetBattleGuide. Proceed2MainAndSnip subtracts it only after the server
	/// accepts the start request.
	/// </summary>
	private int egyneed;
	/// <summary>
	/// True when the daily fight timestamp falls on today.
	/// </summary>
	private bool hasPlayChal;
	public GameObject[] guns;
	private UISprite[] gunsIcon;
	public GameObject[] gunsExtra;

	public UILabel lbCurrentFire;
	public UILabel lbRecommendFire;
	public UILabel lbStageDesc;
	public UILabel lbPointDesc;
	public UILabel lbTargetDesc;

	public GameObject[] stageBonus;
	public GameObject lockContainer;
	public GameObject mainContainer;
	/// <summary>
	/// SnipGuns and AllGuns are rebuilt by SetCanUseGunsInSnip on enable and after a weapon is
	/// worn.
	/// </summary>
	private List<WeaponConfig.Weapon> MainGuns;
	private List<WeaponConfig.Weapon> SnipGuns;
	private List<WeaponConfig.Weapon> ChalGuns;
	public List<WeaponConfig.Weapon> AllGuns;

	private List<OpenInfo> opens;

	/// <summary>
	/// Cleared-stage count per chapter. This is the player data list itself, so later changes to
	/// snipePve show up here.
	/// </summary>
	private List<int> roundList;

	public GameObject stageExtraWeapon1;
	public GameObject stageExtraWeapon2;
	public UILabel[] stageInfos;
	public GameObject stageInfo;
	private ToggleStagePoint[] toggleStagePoints;
	public GameObject[] togglePoints;

	public GameObject stageWeapon1;
	public GameObject stageWeapon2;
	public int totalPages;
	public GameObject viewFireNotEnough;
	public GameObject viewMissionFailed;
	/// <summary>
	/// Toggle whose spin animation is running, so the next selection can stop it.
	/// </summary>
	private ToggleStagePoint _lastToggleStagePoint;

	public GameObject[] extraProps;
	public UISprite[] propPhotoes;
	public UILabel[] propValues;
	private List<Shop.ItemInfo> allequip;

	public GameObject weaponBagPrefab;
	/// <summary>
	/// Created on the first ShowBagPanel call and reused afterwards; it is only hidden, never
	/// recreated.
	/// </summary>
	private GameObject instanceWeaponBagPanel;

	public GameObject extraEqBagPrefab;
	/// <summary>
	/// Created on the first ShowExtraEqBag call and reused afterwards.
	/// </summary>
	private GameObject instanceExtraEqBagPanel;

	// 当前关卡类型(菜单内的swip传递过来的状态)
	private Guider.BattleType _currentBattleType;
	// 当前关卡数(菜单内的swip传递过来的状态)
	private int _currentRound;

	/// <summary>
	/// Becomes true once the server accepts a start request. OnStartFightingPressed and StillGo
	/// check it so a second request is not sent.
	/// </summary>
	private bool _isEntering;

	/// <summary>
	/// Key under which GuiderManager keeps guide steps cached for this screen.
	/// </summary>
	public static string CNAME = "SnipChoose";

	/// <summary>
	/// The order matters here. roundList must be loaded before getStage, and the gun lists must be
	/// built before OnSnipePressed, because SetView reads SnipGuns and may sum AllGuns.
	/// SetBattleField refreshes the stage points, then SelectPageToggle picks and animates one of
	/// them.
	/// </summary>
	void OnEnable()
	{
		InitComponents ();
		allequip = InitData.instance.shopinfo.typelist.prop;
		if (instanceWeaponBagPanel != null) {
			instanceWeaponBagPanel.SetActive(false);
		}
		hasPlayChal = TimeUtils.IsToday (InitData.instance.playerDatas.dailyfight.t);
		// currentPage still holds the page from the previous visit at this point; it is moved to
		// mainStage below.
		kindsInEachPage [currentPage] = Guider.BattleType.SNIPER;
		roundList = getRoundList ();

		mainStage = getStage ();
		// Each time the screen is enabled it jumps to the first unfinished chapter, not the page
		// last viewed.
		currentPage = mainStage;

		SetCanUseGunsInSnip ();
		HideAllSelectToggleStatusSprite ();
		OnSnipePressed ();
		SetBattleField (currentPage);
		SelectPageToggle (currentPage);
		// In either new-user state, shows guide step 5 pointing at the battle button.
		if(isNewUser || newUserMode)
		{
			TestClick.instance.ShowNewUserStep (5, MyText.Click2Battle, 0);
		}
		CheckNextGuide();
	}

	/// <summary>
	/// 当等待一帧之后检查下一个guide
	/// </summary>
	/// <returns></returns>
	private IEnumerator WaitOneFrameDoNextGuide() {
		// Waiting one frame lets the UI changes the caller made in this frame take effect before
		// guides are checked again.
		yield return null;
		CheckNextGuide();
	}
	
	/// <summary>
	/// 检查下一个引导
	/// </summary>
	private void CheckNextGuide() {
		// Guides are run only when GuiderManager has steps cached under this screen's name.
		if (GuiderManager.instance.HasCacheGuide(CNAME)) {
			GuiderManager.instance.RunAllNext(CNAME);
		}
	}

	/// <summary>
	/// Finds the two popups by child name when the inspector left them unset, then binds their
	/// buttons. Assigning onClick with = replaces any earlier handler, so running this on every
	/// enable does not stack callbacks.
	/// </summary>
	private void InitComponents()
	{
		if (viewFireNotEnough == null)
		{
			viewFireNotEnough = transform.FindChild("firenotenough").gameObject;
		}
		if (viewMissionFailed == null)
		{
			viewMissionFailed = transform.FindChild("MissionFailed").gameObject;
		}

		UIEventListener.Get(viewFireNotEnough.transform.FindChild("buttons/Buygun").gameObject).onClick = BuyGun;
		UIEventListener.Get(viewFireNotEnough.transform.FindChild("buttons/equip").gameObject).onClick = GetEquip;
		UIEventListener.Get(viewFireNotEnough.transform.FindChild("buttons/StillStart").gameObject).onClick = StillGo;
		UIEventListener.Get(viewFireNotEnough.transform.FindChild("buttons/Close").gameObject).onClick = HandlerCloseFireNotEnough;
		
		// All three buttons of the mission-failed popup go to the same close handler.
		UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/Buygun").gameObject).onClick = HandlerCloseMissionFaild;
		UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/equip").gameObject).onClick = HandlerCloseMissionFaild;
		UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/Close").gameObject).onClick = HandlerCloseMissionFaild;
	}

	public static void SetQuickMode()
	{
		QuickMode = true;
	}

	/// <summary>
	/// Runs before OnEnable, which depends on toggleStagePoints, totalPages and audio set here.
	/// </summary>
	private void Awake()
	{
		instance = this;
		InitOpenSettings();
		InitPoints();
		// 初始化碟片总数配置
		totalPages = InitData.chapterPlayConfigDic.Count;
		audio = GetComponent<AudioSource>();
		SetPropsInfo();
	}

	/// <summary>
	/// 获取获取每个关的按钮组件列表
	/// </summary>
	private void InitPoints()
	{
		toggleStagePoints = battleContainer.GetComponentsInChildren<ToggleStagePoint>();
	}

	void Start()
	{
		// Enters new-user mode after the first mission when the player has exactly two sniper guns
		// and is not still flagged as new. It then shows guide step 6, the not-enough-fire hint.
		int flag = PlayerPrefs.GetInt("FinishFirstMission", 0);
		if (flag == 1 && SnipGuns.Count == 2 && !isNewUser)
		{
			newUserMode = true;
			TestClick.instance.ShowNewUserStep(6, MyText.FirenotEnough, 0);
		}
		// Proceed2Chall sets ShowDailyFavor; it is shown once here and cleared.
		if (Guider.ShowDailyFavor)
		{
            PageController.instance.ShowDailyFavor();
			Guider.ShowDailyFavor = false;
		}
	}

	/// <summary>
	/// 点击FireNotEnough界面的关闭按钮，收起提示界面
	/// </summary>
	/// <param name="go"></param>
	public void HandlerCloseFireNotEnough(GameObject go)
	{
		CloseFireNotEnough();
	}

	private void HandlerCloseMissionFaild(GameObject go)
	{
		CloseMissionFail();
	}

	public void CloseMissionFail()
	{
	}

	void OnDisable()
	{
		// The new-user state applies to a single visit to this screen.
		if (isNewUser)
		{
			isNewUser = false;
		}
		effectMove.Pause();
	}

	/// <summary>
	/// Sets the text, rewards, fire comparison, gun slots and props for one stage. The round is
	/// cached in _currentRound so that UpdateFireShow and HandlerWearSuccess can read the same
	/// stage config later.
	/// </summary>
	private void SetView(Guider.BattleType kind, int round)
	{
		// Stages on chapters after mainStage cannot be started, so the button and its effect are
		// switched off.
		if (currentPage > mainStage)
		{
			btnStartFight.isEnabled = false;
			effectMove.Move(false);
		}
		_currentBattleType = kind; 
		_currentRound = round; 
		PlayTypeCofig config = GetPlayConfig(currentPage, kindsInEachPage[currentPage], round);
		int totalLength = GetStageLength(kind, currentPage);
		// The progress label is clamped to the chapter length. With 10 stages, round 9 shows
		// "10/10", and round 10 (everything cleared) also shows "10/10".
		int point = round + 1 > totalLength ? totalLength : round + 1;

		// The localized title holds a $val$ placeholder, which becomes the one-based chapter
		// number.
		lbStageDesc.text = MyText.stageTitle.Replace("$val$", (currentPage + 1) + string.Empty);
		lbPointDesc.text = point + "/" + totalLength;
		lbTargetDesc.text = Language.getString(config.levelDescripe);
		int rewardlength = config.rewards.Count;
		int stagebonuslength = stageBonus.Length;


		// One bonus slot is shown per reward and the rest are hidden. Only "coins" and "cash" get
		// a localized label; any other name keeps an empty key. The sprite is named after the
		// reward.
		for (int i = 0; i < stagebonuslength; i++)
		{
			if (i < rewardlength)
			{
				stageBonus[i].SetActive(true);
				UILabel[] label = stageBonus[i].GetComponentsInChildren<UILabel>();
				string stri = string.Empty;
				switch (config.rewards[i].name)
				{
					case "coins":
						stri = MyText.gold;
						break;
					case "cash":
						stri = MyText.cash;
						break;
				}
				label[0].text = Language.getString(stri);
				label[1].text = config.rewards[i].count + string.Empty;

				UISprite sp = stageBonus[i].GetComponentInChildren<UISprite>();
				sp.spriteName = config.rewards[i].name;
			}
			else
			{
				stageBonus[i].SetActive(false);
			}
		}

		// A single reward is centred at x = 0; otherwise the first slot moves to x = -125 to make
		// room for the second.
		if (rewardlength == 1)
		{
			stageBonus[0].transform.localPosition = new Vector3(0f, 105f, 0f);
		}
		else
		{
			stageBonus[0].transform.localPosition = new Vector3(-125f, 105f, 0f);
		}

		UpdateFireShow();

		SetGunInfo(kind, config.fireValue);
		SetPropsInfo();
	}

	private void UpdateFireShow()
	{
		// Reads _currentRound, so SetView must have stored it first.
		PlayTypeCofig config = GetPlayConfig(currentPage, kindsInEachPage[currentPage], _currentRound);
		
		myCurrentFire = InitData.instance.playerDatas.power;
		// A stored power below 1, such as 0, falls back to summing guns and character fire.
		if (myCurrentFire < 1.0D)
		{
			myCurrentFire = GetPlayerFire();
		}
		CurrentFireNeed = config.fireValue;
		lbRecommendFire.text = CurrentFireNeed + string.Empty;
		bool check = myCurrentFire >= CurrentFireNeed;
		// NGUI colour tags: white when the player meets the recommendation, red otherwise. [-]
		// closes the colour.
		string color = check ? "[ffffff]" : "[ff0000]";
		// The fraction is cut off by splitting the text at '.', so 1234.56 shows as "1234".
		lbCurrentFire.text = color + myCurrentFire.ToString().Split('.')[0] + "[-]";
	}

	/// <summary>
	/// 获得玩家的战斗力
	/// </summary>
	/// <returns></returns>
	private double GetPlayerFire()
	{
		WeaponConfig.Max wmax = InitData.instance.wconfigs.gunmax;
		double returnfire = 0;
		foreach (WeaponConfig.Weapon unit in AllGuns)
		{
			returnfire += unit.getTotalFire(wmax);
		}
		returnfire += YYCharacterModel.GetInstance().getCurCharacter().GetTotalFire();
		return returnfire;
	}

	/// <summary>
	/// 设置每个光盘的解锁状态并返回其列表
	/// </summary>
	/// <param name="page"></param>
	/// <returns></returns>
	private List<int> SetPointsView(int page)
	{
		int length = toggleStagePoints.Length;
		List<int> retList = new List<int>(length);
		int roundlength = roundList[page];
		int status = 0;
		for (int i = 0; i < length; i++)
		{
			if (i < roundlength)
			{
				status = STAGE_STATUS_PASS;
			}
			else if (i >= roundlength)
			{
				status = STAGE_STATUS_LOCK;
			}
			if (page <= mainStage)
			{
				if (i == roundlength)
				{
					status = STAGE_STATUS_OPEN;
				}
			}
			retList.Add(status);
		}
		return retList;
	}

	/// <summary>
	/// 更新碟片
	/// </summary>
	/// <param name="valueList"></param>
	private void UpdateTogglePointByList(List<int> valueList)
	{
		// The list always has one entry per toggle, because SetPointsView sizes it from
		// toggleStagePoints.
		int length = valueList.Count;
		ToggleStagePoint toggle;
		string spriteName = string.Empty;
		for (int i = 0; i < length; i++)
		{
			toggle = toggleStagePoints[i];
			toggle.status = valueList[i];
			// Open and passed points look the same: disc shown, lock hidden. Only the status value
			// and the start button tell them apart.
			if (valueList[i] == STAGE_STATUS_OPEN)
			{
				toggle.initStateSprite.gameObject.SetActive(true);
				toggle.transform.FindChild("ToggleLock").gameObject.SetActive(false);
				toggle.transform.FindChild("ToggleBonesHead").gameObject.SetActive(true);
			} 
			else if (valueList[i] == STAGE_STATUS_PASS)
			{
				toggle.initStateSprite.gameObject.SetActive(true);
				toggle.transform.FindChild("ToggleLock").gameObject.SetActive(false);
				toggle.transform.FindChild("ToggleBonesHead").gameObject.SetActive(true);
			}
			else if (valueList[i] == STAGE_STATUS_LOCK)
			{
				toggle.initStateSprite.gameObject.SetActive(false);
				toggle.transform.FindChild("ToggleLock").gameObject.SetActive(true);
				toggle.transform.FindChild("ToggleBonesHead").gameObject.SetActive(false);
			} 
		}
	}

	/// <summary>
	/// 更新光盘对应的枪图标，名称等信息
	/// </summary>
	/// <param name="type"></param>
	/// <param name="fireneed"></param>
	/// <returns></returns>
	private void SetGunInfo(Guider.BattleType type, int fireneed)
	{
		List<WeaponConfig.Weapon> weaponInfos = null;
		switch (type)
		{
			case Guider.BattleType.MAIN:
				weaponInfos = MainGuns;
				break;
			case Guider.BattleType.SNIPER:
				weaponInfos = SnipGuns;
				break;
			case Guider.BattleType.CHALLENGE:
				weaponInfos = ChalGuns;
				break;
		}

		int length = guns.Length;

		for (int j = 0; j < length; j++)
		{
			Transform gunIconObj = guns [j].transform.Find ("bgEqIcon");
			Transform gunNameObj = guns [j].transform.Find ("bgTitle");
			// Slot j only shows a weapon when the list has an entry at index j.
			if (j >= weaponInfos.Count)
			{
				SetWeaponState (guns [j], false);
			} 
			else
			{
				SetWeaponState (guns [j], true);
				int totalFire = (int)weaponInfos[j].getTotalFire(InitData.instance.wconfigs.gunmax);
				string color = totalFire <= fireneed ? "[ff0000]" : "[ffffff]";
				guns[j].GetComponentInChildren<UILabel>().text = Language.getString(weaponInfos[j].name);
				guns[j].gameObject.SetActive(true);
				gunIconObj.gameObject.SetActive(true);
				UISprite gunIconSprite = gunIconObj.GetComponent<UISprite>();
				gunIconSprite.spriteName = weaponInfos[j].sourceid;
				UISprite gunTitleSprite = gunNameObj.GetComponentInChildren<UISprite>();
				string name = WeaponUtils.getTitleSpriteNameById(weaponInfos[j].id);
				gunTitleSprite.spriteName = name;
			}
		}
	}

	/// <summary>
	/// Shows the four parts of a filled slot and hides the empty background, or the reverse.
	/// </summary>
	private void SetWeaponState(GameObject go, bool show)
	{
		go.transform.Find ("bgTitle").gameObject.SetActive (show);
		go.transform.Find ("bgChange").gameObject.SetActive (show);
		go.transform.Find ("LbEqInfo").gameObject.SetActive (show);
		go.transform.Find ("bgEqIcon").gameObject.SetActive (show);
		go.transform.Find ("noEquipBg").gameObject.SetActive (!show);
	}

	/// <summary>
	/// 设置道具描述及数量
	/// </summary>
	private void SetPropsInfo()
	{
		List<int> myProps = InitData.instance.playerDatas.battleProps;
		List<Shop.ItemInfo> AllProps = InitData.instance.shopinfo.typelist.prop;
		List<PlayerData.Prop> playerDataProps = InitData.instance.playerDatas.props;
		for (int i = 0; i < myProps.Count; i++)
		{
			int count = GetPropCount(myProps[i]);

			if (myProps [i] == -1 || count == 0) 
			{
				NoPropStatus (i);
			} 
			else 
			{
				HasPropStatus(i);
				foreach(Shop.ItemInfo item in AllProps)
				{
					if(item.id == myProps[i])
					{
						propPhotoes[i].spriteName = item.sourceid;
					}
				}
				foreach(PlayerData.Prop playerData in playerDataProps)
				{
					if(playerData.id == myProps[i])
					{
						propValues[i].text = "X" + playerData.count;
					}
				}
			}
		}
	}

	/// <summary>
	/// 获得玩家可以使用的技能的个数
	/// </summary>
	/// <param name="tid"></param>
	/// <returns></returns>
	private int GetPropCount(int tid)
	{
		int count = 0;
		List<PlayerData.Prop> playerDataProps = InitData.instance.playerDatas.props;
		foreach(PlayerData.Prop playerData in playerDataProps)
		{
			if(playerData.id == tid)
			{
				count = playerData.count;
			}
		}
		return count;
	}

    /// <summary>
    /// 获得道具的标记
    /// </summary>
    /// <param name="i"></param>
	private void HasPropStatus(int i)
	{
		extraProps[i].transform.FindChild("bgAdd").gameObject.SetActive(false);
        extraProps[i].GetComponent<UISprite>().spriteName = "WQ_a";
		propPhotoes[i].gameObject.SetActive(true);
	}

    /// <summary>
    /// 没有道具的标记
    /// </summary>
    /// <param name="i"></param>
	private void NoPropStatus(int i)
	{
		extraProps[i].transform.FindChild("bgAdd").gameObject.SetActive(true);
        extraProps[i].GetComponent<UISprite>().spriteName = "add_equip_pvp ";
		propPhotoes[i].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Closes both popups and moves to the weapon page.
	/// </summary>
	public void BuyGun(GameObject go)
	{
		CloseFireNotEnough();
		CloseMissionFail();
		PageController.instance.EnterPage(PageController.WEAPON, true);
	}
	
	/// <summary>
	/// Closes both popups and moves to the character page.
	/// </summary>
	public void GetEquip(GameObject go)
	{
		CloseFireNotEnough();
		CloseMissionFail();
		PageController.instance.EnterPage(PageController.CHAACTER, true);
	}

    /// <summary>
    /// 升级武器
    /// </summary>
	public void Upgrade1()
	{
		// Closes whichever popup is open. In new-user mode it passes that mode on to
		// UpgradeContainer before handling slot 0.
		if(viewFireNotEnough.activeSelf)
		{
			CloseFireNotEnough();
		}
		if(viewMissionFailed.activeSelf)
		{
			CloseMissionFail();
		}
		if(newUserMode)
		{
			UpgradeContainer.newusermode = true;
		}
		Upgrade(0);
	}

    /// <summary>
    /// 收起战斗力不足提示界面
    /// </summary>
	public void CloseFireNotEnough()
	{
        // Pairs with the Shadow_On event sent when SetBattleGuide opens this popup.
        viewFireNotEnough.SetActive(false);
        EventManager.SendEvent("Shadow_Off", false);
    }

	public void Upgrade2()
	{
		Upgrade(1);
	}

    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="id">哪把枪</param>
	private void Upgrade(int id)
	{
		// Looks up the id of the weapon in slot id from the list that matches the current page's
		// battle type.
		Guider.BattleType type = kindsInEachPage[currentPage];

		int WeaponId = 0;
		if(type == Guider.BattleType.MAIN)
		{
			WeaponId = MainGuns[id].id;
		}
		else if(type == Guider.BattleType.SNIPER)
		{
			WeaponId = SnipGuns[id].id;
		}
	}

	/// <summary>
	/// Returns the first chapter whose cleared count is 0 or below its stage count. If every
	/// chapter is full, it returns the last chapter. For roundList {10, 4, 0} with 10 stages each,
	/// chapter 0 is skipped and 1 is returned. An empty list gives -1.
	/// </summary>
	private int getStage()
	{
		int ret = -1;
		for(int i = 0; i < roundList.Count; i++)
		{
			int len = GetStageLength(kindsInEachPage[i], i);
			if(roundList[i] > 0 & roundList[i] < len)
			{
				ret = i;
				break;
			}
			else if(roundList[i] == 0)
			{
				ret = i;
				break;
			}
		}

		if(ret == -1)
		{
			ret = roundList.Count - 1;
		}
		return ret;
	}

	/// <summary>
	/// 检查是否直接开始战斗
	/// </summary>
	void Update()
	{
		// Other code sets QuickMode through SetQuickMode. Update then makes one start attempt and
		// clears the flag, so the attempt is not repeated.
		if(QuickMode)
		{
			OnStartFightingPressed();
			QuickMode= false;
		}
	}

	/// <summary>
	/// 设置战场
	/// </summary>
	/// <param name="page"></param>
	public void SetBattleField(int page)
	{
		// Background sprites are numbered from 1, so page 0 uses "battle_field1".
		mainContainer.GetComponent<UISprite>().spriteName = "battle_field" + (page + 1);
		if(page > totalPages)
		{
			lockContainer.SetActive(true);
			battleContainer.SetActive(false);
			List<int> valueList = SetPointsView(page);
			UpdateTogglePointByList(valueList);
		}
		else
		{
			lockContainer.SetActive(false);
			battleContainer.SetActive(true);
			if (kindsInEachPage[page] == Guider.BattleType.MAIN)
			{
				if (chooseRoundineachPage[page] == -1)
				{
					// The cached stage starts at the cleared count, pointing at the next stage to
					// play. When the chapter is fully cleared it steps back one so it points at
					// the last stage: with 10 stages and 10 cleared, it becomes 9.
					int stagecount = roundList[page];
					if (stagecount == GetStageLength(kindsInEachPage[page], page))
					{
						stagecount--;
					}
					chooseRoundineachPage[page] = stagecount;
				}
				// Main-line light is shown only when a LightManager exists.
				if (LightManager.instance != null)
				{
					LightManager.instance.ShowLight(LightManager.MAINLINE);
				}
				List<int> valueList = SetPointsView(page);
				UpdateTogglePointByList(valueList);
			} 
			else if (kindsInEachPage[page] == Guider.BattleType.SNIPER)
			{
				if (snipRoundineachPage[page] == -1)
				{
					int stagecount = roundList[page];
					if (stagecount == GetStageLength(kindsInEachPage[page], page))
					{
						stagecount--;
					}
					snipRoundineachPage[page] = stagecount;
				}
				List<int> valueList = SetPointsView(page);
				UpdateTogglePointByList(valueList);
			} 
		}
	}


	/// <summary>
	/// 随机选一把机枪.备用
	/// </summary>
	/// <returns></returns>
	public int PickAMachineGun()
	{
		// A result of -1 from WeaponUtils falls back to a random shop machine gun. Random.Range
		// with ints excludes the upper bound, so the index stays within the list.
		int index = WeaponUtils.ChooseARandomGun();
		if (index == -1)
		{
			List<Shop.ItemInfo> guns = InitData.instance.shopinfo.typelist.machinegun;
			int random = UnityEngine.Random.Range(0, guns.Count);
			return guns[random].id;
		}
		return index;
	}

	/// <summary>
	/// Switches the current page to sniper mode, sets up its cached stage the same way
	/// SetBattleField does, and redraws the view for it.
	/// </summary>
	public void OnSnipePressed()
	{
		kindsInEachPage[currentPage] = Guider.BattleType.SNIPER;
		if (snipRoundineachPage[currentPage] == -1)
		{
			int stagecount = roundList[currentPage];
			if (stagecount == GetStageLength(kindsInEachPage[currentPage], currentPage))
			{
				stagecount--;
			}
			snipRoundineachPage[currentPage] = stagecount;
		}
		SetView(kindsInEachPage[currentPage], snipRoundineachPage[currentPage]);
	}

    /// <summary>
    /// 根据选中的状态，设置战斗的guide
    /// </summary>
    public void SetBattleGuide()
    {
		Fentedor.Charater.YYCharacter character = YYCharacterModel.GetInstance().getCurCharacter();
		Guider.atk = character.m_curCharacterInfo.m_atk;
		Guider.def = character.m_curCharacterInfo.m_def;
		Guider.hp = character.m_curCharacterInfo.m_hp;

        Guider.chooseStage = currentPage;
        Guider.Type = kindsInEachPage[currentPage];
        Guider.playerdata = InitData.instance.playerDatas;
        // 获得某关可使用的武器犹豫类型不同，其可选武器也不同，类型中含大枪等。
        if (!SetGunListAndWeaponId(Guider.Type))
        {
            return;
        }
        PlayTypeCofig config = GetPlayConfig(currentPage, Guider.Type, Guider.round);
        bool hasEnoughFire = true;
        WeaponConfig.Max wmax = InitData.instance.wconfigs.gunmax;
        int stagelength = GetStageLength(Guider.Type, currentPage);
        // Absolute stage number across chapters. With 10 stages per chapter, chapter 2 and round 3
        // give 23.
        Guider.point = Guider.round + stagelength * currentPage;

        switch (Guider.Type)
        {
			case Guider.BattleType.SNIPER:
			    // Without enough energy the buy-energy panel opens and nothing is sent.
			    if (InitData.instance.playerDatas.egy < config.consumeEnergyValue)
			    {
                    TestClick.instance.ShowBuyEgyPanel(false);
			        return;
			    }
			    // Gold reward comes from the first reward entry of the stage config.
			    Guider.goldRewarded = config.rewards[0].count;
			    // Progress advances only when playing the next uncleared stage of the current
			    // chapter. With roundList[page] = 3, only round 3 sets AddRound.
			    Guider.AddRound = (Guider.round == roundList[currentPage] && Guider.round < stagelength && currentPage == mainStage);
			    // A new chapter opens only after the last stage of the current chapter, and only
			    // when a later chapter exists.
			    Guider.AddStage = (Guider.round == stagelength - 1 && currentPage < InitData.chapterPlayConfigDic.Count - 1 && currentPage == mainStage);


			    Guider.props = GetBattleProps();
			    egyneed = config.consumeEnergyValue;
			    // Not enough fire opens the warning popup, from which StillGo can still send the
			    // request. Otherwise the start request is sent at once.
			    hasEnoughFire = myCurrentFire >= CurrentFireNeed;
                if (!hasEnoughFire)
			    {
			        EventManager.SendEvent("Shadow_On", false);
					viewFireNotEnough.ActivateMenu(null, iTween.EaseType.punch);
			    }
			    else
			    {
					GoRound2Net(Guider.BattleType.SNIPER, Guider.chooseStage, config.levelNumber);
			    }
				break;
		}
	}

    /// <summary>
    /// 开启战斗界面
    /// </summary>
    public void FinalHandle()
	{
		if (viewFireNotEnough.activeInHierarchy)
		{
			CloseFireNotEnough();
		}
		if (isNewUser)
		{
		    // Records that the first mission has been started, so Start can enter new-user mode
		    // next time.
		    PlayerPrefs.SetInt("FinishFirstMission", 1);
		}
		if (newUserMode)
		{
		    PlayerPrefs.SetInt("FinishFirstMission", 0);
			newUserMode = false;
		}


		InitData.instance.UpdatePlayerData();

		StartCoroutine(loadRound());
	}

	public void Proceed2MainAndSnip(string method)
	{
		// Energy is subtracted only after the server has accepted the start.
		InitData.instance.playerDatas.egy -= egyneed;
		FinalHandle();
		// StartCoroutine runs loadRound up to its first yield, and the scene load waits 0.2 s.
		// That means Guider.game is set here before LoadBattleScene reads Guider.
		switch (method)
		{
			case "startSnipe":
				Guider.game = PageController.SNIPER_STAGE;
				break;
			case "startMain":
				Guider.game = PageController.ROUND;
				break;
		}
	}

    public void Proceed2Chall(int mapid)
    {
        // Marks the daily fight as played now and asks the next Start to show the daily favour
        // panel.
        Guider.ShowDailyFavor = true;
        Guider.goldRewarded = 0;
        InitData.instance.playerDatas.dailyfight.t = (int)CommonUtils.getCurrentTimeStamp();
        InitData.instance.UpdatePlayerData();
        StartCoroutine(loadRound());
    }

    /// <summary>
    /// 向后台发送进入战场的请求
    /// </summary>
    /// <param name="type"></param>
    /// <param name="chapter"></param>
    /// <param name="level"></param>
    public void GoRound2Net(Guider.BattleType type, int chapter, int level)
	{
		string method = null;
		string cmd = null;
		LitJson.JsonData jdata = new LitJson.JsonData();
		switch(type)
		{
		case Guider.BattleType.SNIPER:
			method = "startSnipe";
			cmd = "pve";
			jdata["chapter"] = currentPage + 1;
			jdata["level"] = level;
			break;
		case Guider.BattleType.CHALLENGE:
			cmd = "dailyfight";
			method = "startGame";
			break;
		default:
			method = "startMain";
			cmd = "pve";
			jdata["chapter"] = currentPage + 1;
			jdata["level"] = level;
			break;
		}
		jdata["cmd"] = cmd;

		jdata["method"] = method;
        
		WaitingTips.Show(String.Empty);
		Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(jdata, this.ParseGoRoundResult);
	}

	/// <summary>
	/// A null result means the request failed. ret 0 starts the battle, and any other ret is shown
	/// as a tip. The waiting tip is hidden in every case.
	/// </summary>
	public void ParseGoRoundResult(string result)
	{
        if (result == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
		    LitJson.JsonData data = LitJson.JsonMapper.ToObject(result);
		    int ret = (int)data["ret"];

            if (ret == 0)
            {

                // Set before starting, so a later start press or StillGo sends no second request.
                this._isEntering = true;
                string cmd = (string)data["cmd"];
                string method = (string)data["method"];
            
                if (cmd == "dailyfight")
                {
                    int mapid = (int)data["body"]["mapID"];
                    Proceed2Chall(mapid);
                }
                else
                {
                    Proceed2MainAndSnip(method);
                }
                // Read after Proceed is called, but still before the scene load, which waits 0.2 s
                // in loadRound.
                Guider.BattleKey = (string)data["body"]["key"];

            }
            else
            {
                CommonUtils.ShowTips(ret);
            }
        }

		WaitingTips.Hide();
    }

    /// <summary>
    /// 战斗力不足时仍然出击
    /// </summary>
    /// <param name="go"></param>
	public void StillGo(GameObject go)
	{
		if (!_isEntering)
		{
			PlayTypeCofig config = GetPlayConfig(currentPage, kindsInEachPage[currentPage], Guider.round);
			
			GoRound2Net(kindsInEachPage[currentPage], currentPage, config.levelNumber);
		}
	}

	/// <summary>
	/// Plays the screen's sound, waits 0.2 s, then loads the battle with the chapter, type and
	/// absolute point stored in Guider.
	/// </summary>
	IEnumerator loadRound()
	{
		audio.Play ();
		yield return new WaitForSeconds(0.2f);
		LevelManager.Instance.LoadBattleScene(Guider.chooseStage, Guider.Type, Guider.point);
	}

	/// <summary>
	/// 获得玩家装备的道具
	/// </summary>
	/// <returns></returns>
	private Dictionary<int, int> GetBattleProps()
	{
		Dictionary<int, int> retDic = new Dictionary<int, int>();
		List<int> myBattleProps = InitData.instance.playerDatas.battleProps;
		foreach(PlayerData.Prop playerData in InitData.instance.playerDatas.props)
		{
			if(myBattleProps.Contains(playerData.id))
			{
				retDic.Add(playerData.id, playerData.count);
			}
		}
		return retDic;
	}

	/// <summary>
	/// Both lists are rebuilt from current player data: sniper ids from WeaponUtils, and all owned
	/// gun ids.
	/// </summary>
	private void SetCanUseGunsInSnip()
	{
		List<int> ids = WeaponUtils.GetSnip();
		SnipGuns = ids2weapons(ids);

		List<int> idAll = GetAllGuns();
		AllGuns = ids2weapons(idAll);
	}

    /// <summary>
    /// 获得玩家可使用的枪械（id）
    /// </summary>
    /// <returns></returns>
	public List<int> GetAllGuns()
	{
		// Ids of 0 or below are skipped, so empty gun entries stay out of the list.
		List<int> ids = new List<int>();


		List<PlayerData.Gun> guns = InitData.instance.playerDatas.guns;
		foreach (PlayerData.Gun gun in guns)
		{
			 if (gun.id > 0)
			{
				ids.Add(gun.id);
			}
		}
		return ids;
	}

	/// <summary>
	/// 选中的关卡所能使用的枪械（型号id转4级枪械id，weapon）
	/// </summary>
	/// <param name="origin"></param>
	/// <returns></returns>
	private List<WeaponConfig.Weapon> ids2weapons(List<int> origin)
	{
		List<WeaponConfig.Weapon> weapons = new List<WeaponConfig.Weapon>();
		foreach (int id in origin)
		{
			PlayerData.Gun gun = WeaponUtils.getGun(id);

			WeaponConfig.Weapon weapon = new WeaponConfig.Weapon();

			WeaponUtils.GunToWeapon(gun, weapon);

			Fentedor.Charater.YYCharacter character = YYCharacterModel.GetInstance().getCurCharacter();
			int atkb = character.m_curCharacterInfo.m_atk;
			weapon.atk += atkb;

			weapons.Add(weapon);
		}
		return weapons;
	}

	/// <summary>
	/// Copies weapon stats into battle GunConfig entries in the same order. The casts drop any
	/// fraction from clip and aim.
	/// </summary>
	private List<GunConfig> WeaponList2GunConfigs(List<WeaponConfig.Weapon> weapons)
	{
		List<GunConfig> guns = new List<GunConfig>();
		foreach (WeaponConfig.Weapon weapon in weapons)
		{
			GunConfig gun = new GunConfig();
			double[] position = null;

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
			gun.aim = (int)weapon.aim;
			gun.backfree = weapon.backfre;
			gun.backmax = weapon.backmax;
			gun.backup = weapon.backp;
			gun.stacha = weapon.stacha;

			guns.Add(gun);
		}
		return guns;
	}

	private void SetCanUseGunsInChal()
	{
		int id = PickAMachineGun();
		WeaponConfig.Weapon weapon = WeaponUtils.Id2Weapon(id);
	}

	/// <summary>
	/// Fails with a tip when the sniper list is empty, or when a main-line stage has no main guns
	/// while sniper guns exist. On success, the first gun in the list becomes Guider.WeaponId.
	/// Types without a case return true and change nothing.
	/// </summary>
	private bool SetGunListAndWeaponId(Guider.BattleType type)
	{
		switch (type)
		{
			case Guider.BattleType.MAIN:
				if (MainGuns.Count == 0 && SnipGuns.Count > 0)
				{
					Tips.instance.ShowTips(MyText.snipinmain);
					return false;
				}
				Guider.WeaponId = MainGuns[0].id;
				Guider.GunList = WeaponList2GunConfigs(MainGuns);
				break;
			case Guider.BattleType.SNIPER:
				if (SnipGuns.Count == 0)
				{
					Tips.instance.ShowTips(MyText.nosnip);
					return false;
				}
				Guider.WeaponId = SnipGuns[0].id;
				Guider.GunList = WeaponList2GunConfigs(SnipGuns);
				break;
		}
		return true;
	}

	/// <summary>
	/// 备用，更改我的武器时，获取主界面的零时武器列表
	/// </summary>
	/// <returns></returns>
	public List<int> GetMainGuns()
	{
		// Collects battleSnipeGun ids, skipping empty slots marked -1 and weapons of type 4.
		List<int> BattleSnipeGun = new List<int>();
		List<int> battleSnipeGuns = InitData.instance.playerDatas.battleSnipeGun;
		foreach (int gunId in battleSnipeGuns)
		{
			if (gunId == -1)
			{
				continue;
			}
			WeaponConfig.Weapon gun = WeaponUtils.Id2Weapon(gunId) ;
			if (gun.type != 4)
			{
				BattleSnipeGun.Add(gun.id);
			}
		}
		return BattleSnipeGun;
	}

	/// <summary>
	/// Returns the first owned gun with that id, or null.
	/// </summary>
	public PlayerData.Gun getGun(int id)
	{
		foreach (PlayerData.Gun gun in InitData.instance.playerDatas.guns)
		{
			if (gun.id == id)
			{
				return gun;
			}
		}
		return null;
	}

	public void OnStartFightingPressed()
	{
		print("onStartFightingPressed..................................");
		// Does nothing when the button is disabled, for example on a locked stage, or once a start
		// request has been accepted.
		if (this.btnStartFight.isEnabled && !this._isEntering)
		{
			SetBattleGuide();
			StartCoroutine(WaitOneFrameDoNextGuide());
		}
	}

	public void OnStartFightHandler()
	{
		print("onStartFightHandler.....................................");
	}

	private List<int> getRoundList()
	{
		return InitData.instance.playerDatas.snipePve;
	}

	private void InitOpenSettings()
	{
		opens = InitData.instance.funOpen_config;
	}

	/// <summary>
	/// Config keys run across chapters in the dictionary of chapter + 1. With 10 stages, chapter 1
	/// and level 3 read key 1 * 10 + 4 = 14. A missing key throws, and types without a case return
	/// null.
	/// </summary>
	private PlayTypeCofig GetPlayConfig(int chapter, Guider.BattleType type, int level)
	{
		switch (type)
		{
			case Guider.BattleType.MAIN:
			    Dictionary<int, PlayTypeCofig> mainplayconfig = InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic;
			    int mainpoints = mainplayconfig.Count;
			    return mainplayconfig[chapter * mainpoints + (level + 1)];

                case Guider.BattleType.SNIPER:
			    Dictionary<int, PlayTypeCofig> sniperplayconfig = InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic;
			    int sniperpoints = sniperplayconfig.Count;
			    return sniperplayconfig[chapter * sniperpoints + level + 1];
		}
		return null;
	} 

	/// <summary>
	/// The do/while(false) runs its body exactly once. It animates the point and then redraws the
	/// view for its stage.
	/// </summary>
	public void UpdateSelectHandler(ToggleStagePoint toggle)
	{
		do
		{
			HandleToggleSelect(toggle);
		}
		while (false);
		SetView(kindsInEachPage[currentPage], toggle.index);
	}

	/// <summary>
	/// 当点击碟片的时候，播放动画
	/// </summary>
	/// <param name="toggle"></param>
	private void HandleToggleSelect(ToggleStagePoint toggle)
	{
		// Guider.round is what SetBattleGuide and StillGo later start.
		Guider.round = toggle.index;
		// On the first call the previous point is the same toggle, so the block below stops its
		// animation and then restarts it.
		if (_lastToggleStagePoint == null)
		{
			_lastToggleStagePoint = toggle;
		}
		if (_lastToggleStagePoint != null)
		{
			_lastToggleStagePoint.tweenRotateGameObject.SetActive(false);
			TweenRotation trd = _lastToggleStagePoint.initStateSprite.transform.GetComponent<TweenRotation>();
			trd.enabled = false;

			_lastToggleStagePoint = toggle;
		}
		toggle.tweenRotateGameObject.SetActive(true);
		TweenRotation tr = toggle.tweenRotateGameObject.transform.GetComponent<TweenRotation>();
		tr.gameObject.SetActive(true);
		// The outer ring spins to -360 and the disc to 360, so they turn in opposite directions.
		tr.to.z = -360f;
		tr.PlayForward();

		TweenRotation t = toggle.initStateSprite.transform.GetComponent<TweenRotation>();
		t.enabled = true;
		t.to.z = 360f;
		t.PlayForward();

		// Locked points disable the start button, while open and passed points enable it.
		if (toggle.status == STAGE_STATUS_LOCK)
		{
			btnStartFight.SetState(UIButtonColor.State.Disabled, true);
			btnStartFight.isEnabled = false;
		}
		else
		{
			btnStartFight.SetState(UIButtonColor.State.Normal, true);
			btnStartFight.isEnabled = true;
		}

		// 如果是之前没点亮的碟子，则出击按钮全不点亮
		effectMove.Move(btnStartFight.isEnabled);
	}

	/// <summary>
	/// 重置指示器状态
	/// </summary>
	private void ResetToggleStatus()
	{
		if (_lastToggleStagePoint != null)
		{
			_lastToggleStagePoint.tweenRotateGameObject.SetActive(false);
			TweenRotation trd = _lastToggleStagePoint.tweenRotateGameObject.transform.GetComponent<TweenRotation>();
			trd.gameObject.SetActive(false);

			TweenRotation t = _lastToggleStagePoint.initStateSprite.transform.GetComponent<TweenRotation>();
			t.enabled = false;
		}
	}


	/// <summary>
	/// Number of stage configs in the chapter for that type, or 0 for any other type.
	/// </summary>
	private int GetStageLength(Guider.BattleType type, int chapter)
	{
		switch (type)
		{
			case Guider.BattleType.MAIN:
			    Dictionary<int, PlayTypeCofig> mainplayconfig = InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic;
			    return mainplayconfig.Count;

                case Guider.BattleType.SNIPER:
			    Dictionary<int, PlayTypeCofig> sniperplayconfig = InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic;
			    return sniperplayconfig.Count;
		}
		return 0;
	}

	/// <summary>
	/// 隐藏所有选中状态效果的图片
	/// </summary>
	private void HideAllSelectToggleStatusSprite()
	{
	}

	public void OnButtonPrevHandler()
	{
		// Clamped at 0, and the page is switched to sniper mode before the redraw.
		currentPage--;
		currentPage = Math.Max(currentPage, 0);
		OnSnipePressed();
		UpdateButtonActiveStatus();
		HideAllSelectToggleStatusSprite();
		SetBattleField(currentPage);
		SelectPageToggle(currentPage);
	}

	public void OnButtonNextHandler()
	{
		currentPage++;
		// Clamped to the last chapter.
		currentPage = Math.Min(currentPage, totalPages - 1);
        OnSnipePressed();
		UpdateButtonActiveStatus();
		HideAllSelectToggleStatusSprite();
		SetBattleField(currentPage);
		SelectPageToggle(currentPage);
	}

	private void SelectPageToggle(int page)
	{
		// Unlocked pages select their cached stage; pages after mainStage select point 0. The
		// cached value must be a valid index into toggleStagePoints.
		int round = 0;
		switch(kindsInEachPage[page])
		{
		    case Guider.BattleType.MAIN:
			    round = page <= mainStage? chooseRoundineachPage[page] : 0;
			    break;
			case Guider.BattleType.SNIPER:
			    round = page <= mainStage? snipRoundineachPage[page] : 0;
			    break;
		}

		ToggleStagePoint toggle = toggleStagePoints[round];
		if (toggle != null)
		{
			HandleToggleSelect(toggle);
			SetView(kindsInEachPage[page], toggle.index);
			if (page > mainStage)
			{
				ResetToggleStatus();
			}
		}
	}

    /// <summary>
    /// 设置左右切换页面的指示按钮
    /// </summary>
	private void UpdateButtonActiveStatus()
	{
		// The previous arrow hides on the first page and the next arrow hides on the last.
		btnPrevButton.SetActive(currentPage > 0);
		btnNextButton.SetActive(currentPage < totalPages - 1);
	}

	/// <summary>
	/// Clears the bag toggles, hides the stage side, closes the extra-equipment bag and opens the
	/// weapon bag for slot 0; ChangeMyWeapon2 does the same for slot 1.
	/// </summary>
	public void ChangeMyWeapon1()
	{
        HideExtraBagToggle();
        HideBagToggle();
        HideShowLeftInfo(true);
        HideExtraBagInstance();
        ShowBagPanel(0);
    }

	public void ChangeMyWeapon2()
	{
        HideExtraBagToggle();
        HideBagToggle();
        HideShowLeftInfo(true);
        HideExtraBagInstance();
        ShowBagPanel(1);
    }

    private void HideExtraBagInstance() {
        if (instanceExtraEqBagPanel != null) {
            instanceExtraEqBagPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the extra-equipment toggles, hides the stage side, closes the weapon bag and opens
    /// the extra-equipment bag for slot 0; ChangeMyExtraEq2 uses slot 1.
    /// </summary>
    public void ChangeMyExtraEq1()
	{
		HideExtraBagToggle();
		HideShowLeftInfo(true);
        HideBagInstance();
		ShowExtraEqBag(0);
    }

    public void ChangeMyExtraEq2() {
        HideExtraBagToggle();
        HideShowLeftInfo(true);
        HideBagInstance();
        ShowExtraEqBag(1);
    }

    private void HideBagInstance() {
        if (instanceWeaponBagPanel != null)
        {
            instanceWeaponBagPanel.SetActive(false);
        }
    }

    /// <summary>
    /// true hides the stage list, info, arrows, start button and close button; false shows them
    /// again.
    /// </summary>
    private void HideShowLeftInfo(bool isHide)
	{
		battleContainer.SetActive(!isHide);
		stageInfo.SetActive(!isHide);
        btnPrevButton.SetActive(!isHide);
        btnNextButton.SetActive(!isHide);
		btnStartFight.gameObject.SetActive(!isHide);
		TestClick.instance.CloseBtn.SetActive(!isHide);
	}

    /// <summary>
    /// 展示武器库的替换武器
    /// </summary>
    /// <param name="val"></param>
	private void ShowBagPanel(int val)
    {
        if (instanceWeaponBagPanel == null)
        {
            instanceWeaponBagPanel = NGUITools.AddChild(transform.parent.gameObject, weaponBagPrefab);
            instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleCloseUnityAction = HideBagPanel;
			instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleLvUpUnityAction = ResetPanel;
			instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleWearAction = HandlerWearSuccess;
        }
		WeaponBagPanel bag = instanceWeaponBagPanel.GetComponent<WeaponBagPanel>();
        bag.selectPos = val;
		bag.StageType = Guider.BattleType.SNIPER;
		instanceWeaponBagPanel.SetActive(true);

		bag.OnStart();

        StartCoroutine(WaitOneFrameDoNextGuide());
    }

	/// <summary>
	/// A level-up request restores the stage side and moves to the weapon page.
	/// </summary>
	private void ResetPanel(int weaponId)
	{
		HideShowLeftInfo(false);
		PageController.instance.EnterPage(PageController.WEAPON, true);
	}

	private void HandlerWearSuccess()
	{
		// Gun lists must be rebuilt before the fire total, since GetPlayerFire may sum AllGuns.
		// The slots are then redrawn for the stage cached in _currentRound.
		SetCanUseGunsInSnip();

		UpdateFireShow();

		PlayTypeCofig config = GetPlayConfig(currentPage, kindsInEachPage[currentPage], _currentRound);
		SetGunInfo(_currentBattleType, config.fireValue);

		StartCoroutine(WaitOneFrameDoNextGuide());
	}

	public void HideBagPanel()
	{
		// Restores the stage side, clears the slot toggles and hides the bag, then checks guides
		// on the next frame.
		HideShowLeftInfo(false);
        HideBagToggle();

        if (instanceWeaponBagPanel != null)
        {
            instanceWeaponBagPanel.SetActive(false);
        }

        StartCoroutine(WaitOneFrameDoNextGuide());
	}

    private void HideBagToggle() {
        // Clears every toggle under the weapon slot path in the parent's info container.
        UIToggle[] uIToggles = transform.parent.FindChild("infoContainer/InfoBg/bgEquips").GetComponentsInChildren<UIToggle>();

        foreach (UIToggle uIToggle in uIToggles) {
            uIToggle.value = false;
        }
    }

    /// <summary>
    ///  加载额外装备库
    /// </summary>
    /// <param name="val"></param>
    private void ShowExtraEqBag(int val)
	{
		// Same lazy pattern as ShowBagPanel; buying and wearing a prop both redraw the prop slots.
		if (instanceExtraEqBagPanel == null)
		{
            instanceExtraEqBagPanel = NGUITools.AddChild(transform.parent.gameObject, extraEqBagPrefab);
			instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleCloseUnityAction = HideExtraBagPanel;
			instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleBuyAction = HandlerBuyPropSuccess;
			instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleWearAction = HandlerWearPropSuccess;
        }
		ExtraEqBagPanel eqp = instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>();
		eqp.selectPos = val;
       	instanceExtraEqBagPanel.SetActive(true);
	}

	private void HandlerBuyPropSuccess()
	{
		SetPropsInfo();
	}

	private void HandlerWearPropSuccess()
	{
		SetPropsInfo();
	}

	/// <summary>
	/// Restores the stage side, hides the extra-equipment bag and clears its slot toggles.
	/// </summary>
	public void HideExtraBagPanel()
	{
		HideShowLeftInfo(false);
        if (instanceExtraEqBagPanel != null)
        {
            instanceExtraEqBagPanel.SetActive(false);
        }
		HideExtraBagToggle();
	}

	private void HideExtraBagToggle()
	{
		UIToggle[] uIToggles = transform.parent.FindChild("infoContainer/InfoBg/bgExtraEquips").GetComponentsInChildren<UIToggle>();
		foreach (UIToggle uIToggle in uIToggles)
		{
			uIToggle.value = false;
		}
	}
}
