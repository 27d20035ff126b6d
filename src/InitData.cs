/*
 * A startup controller that takes the player from stored credentials to the main UI. Start checks
 * the saved open id and key: without them it shows the register/login controls, otherwise it asks
 * the server whether a login is needed. PickServer then checks the config version, may download a
 * zip into persistentDataPath, and reloads every config through GetOriginalConfigText before
 * showing the server picker. EnterGame fetches a uid session and then the player data, and
 * CheckEnterMain opens either the intro movie or the main UI. The first instance survives scene
 * loads and keeps polling upgrade timers in Update and energy recovery in AddEnergy, while a later
 * copy only shows the main UI.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using Fentedor.Charater;
using Fentedor.Utils;
using Fentedor.GameNetwork;
using Fentedor.Equipment;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

public class InitData : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and never cleared here; other code in this class reads player data
    /// through it, including from a second copy.
    /// </summary>
    static public InitData instance = null;
    /// <summary>
    /// Flags for SetButtons, each of which turns on one group of start-screen controls; PICKSERVER
    /// matches no group, so passing it hides them all.
    /// </summary>
    public const int LOADMODE = 0;
    public const int STARTGAME = 1;
    public const int RETRY = 2;
    public const int PICKSERVER = 3;
    public WeaponConfig wconfigs;
    public AllTask alltask;
    public PVPConfig pvpconfig;
    public PlayerData playerDatas;
    public List<Cash> buycash_config;
    public List<Coins> buyCoins_config;
    public List<GoodsItem> goodsItem_config;
    public List<OpenInfo> funOpen_config;
    public List<DailyFightConfig> gold_fb_config;
    public List<BossFbConfig> survive_fb_config;
    public List<BossFbConfig> boss_fb_config;
    /// <summary>
    /// Error code to message. ReadErrorData fills it first and skips codes already present;
    /// ReadNormalError then uses Add, so a code listed in NormalError must not already be in the
    /// map or Dictionary.Add throws.
    /// </summary>
    public Dictionary<int, string> ErrorDatas = new Dictionary<int, string>();
    public bool CanGetMonthVipAward;
    public bool CanGetMonthVipAward2;
    private string weapon_config;
    private string userpath;
    public VIP vipconfig;
    public VIP vipconfig2;
    public Shop shopinfo;
    public GameObject mainUI;
    public GameObject loading;
    public List<Server> serverList = new List<Server>();
    public List<AwardBean> totalAward;
    public Energy energy_config;
    public PlayMovie pm;
    public Transform jimi;
    public UISprite logo;
    /// <summary>
    /// Keyed by monster id and rebuilt from scratch by each ReadEnemyConfig call.
    /// </summary>
    public Dictionary<int, EnemyConfig> enemyConfigDic;
    /// <summary>
    /// Static, so it is shared by every instance; GetStageLength looks up chapter i + 1, so keys
    /// are read as chapter numbers starting at 1.
    /// </summary>
    public static Dictionary<int, ChapterPlayConfig> chapterPlayConfigDic;
    /// <summary>
    /// True while a getAttr request is pending. AddEnergy checks it so that it never sends a second
    /// request, and onGetUserAttrResult clears it whatever the reply was.
    /// </summary>
    private bool onQuesting = false;
    public GameObject UnRegisteredPack;
    public GameObject startGameBtn;
    public GameObject retryBtn;
    public GameObject changeAccountBtn;
    public GameObject ServerPickPanel;
    public GameObject createNamePanel;
    public UIInput createName;
    private string openid;
    private string openkey;
    /// <summary>
    /// Config version read from PlayerPrefs ("0" when nothing is stored) and sent in the update
    /// check.
    /// </summary>
    private string Config_Version;
    /// <summary>
    /// Set only when the server reports a newer config. It is cleared when the download or the
    /// unzip fails, so InitAllData saves it only after a successful download.
    /// </summary>
    private string newConfigVersion;
    private Name name;
    private GameObject rorl;
    public GameObject RorL;
    /// <summary>
    /// Exception texts gathered by CallBack and drawn by OnGUI until they are cleared.
    /// </summary>
    private List<string> list = new List<string>();
    /// <summary>
    /// Set by Awake on a second copy so that its Start does not run the login flow again.
    /// </summary>
    private bool DisableStart;
    private GuiderData guiderData;
    private GuiderManager guiderManager;
    private List<PlayerData.TaskInfo> dailyList;
    private List<PlayerData.TaskInfo> achieveList;
    /// <summary>
    /// When set, Awake registers a log callback that captures exceptions for the on-screen list.
    /// </summary>
    public bool isTest = false;

    public void Awake()
    {

        // The first instance loads the language before the error tables, because every error
        // description passes through Language.getString.
        if (instance == null)
        {
            instance = this;
            if (isTest)
            {
                CatchException();
            }
            Language.Init(Init.instance.language);
            ReadErrorData();
            ReadNormalError();
            // Keeps this object through scene loads, which is why a later copy of the scene finds
            // instance already set and takes the else branch.
            DontDestroyOnLoad(this);
        }
        else
        {
            DisableStart = true;
            // The test reads the surviving instance's player data. With missionResult 0 at chapter
            // 1, point 1, movie 2 plays and ends in GoUI2; every other case shows the main UI and
            // destroys this copy.
            if (Guider.missionResult == 0 && InitData.instance.playerDatas.maxChapter == 1 && InitData.instance.playerDatas.maxPoint == 1)
            {
                PlayMovie.id = 2;
                pm.startGame = GoUI2;
                pm.Play();
            }
            else
                EnterUI2();

        }
    }

    /// <summary>
    /// Only hides the Android bottom menu once the Android SDK wrapper reports that it is
    /// initialised; otherwise it does nothing.
    /// </summary>
    private void SetFullScreen()
    {
        if (AndroidSdk.hasInit)
        {
            AndroidSdk.instance.hideBottomUIMenu();
        }
    }

    /// <summary>
    /// Does the same work as InitRoundInfos("Json/pve_config"): the text is read from
    /// persistentDataPath/pve_config.txt if that file exists, and from the Resources path
    /// otherwise.
    /// </summary>
    void InitRoundInfo()
    {
        //解析配置文件，并初始化数据
        string path = GetOriginalConfigText("Json/pve_config", ".txt");
        chapterPlayConfigDic = GameDataGetTool.GetChapterPlayConfig(path);
    }

    /// <summary>
    /// Starts the energy loop on this object, so the object has to stay alive for recovery timers
    /// and requests to keep running.
    /// </summary>
    private void EnterUI()
    {
        loading.SetActive(false);
        mainUI.SetActive(true);
        StartCoroutine(AddEnergy());
    }

    /// <summary>
    /// Used by the second copy made after a scene load: it shows the main UI and removes its own
    /// object, leaving the first instance in charge.
    /// </summary>
    private void EnterUI2()
    {
        loading.SetActive(false);
        mainUI.SetActive(true);
        Destroy(this.gameObject);
    }

    private void GoToNewUser()
    {
        InitNewUser2Net();
    }

    /// <summary>
    /// InitNewuserConfig runs first so that the Guider statics are filled before the battle scene
    /// is requested, and the energy loop starts before the scene changes.
    /// </summary>
    public void Proceed2Round()
    {
        InitNewuserConfig();
        StartCoroutine(AddEnergy());
        loading.SetActive(false);
        LevelManager.Instance.LoadBattleScene(0, Guider.BattleType.MAIN, 0);
    }

    /// <summary>
    /// Asks the server to start chapter 1, level 1 of the main mode; ParseGoRoundResult handles the
    /// reply.
    /// </summary>
    public void InitNewUser2Net()
    {
        JsonData data = new JsonData();
        data["chapter"] = 1;
        data["level"] = 1;
        data["cmd"] = "pve";
        data["method"] = "startMain";
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(data, ParseGoRoundResult);
    }

    /// <summary>
    /// The waiting tip is hidden on every path. On success the battle key is stored only after
    /// Proceed2Round has already asked for the battle scene.
    /// </summary>
    public void ParseGoRoundResult(string result)
    {
        if (result == null)
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        else
        {
            JsonData resultObject = JsonMapper.ToObject(result);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                Proceed2Round();
                Guider.BattleKey = (string)resultObject["body"]["key"];
            }
            else
            {
                CommonUtils.ShowTips(errCode);
            }
        }
        WaitingTips.Hide();
    }

    /// <summary>
    /// Builds a one-gun loadout for the new-user battle from the first entry in battleGuns and
    /// copies the current character's stats into Guider. The gun parameter indexes are fixed: 1
    /// attack, 3 rate of fire, 4 hit rate, 6 magazine, 7 reload.
    /// </summary>
    private void InitNewuserConfig()
    {
        Guider.isNewUser = true;
        Guider.WeaponId = InitData.instance.playerDatas.battleGuns[0];
        Guider.GunList = new List<GunConfig>();
        GunConfig gunconfig = new GunConfig();
        WeaponConfig.Weapon w = WeaponUtils.Id2Weapon(Guider.WeaponId);
        PlayerData.Gun g = WeaponUtils.getGun(Guider.WeaponId);
        gunconfig.id = g.id;
        double[] param = WeaponUtils.getGunParam(g);
        // The character's attack is read directly here, because it is copied into Guider.atk
        // further down.
        gunconfig.attackDamage = (float)(param[1]) + YYCharacterModel.GetInstance().getCurCharacter().m_curCharacterInfo.m_atk; //攻击
        // The double is cast to float and then truncated to int, so a hit rate of 85.7 becomes 85.
        gunconfig.hitProbability = (int)(float)param[4];//命中率
        gunconfig.reloadTime = (float)param[7];//换弹时间
        gunconfig.ammoCount = (int)param[6];//弹夹
        gunconfig.speed = (float)param[3];//射速
        gunconfig.tapSpeed = (float)w.tapspd;
        gunconfig.icon = w.sourceid;
        gunconfig.headDamage = (float)w.cri;
        gunconfig.backup = w.backp;
        gunconfig.backfree = w.backfre;
        gunconfig.backmax = w.backmax;
        gunconfig.aim = (int)w.aim;
        gunconfig.stacha = w.stacha;
        // Guider.GunList is replaced by a new list above, so after this call the loadout holds
        // exactly this one gun.
        Guider.GunList.Add(gunconfig);
        //角色信息
        YYCharacter playermodel = YYCharacterModel.GetInstance().getCurCharacter();
        Guider.atk = playermodel.m_curCharacterInfo.m_atk;//攻击
        Guider.def = playermodel.m_curCharacterInfo.m_def;//防御
        Guider.hp = playermodel.m_curCharacterInfo.m_hp;//血量
        Guider.props = new Dictionary<int, int>();
        Guider.playerdata = playerDatas;
        Guider.AddRound = false;
        Guider.AddStage = false;
        Guider.goldRewarded = 0;
        Guider.round = 0;
        Guider.chooseStage = 0;
        Guider.Type = Guider.BattleType.MAIN;
    }

    /// <summary>
    /// Nine steps of 40 degrees turn the image one full turn of 360 degrees, while its scale grows
    /// by 0.1 per step, 0.9 in all, with at least 0.02 s between steps.
    /// </summary>
    IEnumerator RotateJimi()
    {
        jimi.gameObject.SetActive(true);
        for (int i = 0; i < 9; i++)
        {
            jimi.Rotate(Vector3.forward, 40f);
            jimi.localScale += Vector3.one * 0.1f;
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Shows the main UI, destroys this object together with any coroutines running on it, and
    /// reports the continue event.
    /// </summary>
    public void EnterRealGame()
    {
        loading.SetActive(false);
        mainUI.SetActive(true);
        Destroy(this.gameObject);
        GameEventReport.ReportEvent("sister_continue");
    }

    /// <summary>
    /// The end-of-movie callback chosen by Awake on a second copy; it only starts the rotation
    /// animation.
    /// </summary>
    public void GoUI2()
    {
        StartCoroutine(RotateJimi());
    }

    /// <summary>
    /// A wait that has run out is taken off and reported to the server (clearUpgradeTime); once the
    /// upgrade screen is up, through it, so that it shows the part's wait ended.
    /// </summary>
    void Update()
    {
        // The null checks make this a no-op until player data is loaded. Find returns the first
        // task whose end time is at or before now, so at most one expired wait is handled per
        // frame.
        PlayerData.WaitingTask w = playerDatas == null || playerDatas.waitingTasks == null ? null : playerDatas.waitingTasks.Find(t => t.timer <= CommonUtils.getCurrentTimeStamp());
        if (w == null)
            return;
        // The task is removed before anything else happens, so the next frame cannot find it again
        // and report it twice.
        playerDatas.waitingTasks.Remove(w);
        if (UpgradeContainer.instance == null)
        {
            ClearCdTime(w.id, w.part);
            return;
        }
        PlayerData.Gun gun = Id2Gun(w.id);
        UpgradeContainer.instance.ClearCdReachTime(gun, w.part);
        UpgradeContainer.instance.HandleCdreached(gun, w.part - 1);
    }

    public void UpdatePlayerData()
    {
    }

    /// <summary>
    /// Tells the server that the upgrade wait for one part of a gun has ended; the reply goes to
    /// ClearCdResult.
    /// </summary>
    public void ClearCdTime(int gunid, int part)
    {
        JsonData data = new JsonData();
        data["cmd"] = "weapon";
        data["method"] = "clearUpgradeTime";
        data["id"] = gunid;
        data["part"] = part;
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(data, ClearCdResult);
    }

    /// <summary>
    /// The waiting tip is hidden on every path; code 0 shows the upgrade-finished message and any
    /// other code shows its error tip.
    /// </summary>
    public void ClearCdResult(string text)
    {
        if (text == null)
        {
            WaitingTips.Hide();
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData resultObject = JsonMapper.ToObject(text);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                CommonUtils.ShowTips(Language.getString("您的枪升级完成了"));
                WaitingTips.Hide();
            }
            else
            {
                WaitingTips.Hide();
                CommonUtils.ShowTips(errCode);
            }
        }
    }

    /// <summary>
    /// Linear search over the player's guns. It returns the first gun with a matching id, or null
    /// when none matches.
    /// </summary>
    public PlayerData.Gun Id2Gun(int id)
    {
        foreach (PlayerData.Gun s in playerDatas.guns)
        {
            if (s.id == id)
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// Localises each name and keeps only the text after the last dot of the product id, for
    /// example "a.b.c" becomes "c". Split always returns at least one element, so the length check
    /// always passes. With the Huawei SDK, entries are removed from the end until at most 4 are
    /// left.
    /// </summary>
    public void ReadCashConfig()
    {
        string path = GetOriginalConfigText("buycash_config", ".txt");
        buycash_config = JsonTools.String2Obj<List<Cash>>(path);
        for (int i = 0; i < buycash_config.Count; i++)
        {
            buycash_config[i].name = Language.getString(buycash_config[i].name);
            string[] ss = buycash_config[i].pid.Split(".".ToCharArray());
            if (ss.Length > 0)
                buycash_config[i].pid = ss[ss.Length - 1];
        }
        if (Init.instance.isHuaweiSdk)
        {
            while (buycash_config.Count > 4)
            {
                buycash_config.RemoveAt(buycash_config.Count - 1);
            }
        }
    }

    public void ReadPVPConfig()
    {
        string path = GetOriginalConfigText("spvp_config", ".txt");
        pvpconfig = JsonTools.String2Obj<PVPConfig>(path);

    }

    /// <summary>
    /// Same Huawei rule as for cash packs: the coin list is cut from the end down to its first 4
    /// entries.
    /// </summary>
    public void ReadCoinsConfig()
    {
        string path = GetOriginalConfigText("buycoins_config", ".txt");
        buyCoins_config = JsonTools.String2Obj<List<Coins>>(path);
        if (Init.instance.isHuaweiSdk)
        {
            while (buyCoins_config.Count > 4)
            {
                buyCoins_config.RemoveAt(buyCoins_config.Count - 1);
            }
        }
    }

    /// <summary>
    /// Names and descriptions are stored already localised.
    /// </summary>
    public void ReadGoodsItemConfig()
    {
        string path = GetOriginalConfigText("client_items", ".txt");
        goodsItem_config = JsonTools.String2Obj<List<GoodsItem>>(path);
        for (int i = 0; i < goodsItem_config.Count; i++)
        {
            goodsItem_config[i].desc = Language.getString(goodsItem_config[i].desc);
            goodsItem_config[i].name = Language.getString(goodsItem_config[i].name);
        }
    }

    /// <summary>
    /// Each non-empty CRLF-separated line is "code,message". Only the text between the first and
    /// second comma becomes the message, so "1001,Bad,request" stores "Bad". Messages are stored as
    /// written, without localisation. int.Parse throws on a line whose first field is not a number.
    /// </summary>
    private void ReadNormalError()
    {
        string str = GetOriginalConfigText("NormalError", ".txt");
        string[] m = str.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
        foreach (string s in m)
        {
            if (string.Empty.Equals(s))
            {
                continue;
            }
            string[] v = s.Split(',');
            int key = int.Parse(v[0]);
            string value = v[1];
            ErrorDatas.Add(key, value);
        }
    }

    private void CatchException()
    {
        // Routes every Unity log message to CallBack.
        Application.RegisterLogCallback(CallBack);
    }

    private void CallBack(string msg, string stack, LogType type)
    {
        // Only messages of type Exception are kept, each formatted with its stack trace.
        if (type == LogType.Exception)
            list.Add(string.Format("游戏出现异常{0},报错信息为{1}", msg, stack));

    }

    /// <summary>
    /// Draws nothing while the list is empty. Otherwise it shows all collected exceptions in a
    /// label starting at the screen centre, plus a button that empties the list.
    /// </summary>
    private void OnGUI()
    {
        if (list.Count == 0)
        {
            return;
        }
        GUI.Label(new Rect(Screen.width / 2, Screen.height / 2, 600, 900), GetAllMsg());
        if (GUI.Button(new Rect(300, 200, 100, 60), "清除报错信息"))
        {
            list.Clear();
        }
    }

    private string GetAllMsg()
    {
        // Joins the entries with a newline after each one, including the last.
        string allMsg = string.Empty;
        foreach (string s in list)
        {
            allMsg = allMsg + s + "\n";
        }
        return allMsg;
    }



    /// <summary>
    /// Maps each errno to its localised description; when an errno appears more than once, the
    /// first entry wins.
    /// </summary>
    private void ReadErrorData()
    {
        string path = GetOriginalConfigText("errorcode_config", ".txt");
        JsonData o = JsonMapper.ToObject(path);
        for (int i = 0; i < o.Count; i++)
        {
            int key = (int)o[i]["errno"];
            if (!ErrorDatas.ContainsKey(key))
                ErrorDatas.Add(key, Language.getString((string)o[i]["desc"]));
        }
    }
    private void ReadAwardInfo()
    {
        string path = GetOriginalConfigText("dayreward_config", ".txt");
        totalAward = JsonTools.String2Obj<List<AwardBean>>(path);

    }

    private void OnApplicationQuit()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Runs forever at one tick per second until the object is destroyed or the application quits.
    /// Each tick sends "Recover" with the time left: cover + 5 − (now − rntime). For example, with
    /// cover 300, rntime 1000 and now 1200 it sends 105. Once the elapsed time goes past cover + 5
    /// (306 here) while energy is below top and no request is pending, it asks the server for fresh
    /// attributes.
    /// </summary>
    private IEnumerator AddEnergy()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            long time = CommonUtils.getCurrentTimeStamp();
            if (PvpManager.instance != null)
                PvpManager.instance.SetCDTime();
            // The value can be zero or negative once the wait has passed, because nothing here
            // clamps it.
            EventManager.SendEvent("Recover", (int)(energy_config.cover + 5 - (time - playerDatas.rntime)));
            if (playerDatas.egy < energy_config.top && !onQuesting && (time - playerDatas.rntime) > energy_config.cover + 5)
            {
                JsonData data = new JsonData();
                data["cmd"] = "getAttr";
                onQuesting = true;
                HttpHelper.GetInstance().HttpReq(data, onGetUserAttrResult);
            }
        }
    }

    /// <summary>
    /// A success overwrites energy, recovery time, cash, coins, both VIP records and the
    /// first-charge flag, then raises the value and VIP update events.
    /// </summary>
    private void onGetUserAttrResult(string text)
    {
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData resultObject = JsonMapper.ToObject(text);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                playerDatas.egy = (int)resultObject["body"]["egy"];
                playerDatas.rntime = (int)resultObject["body"]["rntime"];
                playerDatas.cash = (int)resultObject["body"]["cash"];
                playerDatas.coins = (int)resultObject["body"]["coins"];
                monthvip.lasttime = (string)resultObject["body"]["vip"]["1"]["t"];
                monthvip.leftdays = (int)resultObject["body"]["vip"]["1"]["leftdays"];
                forevervip.lasttime = (string)resultObject["body"]["vip"]["2"]["t"];
                forevervip.leftdays = (int)resultObject["body"]["vip"]["2"]["leftdays"];
                playerDatas.isFirstCharge = (int)resultObject["body"]["first_charge"];
                EventManager.SendEvent("Value_Update", false);
                EventManager.SendEvent("update_vip", false);
            }
            else
                CommonUtils.ShowTips(errCode);
        }
        // Reset on every path, including network failure, so the next AddEnergy tick can send a
        // new request.
        onQuesting = false;
    }

    private void ReadEnergy()
    {
        string path = GetOriginalConfigText("energy_config", ".txt");
        energy_config = JsonTools.String2Obj<Energy>(path);
    }

    /// <summary>
    /// Code 0 shows the start and change-account buttons, code 17003 opens the login prefab, and
    /// any other result shows its tip and the retry button.
    /// </summary>
    public void CheckLoadResult(string text)
    {
        if (text == null)
        {
            ShowTips(ErrorState.NETWORK_FAILED);
            SetButtons(RETRY);
        }
        else
        {
            JsonData resultObject = JsonMapper.ToObject(text);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                SetButtons(STARTGAME);
            }
            else if (errCode == 17003)
            {
                //进入登陆界面
                string account = PlayerPrefs.GetString("Account", null);
                int pwdLength = PlayerPrefs.GetInt("PwdLength", 0);
                rorl = Instantiate(RorL) as GameObject;
                RorLManager manager = rorl.GetComponent<RorLManager>();
                manager.ShowLoad();
                manager.SetAccountAndPwd(account, pwdLength);
                loading.SetActive(false);
            }
            else
            {
                ShowTips(errCode);
                SetButtons(RETRY);
            }
        }
    }

    /// <summary>
    /// The path keeps its folder part for Resources, while only the last segment names the
    /// persistent file.
    /// </summary>
    private void InitRoundInfos(string path)
    {
        //解析配置文件，并初始化数据
        string configContent = GetOriginalConfigText(path, ".txt");
        chapterPlayConfigDic = GameDataGetTool.GetChapterPlayConfig(configContent);
    }

    /// <summary>
    /// The waiting tip stays up through ReadPlayerData and is hidden by ReadPlayerDataResult.
    /// </summary>
    public void GetUidSession()
    {
        JsonData data = new JsonData();
        data["cmd"] = "uidManage";
        data["method"] = "getUid";
        HttpHelper.GetInstance().HttpReq(data, EnterGameResult);
        WaitingTips.Show(string.Empty);
    }

    /// <summary>
    /// On success the uid and gd_session go into HttpParam before ReadPlayerData sends the login
    /// request. For code 1111 the body is a plain string key, which is localised and shown.
    /// </summary>
    public void EnterGameResult(string text)
    {
        if (text == null)
        {
            WaitingTips.Hide();
            ShowTips(ErrorState.NETWORK_FAILED);
        }
        else

        {

            JsonData resultObject = JsonMapper.ToObject(text);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                HttpParam.HTTP_UID = (string)resultObject["body"]["uid"];
                HttpParam.HTTP_GD = (string)resultObject["body"]["gd_session"];
                UnityEngine.Debug.Log(HttpParam.HTTP_UID);
                ReadPlayerData();
            }
            else if (errCode == 1111)
            {
                WaitingTips.Hide();
                string tipEnglish = (string)resultObject["body"];
                CommonUtils.ShowTips(Language.getString(tipEnglish));
            }
            else
            {
                WaitingTips.Hide();
                ShowTips(errCode);
            }
        }
    }

    /// <summary>
    /// Either the stored version or "0" is sent; an empty stored string is also sent as "0".
    /// </summary>
    private void GetConfigData()
    {
        Config_Version = PlayerPrefs.GetString("Config_Version", "0");
        JsonData data = new JsonData();
        data["cmd"] = "hotUpdate";
        data["method"] = "checkCfgUpdate";
        data["cfgVer"] = Config_Version.Length > 0 ? Config_Version : "0";
        HttpHelper.GetInstance().HttpReq(data, CheckConfigUpdateResult);
        WaitingTips.Show(string.Empty);
    }


    /// <summary>
    /// needup 1 records the new version and starts the zip download. Any other value reloads the
    /// configs already on disk or in Resources.
    /// </summary>
    private void CheckConfigUpdateResult(string text)
    {
        if (text == null)
        {
            ShowTips(ErrorState.NETWORK_FAILED);
            WaitingTips.Hide();
        }
        else
        {
            JsonData resultObject = JsonMapper.ToObject(text);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                int isNeed = (int)resultObject["body"]["needup"];
                if (isNeed == 1)
                {
                    this.newConfigVersion = (string)resultObject["body"]["cfgVer"];
                    string url = (string)resultObject["body"]["cfgurl"];
                    DownLoadNewConfig(url);
                }
                else
                {
                    InitAllData();
                }

            }
            else
            {
                WaitingTips.Hide();
                ShowTips(errCode);
            }
        }
    }


    private void SaveConfigVersion(string verid)
    {
        PlayerPrefs.SetString("Config_Version", verid);

    }

    /// <summary>
    /// Encodes today as year*10000 + month*100 + day, so month 3, day 7 add 307 to year*10000. The
    /// stored value is overwritten before the comparison, so the method returns true only when the
    /// previous stored day was today, and a second call on the same day always returns true.
    /// </summary>
    private bool CheckDate()
    {
        System.DateTime date = System.DateTime.Now;
        int year = date.Year;
        int month = date.Month;
        int day = date.Day;
        int curDate = year * 10000 + month * 100 + day;
        int lastTaskTime = playerDatas.lastTaskTime;
        playerDatas.lastTaskTime = curDate;
        return curDate == lastTaskTime;
    }
    /// <summary>
    /// Reloads every config table in place. Language is initialised first because most readers
    /// localise names, and ErrorDatas is emptied so that codes from a new download replace the old
    /// ones. The version is saved only when this point is reached, since an exception in any reader
    /// ends the call first. At the end every start button is hidden and the server picker is shown.
    /// </summary>
    private void InitAllData()
    {
        Language.Init(Init.instance.language);
        ReadData();
        ReadAllTask();
        ReadEnergy();
        ReadCashConfig();
        ReadCoinsConfig();
        ReadAwardInfo();
        ReadVipConfig();
        ReadServerList();
        ReadShopConfig();
        InitRoundInfos("Json/pve_config");
        ReadPVPConfig();
        ErrorDatas.Clear();
        ReadErrorData();
        ReadNormalError();
        ReadName();
        ReadGoodsItemConfig();
        ReadEquipsConfig();
        ReadCharactorConfig();
        ReadEnemyConfig();
        ReadFunOpenConfig();
        ReadDailyFbConfig();
        ReadSurviveFbConfig();
        ReadBossFBConfig();
        if (newConfigVersion != null)
            SaveConfigVersion(newConfigVersion);
        SetButtons(PICKSERVER);
        ServerPickPanel.SetActive(true);
    }

    /// <summary>
    /// Both values are divided by 100, so a "cri" of 15 becomes 0.15. It writes into playerDatas,
    /// so it must run after the player data has been assigned.
    /// </summary>
    void ReadBeginConfig()
    {
        string path = GetOriginalConfigText("begin_config", ".txt");
        JsonData data = JsonMapper.ToObject(path);
        playerDatas.beginCrit = (float)System.Convert.ToDouble(data["cri"].ToString()) / 100;
        playerDatas.beginHP = (float)System.Convert.ToDouble(data["hp"].ToString()) / 100;
    }

    public void ReadEnemyConfig()
    {
        string path = GetOriginalConfigText("monster_config", ".txt");
        JsonData data = JsonMapper.ToObject(path);
        enemyConfigDic = new Dictionary<int, EnemyConfig>();
        for (int i = 0; i < data.Count; i++)
        {
            EnemyConfig config = new EnemyConfig();
            config.Id = (int)data[i]["id"];
            config.ModelId = (int)data[i]["modelid"];
            config.Hp = (float)System.Convert.ToDouble(data[i]["hp"].ToString());
            config.Damage = (float)System.Convert.ToDouble(data[i]["damage"].ToString());
            config.MoveSpeed = (float)System.Convert.ToDouble(data[i]["movespd"].ToString());
            config.MoveType = (int)data[i]["movetype"];
            config.AttackType = (int)data[i]["atktype"];
            config.AttackRange = (float)System.Convert.ToDouble(data[i]["range"].ToString());
            config.AttackRest = (float)System.Convert.ToDouble(data[i]["rest"].ToString());
            config.Name = data[i]["name"].ToString();
            config.Desc = data[i]["desc"].ToString();
            enemyConfigDic.Add(config.Id, config);
        }
    }
    /// <summary>
    /// dailyfight_config holds three sections; this reader takes "survive", and the next two take
    /// "boss" and "daily" from the same file.
    /// </summary>
    private void ReadSurviveFbConfig()
    {
        string path = GetOriginalConfigText("dailyfight_config", ".txt");
        JsonData jsondata = JsonMapper.ToObject(path);
        survive_fb_config = JsonMapper.ToObject<List<BossFbConfig>>(jsondata["survive"].ToJson());
    }

    private void ReadBossFBConfig()
    {
        string path = GetOriginalConfigText("dailyfight_config", ".txt");
        JsonData jsondata = JsonMapper.ToObject(path);

        boss_fb_config = JsonMapper.ToObject<List<BossFbConfig>>(jsondata["boss"].ToJson());
    }

    private void ReadDailyFbConfig()
    {
        string path = GetOriginalConfigText("dailyfight_config", ".txt");
        JsonData jsondata = JsonMapper.ToObject(path);
        gold_fb_config = GameDataGetTool.GetDailyFightConfig(jsondata["daily"].ToJson());
        DebugCustom.Log("ReadDailyFbConfig.." + gold_fb_config.Count);
    }

    private void ReadFunOpenConfig()
    {
        string path = GetOriginalConfigText("functionopen_config", ".txt");
        funOpen_config = JsonTools.String2Obj<List<OpenInfo>>(path);

    }

    private void ReadEquipsConfig()
    {
        string filePath = GetOriginalConfigText("equips_config", ".txt");
        EquipmentConfig.GetInstance().ParserEquipmentConfig(filePath);
    }

    private void ReadCharactorConfig()
    {
        string filePath = GetOriginalConfigText("character_config", ".txt");
        CharacterConfig.GetInstance().ParserCharacterConfig(filePath);
    }

    /// <summary>
    /// Reads VIP entries "1" and "2" and shortens each product id to the text after its last dot,
    /// as ReadCashConfig does.
    /// </summary>
    private void ReadVipConfig()
    {
        string path = GetOriginalConfigText("vip_config", ".txt");
        JsonData jsondata = JsonMapper.ToObject(path);
        vipconfig = JsonMapper.ToObject<VIP>(jsondata["1"].ToJson());
        vipconfig2 = JsonMapper.ToObject<VIP>(jsondata["2"].ToJson());
        string[] ss = vipconfig.pid.Split(".".ToCharArray());
        if (ss.Length > 0)
            vipconfig.pid = ss[ss.Length - 1];
        ss = vipconfig2.pid.Split(".".ToCharArray());
        if (ss.Length > 0)
            vipconfig2.pid = ss[ss.Length - 1];
    }

    /// <summary>
    /// A server is skipped when its opentime is later than now, as converted by TimeUtils, or when
    /// its "s" flag is not 1. Kept entries are appended to whatever serverList already holds, then
    /// their names are localised.
    /// </summary>
    private void ReadServerList()
    {

        string path = GetOriginalConfigText("svrinfo_config", ".txt");
        JsonData jsondata = JsonMapper.ToObject(path)["svrinfo"];
        for (int i = 0; i < jsondata.Count; i++)
        {
            JsonData n = jsondata[i];
            int opentime = (int)n["opentime"];
            if (opentime > TimeUtils.ConvertDataTime2Long(System.DateTime.Now))
                continue;
            int open = (int)n["s"];
            if (open != 1)
                continue;
            Server item = new Server();
            item.name = (string)n["name"];
            item.svrid = (int)n["svrid"];
            item.svrname = (string)n["svrname"];
            item.opentime = (int)n["opentime"];
            item.pfno = (int)n["pfno"];
            item.type = (int)n["type"];
            serverList.Add(item);
        }
        for (int i = 0; i < serverList.Count; i++)
        {
            serverList[i].name = Language.getString(serverList[i].name);
            serverList[i].svrname = Language.getString(serverList[i].svrname);

        }
    }

    /// <summary>
    /// Localises the descriptions of both the daily and the achievement task lists.
    /// </summary>
    private void ReadAllTask()
    {
        string path = GetOriginalConfigText("achieve_config", ".txt");
        alltask = JsonTools.String2Obj<AllTask>(path);
        for (int i = 0; i < alltask.daily.Count; i++)
        {
            alltask.daily[i].des = Language.getString(alltask.daily[i].des);
        }
        for (int i = 0; i < alltask.achieve.Count; i++)
            alltask.achieve[i].des = Language.getString(alltask.achieve[i].des);
    }

    private void DownLoadNewConfig(string url)
    {
        StartCoroutine(DownLoadZip(url));
    }

    private void ReadName()
    {
        string path = GetOriginalConfigText("name_config", ".txt");
        name = JsonTools.String2Obj<Name>(path);
    }

    /// <summary>
    /// On a download error the old config version is kept (newConfigVersion is cleared) and
    /// InitAllData runs on the files already present. On success the bytes are unzipped into
    /// persistentDataPath after one frame, then after a further 0.5 s wait the configs are
    /// reloaded.
    /// </summary>
    private IEnumerator DownLoadZip(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        // On a download error the previous configs are kept and the server picker opens without
        // saving a new version.
        if (www.isDone)
        {
            string wwwErrorStr = www.error;
            bool isError = wwwErrorStr != null;
            if (isError)
            {
                UnityEngine.Debug.Log("DownLoadZip:Error." + wwwErrorStr);
                WaitingTips.Hide();
                ShowTips(ErrorState.NETWORK_FAILED);
                newConfigVersion = null;
                InitAllData();
            }
            else
            {
                // 将下载好的文件解压到指定文件夹
                //压缩包下载并解压
                string GamePath = Application.persistentDataPath;
                if (!Directory.Exists(GamePath))
                {
                    Directory.CreateDirectory(GamePath);
                }

                yield return new WaitForEndOfFrame();
                SaveAndUnzip(www.bytes);
                yield return new WaitForSeconds(0.5f);

                InitAllData();

            }
        }
    }

    /// <summary>
    /// Extracts every entry of the in-memory zip under persistentDataPath. Names are joined to that
    /// folder with forward slashes. Entries whose full path falls outside it are skipped, names
    /// ending in "/" become directories, and file data is copied in 2048-byte chunks until Read
    /// returns 0. Any exception is logged and clears newConfigVersion, so InitAllData will not save
    /// the new version.
    /// </summary>
    private void SaveAndUnzip(byte[] ZipByte)
    {
        FileStream fs = null;
        ZipInputStream zipStream = null;
        ZipEntry entry = null;
        string fileName;

        string reslutPath = Application.persistentDataPath;

        try
        {
            Stream zipFile = new MemoryStream(ZipByte);
            zipStream = new ZipInputStream(zipFile);
            while ((entry = zipStream.GetNextEntry()) != null)
            {
                if (!string.IsNullOrEmpty(entry.Name))
                {

                    fileName = Path.Combine(reslutPath, entry.Name);
                    fileName = fileName.Replace('\\', '/');
                    if (!IsInsideFolder(reslutPath, fileName))
                    {
                        continue;
                    }
                    if (fileName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(fileName);
                        continue;
                    }
                    fs = File.Create(fileName);
                    int size = 2048;
                    byte[] data = new byte[size];
                    while (true)
                    {
                        size = zipStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            fs.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Closing each file here and setting fs to null means the finally block only
                    // closes a file that was left open when an exception happened.
                    fs.Close();
                    fs = null;
                }
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.Log(ex);
            newConfigVersion = null;
        }
        finally
        {
            if (fs != null)
            {
                fs.Close();
                fs.Dispose();
            }
            if (zipStream != null)
            {
                zipStream.Close();
                zipStream.Dispose();
            }
            if (entry != null)
            {
                entry = null;
            }
            System.GC.Collect();
            System.GC.Collect(1);
        }
    }

    /// <summary>
    /// Both paths are made absolute with forward slashes and the root gets exactly one trailing
    /// slash. For a base of "/data", "/data/a.txt" passes, "/data2/a.txt" fails because of the
    /// slash, and "/data/../etc/x" resolves to "/etc/x" and fails. A path equal to the root itself
    /// also passes.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        string root = Path.GetFullPath(baseFolder).Replace('\\', '/').TrimEnd('/') + "/";
        string full = Path.GetFullPath(path).Replace('\\', '/');
        return full.StartsWith(root, System.StringComparison.Ordinal) || (full.TrimEnd('/') + "/") == root;
    }

    /// <summary>
    /// Puts the stored credentials into HttpParam before sending the login check; CheckLoadResult
    /// decides which buttons to show.
    /// </summary>
    private void CheckNeedLoad()
    {
        HttpParam.HTTP_OPENID = openid;
        HttpParam.HTTP_OPENKEY = openkey;
        JsonData data = new JsonData();
        data["cmd"] = "uin_login";
        data["method"] = "check";
        HttpHelper.GetInstance().HttpReq(data, CheckLoadResult);
    }

    /// <summary>
    /// Besides returning a result, it loads openid and openkey into fields for CheckNeedLoad. Both
    /// must be non-empty for the user to count as registered.
    /// </summary>
    private bool UserRegistered()
    {
        openid = PlayerPrefs.GetString("OpenId", null);
        openkey = PlayerPrefs.GetString("OpenKey", null);
        return !string.IsNullOrEmpty(openid) && !string.IsNullOrEmpty(openkey);
    }

    /// <summary>
    /// Each group is active only when its flag matches: LOADMODE shows the register pack, RETRY
    /// shows the retry button, and STARTGAME shows both the start and change-account buttons.
    /// </summary>
    public void SetButtons(int flag)
    {
        UnRegisteredPack.SetActive(flag == LOADMODE);
        retryBtn.SetActive(flag == RETRY);
        startGameBtn.SetActive(flag == STARTGAME);
        changeAccountBtn.SetActive(flag == STARTGAME);
    }

    /// <summary>
    /// Creates the login/register prefab in login mode and hides the loading screen; the reference
    /// is kept so that QuickRegResult can destroy it.
    /// </summary>
    public void EnterLoad()
    {
        rorl = Instantiate(RorL) as GameObject;
        rorl.GetComponent<RorLManager>().ShowLoad();
        loading.SetActive(false);
    }

    public void EnterRegister()
    {
        rorl = Instantiate(RorL) as GameObject;
        rorl.GetComponent<RorLManager>().ShowRegister();
        loading.SetActive(false);
    }

    /// <summary>
    /// Makes sure the loading screen is visible, then starts the config version check that leads to
    /// InitAllData.
    /// </summary>
    public void PickServer()
    {
        SetFullScreen();
        if (!loading.activeSelf)
        {
            loading.SetActive(true);
        }
        GetConfigData();
    }

    public void Retry()
    {
        CheckNeedLoad();
    }

    /// <summary>
    /// Asks the server for a quick registration; QuickRegResult handles the reply.
    /// </summary>
    public void QuickEnter()
    {
        JsonData data = new JsonData();
        data["cmd"] = "uin_login";
        data["method"] = "quickreg";
        HttpHelper.GetInstance().HttpReq(data, QuickRegResult);
        WaitingTips.Show(string.Empty);
    }

    public void ShowTips(int errorCode)
    {
        Tips.instance.ShowTips(errorCode);
    }

    /// <summary>
    /// On success the new credentials are put into HttpParam and PlayerPrefs, any open login prefab
    /// is destroyed, and the flow goes straight on to PickServer. Unity treats a destroyed or
    /// missing object as false in the rorl check.
    /// </summary>
    public void QuickRegResult(string text)
    {
        WaitingTips.Hide();
        if (text == null)
        {
            ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData resultObject = JsonMapper.ToObject(text);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                openid = (string)resultObject["body"]["openid"];
                openkey = (string)resultObject["body"]["openkey"];
                if (rorl)
                    Destroy(rorl);
                HttpParam.HTTP_OPENID = openid;
                HttpParam.HTTP_OPENKEY = openkey;
                SaveQuickInfo(openid, openkey);
                this.PickServer();
                GameEventReport.ReportEvent("register_success");
            }
            else
            {
                ShowTips(errCode);
            }
        }
    }

    public void SaveQuickInfo(string openid, string openkey)
    {
        PlayerPrefs.SetString("OpenId", openid);
        PlayerPrefs.SetString("OpenKey", openkey);
    }

    public void ChangeAccount()
    {
        EnterLoad();
    }

    public void EnterGame()
    {
        GetUidSession();
    }

    /// <summary>
    /// A second copy returns at once. Without stored credentials the register controls are shown;
    /// with credentials the login check runs only when the Android SDK is not in use, and in that
    /// case nothing else happens here.
    /// </summary>
    void Start()
    {
        if (DisableStart)
            return;
        if (!UserRegistered())
        {
            SetButtons(LOADMODE);
        }
        else if (!Init.instance.isAndroidSdk)
        {
            CheckNeedLoad();
        }
    }

    /// <summary>
    /// Looks for persistentDataPath/&lt;last path segment&gt;&lt;end&gt; first, then for the
    /// Resources asset at the full path without the ending. For example, "Json/pve_config" with
    /// ".txt" tries ".../pve_config.txt" and then Resources "Json/pve_config". Returns null when
    /// neither exists, and files are looked up only at the top of persistentDataPath.
    /// </summary>
    public static string GetOriginalConfigText(string path, string end)
    {
        string[] strs = path.Split('/');
        string name = strs[strs.Length - 1];
        string persistentFile = Application.persistentDataPath + "/" + name + end;
        string result = null;
        if (System.IO.File.Exists(persistentFile))
        {
            System.IO.FileInfo t = new System.IO.FileInfo(persistentFile);
            using (StreamReader reader = t.OpenText())
            {
                result = reader.ReadToEnd();
            }
        }
        else
        {
            TextAsset text_data = Resources.Load(path) as TextAsset;

            if (text_data != null)
                result = text_data.text;
        }
        return result;
    }

    /// <summary>
    /// Weapon names are stored already localised.
    /// </summary>
    public void ReadData()
    {
        string path = GetOriginalConfigText("weapon_config", ".txt");
        wconfigs = JsonTools.String2Obj<WeaponConfig>(path);
        for (int i = 0; i < wconfigs.weapon.Count; i++)
        {
            wconfigs.weapon[i].name = Language.getString(wconfigs.weapon[i].name);
        }
    }

    private void ReadShopConfig()
    {
        string path = GetOriginalConfigText("shop_config", ".txt");
        shopinfo = JsonTools.String2Obj<Shop>(path);
        for (int i = 0; i < shopinfo.itemlist.Count; i++)
        {
            shopinfo.itemlist[i].name = Language.getString(shopinfo.itemlist[i].name);
            shopinfo.itemlist[i].desc = Language.getString(shopinfo.itemlist[i].desc);
        }
    }

    /// <summary>
    /// Sets onQuesting just as AddEnergy does, so the energy loop will not send a request that
    /// overlaps this one.
    /// </summary>
    public void UpdateUserAttr()
    {
        JsonData data = new JsonData();
        data["cmd"] = "getAttr";
        onQuesting = true;
        HttpHelper.GetInstance().HttpReq(data, onGetUserAttrResult);
    }

    /// <summary>
    /// Sends the login request that loads the full player record; "ref" marks it as coming from the
    /// loading screen.
    /// </summary>
    public void ReadPlayerData()
    {
        JsonData data = new JsonData();
        data["cmd"] = "userLogin";
        data["ref"] = "loading";
        HttpHelper.GetInstance().HttpReq(data, ReadPlayerDataResult);
    }

    /// <summary>
    /// VIP state from the server: the "t" string and the days left.
    /// </summary>
    public class PlayerVipInfo
    {
        public string lasttime;
        public int leftdays;
    }

    /// <summary>
    /// monthvip comes from VIP key "1" and forevervip from key "2", both in the login reply and in
    /// each getAttr reply.
    /// </summary>
    public PlayerVipInfo monthvip = new PlayerVipInfo();
    public PlayerVipInfo forevervip = new PlayerVipInfo();

    /// <summary>
    /// On success playerDatas is replaced by the deserialised body. Uid and guild are parsed from
    /// their text, so either JSON strings or numbers work. The equipped character is loaded, then
    /// the guild network, the starting values from the config and the dungeon maxima are set. The
    /// task lists are stored for the red-point check, and GuiderData receives CheckEnterMain, the
    /// only shown path into the main UI.
    /// </summary>
    private void ReadPlayerDataResult(string text)
    {
        WaitingTips.Hide();
        if (text == null)
        {
            ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData resultObject = JsonMapper.ToObject(text);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                playerDatas = JsonMapper.ToObject<PlayerData>(resultObject["body"].ToJson());
                playerDatas.m_Uid = int.Parse(resultObject["body"]["uid"].ToString());
                playerDatas.m_Gid = int.Parse(resultObject["body"]["guild"].ToString());
                playerDatas.m_Name = (string)resultObject["body"]["aname"];
                monthvip.lasttime = (string)resultObject["body"]["vip"]["1"]["t"];
                monthvip.leftdays = (int)resultObject["body"]["vip"]["1"]["leftdays"];
                forevervip.lasttime = (string)resultObject["body"]["vip"]["2"]["t"];
                forevervip.leftdays = (int)resultObject["body"]["vip"]["2"]["leftdays"];
                PlayerPrefs.SetString("lasttime", System.DateTime.Now.ToShortDateString().ToString());
                playerDatas.isFirstCharge = (int)resultObject["body"]["first_charge"];
                YYCharacterModel.GetInstance().LoadCharacter(resultObject["body"]["equip"]);
                GameNetwork.GetInstanc().Init(HttpParam.HTTP_SERVERID, playerDatas.m_Gid, playerDatas.m_Name);
                ReadBeginConfig();
                playerDatas.UpdateFbMaxInfo();
                AchieveRedPoint(resultObject);
                guiderManager = new GuiderManager();
                guiderData = new GuiderData(CheckEnterMain);
            }
            else
            {
                ShowTips(errCode);
            }
        }
    }

    /// <summary>
    /// Chapter 1 with point 0 means no level has been cleared, so movie 1 plays and ends in
    /// GoToNewUser, which starts the first battle. Any other progress goes straight to the main UI.
    /// The red point is updated on both paths.
    /// </summary>
    private void CheckEnterMain()
    {
        if (playerDatas.maxChapter == 1 && playerDatas.maxPoint == 0)
        {
            PlayMovie.id = 1;
            pm.startGame = GoToNewUser;
            pm.Play();
        }
        else
            EnterUI();
        UpdateAchieveRedPointUI();
    }

    /// <summary>
    /// Converts the done-task and done-achievement arrays into lists that UpdateAchieveRedPointUI
    /// reads later.
    /// </summary>
    private void AchieveRedPoint(JsonData data)
    {
        JsonData dailyData = data["body"]["doneTaskInfo"];
        JsonData achieveData = data["body"]["doneAchieveInfo"];
        string dailyjson = JsonMapper.ToJson(dailyData);
        string achievejson = JsonMapper.ToJson(achieveData);
        dailyList = JsonTools.String2Obj<List<PlayerData.TaskInfo>>(dailyjson);
        achieveList = JsonTools.String2Obj<List<PlayerData.TaskInfo>>(achievejson);
    }

    /// <summary>
    /// The shared task-button sprite is turned on when any daily task or achievement has num ≥
    /// cfg_num and has not been collected; for example cfg_num 5, num 5, got false turns it on.
    /// Both lists are cleared afterwards, so a second call finds nothing.
    /// </summary>
    private void UpdateAchieveRedPointUI()
    {
        for (int i = 0; i < dailyList.Count; i++)
        {
            if (dailyList[i].cfg_num <= dailyList[i].num && !dailyList[i].got)
            {
                PageController.instance.pages[0].transform.FindChild("Bottom/Taskbtn/Achieve_Have").GetComponent<UISprite>().enabled = true;
                break;
            }
        }
        dailyList.Clear();
        for (int j = 0; j < achieveList.Count; j++)
        {
            if (achieveList[j].cfg_num <= achieveList[j].num && !achieveList[j].got)
            {
                PageController.instance.pages[0].transform.FindChild("Bottom/Taskbtn/Achieve_Have").GetComponent<UISprite>().enabled = true;
                break;
            }
        }
        achieveList.Clear();
    }

    /// <summary>
    /// Returns whether the player owns a gun with id 6.
    /// </summary>
    private bool HasTheMachinegun()
    {
        foreach (PlayerData.Gun g in InitData.instance.playerDatas.guns)
        {
            if (g.id == 6)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An empty name only shows a tip and sends no request.
    /// </summary>
    public void EnterGameFromCreateName()
    {
        if (createName.value == string.Empty)
            ShowTips(ErrorState.ROLE_NAME_EMPTY);
        else
        {
            JsonData data = new JsonData();
            data["cmd"] = "player";
            data["method"] = "setName";
            data["name"] = createName.value;
            HttpHelper.GetInstance().HttpReq(data, CreateNameResult);
            WaitingTips.Show(string.Empty);
        }
    }

    /// <summary>
    /// A success reloads the full player record, and ReadPlayerDataResult hides the waiting tip.
    /// </summary>
    public void CreateNameResult(string text)
    {
        if (text == null)
        {
            WaitingTips.Hide();
            ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData resultObject = JsonMapper.ToObject(text);
            int errCode = (int)resultObject["ret"];
            if (errCode == 0)
            {
                ReadPlayerData();
            }
            else
            {
                WaitingTips.Hide();
                ShowTips(errCode);
            }
        }
    }


    /// <summary>
    /// Outside zh-cn the object named RandomName is hidden and no name is set. Otherwise a random
    /// family name and a random boy name are joined; Random.Range with ints excludes the upper
    /// bound, so the indexes stay within the lists.
    /// </summary>
    public void SetRandomName()
    {
        if (!Init.instance.language.Equals("zh-cn"))
        {
            GameObject.Find("RandomName").SetActive(false);
            return;
        }
        int fl = name.family.Count;
        int bl = name.boy.Count;
        int f = Random.Range(0, fl);
        int b = Random.Range(0, bl);
        if (Init.instance.language.Equals("zh-cn"))
        { createName.value = name.family[f] + name.boy[b]; }
    }

    public int GetCurrentCoins()
    {
        return playerDatas.coins;
    }

    /// <summary>
    /// Counts the levels before the current position: the entries of every earlier chapter plus the
    /// progress in the current one. For example, mainStage 2, chapters 1 and 2 with 10 and 12
    /// entries, and mainPve[2] = 3 give 10 + 12 + 3 = 25.
    /// </summary>
    public int GetCurrentPve()
    {
        int curStage = playerDatas.mainStage;
        int pveLen = 0;

        for (int i = 0; i < curStage; i++)
        {
            pveLen += GetStageLength(i);
        }

        pveLen += playerDatas.mainPve[curStage];

        return pveLen;
    }

    /// <summary>
    /// Index i is zero-based, while the chapter dictionary is keyed from 1.
    /// </summary>
    private int GetStageLength(int i)
    {
        return chapterPlayConfigDic[i + 1].mainPlayConfigDic.Count;
    }

    public int GetCurrentCash()
    {
        return playerDatas.cash;
    }

    /// <summary>
    /// Changes the local count only; nothing here sends it to the server.
    /// </summary>
    public void CosumeCoins(int num)
    {
        playerDatas.coins -= num;
    }

    public void AddCoins(int num)
    {
        playerDatas.coins += num;
    }

    public void AddCash(int num)
    {
        playerDatas.cash += num;
    }

    public void CosumeCash(int num)
    {
        playerDatas.cash -= num;
    }

    public void JoinGuild(int iGid)
    {
        playerDatas.m_Gid = iGid;
    }

    public void QuitGuild()
    {
        playerDatas.m_Gid = 0;
    }

    /// <summary>
    /// Cleans the guide data and manager and clears their static instances, so that a new login can
    /// build them again. playerDatas is cleaned but the reference itself is kept.
    /// </summary>
    public void CleanData()
    {
        if (guiderData != null)
        {
            guiderData.Clean(null);
            guiderData = null;
            GuiderData.instance = null;
        }

        if (null != guiderManager)
        {
            guiderManager.Clean();
            guiderManager = null;
            GuiderManager.instance = null;
        }
        if (null != playerDatas)
        {
            playerDatas.Clean();
        }
    }

    public delegate void EnergyListener();

}
