/*
 * Drives the end-of-level panel. It shows the success or failure widgets, fills up to three reward
 * slots from the server's JSON reply, and handles the back, again and next buttons. Again and Next
 * read the chapter and round from the static Guider fields (Next advances them first), check
 * energy against that level's config, and send a pve or dailyfight request. When the reply
 * succeeds, the stored energy cost is deducted and the battle scene is loaded. The fields egyneed
 * (set in SetBattleGuide, spent in Proceed2MainAndSnip) and parent (set per slot before showDrop)
 * carry state between calls.
 */
using UnityEngine;
using LitJson;
using Fentedor.GameNetwork;
using System;
using System.Collections.Generic;

public class GameFinsh : MonoBehaviour {
    
    public GameObject successAward;
    public GameObject successTitle;
    public GameObject failTip;
    public GameObject failTitle;

    public GameObject challengeBtn;
    public GameObject mainOrSniperSuccessBtn;
    public GameObject mainOrSniperFailBtn;

    public TweenScale panelTween;
   
    public UILabel[] rewards;

    public GameObject newUserUI;
    public GameObject backSuc;
    public GameObject backFail;
    
    public static GameFinsh Instance;

    public  bool isPressButtonSure;
    public UILabel levelLable;

    private Transform parent;
    private int egyneed;

    void Awake()
    {
        Instance = this;
        isPressButtonSure = false;
    }

	public void SetMissionCoinsNumberLabel(int missionCoins, int killsCoins, int headShootCoins, int totalCoins)
	{
	}

    /// <summary>
    /// The label shows the 1-based chapter and round: chooseStage 0 and round 2 give "1-3". A guide
    /// prompt follows only in main mode, when the config at the 1-based point has isback 1 and this
    /// level is beyond the player's recorded maxChapter and maxPoint.
    /// </summary>
    public void SetMissionResult(bool missionIsFinish)
    {
        //小关id
        levelLable.text = (Guider.chooseStage + 1) + "-" + (Guider.round + 1);

        successAward.SetActive(missionIsFinish);
        successTitle.SetActive(missionIsFinish);
        failTip.SetActive(!missionIsFinish);
        failTitle.SetActive(!missionIsFinish);

        // Every challenge variant shares one button; all other modes get a success or failure
        // button matching the result.
        if(Guider.Type == Guider.BattleType.CHALLENGE || 
           Guider.Type == Guider.BattleType.CHALLENGE_SURVIAL || 
             Guider.Type == Guider.BattleType.CHALLENGE_BOSS )
        {
            challengeBtn.SetActive(true);
        }
        else
        {
            mainOrSniperSuccessBtn.SetActive(missionIsFinish);
            mainOrSniperFailBtn.SetActive(!missionIsFinish);
        }
        
        //引导
        PlayerData userdata = InitData.instance.playerDatas;
        //大关id
        Debug.LogError (userdata.maxChapter + "-----------" + userdata.maxPoint + "-----GuiderPoint-----" + Guider.point);
        int chapter = Guider.chooseStage + 1;
        int round = Guider.round + 1;
        int poid = Guider.point + 1;
        if (Guider.Type == Guider.BattleType.MAIN &&
            InitData.chapterPlayConfigDic[chapter].mainPlayConfigDic[poid].isback == 1 &&
            chapter >= userdata.maxChapter && round > userdata.maxPoint)
        {
            GuideInfo(missionIsFinish);
        }
    }
    /// <summary>
    /// Both branches show the same localized message. Only the anchor changes: backSuc on success,
    /// backFail on failure.
    /// </summary>
    private void GuideInfo(bool isMission)
    {
        if (isMission)
        {
            Transform s = backSuc.transform.Find("girlPosSuc");
            ShowNewUserStep(backSuc, Language.getString("收到战略指示，返回选关查看"), null, 3, false);
        }
        else
        {
            Transform fail = backFail.transform.Find("girlPosFail");
            ShowNewUserStep(backFail, Language.getString("收到战略指示，返回选关查看"), null, 3, false);
        }
    }

    //新手指引
    public void ShowNewUserStep(GameObject btn, string text, Transform girl_pos, int indicator, bool girl_left = true)
    {
        // The guide UI is activated before SetStep so NewUserManager runs on an active object.
        if (!newUserUI.activeSelf)
            newUserUI.SetActive(true);

        newUserUI.GetComponent<NewUserManager>().SetStep(btn, text, girl_pos, indicator, girl_left, true);
    }

