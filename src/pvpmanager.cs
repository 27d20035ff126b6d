/*
 * Runs the PvP menu page. On Start it asks the server for the player's PvP info, then fills the
 * leaderboard, remaining fights, cooldown, rank and rank reward, places the opponent models and
 * starts any new-user guide step. From the page the player can buy extra fights, claim the last
 * rank reward or pick an opponent. Picking one sends a start request whose reply fills Guider and
 * DataManager, which PVPController reads after the PVP scene loads. Every request shows
 * WaitingTips; each reply handler treats null as a network failure, ret 0 as success, and shows
 * any other ret as a tip.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class PvpManager : AskBuyParent {
    public static PvpManager instance;
    Opponent[] allopponents;
    public UILabel[] tops;
    public UILabel[] topPowers;
    public UILabel leftTimes;
    public UILabel cdTime;
    /// <summary>
    /// Seconds of cooldown left. SetCDTime counts it down, and StartFight refuses to start while it
    /// is above zero.
    /// </summary>
    int leftCdtime;
    PVPInfo pvpinfo;
    /// <summary>
    /// Fights left, recomputed by SetPVPTimes and checked by StartFight.
    /// </summary>
    int left;
    public UILabel pricetips;
    /// <summary>
    /// Becomes true only after a successful info load. SetView calls SetCDTime before the flag is
    /// set, so on the first load that call does nothing.
    /// </summary>
    private bool CanUpdateCD;

    public GameObject buyTips;
    public RankRewards rr;
    public UIButton btngetRankReward;

    PVPConfig.MoneyReward myreward;
    public UILabel PlayerPower;
    public UILabel nrank;

    string originalText;
    List<GameObject> allRoles;

    void Awake() {
        instance = this; 
    }

    public void LoadData()
    {
        JsonData send = new JsonData();
        send["cmd"] = "singlePvp";
        send["method"] = "getInfo";
        WaitingTips.Show(string.Empty);
        Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(send, ParseResult);
    }

    /// <summary>
    /// Finds the bracket whose rank_start to rank_end range, both ends inclusive, contains the
    /// rank; if none does, the last bracket is used. With brackets 1–1, 2–3 and 4–10, rank 3 picks
    /// the second and rank 50 the last. The reward list must not be empty.
    /// </summary>
    PVPConfig.RankReward GetMoneyReward(int targetrk) {
            PVPConfig conf = InitData.instance.pvpconfig;
            PVPConfig.RankReward[] rewards = conf.rankreward;
            int num = rewards.Length;
            PVPConfig.RankReward res = rewards[num - 1];
            for (int i = 0; i < num; ++i) {
                if (targetrk >= rewards[i].rank_start && targetrk <= rewards[i].rank_end) {
                    res = rewards[i];
                    break;
                }
            }
            return res;
    }

    public RankTips[] rtips;
    void OnRankClicked(int id) {
        // Rank buttons 0 to 2 show the rewards for ranks 1 to 3.
        rtips[id].ShowTips(GetMoneyReward(id + 1).goods);
    }
    #region Rank tips callback functions on clicked
    public void OnClickRank1() {
        OnRankClicked(0);
    }
    public void OnClickRank2() {
        OnRankClicked(1);
    }
    public void OnClickRank3() {
        OnRankClicked(2);
    }
    #endregion

    public void Proceed2BuyOpp()
    {
        BuyPVP2Net();
    }

    /// <summary>
    /// Both flags are recalculated on each successful info load.
    /// </summary>
    bool _force1 = false, _force2 = false;
    /// <summary>
    /// The fight guide applies while FightPVP is not finished and there is at least one opponent.
    /// The reward guide applies only when the fight guide does not, so at most one flag is ever
    /// true.
    /// </summary>
    bool CheckForceGuide1() {
        return !GuiderData.instance.IsEnd("FightPVP") && allopponents != null && allopponents.Length > 0;
    }
    bool CheckForeGuide2() {
        return !CheckForceGuide1() && !GuiderData.instance.IsEnd("GetPVPReward");
    }
    public GameObject fightBtn;
    void HandleForceGuide() {
        if(_force1) {
            TestClick.instance.ShowNewUserStepV2(fightBtn, Language.getString("点击挑战"), null, 0, true, false);
        }
        else if (_force2) {
            TestClick.instance.ShowNewUserStepV2(btngetRankReward.gameObject, Language.getString("每天都可领取奖励"), null, 3, false, false);
        }
    }

    #region buytips
    public void ShowBuyTips()
    {
        MeltdownExtensions.ActivateMenu(buyTips, null, iTween.EaseType.punch);
        originalText = pricetips.text;
        // The % in the price template is replaced with the current price; the template is kept so
        // that CloseBuyTips can restore it.
        pricetips.text = originalText.Replace("%", GetBuyPrice().ToString());
    }

    public void HideRoles()
    {
        PlaceOpponents.instance.HideRoles();
    }
    public void ShowRoles()
    {
        PlaceOpponents.instance.ShowRoles();
    }

    public List<GameObject> GetAllRoles()
    {
        return PlaceOpponents.instance.GetAllRole();
    }

    public void CloseBuyTips()
    {
        buyTips.SetActive(false);
        pricetips.text = originalText;
    }
    #endregion

    /// <summary>
    /// Each part of the body is turned back into JSON and mapped to its typed class. Opponents are
    /// placed before GetAllRoles reads their models, and the guide flags are set before
    /// NeedSetName, which skips the name prompt while a guide is active. After the first load,
    /// firstTime is false, so OnEnable checks the name again.
    /// </summary>
    public void ParseResult(string result){
        Debug.LogError(result);
        if(result == null){
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            WaitingTips.Hide();
            return;
        }
        JsonData data = LitJson.JsonMapper.ToObject(result);
        int status = (int)data["ret"];
        if(status == 0){
            JsonData body = data["body"];		
			
            allopponents = LitJson.JsonMapper.ToObject<Opponent[]>(LitJson.JsonMapper.ToJson(body["fids"]));
            pvpinfo = new PVPInfo();
        	pvpinfo.opp = LitJson.JsonMapper.ToObject<TimeInfo>(LitJson.JsonMapper.ToJson(body["opp"]));
        	pvpinfo.log = LitJson.JsonMapper.ToObject<LogInfo[]>(LitJson.JsonMapper.ToJson(body["log"]));
            pvpinfo.info = LitJson.JsonMapper.ToObject<BaseInfo>(LitJson.JsonMapper.ToJson(body["info"]));
            pvpinfo.cd = (int)body["cd"];
            leftCdtime = pvpinfo.cd;
            pvpinfo.top = LitJson.JsonMapper.ToObject<Opponent[]>(LitJson.JsonMapper.ToJson(body["top"]["info"]));
            // Buy price inputs; GetBuyPrice combines them with the number of fights already
            // bought.
            pvpinfo.pvpBasePrice = (int)data["body"]["buyBase"];
            pvpinfo.pvpAddPrice = (int)data["body"]["buyAdd"];
            PlaceOpponents.instance.AddOpponents(allopponents);
            allRoles = GetAllRoles();
            _force1 = CheckForceGuide1();
            _force2 = CheckForeGuide2();
            SetView();

            CanUpdateCD = true;
            NeedSetName();
            firstTime = false;
            HandleForceGuide();
        }
        else{
            CommonUtils.ShowTips(status);
        }
        WaitingTips.Hide();
    }

    bool firstTime = true;
    private void NeedSetName() {
        int uid = InitData.instance.playerDatas.m_Uid;
        string name = InitData.instance.playerDatas.m_Name;
        // A name still equal to "user_" plus the uid, such as "user_42" for uid 42, counts as
        // unset. The prompt opens after 0.5 s, and only if the PVP page is still showing then.
        if (name == "user_" + uid && (!_force1) && (!_force2))
            Invoke("ShowSetName", 0.5f);
    }


    void ShowSetName() {
        if (PageController.Cpage == PageController.PVP)
            ShowSetNameDialog();
    }
    /// <summary>
    /// The first enable skips the name check, because ParseResult runs it once data arrives.
    /// </summary>
    private void OnEnable() {
        if(!firstTime)
            NeedSetName();
        PlayerPower.text = Language.getString("我的火力:") + InitData.instance.playerDatas.power;
    }
    public void CloseSetName() {
        TestClick.instance.HideDialog();
    }




    void ShowBuyCashGuide() {
        ShowDialog();
    }
    void ShowSetNameDialog() {
        TestClick.instance.ShowDialog(
            Language.getString("您还没有自己的名字, 去设置页面取一个响亮的名字吧"),  new DialogManager.Method(GotoSetName),  new DialogManager.Method(CloseSetName));
    }
    public void GotoSetName() {
        CloseSetName();
        PageController.instance.EnterPage(PageController.SETTINGS, true);
    }

    public void BuyPVPTime() {
        // With enough cash the buy confirmation opens; otherwise ShowBuyCashGuide opens its
        // dialog.
        if (InitData.instance.playerDatas.cash < GetBuyPrice()) {
            ShowBuyCashGuide();
        }
        else {
            ShowBuyTips();
        }
    }

    public void HandleBuyPvpSucc() {
        // The cash is taken before buy is incremented, because GetBuyPrice depends on that count
        // and would otherwise charge the next price.
        InitData.instance.playerDatas.cash -= GetBuyPrice();
        pvpinfo.opp.buy++;
        SetPVPTimes();
        EventManager.SendEvent("Value_Update", false);	
        CommonUtils.ShowTips(MyText.buysuccessful);
        CloseBuyTips();
    }


    public void BuyPVP2Net() {
        JsonData send = new JsonData();
        send["cmd"] = "singlePvp";
        send["method"] = "buyOpp";
        WaitingTips.Show(string.Empty);
        Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(send, ParseBuyOppResult);
    }
    public void ParseBuyOppResult(string result)
    {
        if (result == null) {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            WaitingTips.Hide();
            return;
        }
        JsonData data = LitJson.JsonMapper.ToObject(result);
        int status = (int)data["ret"];
        if (status == 0) {
            HandleBuyPvpSucc();
        }
        else {
            CommonUtils.ShowTips(status);
        }
        WaitingTips.Hide();
    }

    public int GetBuyPrice()
    {
        int time = pvpinfo.opp.buy;
        // With base 20 and add 10, a buy count of 0 or 1 gives 20, and 2 gives 30.
        return time > 0 ? pvpinfo.pvpBasePrice + (time - 1) * pvpinfo.pvpAddPrice : pvpinfo.pvpBasePrice;
    }

    public void SetCDTime()
    {
        // Each call removes one second and redraws the label; it stops once zero is reached.
        if (leftCdtime == 0 || !CanUpdateCD)
            return;
        cdTime.text = Int2CD(--leftCdtime);
    }

    public void Start()
    {
        LoadData();
    }
    
    public void SetView()
    {
        Opponent[] tmptops = pvpinfo.top;
        // tops and topPowers need at least as many labels as the server's top list has entries.
        for (int i = 0; i < tmptops.Length; i++)
        {
            tops[i].text = tmptops[i].name;
            topPowers[i].text = Language.getString("火力:") + tmptops[i].power;
        }
        SetCDTime();
        SetPVPTimes();
        AutoMove.logs = pvpinfo.log;

        SetRankReward();
        SetCanGet();
        SetRank();
    }
    private void SetRank() {
        nrank.text = MyText.myrank + string.Empty + pvpinfo.info.rank;
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    public void GetRankReward()
    {
        JsonData send = new JsonData();
        send["cmd"] = "singlePvp";
        send["method"] = "getLastRankReward";
        WaitingTips.Show(string.Empty);
        Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(send, ParseGetRewardResult);
    }
    /// <summary>
    /// 获取锦标奖励
    /// </summary>
    public void ParseGetRewardResult(string backdata)
    {
        if (backdata == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            WaitingTips.Hide();
            return;
        }
        JsonData data = JsonMapper.ToObject(backdata);
        int status = (int)data["ret"];
        if (status == 0)
        {
            HandleGetReward();
        }
        else
        {
            CommonUtils.ShowTips(status);
        }
        WaitingTips.Hide();
    }
    void HandleGetReward()
    {
        // Adds the reward saved by SetRankReward, disables the claim button, and shows a tip for
        // each nonzero amount, 0.8 s apart. It also finishes the reward guide if that guide was
        // active.
        InitData.instance.playerDatas.cash += myreward.cash;
        InitData.instance.playerDatas.coins += myreward.coins;
        EventManager.SendEvent("Value_Update", false);
        pvpinfo.info.haveGotRankReward = true;
        SetCanGet();

        List<string> tips = new List<string>();
        if (myreward.coins != 0)
        {
            tips.Add(MyText.gold + "+" + myreward.coins);
        }
        if (myreward.cash != 0)
        {
            tips.Add(MyText.cash + "+" + myreward.cash);
        }
        StartCoroutine(showTips(tips));

        if(_force2) {
            GuiderData.instance.SetGuide("GetPVPReward", 0, true);
            TestClick.instance.HideNewUser();
        }
    }


    IEnumerator showTips(List<string> tps)
    {
        foreach (string t in tps)
        {
            CommonUtils.ShowTips(t);
            yield return new WaitForSeconds(.8f);
        }
    }

    public void SetPVPTimes()
    {
        // For example, 5 free plus 2 bought minus 3 used leaves 4, shown as "4/10".
        left = pvpinfo.opp.free + pvpinfo.opp.buy - pvpinfo.opp.used;
        leftTimes.text = left + "/10";
    }

    /// <summary>
    /// 设置锦标奖励
    /// </summary>
    public void SetRankReward()
    {
        // The reward follows the previous rank, lastrank. It is stored in myreward so that
        // HandleGetReward can add the same amounts.
        int rank = pvpinfo.info.lastrank;
        PVPConfig.RankReward rwd = GetMoneyReward(rank);
        myreward = rwd.goods;
        rr.SetRewards(myreward);
    }
    private void SetCanGet()
    {
        btngetRankReward.isEnabled = !pvpinfo.info.haveGotRankReward;
    }

    /// <summary>
    /// Convert time : into string
    /// </summary>
    public string Int2CD(int d)
    {
        // For example, 3725 s gives h 1, m 125 / 60 = 2 and s 5, so "01:02:05".
        int h = d / 3600;
        int m = (d % 3600) / 60;
        int s = d % 60;
        return (GetStyleString(h) + ":" + GetStyleString(m) + ":" + GetStyleString(s));
    }

    /// <summary>
    /// Convert time int into string form, with style %02d
    /// </summary>
    public string GetStyleString(int num)
    {
        return num >= 10 ? num.ToString() : "0" + num;
    }

    /// <summary>
    /// Called from main menu, would be able to fight
    /// </summary>
    public void StartFight(int id)
    {
        // The cooldown is checked before the fights left. id indexes the opponents from the last
        // info load. The opponent's name and uid stored in Guider are read later by PVPController
        // when it labels the fighter and reports the result.
        if (leftCdtime > 0)
        {
            CommonUtils.ShowTips(MyText.Wait);
            return;
        }
        if (left <= 0)
        {
            CommonUtils.ShowTips(MyText.NoPVPTimes);
            return;
        }
        //目标角色数据
        Opponent operateRole = allopponents[id];
        Guider.oppName = operateRole.name;
        Guider.oppRank = operateRole.rank;
        Guider.OppUid = operateRole.uid;
        SendPVPInfo2Net(operateRole.uid, operateRole.rank);
    }
    public void SendPVPInfo2Net(string fid, int frank)
    {
        JsonData send = new JsonData();
        send["cmd"] = "singlePvp";
        send["method"] = "start";
        send["fid"] = fid;
        send["frank"] = frank;
        WaitingTips.Show(string.Empty);
        Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(send, SendDataResult);
    }

    /// <summary>
    /// Enter pvp scene
    /// </summary>
    public void LoadPvp()
    {
        DPLoadScreen.Instance.LoadLevelProgressSmooth("PVP", "LoadScreen");
        Guider.Type = Guider.BattleType.PVP;
        // When the fight guide is active, entering the fight marks FightPVP as finished.
        if (_force1) {
            GuiderData.instance.SetGuide("FightPVP", 0, true);
        }

    }

    public void SendDataResult(string result)
    {
        if (result == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            WaitingTips.Hide();
            return;
        }
        JsonData data = LitJson.JsonMapper.ToObject(result);
        int status = (int)data["ret"];
        if (status == 0)
        {
            //安排数据战斗pvp场景
            Guider.opppwd = (string)data["body"]["fight"]["pwd"];
            int mHp = (int)data["body"]["player"][0]["hp"];
            int mPower = (int)data["body"]["player"][0]["power"];
            int mWeapon = (int)data["body"]["player"][0]["gunid"];
            int oHp = (int)data["body"]["player"][1]["hp"];
            int oPower = (int)data["body"]["player"][1]["power"];
            int oWeapon = (int)data["body"]["player"][1]["gunid"];

            int[] info = WeaponUtils.GetGunInfoInPvp(mWeapon);
            int[] oinfo = WeaponUtils.GetGunInfoInPvp(oWeapon);
            DataManager.InitData(mHp, mPower, info, oHp, oPower, oinfo);
            LoadPvp();
        }
        else
        {
            CommonUtils.ShowTips(status);
        }
        WaitingTips.Hide();
    }
}
