/*
 * Drives the stage-selection screen: it shows one chapter per page with its stage points, rewards,
 * recommended firepower and the two equipped guns, and launches the chosen stage. State moves in a
 * fixed order. OnEnable reads the player's progress into roundList and mainStage and builds the
 * gun lists. SetBattleField and SelectPageToggle then pick and show a round. A start press runs
 * SetBattleGuide, which fills the static Guider fields and sends a start request through
 * GoRound2Net; ParseGoRoundResult then deducts energy and loads the battle scene after a short
 * sound delay. Weapon, prop and gift panels are created lazily under the parent and report back
 * through callbacks that refresh this view and advance the new-user guide.
 */
using System;
using Fentedor.Charater;
using Fentedor.GameNetwork;
using LitJson;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class StageChoose : MonoBehaviour
{
    /// <summary>
    /// Status codes stored on each stage point and mapped to sprites in UpdateTogglePointByList: 2
    /// is the next playable stage, 1 is cleared, 0 is locked.
    /// </summary>
    private const int STAGE_STATUS_OPEN = 2;
    private const int STAGE_STATUS_PASS = 1;
    private const int STAGE_STATUS_LOCK = 0;

    /// <summary>
    /// Set to true elsewhere. OnDisable clears it, and FinalHandle checks it to record the first
    /// mission as finished in PlayerPrefs.
    /// </summary>
    public static bool isNewUser = false;

    //新进用户模式
    public static bool newUserMode = false;
    //是否快速战斗
    public static bool QuickMode = false;
    /// <summary>
    /// Static handle set in Awake, so other code can reach the screen that is currently loaded.
    /// </summary>
    public static StageChoose instance;
    private AudioSource audio;

    public GameObject battleContainer;
    /// <summary>
    /// Remembers the chosen round for each chapter page; -1 means no round has been picked yet, and
    /// it is filled lazily from the player's progress.
    /// </summary>
    private readonly int[] chooseRoundineachPage = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
    /// <summary>
    /// Battle type per page; every entry starts at the enum's default value until OnMainPressed or
    /// OnChallengePressed writes it.
    /// </summary>
    private readonly Guider.BattleType[] kindsInEachPage = new Guider.BattleType[10];
    /// <summary>
    /// Per-page sniper round, read by SelectPageToggle for sniper pages.
    /// </summary>
    private readonly int[] snipRoundineachPage = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
    public GameObject btnNextButton;
    public GameObject btnPrevButton;
    public UIButton btnStartFight;
    /// <summary>
    /// 弹出来的需要的火力
    /// </summary>
    public int CurrentFireNeed = 0;

    //当前玩家火力
    private double myCurrentFire = 0;
    /// <summary>
    /// Zero-based chapter page now shown; it always stays within 0 and totalPages - 1 when paging
    /// with the buttons.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Zero-based index of the player's furthest unlocked chapter; pages above it are shown but
    /// cannot be started.
    /// </summary>
    private int mainStage;
    //画线的
    public LightMove effectMove;
    //推荐消耗体力
    private int egyneed;
    /// <summary>
    /// True when the daily fight timestamp falls on today, worked out in OnEnable.
    /// </summary>
    private bool hasPlayChal = false;

    /// <summary>
    /// 图片
    /// </summary>
    public GameObject[] guns;
    private UISprite[] gunsIcon;
    /// <summary>
    /// 装备道具图片
    /// </summary>
    public GameObject[] gunsExtra;
    public UILabel lbCurrentFire;
    /// <summary>
    /// 推荐火力":"
    /// </summary>
    public UILabel lbRecommendFire;

    public UILabel lbStageDesc;

    /// <summary>
    /// 关卡数
    /// </summary>
    public UILabel lbPointDesc;

    /// <summary>
    /// 关卡目标
    /// </summary>
    public UILabel lbTargetDesc;


    /// <summary>
    /// 关卡奖励
    /// </summary>
    public GameObject[] stageBonus;

    public GameObject lockContainer;
    public GameObject mainContainer;
    private List<WeaponConfig.Weapon> MainGuns;
    private List<WeaponConfig.Weapon> SnipGuns;
    private List<WeaponConfig.Weapon> ChalGuns;

    /// <summary>
    /// Feature-open settings parsed from the functionopen_config resource in Awake.
    /// </summary>
    private List<OpenInfo> opens;

    /// <summary>
    /// Per-chapter count of cleared rounds from the player data, indexed by zero-based page.
    /// </summary>
    private List<int> roundList;

    public GameObject stageExtraWeapon1;
    public GameObject stageExtraWeapon2;
    public UILabel[] stageInfos = null;
    public GameObject stageInfo;
    private ToggleStagePoint[] toggleStagePoints;
    public GameObject[] togglePoints;


    //icon
    public GameObject stageWeapon1;
    public GameObject stageWeapon2;

    /// <summary>
    /// Number of chapter configs, set in Awake; it bounds paging.
    /// </summary>
    public int totalPages;
    [HideInInspector]
    public GameObject viewFireNotEnough;
    [HideInInspector]
    public GameObject viewMissionFailed;

    /// <summary>
    /// Stage point picked last. A second tap on the same point starts the fight.
    /// </summary>
    private ToggleStagePoint _lastToggleStagePoint;

    //道具展示相关
    public GameObject[] extraProps;
    public UISprite[] propPhotoes;
    public UILabel[] propValues;

    private List<WeaponConfig.Weapon> allGuns;

    public GameObject weaponBagPrefab;
    /// <summary>
    /// Lazily created panel instances: each is built once from its prefab under this object's
    /// parent, then only shown or hidden.
    /// </summary>
    private GameObject instanceWeaponBagPanel;
    public GameObject extraEqBagPrefab;
    private GameObject instanceExtraEqBagPanel;
    public GameObject giftGunPrefab;
    private GameObject instanceGiftGunPanel;
    public GameObject giftTicketsPrefab;
    private GameObject instanceGiftTicketsPanel;

    public UIAtlas atlasGuns;
    public UIAtlas atlasEquips;

    /// <summary>
    /// Type and round last shown by SetView; refresh callbacks reuse them to rebuild the gun slots.
    /// </summary>
    private Guider.BattleType _currentBattleType;
    private int _currentRound;

    /// <summary>
    /// True while guide steps registered for this page remain to run, so CheckNextGuide keeps
    /// advancing them.
    /// </summary>
    private bool _hasGuide = false;

    /// <summary>
    /// Set in OnDestroy so that late callbacks (equip events, network replies) do nothing on a
    /// destroyed screen.
    /// </summary>
    private bool _isDestroyed = false;

    //进入战斗标记
    private bool _isEntering = false;

    /// <summary>
    /// Page key under which this screen's guide steps are registered and run by GuiderManager.
    /// </summary>
    public static string CNAME = "StageChoose";

    /// <summary>
    /// Runs each time the screen is shown, after Awake and before Start.
    /// </summary>
    private void OnEnable()
    {
        // Popup buttons are wired with plain assignment, so rewiring on every enable replaces
        // handlers instead of stacking them.
        InitComponents();
        if (instanceWeaponBagPanel != null)
        {
            instanceWeaponBagPanel.SetActive(false);
        }

        // Today's daily fight counts as played when its stored timestamp (written by
        // Proceed2Chall) falls on today.
        hasPlayChal = TimeUtils.IsToday(InitData.instance.playerDatas.dailyfight.t);

        // Progress must be loaded before SetBattleField, which reads roundList[page] and compares
        // pages against mainStage.
        roundList = getRoundList();
        mainStage = getStage();

        // The view opens on the furthest unlocked chapter.
        currentPage = mainStage;
        SetCanUseGunsInMain();

        HideAllSelectToggleStatusSprite();
        // SetBattleField must run before SelectPageToggle because it fills chooseRoundineachPage,
        // which SelectPageToggle uses to pick the highlighted point.
        SetBattleField(currentPage);
        SelectPageToggle(currentPage);

        CheckFirstStageGuide();
        CheckHasGuide();

        UpdateButtonActiveStatus();
    }


    /// <summary>
    /// Registers the first-stage guide only when the player's furthest progress is chapter 1 point
    /// 1, and only if that guide is not already recorded as existing.
    /// </summary>
    private void CheckFirstStageGuide()
    {
        PlayerData data = InitData.instance.playerDatas;
        string stage = data.maxChapter + "_" + data.maxPoint;
        DebugCustom.Log("StageChoose...CheckStage.." + stage);
        switch (stage)
        {
            case "1_1":
                if (!GuiderData.instance.IsExist("StageGuiderF1_1"))
                {
                    GuiderManager.instance.Register(CNAME, new StageGuiderF1_1());
                }
                break;
        }
    }

    /// <summary>
    /// 检查是否存在未执行完的新手引导
    /// </summary>
    private void CheckHasGuide()
    {
        // Runs any cached guide steps for this screen and for several related pages in the order
        // listed. Only the result for this screen is kept in _hasGuide, which CheckNextGuide later
        // uses to advance it.
        string[] pages = new string[] { CNAME, CharacterPanel.CNAME, SnipChoose.CNAME, "ChallengeMode", "PVPController", "Award", "Achieve", "lottery" };
        bool hasRest = false;
        foreach (string page in pages)
        {
            if (GuiderManager.instance.HasCacheGuide(page))
            {
                hasRest = GuiderManager.instance.RunAll(page);
                if (page == CNAME)
                {
                    _hasGuide = hasRest;
                }
            }
        }
    }

    private void AddGuider()
    {
        // Shows a new-user step pointing at the start button, positioned relative to the next-page
        // button.
        TestClick.instance.ShowNewUserStepV2(btnStartFight.gameObject, "test..", btnNextButton.transform, 0, true, false);
    }

    /// <summary>
    /// Finds the two popups by child name when the inspector left them unset, then binds their
    /// buttons. All three mission-failed buttons go to the same close handler.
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
        UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/Buygun").gameObject).onClick = HandlerCloseMissionFaild;
        UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/equip").gameObject).onClick = HandlerCloseMissionFaild;
        UIEventListener.Get(viewMissionFailed.transform.FindChild("buttons/Close").gameObject).onClick = HandlerCloseMissionFaild;
    }

    public static void SetQuickMode()
    {
        // Only raises a flag; Update sees it on the next frame, starts the fight and clears it.
        QuickMode = true;
    }

    /// <summary>
    /// Reads the chapter count and collects the stage points before any OnEnable runs, since paging
    /// and point updates depend on both.
    /// </summary>
    private void Awake()
    {
        instance = this;
        InitOpenSettings();
        InitPoints();
        totalPages = InitData.chapterPlayConfigDic.Count;
        audio = GetComponent<AudioSource>();

        SetPropsInfo();
    }

    private void InitPoints()
    {
        // The stage points are gathered once from the battle container; every point-status list is
        // indexed against this array.
        toggleStagePoints = battleContainer.GetComponentsInChildren<ToggleStagePoint>();
    }

    /// <summary>
    /// 开启新屏引导
    /// </summary>

    private void Start()
    {
        // Start runs after the first OnEnable, so MainGuns is already built here. New-user mode
        // turns on only when the first mission is flagged finished, the player has exactly two
        // main guns and isNewUser is false; FinalHandle then resets the flag.
        bool isFinishNewUserGuide = PlayerPrefs.GetInt("FinishFirstMission", 0) == 1;

        if (isFinishNewUserGuide && MainGuns.Count == 2 && !isNewUser)
        {
            newUserMode = true;
            TestClick.instance.ShowNewUserStep(6, MyText.FirenotEnough, 0);
        }

        // The daily favor panel is shown once here and the flag is cleared; Proceed2Chall sets it
        // again before a daily fight.
        if (Guider.ShowDailyFavor)
        {
            PageController.instance.ShowDailyFavor();
            Guider.ShowDailyFavor = false;
        }

        // Re-reads the gun lists whenever a gun is equipped elsewhere.
        EventManager.RegisterEventWithInt("Equip_Gun", EquipGunCallBack);
    }

    void EquipGunCallBack(int arg0)
    {
        // Ignored after destruction or while the parent screen is hidden, so equip events from
        // other screens do not touch this UI.
        if (!_isDestroyed && transform.parent.gameObject.activeSelf)
        {
            SetCanUseGunsInMain();
            UpdateFireShow();

            // Rebuilds the gun slots against the recommended fire of the round on show.
            PlayTypeCofig data = GetPlayConfig(currentPage, kindsInEachPage[currentPage], _currentRound);
            SetGunInfo(_currentBattleType, data.fireValue);
        }
    }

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
        // The new-user flag lasts only for one visit to this screen.
        if (isNewUser)
            isNewUser = false;
        effectMove.Pause();
    }

    /// <summary>
    /// Fills the stage info panel for a round. Only MAIN pages refresh their texts, rewards, fire
    /// and guns; other types only record the kind and round.
    /// </summary>
    void SetView(Guider.BattleType kind, int round)
    {
        // Pages past the furthest unlocked chapter can be viewed but never started.
        if (currentPage > mainStage)
        {
            btnStartFight.isEnabled = false;
            effectMove.Move(false);
        }

        _currentBattleType = kind;
        _currentRound = round;
        if (kind == Guider.BattleType.MAIN)
        {
            PlayTypeCofig data = GetPlayConfig(currentPage, kind, round);
            int length = GetStageLength(kindsInEachPage[currentPage], currentPage);
            // Shown stage number is round + 1, capped at the chapter length; for example round 9
            // of 10 gives "10/10".
            int sub = round + 1 > length ? length : round + 1;
            lbStageDesc.text = MyText.stageTitle.Replace("$val$", (currentPage + 1) + string.Empty);
            lbPointDesc.text = sub + "/" + length;
            lbTargetDesc.text = Language.getString(data.levelDescripe);

            // The shown reward slots come from the random reward list; rewardNum is replaced by
            // its count below.
            int rewardNum = data.rewards.Count;

            List<RewardConfig> nextRewards = new List<RewardConfig>();
            int randomLen = data.randomRwd.Count;
            for (int i = 0; i < randomLen; i++)
            {
                RewardConfig bonus = new RewardConfig();
                bonus.name = GoodsItemUtils.GetItemNameById(int.Parse(data.randomRwd[i].id));
                bonus.id = data.randomRwd[i].id;
                bonus.count = data.randomRwd[i].num;
                nextRewards.Add(bonus);
            }
            rewardNum = nextRewards.Count;

    		// Each reward slot shows localized name, count and a "random" tag; slots past the
    		// reward count are hidden.
    		int lenBonus  = stageBonus.Length;//显示奖励
    		for (int i = 0; i < lenBonus; i++) {
    			if (i < rewardNum) {
    				stageBonus[i].SetActive(true);
    				UILabel[] labels = stageBonus[i].GetComponentsInChildren<UILabel>();
    				string labelName = string.Empty;
    				string spriteName = string.Empty;
                    int goodType = -1;
                    // Coins and cash use their own name as both label key and sprite; any other
                    // reward resolves its sprite and goods type from the item table by numeric id.
                    switch (nextRewards[i].name)
                    {
                        case "coins":
                            labelName = MyText.gold;
                            spriteName = nextRewards[i].name;
                            break;
                        case "cash":
                            labelName = MyText.cash;
                            spriteName = nextRewards[i].name;
                            break;
    					default:
    						labelName = nextRewards[i].name;
                            spriteName = GoodsItemUtils.GetItemById(int.Parse(nextRewards[i].id)).src;
                            goodType = GoodsItemUtils.GetItemById(int.Parse(nextRewards[i].id)).type;
    						break;
    				}
    				labels[0].text = Language.getString(labelName);
    				labels[1].text = nextRewards[i].count + string.Empty;
    				labels[2].text = Language.getString("随机");
    				UISprite sprite = stageBonus[i].GetComponentInChildren<UISprite>();
                    // Guns share one generic sprite from the gun atlas, equipment takes its own
                    // icon from the equipment atlas, and other items keep the sprite name found
                    // above on the current atlas.
                    switch (goodType)
                    {
                        case (int)GoodsConfig.GOODS_TYPE.GUN:
                            sprite.spriteName = "WQ_sp";
                            sprite.atlas = this.atlasGuns;
                            break;
                        case (int)GoodsConfig.GOODS_TYPE.EQUIPMENT:
                            spriteName = Fentedor.Equipment.EquipmentConfig.GetInstance().GetEquipmentProperty(int.Parse(nextRewards[i].id)).m_Icon;
                            sprite.spriteName = spriteName;
                            sprite.atlas = this.atlasEquips;
                            break;
                        default: sprite.spriteName = spriteName;
                            break;
                    }
    			} else {
    				stageBonus[i].SetActive(false);
    			}
    		}
    		// A single reward is centred at x 0; with two or more, the first slot moves left to
    		// -125.
    		if (rewardNum== 1) {
    			stageBonus[0].transform.localPosition = new Vector3(0, 105, 0);
    		} else {
    			stageBonus[0].transform.localPosition = new Vector3(-125, 105, 0);
    		}

            UpdateFireShow();

            SetGunInfo(kind, data.fireValue);
            SetPropsInfo();
        }
	}

    /// <summary>
    /// Refreshes the recommended and current firepower labels for the round on show.
    /// CurrentFireNeed set here is the value SetBattleGuide compares against.
    /// </summary>
    private void UpdateFireShow()
    {
        PlayTypeCofig data = GetPlayConfig(currentPage, kindsInEachPage[currentPage], _currentRound);
        myCurrentFire = InitData.instance.playerDatas.power;
        // A stored power below 1 is treated as not yet computed, and it is summed from all guns
        // and the character instead.
        if (myCurrentFire < 1)
        {
            myCurrentFire = GetPlayerFire();
        }
        CurrentFireNeed = data.fireValue;
        lbRecommendFire.text = data.fireValue + string.Empty;
        char[] split = new char[] { '.' };
        // NGUI colour tags show the value white when it meets the need and red when short.
        // Splitting at '.' drops the fraction, so 1234.56 shows as 1234.
        lbCurrentFire.text = (myCurrentFire >= CurrentFireNeed ? "[ffffff]" : "[ff0000]") + myCurrentFire.ToString().Split(split)[0] + "[-]";
    }

    /// <summary>
    /// Sums every owned gun's total fire at the configured star caps, plus the current character's
    /// fire.
    /// </summary>
    private double GetPlayerFire()
    {
        double totalfire = 0;
        WeaponConfig.Max stararr = InitData.instance.wconfigs.gunmax;
        foreach (WeaponConfig.Weapon gun in allGuns)
        {
            totalfire += gun.getTotalFire(stararr);
        }
        totalfire += YYCharacterModel.GetInstance().getCurCharacter().GetTotalFire();

        return totalfire;
    }

    /// <summary>
    /// Builds one status per stage point from the chapter's cleared count. For example, with 3
    /// cleared of 10 on an unlocked page, points 0-2 are PASS, 3 is OPEN and 4-9 are LOCK. On a
    /// page above mainStage the OPEN point stays LOCK, and when all are cleared every point is
    /// PASS.
    /// </summary>
    private List<int> SetPointsView(int page)
    {
        int totalLen = toggleStagePoints.Length;
        List<int> statusList = new List<int>(totalLen);

        //处于当前页面并且还没选中 状态为1
        int cur = roundList[page];
        int val = 0;
        for (int j = 0; j < totalLen; j++)
        {
            val = j < cur ? STAGE_STATUS_PASS : STAGE_STATUS_LOCK;
            if (page <= mainStage && j == cur)
            {
                val = STAGE_STATUS_OPEN;
            }
            statusList.Add(val);
        }
        return statusList;
    }

    /// <summary>
    /// The list must not be longer than toggleStagePoints, since it is indexed directly. The same
    /// sprite name goes to the idle sprite, the selected sprite and the button's normal state.
    /// </summary>
    private void UpdateTogglePointByList(List<int> valueList)
    {
        int len = valueList.Count;
        ToggleStagePoint stagePoint;
        string s4 = string.Empty;
        for (int i = 0; i < len; i++)
        {
            stagePoint = toggleStagePoints[i];
            stagePoint.status = valueList[i];
            if (valueList[i] == STAGE_STATUS_OPEN)
            {
                s4 = "choose_pve";
            }
            else if (valueList[i] == STAGE_STATUS_PASS)
            {
                s4 = "pass_pve";
            }
            else if (valueList[i] == STAGE_STATUS_LOCK)
            {
                s4 = "lock_pve";
            }

            stagePoint.initStateSprite.spriteName = s4;
            stagePoint.toggleStateSprite.spriteName = s4;

            stagePoint.gameObject.GetComponent<UIButton>().normalSprite = s4;
        }
    }

    /// <summary>
    /// Fills the two gun slots from the list for the battle type. Slots with no gun switch to the
    /// empty look. Only MainGuns is rebuilt in this class, by SetCanUseGunsInMain.
    /// </summary>
    private void SetGunInfo(Guider.BattleType type, int fireneed)
    {
        List<WeaponConfig.Weapon> guninfos = null;
        switch (type)
        {
            case Guider.BattleType.MAIN: guninfos = MainGuns; break;
            case Guider.BattleType.SNIPER: guninfos = SnipGuns; break;
            case Guider.BattleType.CHALLENGE: guninfos = ChalGuns; break;
        }

        // Exactly two slots are handled, matching the first two entries of guns.
        for (int i = 0; i < 2; i++)
        {
            Transform bgEqIcon = guns[i].transform.Find("bgEqIcon");
            Transform bgTitle = guns[i].transform.Find("bgTitle");
            if (i >= guninfos.Count)
            {
                SetWeaponState(guns[i], false);
            }
            else
            {
                SetWeaponState(guns[i], true);
                int curFire = (int)guninfos[i].getTotalFire(InitData.instance.wconfigs.gunmax);              
                string s = curFire <= fireneed ? "[ff0000]" : "[ffffff]";
                guns[i].GetComponentInChildren<UILabel>().text = Language.getString(guninfos[i].name);
                UISprite icon = bgEqIcon.GetComponent<UISprite>();
                icon.spriteName = guninfos[i].sourceid;

                UISprite titleSprite = bgTitle.GetComponentInChildren<UISprite>();
				string spriteName = WeaponUtils.getTitleSpriteNameById(guninfos[i].id);
				titleSprite.spriteName = spriteName;
			}
		}
	}

    /// <summary>
    /// Shows a slot's gun parts and hides the empty-slot background, or the reverse.
    /// </summary>
    private void SetWeaponState(GameObject go, bool show)
    {
        go.transform.Find("bgTitle").gameObject.SetActive(show);
        go.transform.Find("bgChange").gameObject.SetActive(show);
        go.transform.Find("LbEqInfo").gameObject.SetActive(show);
        go.transform.Find("bgEqIcon").gameObject.SetActive(show);
        go.transform.Find("noEquipBg").gameObject.SetActive(!show);
    }

    /// <summary>
    /// Each equipped prop slot in battleProps is drawn as empty when its id is -1 or the player
    /// owns none. Otherwise it gets the shop icon and an "X&lt;count&gt;" label. The slot count
    /// must not exceed extraProps, propPhotoes and propValues.
    /// </summary>
    private void SetPropsInfo()
    {
        List<int> posLists = InitData.instance.playerDatas.battleProps;
        List<Shop.ItemInfo> atlasLists = InitData.instance.shopinfo.typelist.prop;
        List<PlayerData.Prop> propCounts = InitData.instance.playerDatas.props;
        for (int i = 0; i < posLists.Count; i++)
        {
            int count = GetPropCount(posLists[i]);
            if (posLists[i] == -1 || count == 0)
            {
                NoPropStatus(i);
            }
            else
            {			
                HasPropStatus(i);  
                // If several shop entries share the id, the last match sets the icon.
                foreach (Shop.ItemInfo item  in atlasLists)
                {
                    if (item.id == posLists[i])
                    {
                        propPhotoes[i].spriteName = item.sourceid;
                    }
                }
                foreach (PlayerData.Prop item2  in propCounts)
                {
                    if (item2.id == posLists[i])
                    {
                        propValues[i].text = "X" + item2.count;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the count of the last matching owned prop, or 0 when the id is not owned.
    /// </summary>
    private int GetPropCount(int tid)
    {
        int num = 0;
        List<PlayerData.Prop> props = InitData.instance.playerDatas.props;
        foreach (PlayerData.Prop item in props)
        {
            if (item.id == tid)
            {
                num = item.count;
            }
        }
        return num;
    }

    private void HasPropStatus(int i)
    {
        extraProps[i].transform.FindChild("bgAdd").gameObject.SetActive(false);
        extraProps[i].GetComponent<UISprite>().spriteName = "WQ_a";
        extraProps[i].GetComponent<UIButton>().normalSprite = "WQ_a";
        propPhotoes[i].gameObject.SetActive(true);
    }

    private void NoPropStatus(int i)
    {
        extraProps[i].transform.FindChild("bgAdd").gameObject.SetActive(true);
        extraProps[i].GetComponent<UISprite>().spriteName = "add_equip_pvp ";
        extraProps[i].GetComponent<UIButton>().normalSprite = "add_equip_pvp ";
        propPhotoes[i].gameObject.SetActive(false);
    }

    /// <summary>
    /// Both popups are closed before leaving for the shop page.
    /// </summary>
    public void BuyGun(GameObject go)
    {
        CloseFireNotEnough();
        CloseMissionFail();
        PageController.instance.EnterPage((int)PageController.Page.Shop, true);
    }

    public void GetEquip(GameObject go)
    {
        CloseFireNotEnough();
        CloseMissionFail();
        PageController.instance.EnterPage((int)PageController.Page.Backpack, true);
    }

    /// <summary>
    /// Closes whichever popup is open. In new-user mode it also flags UpgradeContainer before
    /// continuing.
    /// </summary>
    public void Upgrade1()
    {
        if (viewFireNotEnough.activeSelf)
            CloseFireNotEnough();
        if (viewMissionFailed.activeSelf)
            CloseMissionFail();
        if (newUserMode)
            UpgradeContainer.newusermode = true;
        Upgrade(0);
    }

    public void CloseFireNotEnough()
    {
        viewFireNotEnough.SetActive(false);
        EventManager.SendEvent("Shadow_Off", false);
    }

    public void Upgrade2()
    {
        Upgrade(1);
    }

    /// <summary>
    /// Resolves the weapon id for the chosen slot on MAIN pages; MainGuns must hold more than id
    /// entries.
    /// </summary>
    private void Upgrade(int id)
    {
        Guider.BattleType type = kindsInEachPage[currentPage];
        int weaponId = 0;
        switch (type)
        {
            case Guider.BattleType.MAIN: weaponId = MainGuns[id].id; break;
        }
    }

    private int getStage()
    {
        return InitData.instance.playerDatas.mainStage;
    }

    /// <summary>
    /// Consumes the quick-start flag once per set; the start still goes through the button-enabled
    /// and entering checks.
    /// </summary>
    private void Update()
    {
        if (QuickMode)
        {
            OnStartFightingPressed();
            QuickMode = false;
        }
    }

    /// <summary>
    /// Shows the lock panel for page numbers above totalPages. Otherwise it shows the battle
    /// container, lights the path line for the page's battle type and, on MAIN pages, sets up the
    /// stage points.
    /// </summary>
    public void SetBattleField(int page)
    {
        if (page > totalPages)
        {
            lockContainer.SetActive(true);
            battleContainer.SetActive(false);
            List<int> statusList = SetPointsView(page);
            UpdateTogglePointByList(statusList);
        }
        else
        {

            lockContainer.SetActive(false);
            battleContainer.SetActive(true);

            if (kindsInEachPage[page] == Guider.BattleType.MAIN)
            {
                if (chooseRoundineachPage[page] == -1)
                {
                    // The default round is the first uncleared one. When every round is cleared
                    // the count equals the chapter length, so it steps back to the last round; for
                    // example a length of 10 and 10 cleared gives 9.
                    int round = roundList[page];
                    if (round == GetStageLength(kindsInEachPage[page], page))
                    {
                        round--;
                    }
                    chooseRoundineachPage[page] = round;
                }

                if (LightManager.instance != null)
                {
                    LightManager.instance.ShowLight(LightManager.MAINLINE);
                }

                List<int> vals = SetPointsView(page);
                UpdateTogglePointByList(vals);
            }
            else if (kindsInEachPage[page] == Guider.BattleType.SNIPER)
            {
                if (LightManager.instance != null)
                {
                    LightManager.instance.ShowLight(LightManager.SNIPINGLINE);
                }
            }
            else if (kindsInEachPage[page] == Guider.BattleType.CHALLENGE)
            {
                if (LightManager.instance != null)
                {
                    LightManager.instance.ShowLight(LightManager.CHALLENGELINE);
                }
            }
        }
    }

    /// <summary>
    /// Uses WeaponUtils' random pick, and falls back to a random machine gun from the shop list
    /// when that returns -1.
    /// </summary>
    public int PickAMachineGun()
    {
        int gun = WeaponUtils.ChooseARandomGun();
        if (gun == -1)
        {
            List<Shop.ItemInfo> gunlist = InitData.instance.shopinfo.typelist.machinegun;
            int r = UnityEngine.Random.Range(0, gunlist.Count);
            return gunlist[r].id;

        }
        return gun;
    }

    /// <summary>
    /// Marks the page as MAIN and seeds its chosen round the same way SetBattleField does, clamping
    /// a fully cleared chapter to its last round.
    /// </summary>
    public void OnMainPressed()
    {
        kindsInEachPage[currentPage] = Guider.BattleType.MAIN;
        if (chooseRoundineachPage[currentPage] == -1)
        {
            int round = roundList[currentPage];
            if (round == GetStageLength(kindsInEachPage[currentPage], currentPage))
            {
                round--;
            }
            chooseRoundineachPage[currentPage] = round;
        }
    }

    public void OnChallengePressed()
    {
        LightManager.instance.ShowLight(LightManager.CHALLENGELINE);
        kindsInEachPage[currentPage] = Guider.BattleType.CHALLENGE;
    }

    //战斗相关..从关卡选择抽取---------------------------------------

    public void SetBattleGuide()
    {
        // Copies the character's stats, page and battle type into the static Guider fields that
        // the battle scene reads. Guider.round must already have been set by HandleToggleSelect.
        Fentedor.Charater.YYCharacter ch = YYCharacterModel.GetInstance().getCurCharacter();
        
        Guider.atk = ch.m_curCharacterInfo.m_atk;
        Guider.def = ch.m_curCharacterInfo.m_def;
        Guider.hp = ch.m_curCharacterInfo.m_hp;
        Guider.chooseStage = currentPage;
        Guider.Type = kindsInEachPage[currentPage];
        Guider.playerdata = InitData.instance.playerDatas;
        
        // Stops when there is no usable gun; the tip has already been shown.
        if (!SetGunListAndWeaponId(Guider.Type))
        {
            return;
        }
        
        PlayTypeCofig data = null;
        bool enough = true;
        int totalround = GetStageLength(Guider.Type, currentPage);
        // Global stage index: round plus chapter length times page. For example, round 2 on page 1
        // with 10 rounds per chapter gives 12.
        Guider.point = Guider.round + totalround * currentPage;
        switch (Guider.Type)
        {
            case Guider.BattleType.MAIN:
                data = GetPlayConfig(currentPage, Guider.Type, Guider.round);
                // Not enough energy opens the buy-energy panel and sends no request.
                if (InitData.instance.playerDatas.egy < data.consumeEnergyValue)
                {
                    TestClick.instance.ShowBuyEgyPanel(false, null);
                    return;
                }
                Guider.goldRewarded = data.rewards[0].count;
                // The stage advances only when the frontier round of the furthest chapter is
                // played. A chapter advance also needs that round to be the chapter's last one and
                // the chapter not to be the last.
                Guider.AddRound = Guider.round == roundList[currentPage] && Guider.round < totalround && currentPage == mainStage;
                Guider.AddStage = Guider.round == totalround - 1 && currentPage < InitData.chapterPlayConfigDic.Count - 1 && currentPage == mainStage;

                Guider.props = GetBattleProps();
                enough = myCurrentFire >= CurrentFireNeed;

                // Kept so FinalHandle can deduct it once the server accepts the start.
                egyneed = data.consumeEnergyValue;
                // Short on fire, the player sees the fire-not-enough popup, whose StillStart
                // button sends the same request anyway.
                if (!enough)
                {
                    EventManager.SendEvent("Shadow_On", false);
                    MeltdownExtensions.ActivateMenu(viewFireNotEnough, null, iTween.EaseType.punch);
                }
                else
                {
                    GoRound2Net(Guider.BattleType.MAIN, Guider.chooseStage, data.levelNumber);
                }
                break;
        }
    }

    /// <summary>
    /// Runs after the server accepts a main or sniper start. It deducts energy locally, settles the
    /// first-mission flags, saves player data and loads the battle.
    /// </summary>
    public void FinalHandle()
    {
        if (!_isDestroyed)
        {
            //减去体力
            InitData.instance.playerDatas.egy -= egyneed;

            if (viewFireNotEnough != null && viewFireNotEnough.activeInHierarchy)
            {
                CloseFireNotEnough();
            }
            if (isNewUser)
            {
                PlayerPrefs.SetInt("FinishFirstMission", 1);
            }

            if (newUserMode)
            {
                // New-user mode resets the first-mission flag, so the Start check that turns the
                // mode on does not fire again.
                PlayerPrefs.SetInt("FinishFirstMission", 0);
                newUserMode = false;
            }

            InitData.instance.UpdatePlayerData();

            StartCoroutine(loadRound());
        }
    }

    public void OnDestroy()
    {
        _isDestroyed = true;
    }

    /// <summary>
    /// FinalHandle starts the load coroutine first, but the scene loads only after its 0.2 s wait,
    /// so the game mode set below is in place in time.
    /// </summary>
    public void Proceed2MainAndSnip(string method)
    {
        FinalHandle();
        switch (method)
        {
            case "startSnipe": Guider.game = Guider.GameMode.SNIPER; break;
            case "startMain": Guider.game = Guider.GameMode.MAIN; break;
        }
    }

    public void Proceed2Chall(int mapid)
    {

        // Raising this flag makes Start show the daily favor panel when the screen next starts.
        // The timestamp written next marks today's daily fight as played.
        Guider.ShowDailyFavor = true;
        Guider.goldRewarded = 0;
        InitData.instance.playerDatas.dailyfight.t = (int)CommonUtils.getCurrentTimeStamp();

        InitData.instance.UpdatePlayerData();

        StartCoroutine(loadRound());
    }

    /// <summary>
    /// Builds the start request. Sniper and default (main) requests send "pve" with the one-based
    /// chapter taken from currentPage and the given level. Challenge sends "dailyfight" with no
    /// chapter. The reply goes to ParseGoRoundResult, which hides the waiting tip.
    /// </summary>
    public void GoRound2Net(Guider.BattleType type, int chapter, int level)
    {
        string method = null;
        string cmd = null;
        JsonData jsonData = new JsonData();
        switch (type)
        {
            case Guider.BattleType.SNIPER:
                method = "startSnipe";
                cmd = "pve";
                jsonData["chapter"] = currentPage + 1;
                jsonData["level"] = level;
                break;
            case Guider.BattleType.CHALLENGE:
                cmd = "dailyfight";
                method = "startGame";
                break;
            default:
                method = "startMain";
                cmd = "pve";
                jsonData["chapter"] = currentPage + 1;
                jsonData["level"] = level;
                break;
        }

        jsonData["cmd"] = cmd;
        jsonData["method"] = method;

        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(jsonData, ParseGoRoundResult);
    }

    /// <summary>
    /// A null result is a network failure. On ret 0 it sets _isEntering, so no second start request
    /// can go out, and routes to the daily fight or main/sniper flow. Other codes show their tip.
    /// The waiting tip is hidden in every case.
    /// </summary>
    public void ParseGoRoundResult(string result)
    {
        if (result == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData json = JsonMapper.ToObject(result);
            int ret = (int)json["ret"];
            if (ret == 0)
            {
                _isEntering = true;
                string cmd = (string)json["cmd"];
                string method = (string)json["method"];
                if (cmd == "dailyfight")
                {
                    int mapID = (int)json["body"]["mapID"];
                    Proceed2Chall(mapID);
                }
                else
                {
                    Proceed2MainAndSnip(method);
                }

                // Stored after the proceed call, but still before the scene loads because
                // loadRound waits 0.2 s first.
                Guider.BattleKey = (string)json["body"]["key"];

            }
            else
            {
                CommonUtils.ShowTips(ret);
            }
        }
        WaitingTips.Hide();
    }

    /// <summary>
    /// Sends the start request without the fire check, unless a start is already under way.
    /// </summary>
    public void StillGo(GameObject go)
    {
        if (!_isEntering)
        {
            PlayTypeCofig data = GetPlayConfig(currentPage, Guider.Type, Guider.round);
            GoRound2Net(kindsInEachPage[currentPage], currentPage, data.levelNumber);
        }
    }

    /// <summary>
    /// Plays the screen's sound and waits 0.2 s before loading, so the proceed handlers can finish
    /// filling Guider.
    /// </summary>
    private IEnumerator loadRound()
    {
        audio.Play();
        yield return new WaitForSeconds(0.2f);
        LevelManager.Instance.LoadBattleScene(Guider.chooseStage, Guider.Type, Guider.point);
    }

    /// <summary>
    /// Maps prop id to owned count for each owned prop equipped in a battle slot. Each prop id must
    /// appear once in the player's props, since Dictionary.Add throws on a repeated key.
    /// </summary>
    private Dictionary<int, int> GetBattleProps()
    {
        Dictionary<int, int> ids = new Dictionary<int, int>();
        List<int> props = InitData.instance.playerDatas.battleProps;
        foreach (PlayerData.Prop item in InitData.instance.playerDatas.props)
        {
            if (props.Contains(item.id))
            {
                ids.Add(item.id, item.count);
            }
        }
        return ids;
    }

    /// <summary>
    /// 进入战斗前筛选可用枪械_可用枪械将会以GunConfig(actrl)形式存入Guider.
    /// </summary>
    private void SetCanUseGunsInMain()
    {
        // MainGuns comes from the equipped battle slots and allGuns from every owned gun; both are
        // rebuilt together whenever equipment changes.
        List<int> ids = GetMainGuns();
        MainGuns = ids2weapons(ids);
        List<int> ids2 = GetAllGuns();
        allGuns = ids2weapons(ids2);
    }

    /// <summary>
    /// Converts gun ids to weapon records and adds the current character's attack to each weapon's
    /// atk.
    /// </summary>
    private List<WeaponConfig.Weapon> ids2weapons(List<int> origin)
    {
        List<WeaponConfig.Weapon> weapons = new List<WeaponConfig.Weapon>();
        foreach (int gunId in origin)
        {
            PlayerData.Gun gun = WeaponUtils.getGun(gunId);
            WeaponConfig.Weapon weapon = new WeaponConfig.Weapon();
            WeaponUtils.GunToWeapon(gun, weapon);
            YYCharacter ch = YYCharacterModel.GetInstance().getCurCharacter();

            int chATK = ch.m_curCharacterInfo.m_atk;
            weapon.atk += chATK;
            weapons.Add(weapon);
        }
        return weapons;

    }

    /// <summary>
    /// Copies weapon stats field by field into the GunConfig form that Guider.GunList holds for
    /// battle.
    /// </summary>
    private List<GunConfig> WeaponList2GunConfigs(List<WeaponConfig.Weapon> weapons)
    {
        List<GunConfig> gunConfigs = new List<GunConfig>();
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
            gun.aim = (int)weapon.aim;
            gun.backfree = weapon.backfre;
            gun.backmax = weapon.backmax;
            gun.backup = weapon.backp;
            gun.stacha = weapon.stacha;

            gunConfigs.Add(gun);
        }
        return gunConfigs;
    }

    private void SetCanUseGunsInChal()
    {
        int id = PickAMachineGun();
        WeaponConfig.Weapon weapon = WeaponUtils.Id2Weapon(id);
    }

    /// <summary>
    /// For MAIN, fails with a tip when no main gun is equipped. Otherwise it sets the first main
    /// gun as the active weapon and passes the whole list to Guider. Other types pass unchanged.
    /// </summary>
    private bool SetGunListAndWeaponId(Guider.BattleType type)
    {
        switch (type)
        {
            case Guider.BattleType.MAIN:
                if (MainGuns.Count == 0)
                {
                    Tips.instance.ShowTips(MyText.snipinmain);
                    return false;
                }
                Guider.WeaponId = MainGuns[0].id;
                Guider.GunList = WeaponList2GunConfigs(MainGuns);
                break;
        }
        return true;
    }

    public List<int> GetMainGuns()
    {
        // Skips empty slots (-1) and weapons whose type is 4, keeping the remaining equipped ids
        // in slot order.
        List<int> mainGuns = new List<int>();
        List<int> battleGuns = InitData.instance.playerDatas.battleGuns;
        foreach (int gunId in battleGuns)
        {
            if (gunId == -1)
            {
                continue;
            }
            WeaponConfig.Weapon weapon = WeaponUtils.Id2Weapon(gunId);
            if (weapon.type != 4)
            {
                mainGuns.Add(weapon.id);
            }
        }
        return mainGuns;
    }

    public List<int> GetAllGuns()
    {
        // Keeps only positive gun ids.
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
    //战斗相关到此结束------------------------------------------

    public void OnStartFightingPressed()
    {
        // Starts only while the button is enabled and no start request has succeeded yet.
        print("onStartFightingPressed..................................");
        if (btnStartFight.isEnabled && !_isEntering)
        {
            //新手引导处理器
            SetBattleGuide();

            //开启下一步引导 只有内部引导延迟一帧
            StartCoroutine(WaitOneFrameDoNextGuide());
        }
    }

    public void OnStartFightHandler()
    {
        print("onStartFightHandler.....................................");
    }

    private List<int> getRoundList()
    {
        return InitData.instance.playerDatas.mainPve;
    }


    private void InitOpenSettings()
    {

        TextAsset file = Resources.Load("functionopen_config") as TextAsset;
        string str = file.text;
        opens = JsonTools.String2Obj<List<OpenInfo>>(str);
    }


    /// <summary>
    /// 获取相关关卡的配置
    /// </summary>
    /// <returns>The play config.</returns>
    /// <param name="chapter">0开始index.</param>
    /// <param name="type">关卡类型</param>
    /// <param name="level">关卡0开始index.</param>
    private PlayTypeCofig GetPlayConfig(int chapter, Guider.BattleType type, int level)
    {
        // Chapter and level are zero-based, while the dictionaries use one-based keys. The level
        // key continues across chapters: chapter * length + level + 1. For example, chapter 1 with
        // 10 levels and level 2 gives chapter key 2 and level key 13. Types other than MAIN and
        // SNIPER return null.
        int length;
        switch (type)
        {
            case Guider.BattleType.MAIN:
                length = InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic.Count;
                return InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic[chapter * length + (level + 1)];
            case Guider.BattleType.SNIPER:
                length = InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic.Count;
                return InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic[chapter * length + level + 1];
        }
        return null;
    }

    /// <summary>
    /// A second tap on the point already selected starts the fight; any other tap only shows that
    /// round's info.
    /// </summary>
    public void UpdateSelectHandler(ToggleStagePoint toggle)
    {
        bool res = HandleToggleSelect(toggle);
        if (res)
        {
            //开始
            OnStartFightingPressed();
        }
        else
        {
            SetView(kindsInEachPage[currentPage], toggle.index);
        }
    }

    //选中某个关卡关卡记录关卡index Guider中记录index
    private bool HandleToggleSelect(ToggleStagePoint toggle)
    {
        //是否已选中副本
        bool isChange = false;
        // Records the tapped round for SetBattleGuide and returns true only when the same point
        // index was selected before. The previous point's highlight and spin are cleared before
        // the new point is highlighted.
        Guider.round = toggle.index;
        if (_lastToggleStagePoint == null)
        {
            _lastToggleStagePoint = toggle;
        }
        else if (_lastToggleStagePoint.index == toggle.index)
        {
            isChange = true;
        }
        if (_lastToggleStagePoint != null)
        {
            _lastToggleStagePoint.tweenRotateGameObject.SetActive(false);
            _lastToggleStagePoint.toggleStateSprite.gameObject.SetActive(false);
            _lastToggleStagePoint = toggle;
        }

        toggle.toggleStateSprite.gameObject.SetActive(true);
        toggle.tweenRotateGameObject.SetActive(true);
        TweenRotation nTween = toggle.tweenRotateGameObject.transform.GetComponent<TweenRotation>();
        nTween.gameObject.SetActive(true);
        // Spins the ring a full turn from its start rotation.
        nTween.to.z = -360;
        nTween.PlayForward();
        //show effect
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
        effectMove.Move(btnStartFight.isEnabled);
        return isChange;
    }

    /// <summary>
    /// 重置上一个关卡的toggle状态和画线
    /// </summary>
    private void ResetToggleStatus()
    {
        // Clears the last point's highlight without changing the selection, so locked pages show
        // no selected point.
        if (_lastToggleStagePoint != null)
        {
            _lastToggleStagePoint.tweenRotateGameObject.SetActive(false);
            _lastToggleStagePoint.toggleStateSprite.gameObject.SetActive(false);
            TweenRotation nTween = _lastToggleStagePoint.tweenRotateGameObject.transform.GetComponent<TweenRotation>();
            nTween.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Number of rounds in the chapter for MAIN or SNIPER; other types give 0.
    /// </summary>
    private int GetStageLength(Guider.BattleType type, int chapter)
    {
        switch (type)
        {
            case Guider.BattleType.MAIN:
                return InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic.Count;
            case Guider.BattleType.SNIPER:
                return InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic.Count;
        }
        return 0;
    }

    private void HideAllSelectToggleStatusSprite()
    {
        int totalLen = toggleStagePoints.Length;
        ToggleStagePoint stagePoint;
        for (int j = 0; j < totalLen; j++)
        {
            stagePoint = toggleStagePoints[j];
            stagePoint.toggleStateSprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 上一页
    /// </summary>
    public void OnButtonPrevHandler()
    {
        // Steps back one page, never below 0, and resets the page to MAIN before redrawing.
        currentPage--;
        currentPage = Math.Max(currentPage, 0);
        OnMainPressed();
        UpdateButtonActiveStatus();
        HideAllSelectToggleStatusSprite();
        SetBattleField(currentPage);
        SelectPageToggle(currentPage);
    }


    public void OnButtonNextHandler()
    {
        // Steps forward one page, never past the last chapter, then redraws the same way as going
        // back.
        currentPage++;
        currentPage = Math.Min(currentPage, totalPages - 1);
        OnMainPressed();
        UpdateButtonActiveStatus();
        HideAllSelectToggleStatusSprite();
        SetBattleField(currentPage);
        SelectPageToggle(currentPage);
    }


    void SelectPageToggle(int page)
    {
        int index = 0;
        // Unlocked pages highlight the remembered round; pages beyond mainStage highlight point 0,
        // and ResetToggleStatus then removes the highlight.
        switch (kindsInEachPage[page])
        {
            case Guider.BattleType.MAIN:
                index = page <= mainStage ? chooseRoundineachPage[page] : 0;
                break;
            case Guider.BattleType.SNIPER:
                index = page <= mainStage ? snipRoundineachPage[page] : 0;
                break;
        }
        ToggleStagePoint toggle = toggleStagePoints[index];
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
    /// Hides the previous button on the first page and the next button on the last.
    /// </summary>
    private void UpdateButtonActiveStatus()
    {
        btnPrevButton.SetActive(currentPage > 0);
        btnNextButton.SetActive(currentPage < totalPages - 1);
    }

    //--------------切换武器装备界面start---------------------
    public void ChangeMyWeapon1()
    {
        //显示武器装备面板
        HideExtraBagToggle();
        // Resets both sets of equipment toggles, hides the stage view and the prop panel, then
        // opens the gun bag for slot 0.
        HideBagToggle();
        HideShowLeftInfo(true);
        HideExtraBagInstance();
        ShowBagPanel(0);
    }

    public void ChangeMyWeapon2()
    {
        //显示武器装备面板
        HideExtraBagToggle();
        // Same as the first slot, but opens the gun bag for slot 1.
        HideBagToggle();
        HideShowLeftInfo(true);
        HideExtraBagInstance();
        ShowBagPanel(1);
    }

    /// <summary>
    /// Hides the extra bag instance.
    /// </summary>
    private void HideExtraBagInstance()
    {
        if (instanceExtraEqBagPanel != null)
        {
            instanceExtraEqBagPanel.SetActive(false);
        }
    }

    //装备道具切换start
    public void ChangeMyExtraEq1()
    {
        // Mirrors the gun-slot handlers for prop slots, opening the prop bag for slot 0.
        HideBagToggle();
        HideExtraBagToggle();
        HideShowLeftInfo(true);
        HideBagInstance();
        ShowExtraEqBag(0);
    }

    public void ChangeMyExtraEq2()
    {
        // Opens the prop bag for slot 1.
        HideBagToggle();
        HideExtraBagToggle();
        HideShowLeftInfo(true);
        HideBagInstance();
        ShowExtraEqBag(1);
    }

    /// <summary>
    /// Hides the bag instance.
    /// </summary>
    private void HideBagInstance()
    {
        if (instanceWeaponBagPanel != null)
        {
            instanceWeaponBagPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 显示装备武器界面
    /// </summary>
    /// <param name="isHide"></param>
    private void HideShowLeftInfo(bool isHide)
    {
        // Passing true hides the stage view, paging and start buttons and the shared close button,
        // so a bag panel can take the space; false restores them.
        battleContainer.SetActive(!isHide);
        stageInfo.SetActive(!isHide);
        btnPrevButton.SetActive(!isHide);
        btnNextButton.SetActive(!isHide);
        btnStartFight.gameObject.SetActive(!isHide);
        TestClick.instance.CloseBtn.SetActive(!isHide);
    }

    /// <summary>
    /// 显示武器装备界面
    /// </summary>
    /// <param name="val"></param>
    private void ShowBagPanel(int val)
    {
        // Callbacks are bound only when the panel is first built. Each opening passes the slot and
        // page battle type, then calls OnStart to redraw the panel.
        if (instanceWeaponBagPanel == null)
        {
            instanceWeaponBagPanel = NGUITools.AddChild(transform.parent.gameObject, weaponBagPrefab);
            instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleCloseUnityAction = HideBagPanel;
            instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleLvUpUnityAction = ResetPanel;
            instanceWeaponBagPanel.GetComponent<WeaponBagPanel>().HandleWearAction = HandlerWearSuccess;
        }
        WeaponBagPanel child = instanceWeaponBagPanel.GetComponent<WeaponBagPanel>();
        child.selectPos = val;
        child.StageType = kindsInEachPage[currentPage];
        instanceWeaponBagPanel.SetActive(true);
        child.OnStart();

        StartCoroutine(WaitOneFrameDoNextGuide());
    }

    /// <summary>
    /// Waits one frame, so the guide step runs after this frame's UI changes.
    /// </summary>
    private IEnumerator WaitOneFrameDoNextGuide()
    {
        yield return null;
        CheckNextGuide();
    }

    private void CheckNextGuide()
    {
        // RunAllNext's result decides whether later calls keep advancing this screen's guide.
        if (_hasGuide)
        {
            _hasGuide = GuiderManager.instance.RunAllNext(CNAME);
        }
        if (GuiderManager.instance.HasCacheGuide("Award"))
        {
            GuiderManager.instance.RunAllNext("Award");
        }
    }

    /// <summary>
    /// Called after a gun level-up from the bag: advances the guide, restores the stage view and
    /// opens the shop page.
    /// </summary>
    void ResetPanel(int weaponId)
    {
        CheckNextGuide();
        //重置生涯面板
        HideShowLeftInfo(false);
        PageController.instance.EnterPage((int)PageController.Page.Shop, true);
    }

    /// <summary>
    /// After a gun is equipped, rebuilds the gun lists, then the fire labels and the gun slots for
    /// the round on show.
    /// </summary>
    void HandlerWearSuccess()
    {
        SetCanUseGunsInMain();

        //重置火力
        UpdateFireShow();
        //重置关卡选择
        PlayTypeCofig data = GetPlayConfig(currentPage, kindsInEachPage[currentPage], _currentRound);
        SetGunInfo(_currentBattleType, data.fireValue);

        StartCoroutine(WaitOneFrameDoNextGuide());
    }

    public void HideBagPanel()
    {
        HideShowLeftInfo(false);
        if (instanceWeaponBagPanel != null)
        {
            instanceWeaponBagPanel.SetActive(false);
        }
        HideBagToggle();
        StartCoroutine(WaitOneFrameDoNextGuide());
    }

    private void HideBagToggle()
    {
        // The equip toggles live under the parent's info container, found by path on each call.
        UIToggle[] toggles = transform.parent.FindChild("infoContainer/InfoBg/bgEquips").GetComponentsInChildren<UIToggle>();
        foreach (UIToggle toggle in toggles)
        {
            toggle.value = false;
        }
    }

    private void ShowExtraEqBag(int val)
    {
        if (instanceExtraEqBagPanel == null)
        {
            // Bound once on creation; buying or equipping a prop redraws the prop slots.
            instanceExtraEqBagPanel = NGUITools.AddChild(transform.parent.gameObject, extraEqBagPrefab);
            instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleCloseUnityAction = HideExtraBagPanel;
            instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleBuyAction = HandlerBuyPropSuccess;
            instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>().HandleWearAction = HandlerWearPropSuccess;
        }
        ExtraEqBagPanel child = instanceExtraEqBagPanel.GetComponent<ExtraEqBagPanel>();
        child.selectPos = val;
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
        // Clears the prop-slot toggles found by path under the parent's info container.
        UIToggle[] toggles = transform.parent.FindChild("infoContainer/InfoBg/bgExtraEquips").GetComponentsInChildren<UIToggle>();
        foreach (UIToggle toggle in toggles)
        {
            toggle.value = false;
        }
    }


    //显示礼包界面
    public void ShowGiftGunPanel()
    {
        // The item id is passed to Init only when the panel is first created.
        int itemid = 6;
        if (instanceGiftGunPanel == null)
        {
            instanceGiftGunPanel = NGUITools.AddChild(transform.parent.gameObject, giftGunPrefab);
            GiftShowPanel child = instanceGiftGunPanel.GetComponent<GiftShowPanel>();
            child.Init(itemid);
            child.HandleClose = HandlerCloseGunGiftPanel;
        }
        instanceGiftGunPanel.SetActive(true);
    }

    private void HandlerCloseGunGiftPanel()
    {
        // Only advances the guide; it does not deactivate the gun gift panel itself.
        StartCoroutine(WaitOneFrameDoNextGuide());
    }

    public void ShowGiftTicketsPanel()
    {
        // Same lazy creation as the gun gift panel, with this item id applied once at creation.
        int itemid = 363;
        if (instanceGiftTicketsPanel == null)
        {
            instanceGiftTicketsPanel = NGUITools.AddChild(transform.parent.gameObject, giftTicketsPrefab);
            GiftShowPanel child = instanceGiftTicketsPanel.GetComponent<GiftShowPanel>();
            child.Init(itemid);
            child.HandleClose = HandlerCloseGiftTicketsPanel;
        }
        instanceGiftTicketsPanel.SetActive(true);
    }

    private void HandlerCloseGiftTicketsPanel()
    {
        // Advances the guide, then hides the tickets panel.
        StartCoroutine(WaitOneFrameDoNextGuide());
        if (instanceGiftTicketsPanel != null)
        {
            instanceGiftTicketsPanel.SetActive(false);
        }
    }
}