    /// <summary>
    /// Runs only for a finished mission. With ret 0 and a consumlist, the first three entries fill
    /// the slots and any unused slot is hidden: two entries fill slots 0 and 1 and hide slot 2, and
    /// entries past the third are ignored. A non-zero ret hides all three. With ret 0 but no
    /// consumlist, nothing changes.
    /// </summary>
    public void SetAwardInMission( string result, bool isMission)
    {
        Debug.LogError(result);
        if (isMission)
        {
            JsonData jd = JsonMapper.ToObject(result);
            if ((int)jd["ret"] == 0)
            {
                if (jd["consumlist"] != null)
                {
                    int num = jd["consumlist"].Count;
                    for (int i = 0; i < 3; i++)
                    {
                        // showDrop finds its icons through this field, so it must be set for slot
                        // i before showDrop is called.
                        parent = rewards[i].gameObject.transform.parent;
                        if (i < num)
                        {
                            string id = (string)jd["consumlist"][i]["id"];
                            int count = (int)jd["consumlist"][i]["count"];
                            showDrop(i, id, count);
                        }
                        else
                        {
                            parent.gameObject.SetActive(false);
                        }
                    }
                    levelLable.transform.parent.Find("lable").gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < 3; i++)
                {
                    rewards[i].gameObject.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The coins id shows the coin icon. Any other id must parse as an int and is looked up as a
    /// goods item. Gun fragments and equipment each turn on their own icon and text. An unknown
    /// item, or any other goods type, leaves the slot as it was.
    /// </summary>
    private void showDrop(int index, string id, int num)
    {
        if (id == "coins")
        {
            parent.Find("coinsicon").gameObject.SetActive(true);
            rewards[index].text = Language.getString("金币") + " X" + num;
            
        }
        else
        {
            GoodsItem item = GoodsItemUtils.GetItemById(int.Parse(id));
            if (item == null) return;
            GOODS_TYPE type = (GOODS_TYPE)item.type;
            switch (type)
            {
                case GOODS_TYPE.GUN_FRAGMENT:
                    Shop.ItemInfo weapon = SoltemexUtils.getWeaponInfoFromShop(int.Parse(id));
                    if (weapon != null)
                    {
                        parent.Find("gunicon").gameObject.SetActive(true);
                        parent.Find("gunicon").gameObject.GetComponent<UISprite>().spriteName = weapon.sourceid;
                        rewards[index].text = Language.getString(weapon.name) + Language.getString("碎片") + " X" + num;
                    }
                    break;
                case GOODS_TYPE.EQUIP:
                    SoltemexUtils.EquipConfig equip = SoltemexUtils.getEquipInfo(id);
                    if (equip != null)
                    {
                        parent.Find("equipicon").gameObject.SetActive(true);
                        
                        parent.Find("equipicon").gameObject.GetComponent<UISprite>().spriteName = equip.icon;
                        rewards[index].text = Language.getString(equip.name) + " X" + num;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the page to open and then reuses the back-button path.
    /// </summary>
    public void toWuqi()
    {
        Guider.game = PageController.WEAPON;
        OnButtonBack();
    }
    public void toZhuangbei()
    {
        Guider.game = PageController.CHAACTER;
        OnButtonBack();
    }

    public void PlayGameFinshEnterAnimation()
    {
        panelTween.PlayForward();
    }

    public void OnGameFinshEnterEnd()
    {
	}

	public void OnFinshViewAnimation()
	{
    }

    public void OnButtonSure()
    {
        isPressButtonSure = true;

        // Restores normal game speed when leaving the panel; OnButtonBack does the same.
        Time.timeScale = 1f;
    }

    public void OnButtonBack()
    {
        isPressButtonSure = true;
        Time.timeScale = 1f;
        
    }

    /// <summary>
    /// Retries the same chapter and round without advancing Guider. If energy is short, the
    /// buy-energy panel opens with DelayGoMain as its callback.
    /// </summary>
    public void OnButtonAgain()
    {
        if (isEgyOk())
        {
            SetBattleGuide();
        }
        else
        {
            CommonUtils.ShowBuyEgyPanel(true, DelayGoMain, gameObject.transform.gameObject);
        }

    }

    /// <summary>
    /// Main chapters have ten rounds, so round 9 is the last one; sniper chapters have three, so
    /// round 2 is the last. Chapter index 9 is the final chapter. Example: main chapter 3, round 9
    /// moves on to chapter 4, round 0. Other battle types keep their position.
    /// </summary>
    public void OnButtonNext()
    {
        if (Guider.Type == Guider.BattleType.MAIN)
        {
            //第十关，显示没开放，跳到下一章第一关
            if (Guider.round == 9)
            {
                if (Guider.chooseStage == 9)
                {
                    CommonUtils.ShowTips(Language.getString("更多关卡近期开放!"));
                    return;
                }
                else
                {
                    Guider.round = 0;
                    Guider.chooseStage++;
                }
            }
            else
            {
                Guider.round++;
            }
        }
        else if (Guider.Type == Guider.BattleType.SNIPER)
        {
            if (Guider.round == 2)
            {
                if (Guider.chooseStage == 9)
                {
                    CommonUtils.ShowTips(Language.getString("更多关卡近期开放!"));
                    return;
                }
                else
                {
                    Guider.round = 0;
                    Guider.chooseStage++;
                }
            }
            else
            {
                Guider.round++;
            }
        }

        // The result is reported after Guider has moved on, and the energy check below reads the
        // config of the new level.
        LevelManager.Instance.LevelResult(SmallLevelControl.Instance.MissionIsSuccess, SmallLevelControl.Instance.levelStatisticsData);

        if (isEgyOk())
        {
            Time.timeScale = 1f;
            SetBattleGuide();
        }
        else
        {
            CommonUtils.ShowBuyEgyPanel(true, DelayGoMain, gameObject.transform.gameObject);
        }
    }

    /// <summary>
    /// Returns the number of levels in the 1-based chapter's main or sniper dictionary, or 0 for
    /// any other mode.
    /// </summary>
    private int GetStageLength(Guider.BattleType type, int chapter)
    {
        if (type == Guider.BattleType.MAIN)
        {
            return InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic.Count;
        }
        else if (type == Guider.BattleType.SNIPER)
        {
            return InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic.Count;
        }
        return 0;
    }

    /// <summary>
    /// The key assumes equal-sized chapters: chapter 2 with 10 entries and level 3 gives key 2*10+4
    /// = 24. Modes other than main and sniper return null.
    /// </summary>
    private PlayTypeCofig GetPlayConfig(int chapter, Guider.BattleType type, int level)
    {
        int length;
        if (type == Guider.BattleType.MAIN)
        {
            length = InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic.Count;
            return InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic[chapter * length + (level + 1)];
        }
        else if (type== Guider.BattleType.SNIPER)
        {
            length = InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic.Count;
            return InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic[chapter * length + (level + 1)];
        }
        return null;
    }

    /// <summary>
    /// The point is the zero-based global level: round 3 in chapter 2 with 10 levels per chapter
    /// gives 23, and GetPlayConfig's key for that level is 24. AddRound is set when the round
    /// equals the player's mainPve progress for this chapter. AddStage is set on a chapter's last
    /// round, unless this is the last chapter. The energy cost is saved and spent only after the
    /// server accepts the request.
    /// </summary>
    private void SetBattleGuide()
    {
        PlayTypeCofig cofig = null;
        int stageLength = GetStageLength(Guider.Type, Guider.chooseStage);
        Guider.point = Guider.round + stageLength * Guider.chooseStage;
        cofig = GetPlayConfig(Guider.chooseStage, Guider.Type, Guider.round);
        Guider.goldRewarded = cofig.rewards[0].count;
        Guider.AddRound = false;
        Guider.AddStage = false;
        if (Guider.round == InitData.instance.playerDatas.mainPve[Guider.chooseStage])
        {
            if (Guider.round < stageLength) Guider.AddRound = true;
            
        }
        if (Guider.round == stageLength - 1)
        {
            if (Guider.chooseStage < (InitData.chapterPlayConfigDic.Count - 1))
                Guider.AddStage = true;
        }
        Guider.props = GetBattleProps();
        egyneed = cofig.consumeEnergyValue;
        GoRound2Net(Guider.Type, Guider.chooseStage, cofig.levelNumber);
    }

    public void Proceed2MainAndSnip(string method)
    {
        // Energy is deducted locally only here, once the server has accepted the start request.
        InitData.instance.playerDatas.egy -= egyneed;
        FinalHandle();
        // A method other than startSnipe or startMain leaves Guider.game unchanged.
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

    public bool isEgyOk()
    {
        // Reads the config for the current Guider state, so any change to chapter or round must
        // happen before this call.
        PlayTypeCofig cofig = GetPlayConfig(Guider.chooseStage, Guider.Type, Guider.round);
        // Energy exactly equal to the cost counts as enough.
        if (InitData.instance.playerDatas.egy - cofig.consumeEnergyValue >= 0)
        {
            return true;
        }
        return false;
    }

    private void DelayGoMain(int val)
    {
        // Invoke runs on scaled time, so the time scale is restored first; otherwise the 0.3
        // second delay would not elapse while the game is paused.
        Time.timeScale = 1f;
        Invoke("BackToMain", 0.3f);
    }

    private void BackToMain()
    {
        Application.LoadLevel("MainMenu3D");
    }

    /// <summary>
    /// A slot value of -1 is skipped. Repeated ids collapse into one key, and the count comes from
    /// the player's inventory, with 0 for a prop the player doesn't own.
    /// </summary>
    private Dictionary<int, int> GetBattleProps()
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        List<int> list = InitData.instance.playerDatas.battleProps;

        foreach (int id in list)
        {
            if (id != -1)
            {
                dic[id] = GetPropNum(id);
            }
        }
        return dic;
    }

    /// <summary>
    /// 获取道具数量
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private int GetPropNum(int id)
    {
        // Returns the count of the first prop with a matching id.
        foreach (PlayerData.Prop prop in InitData.instance.playerDatas.props)
        {
            if (prop.id == id)
            {
                return prop.count;
            }
        }
        return 0;
    }
    /// <summary>
    /// 去pve or pvp
    /// </summary>
    /// <param name="type"></param>
    /// <param name="chapter"></param>
    /// <param name="level"></param>
    public void GoRound2Net(Guider.BattleType type ,int chapter,  int level)
	{
        string method = null;
        string cmd = null;
        JsonData body = new JsonData();
        // Sniper and the default branch send the 1-based chapter taken from Guider.chooseStage,
        // plus the given level. CHALLENGE sends only cmd and method.
        switch (type)
        {
            case Guider.BattleType.SNIPER:
                // 狙击对战
                method = "startSnipe";
                cmd = "pve";
                body["chapter"] = Guider.chooseStage + 1;
                body["level"] = level;
                break;
            case Guider.BattleType.CHALLENGE:
                cmd = "dailyfight";
                method = "startGame";
                break;
            default:
                method = "startMain";
                cmd = "pve";
                body["chapter"] = Guider.chooseStage+1;
                body["level"] = level;
                break;
        }
        body["cmd"] = cmd;
        body["method"] = method;

        // The waiting tip opened here is closed at the end of ParseGoRoundResult.
        WaitingTips.Show();
        HttpHelper.GetInstance().HttpReq(body,
            new System.Action<string>(this.ParseGoRoundResult));
    }
    /// <summary>
    ///处理回合进入返回
    /// </summary>
    /// <param name="result"></param>
    public void ParseGoRoundResult(string result)
    {
        Debug.LogError(result);
        // A null reply is treated as a network failure.
        if (result == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData obj = JsonMapper.ToObject(result);
            int ret = (int)obj["ret"];
            if (ret == 0)
            {
                string cmd = (string)obj["cmd"];
                string method = (string)obj["method"];
                // A dailyfight reply passes its mapID to the stage chooser. Other replies go to
                // Proceed2MainAndSnip with the echoed method, and the battle key is stored after
                // either path.
                if (cmd == "dailyfight")
                {
                    int mapid = (int)obj["body"]["mapID"];
                    StageChoose.instance.Proceed2Chall(mapid);
                }
                else
                {
                    Proceed2MainAndSnip(method);
                }
                Guider.BattleKey = (string)obj["body"]["key"];
            }
            else
            {
                CommonUtils.ShowTips(ret);
                Debug.LogError("出错了" + ret);
            }
        }
        // Runs on every path of this method, so the waiting tip closes on success, error code or
        // network failure.
        WaitingTips.Hide();
    }

    public void FinalHandle()
    { 
        // Guider.point is zero-based here; LoadBattleScene adds one before looking up the config.
        LevelManager.Instance.LoadBattleScene(
            Guider.chooseStage,
            Guider.Type,
            Guider.point
            );
    }

}
