/*
 * Fetches the player's achievement and daily task progress from the server and rebuilds two NGUI
 * grids of task rows with reward icons and claim buttons. OnEnable sends the request and shows the
 * daily tab. HandleData parses the reply into progress lists, then SetView reloads the config
 * lists through the base-class overrides, clears both grids and calls InitView once per grid.
 * InitView sorts the rows by state, fills each row's text, rewards and button, and raises the
 * per-tab flags that drive the tab markers and the global red point. Update redraws the daily
 * refresh countdown every frame from the server time and round stored by HandleData.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Fentedor.Equipment;
using Fentedor.GameNetwork;

public class Achieve : BaseTask
{
    /// <summary>
    /// Set by InitView when any achievement row can be claimed, and reset by SetView before each
    /// rebuild.
    /// </summary>
    public bool isAchieveHave = false;
    /// <summary>
    /// Marker under the main-line tab button, looked up in Awake and shown only while isAchieveHave
    /// is true.
    /// </summary>
    private UISprite isAchieveHave_sprite;
    /// <summary>
    /// Set by InitView when a daily row can be claimed, and mirrored on the daily tab marker.
    /// </summary>
    public bool isDailyHave = false;
    private UISprite isDailyHave_sprite;

    public enum Btns
    {
        MAINLINE,
        DAILY
    }

    /// <summary>
    /// Assigned in Awake; SetView reads the claim flags through it.
    /// </summary>
    public static Achieve instance;
    public UIAtlas atlas_equipment;
    public UIAtlas atlas_smallequip;
    public UIAtlas atlas_VIP;
    public UIAtlas atlas_task;

    public UISprite MainLine;
    public UISprite Daily;
    public GameObject MainLinePanel;
    public GameObject DailyPanel;
    public GameObject Grid2;
    public UILabel Time;
    public UILabel Time_Word;

    public List<GameObject> Item_Daily = new List<GameObject>();
    public List<GameObject> Item_Achieve = new List<GameObject>();

    /// <summary>
    /// Daily task config, indexed by task id minus one, like the inherited achievement list.
    /// </summary>
    protected List<AllTask.AchieveInfo> dataOfDaily;
    /// <summary>
    /// Server timestamp from the reply's t field, used as the base of the countdown in ShowTime.
    /// </summary>
    private long lastTime;
    public int DailyNum;
    /// <summary>
    /// Daily round from the server; round 1 uses the plain rewards and shows no countdown.
    /// </summary>
    public int Round;
    /// <summary>
    /// Scratch list reused by both InitView calls to hold one grid's rows in display order.
    /// </summary>
    protected List<PlayerData.TaskInfo> taskNew;
    /// <summary>
    /// Daily progress parsed from doneTaskInfo; it and NumOfAchieve_T must both be non-null before
    /// SetView runs.
    /// </summary>
    protected List<PlayerData.TaskInfo> NumOfDaily_T;

    protected List<PlayerData.TaskInfo> NumOfAchieve_T;

    public void Awake()
    {
        instance = this;
        // Both markers sit under page 8 of the PageController, so that page must exist and contain
        // these paths when this component wakes.
        isAchieveHave_sprite = PageController.instance.pages[8].transform.FindChild("left/Button_MainLine/haveAward_mainline").GetComponent<UISprite>();
        isDailyHave_sprite = PageController.instance.pages[8].transform.FindChild("left/Button_Daily/haveAward_daily").GetComponent<UISprite>();
    }

    public void OnEnable()
    {
        // The request is asynchronous, so the daily tab below is shown before the reply rebuilds
        // the grids.
        getNewData();
        
        PressDaily();
    }

    public void OnDisable()
    {
        // Rows are destroyed on disable, so the next enable starts from empty grids.
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            Destroy(Grid.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Grid2.transform.childCount; i++)
        {
            Destroy(Grid2.transform.GetChild(i).gameObject);
        }
    }

    public void getNewData()
    {
        JsonData sendData = new JsonData();
        sendData["cmd"] = "achieve";
        sendData["method"] = "getInfo";
        // HandleData runs when the reply arrives, and receives null when the request failed.
        HttpHelper.GetInstance().HttpReq(sendData, this.HandleData);
    }


    public void HandleData(string text)
    {
        Debug.Log(text);

        //http请求异常友好提示
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData body = JsonMapper.ToObject(text);

            int result = (int)body["ret"];
            // Only a ret of 0 refreshes the fields. Any other code keeps the earlier lists, so
            // SetView below can still redraw data from a previous reply.
            if (result == 0)
            {
                JsonData signinfoline = body["body"];
                JsonData doneday = body["body"]["doneTaskInfo"];
                JsonData all = body["body"]["doneAchieveInfo"];

                lastTime = (int)signinfoline["t"];
                Round = (int)signinfoline["round"];

                System.DateTime dtNow = CommonUtils.StampToDateTime(lastTime);
                DailyNum = doneday.Count;
                NumOfDaily_T =
                    JsonTools.String2Obj<List<PlayerData.TaskInfo>>(JsonMapper.ToJson(doneday));
                NumOfAchieve_T = JsonTools.String2Obj<List<PlayerData.TaskInfo>>(JsonMapper.ToJson(all));
            }

            // Both lists stay null until a successful reply, so a failing first reply skips the
            // view.
            if (NumOfAchieve_T != null && NumOfDaily_T != null)
            {
                SetView();
            }

            // A pending guide for this page switches to the main-line tab and advances the guide,
            // whatever the ret code was.
            if (GuiderManager.instance.HasCacheGuide("Achieve"))
            {
                Debug.Log("achieve有任务");
                PressMainLine();
                GuiderManager.instance.RunAllNext("Achieve");
            	Debug.Log("999999999hasguide");
            }
        }
    }

    public void SetView()
    {
        //根据是否有奖杯发亮字体，判断是否有可领取的每日奖励和每日成就
        isAchieveHave = false;
        isDailyHave = false;

        // The config and source lists must be reloaded before InitView indexes them by task id.
        SetTaskinfoSource();
        GetData();
		
        // Old rows are destroyed before both grids are refilled; Destroy takes effect at the end
        // of the frame, so the old children still exist during this call.
        for (int i = 0; i < Grid.transform.childCount; i++)
        {
            Destroy(Grid.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Grid2.transform.childCount; i++)
        {
            Destroy(Grid2.transform.GetChild(i).gameObject);
        }
		
        // Achievements go into Grid with the inherited data list, and daily tasks go into Grid2.
        InitView(Grid, data, NumOfAchieve_T, Item_Achieve);
        InitView(Grid2, dataOfDaily, NumOfDaily_T, Item_Daily);
        Grid.transform.GetComponent<UIGrid>().repositionNow = true;
        Grid2.transform.GetComponent<UIGrid>().repositionNow = true;

        // The flags were reset above and set again by InitView, so the markers reflect only this
        // rebuild.
        isAchieveHave_sprite.enabled = isAchieveHave;
        isDailyHave_sprite.enabled = isDailyHave;

        //奖杯 状态  红点
        if (Achieve.instance.isDailyHave || Achieve.instance.isAchieveHave)
        {
            // The global red point is on when either tab has a claimable row.
            BaseGameBg.RedPointShow = true;
        }
        else
        {
            BaseGameBg.RedPointShow = false;
        }
    }

    // 接收Task中的数据
    protected override void GetData()
    {
        // Reads both config lists from InitData; data is the base-class field that SetView passes
        // to InitView for Grid.
        data = InitData.instance.alltask.achieve;
        dataOfDaily = InitData.instance.alltask.daily;
    }

    // 设置需要将当前任务转换为的List<TaskInfo>的源list  （固定.不可更改)
    protected override void SetTaskinfoSource()
    {
        // Points the base-class source at the player's done-achievement info held in InitData.
        donetaskinfo = InitData.instance.playerDatas.doneAchieveInfo;
    }

    // 通知服务端、任务信息变更
    public override void NotifyValueUpdate()
    {
        // Broadcasts a value update and fetches fresh progress, which rebuilds the view through
        // HandleData.
        EventManager.SendEvent("Value_Update", false);
        getNewData();
    }

    // 返回当前页面标识
    protected override int getTypeId()
    {
        // Page id 2 identifies this page to the base class.
        return 2;
    }

    public void Update()
    {
        ShowTime();
    }

    // 建立UI scrollview的内容
    protected void InitView(GameObject theGrid, List<AllTask.AchieveInfo> list, List<PlayerData.TaskInfo> task,
        List<GameObject> Item_List)
    {
        // taskNew is shared between the two grids, so it is emptied before this grid's rows are
        // collected.
        if (taskNew != null) {
            taskNew.Clear();
        } else {
            taskNew = new List<PlayerData.TaskInfo>();
        }

        PlayerData.TaskInfo a;
        AllTask.AchieveInfo b;

        // Rows are ordered in four passes: claimable entries whose config stage and level are both
        // 2, then other claimable entries, then incomplete ones, then claimed ones. Each task id
        // must be at least 1 and no larger than the config list, since id 1 maps to list[0].
        for (int i = 0; i < task.Count; i++)
        {
            a = task[i];
            b = list[task[i].id - 1];
            // An entry is claimable when its progress a.num has reached the target b.num and got
            // is false. For example, 5/5 unclaimed qualifies and 5/5 claimed does not.
            if (b.stage == 2 && b.level == 2 && a.num >= b.num && !a.got)
            {
                taskNew.Add(a);
                if (theGrid == Grid)
                {
                    isAchieveHave = true;
                }
            }
        }

        for (int i = 0; i < task.Count; i++)
        {
            a = task[i];
            b = list[task[i].id - 1];
            if (b.stage == 2 && b.level == 2 && a.num >= b.num && !a.got)
            {
                // Skips the entries already added by the first pass, so they are not listed twice.
                continue;
            }
            if (a.num >= b.num && !a.got)
            {
                taskNew.Add(a);
                if (theGrid == Grid)
                {
                    isAchieveHave = true;
                }
                if (theGrid == Grid2)
                {
                    isDailyHave = true;
                }
            }
        }

        //没达到完成
        for (int i = 0; i < task.Count; i++)
        {
            a = task[i];
            b = list[task[i].id - 1];
            if (a.num < b.num)
            {
                taskNew.Add(a);
            }
        }

        for (int i = 0; i < task.Count; i++)
        {
            a = task[i];
            b = list[task[i].id - 1];
            if (a.got)
            {
                taskNew.Add(a);
            }
        }

        UIGrid grid = theGrid.GetComponent<UIGrid>();

        for (int i = 0; i < taskNew.Count; i++)
        {
            // Each row is a copy of the inherited item prefab and is also appended to Item_List.
            GameObject go = NGUITools.AddChild(theGrid, item);
            Item_List.Add(go);
            UILabel[] goLabels = go.GetComponentsInChildren<UILabel>(true);
            UIButton[] goBtns = go.GetComponentsInChildren<UIButton>(true);
            Transform[] rewardPoints = go.GetComponent<RewardShow>().rewardPoints;
            UILabel currentBtn = go.GetComponent<RewardShow>().currentBtn;

            b = list[taskNew[i].id - 1];
            go.transform.GetComponent<RewardShow>().Awards = b.id;
            // RewardShow gets the config id, and a type of 2 for the achievement grid or 1 for the
            // daily grid.
            go.transform.GetComponent<RewardShow>().type = theGrid == Grid ? 2 : 1;

            a = taskNew[i];

            foreach (UILabel l in goLabels)
            {
                if (l.gameObject.tag == "details")
                {
                    string temp = b.des;
                    // The %con%, %num%, %stage% and %level% placeholders are filled from the
                    // config and a progress suffix is appended. With des "Win %num% games", b.num
                    // 10 and a.num 3, the label reads "Win 10 games(3/10)".
                    temp = temp.Replace("%con%", "" + b.con).Replace("%num%", "" + b.num) + "(" + a.num + "/" + b.num
                           + ")";
                    temp = temp.Replace("%stage%", "" + b.stage).Replace("%level%", "" + b.level);
                    l.text = temp;
                }
            }

            // Daily rows after round 1 show round_reward, and every other row shows reward. Either
            // list must be no longer than the row's rewardPoints array.
            if (Round != 1 && theGrid == Grid2)
            {
                for (int j = 0; j < b.round_reward.Count; j++)
                {
                    GameObject reward = NGUITools.AddChild(rewardPoints[j].gameObject, single_reward);
                    SingleReward sr = reward.GetComponent<SingleReward>();
                    // Non-numeric items are currency names mapped to sprites here; numeric items
                    // are ids resolved through Id2Item.
                    bool isNum = WeaponUtils.isNumber(b.round_reward[j].item);

                    if (!isNum)
                    {
                        if (b.round_reward[j].item == "cash")
                        {
                            // Cash uses the item name plus 1, giving the sprite cash1. Other
                            // unknown names keep the prefab's sprite but still get the count.
                            sr.icon.spriteName = b.round_reward[j].item + "1";
                        }
                        else if (b.round_reward[j].item == "coins")
                        {
                            sr.icon.spriteName = "coins";
                        }
                        else if (b.round_reward[j].item == "egy")
                        {
                            sr.icon.atlas = atlas_smallequip;
                            sr.icon.spriteName = "energy";
                        }

                        sr.label.text = b.round_reward[j].count.ToString();

                    }
                    else
                    {
                        int id = int.Parse(b.round_reward[j].item);

                        sr.icon.spriteName = Id2Item(id,sr.icon);
                        sr.label.text = b.round_reward[j].count.ToString();
                        // A goods entry whose name contains the marker text switches the icon to
                        // the VIP atlas and shows the name with the count. The loop does not stop
                        // at a match, so the last match wins.
                        foreach (GoodsItem gi in InitData.instance.goodsItem_config)
                        {
                            if (gi.id == id && gi.name.Contains("碎片"))
                            {
                                sr.icon.atlas = atlas_VIP;
                                sr.icon.spriteName = "WQ_sp";
                                sr.label.text = gi.name + "*" + b.round_reward[j].count.ToString();
                            }
                        }
                    }

                }
            }
            else
            {
                // Same mapping as above, applied to the base rewards.
                for (int j = 0; j < b.reward.Count; j++)
                {
                    GameObject reward = NGUITools.AddChild(rewardPoints[j].gameObject, single_reward);
                    SingleReward sr = reward.GetComponent<SingleReward>();
                    bool isNum = WeaponUtils.isNumber(b.reward[j].item);

                    if (!isNum)
                    {
                        if (b.reward[j].item == "cash")
                        {
                            sr.icon.spriteName = b.reward[j].item + "1";
                        }
                        else if (b.reward[j].item == "coins")
                        {
                            sr.icon.spriteName = "coins";
                        }
                        else if (b.reward[j].item == "egy")
                        {
                            sr.icon.atlas = atlas_smallequip;
                            sr.icon.spriteName = "energy";
                        }

                        sr.label.text = b.reward[j].count.ToString();

                    }
                    else
                    {
                        int id = int.Parse(b.reward[j].item);


                        sr.icon.spriteName = Id2Item(id,sr.icon);
                        sr.label.text = b.reward[j].count.ToString();
                        foreach (GoodsItem gi in InitData.instance.goodsItem_config)
                        {
                            if (gi.id == id && gi.name.Contains("碎片"))
                            {
                                sr.icon.atlas = atlas_VIP;
                                sr.icon.spriteName = "WQ_sp";
                                sr.label.text = gi.name + "*" + b.reward[j].count.ToString();
                            }
                        }
                    }


                }
            }


            // Claimable rows keep the button enabled. Incomplete rows disable it, and claimed rows
            // disable and hide it. goBtns[0] is the first UIButton found in the row, inactive ones
            // included.
            if (a.num >= b.num && !a.got)
            {
                currentBtn.text = MyText.get;
            }
            else
            {
                goBtns[0].isEnabled = false;
                if (a.num < b.num)
                {
                    currentBtn.text = MyText.Notcomplete;
                }
                else
                {
                    currentBtn.text = MyText.got;
                    goBtns[0].gameObject.SetActive(false);
                }
            }
        }

        // Reposition lays out the grid at once, and repositionNow also asks for a layout on the
        // next update.
        grid.repositionNow = true;
        grid.Reposition();
    }

    public void ShowTime()
    {
        // These defaults stay whenever Round is 1 or the refresh time has passed.
        Time.text = "0:00:00";
        Time_Word.text = Language.getString("每日任务未全部完成");

        long nowStamp = CommonUtils.getCurrentTimeStamp();

        // Gives the seconds left until t plus four hours per round after the first. With Round 3
        // and now one hour after t, temp is 2*14400-3600 = 25200, shown as 7:0:0 because the
        // fields are not zero-padded.
        long temp = lastTime + 4 * 60 * 60 * (Round - 1) - nowStamp;

        if (Round != 1 && temp > 0)
        {
            Time.text = temp / 3600 + ":" + temp % 3600 / 60 + ":" + temp % 60;
            Time_Word.text = Language.getString("下次任务刷新时间为：");
        }
		
		
    }

    public void PressMainLine()
    {
        BtnPressed(Btns.MAINLINE);
    }

    public void PressDaily()
    {
        BtnPressed(Btns.DAILY);
    }

    private void BtnPressed(Btns btn)
    {
        // Both tabs are reset to the normal sprite first, so only the chosen tab is highlighted.
        MainLine.spriteName = "SC_tabn";
        Daily.spriteName = "SC_tabn";
        switch (btn)
        {
            case Btns.MAINLINE:
                MainLinePanel.SetActive(true);
                DailyPanel.SetActive(false);
                MainLine.spriteName = "ZP_tab";
                break;
            case Btns.DAILY:
                MainLinePanel.SetActive(false);
                DailyPanel.SetActive(true);
                Daily.spriteName = "ZP_tab";
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 根据id查找路径
    /// </summary>
    /// <param name="sprite">根据找到物品的类型，设置相应的atlas</param>
    public string Id2Item(int id, UISprite sprite)
    {
        // Stops at the first match, searching in this order: weapons by evo_cost_item, shop items,
        // the equipment config, the goods config. Only the last two change the sprite's atlas.
        // With no match it logs the id and returns null.
        foreach (WeaponConfig.Weapon w in InitData.instance.wconfigs.weapon)
        {
            if (w.evo_cost_item == id)
            {
                return w.sourceid;
            }
        }

        foreach (Shop.ItemInfo I in InitData.instance.shopinfo.itemlist)
        {
            if (I.id == id)
            {
                return I.sourceid;
            }
        }

        EquipmentProperty t = EquipmentConfig.GetInstance().GetEquipmentProperty(id);
        if (t != null)
        {
            sprite.atlas = atlas_equipment;
            return t.m_Icon;
        }

        foreach (GoodsItem gi in InitData.instance.goodsItem_config)
        {
            if (gi.id == id)
            {
                sprite.atlas = atlas_task;
                Debug.Log("########src:" + gi.src);
                return gi.src;
            }
        }
        Debug.Log("找不到的物品的ID=" + id);
        return null;
    }
}
