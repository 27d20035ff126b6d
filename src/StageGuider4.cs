/*
 * Scripted tutorial guides, each a BaseGuider that walks the player through one sequence of UI
 * hints. Start resets step, shows the first hint and saves. Each DoNext call runs the case
 * matching nextStep, records that value in curStep and advances nextStep. Reaching the
 * int.MaxValue case saves and closes the guide, and two of the guides then register a follow-up
 * guide unless GuiderData already holds one under that name.
 */
using UnityEngine;

public class StageGuiderF1_5 : BaseGuider
{
    public int step;
    public int nextStep;
    public int curStep;
    public GameObject btn1;
    public GameObject btn2;
    public GameObject btn3;
    public StageGuiderF1_5()
    {

    }
    /// <summary>
    /// Resets step to 0, which case 0 uses to compute the following step.
    /// </summary>
    public void Init()
    {
        step = 0;
        Debug.Log("jinru 1-5");
    }

    /// <summary>
    /// Init runs before DoNext so case 0 sees step as 0; with nextStep at 0 the first hint is the
    /// return-to-main-menu prompt.
    /// </summary>
    public override void Start()
    {
        Init();
        DoNext();
        Save();
    }

    /// <summary>
    /// Fixed log prefix for this guide; the setter discards any value assigned.
    /// </summary>
    public string GName
    {
        get
        {
            return "SGD_F1_5";
        }

        set
        {
        }
    }

    public override void DoNext()
    {
        // Trace of nextStep: 0, then 1 (step + 1 with step 0), 2, 3, 4, 5, then int.MaxValue; a
        // value matching no case makes the call do nothing.
        switch (nextStep)
        {
            case 0:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ForceGuideBack(Language.getString("返回主菜单"));
                curStep = nextStep;
                nextStep = step + 1;
                break;
            case 1:
                DebugCustom.Log(GName + "...step..." + nextStep);
                GameObject activity = PageController.instance.transform.FindChild("GameMainbg").FindChild("activity").gameObject;
                TestClick.instance.ShowNewUserStepV2(activity, Language.getString("活动开启了！今日还有大奖未领取，前往领奖"), null, 3, false,false);
                curStep = nextStep;
                nextStep++;
                break;
            case 2:
                DebugCustom.Log(GName + "...step..." + nextStep);
                // Targets the get button of the first entry in the grid on page index 12, and
                // passes its sibling GdPoint along to the hint.
                GameObject getBtn = PageController.instance.pages[12].transform.Find("PanelBG/UIPanel/UIGrid").GetChild(0).Find("Single_Award/GetButton").gameObject;
                TestClick.instance.ShowNewUserStepV2(getBtn, Language.getString("领取奖励"), getBtn.transform.parent.FindChild("GdPoint"), 1, true, true);
                curStep = nextStep;
                nextStep++;
                break;
            case 3:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ForceGuideBack(Language.getString("返回继续挑战"));
                curStep = nextStep;
                nextStep++;
                break;
            case 4:
                DebugCustom.Log(GName + "...step..." + nextStep);
                GameObject storyBtn = PageController.instance.transform.Find("GameMainbg/battlemode/story").gameObject;
                TestClick.instance.ShowNewUserStepV2(storyBtn, Language.getString("进入剧情模式"), null, 0, true, false);
                curStep = nextStep;
                nextStep++;
                break;
            case 5:
                DebugCustom.Log(GName + "...step..." + nextStep);
                GameObject StartFight = PageController.instance.transform.Find("StageChoose/infoContainer/StartFight").gameObject;
                TestClick.instance.ShowNewUserStepV2(StartFight, Language.getString("开始战斗"), null, 0, true, true);
                curStep = nextStep;
                // Jumping to int.MaxValue rather than 6 sends the next call straight to the
                // closing case.
                nextStep = int.MaxValue;
                break;
            // Closing case: saves and closes; nextStep stays at int.MaxValue, so a further call
            // would run this case again.
            case int.MaxValue:
                DebugCustom.Log(GName + "...step..." + nextStep);
                Save();
                Close();
                break;
        }
    }
}

public class StageGuiderF2_2 : BaseGuider
{
    public int step;
    public int nextStep;
    private GameObject btn1;
    private GameObject btn3;
    public StageGuiderF2_2()
    {

    }

    public void Init()
    {
        step = 0;
    }

    public override void Start()
    {
        Init();
        DoNext();
        Save();
    }

    public string GName
    {
        get
        {
            return "SGD_F2_2";
        }

        set
        {
        }
    }

    public override void DoNext()
    {
        // Sequence 0, 1, 2, 3, then int.MaxValue, with the closing case also adding the equipment
        // guide.
        switch (nextStep)
        {
            case 0:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ForceGuideBack(Language.getString("返回主菜单"));
                curStep = nextStep;
                nextStep = step + 1;
                break;
            case 1:
                DebugCustom.Log(GName + "...step..." + nextStep);
                GameObject taskBtn = PageController.instance.transform.Find("GameMainbg/Bottom/Taskbtn").gameObject;
                TestClick.instance.ShowNewUserStepV2(taskBtn, Language.getString("恭喜完成任务！进入任务奖励界面"), null, 1, true, false);
                curStep = nextStep;
                nextStep++;
                break;
            case 2:
                DebugCustom.Log(GName + "...step..." + nextStep);
                // Picks the GetButton of the first Item_Achieve entry in the Achieve component on
                // page index 8; its sibling Desc is passed to the hint.
                GameObject getBtn = PageController.instance.pages[8].transform.GetComponent<Achieve>().Item_Achieve[0].transform.FindChild("GetButton").gameObject;
                Transform desc = getBtn.transform.parent.FindChild("Desc");
                TestClick.instance.ShowNewUserStepV2(getBtn, Language.getString("领取成就奖励，获得装备"), desc, 0, true, false);
                curStep = nextStep;
                nextStep++;
                break;
            case 3:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ForceGuideBack(Language.getString("返回主菜单"));
                curStep = nextStep;
                nextStep = int.MaxValue;
                break;
            case int.MaxValue:
                DebugCustom.Log(GName + "...step..." + nextStep);
                Save();
                Close();
                AddEquipGuideF2_2();
                break;
        }
    }
    /// <summary>
    /// 装备引导
    /// </summary>
    private void AddEquipGuideF2_2()
    {
        // The IsExist check stops the equipment guide from being registered again once GuiderData
        // holds it; it is registered against CharacterPanel.CNAME.
        if (!GuiderData.instance.IsExist("EquipGuiderF2_2"))
        {
            GuiderManager.instance.Register(CharacterPanel.CNAME, new EquipGuiderF2_2());
        }
    }

}


public class StageGuiderTicketF2_10 : BaseGuider
{
    public StageChoose mainView;
    public int step;
    public int nextStep;
    public int curStep;
    public StageGuiderTicketF2_10()
    {

    }

    /// <summary>
    /// Besides resetting step, caches the StageChoose component found under page index 2 so case 0
    /// can open its gift tickets panel.
    /// </summary>
    public void Init()
    {
        step = 0;
        mainView = PageController.instance.pages[2].transform.FindChild("BattleField").GetComponent<StageChoose>();
    }

    public override void Start()
    {
        Init();
        DoNext();
        Save();
    }

    public override void DoNext()
    {
        // Only two steps: 0 opens the panel directly without a hint, 1 prompts a return to the
        // main screen, then int.MaxValue finishes.
        switch (nextStep)
        {
            case 0:
                DebugCustom.Log(GName + "...step..." + nextStep);
                mainView.ShowGiftTicketsPanel();
                curStep = nextStep;
                nextStep++;
                break;
            case 1:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ForceGuideBack(Language.getString("返回主界面"));
                curStep = nextStep;
                nextStep = int.MaxValue;
                break;

            case int.MaxValue:
                DebugCustom.Log(GName + "...step..." + nextStep);
                // Queues the ticket guide under the "lottery" key before this guide saves and
                // closes, and only when GuiderData has no entry named StageGuider2_10.
                AddTicketGuider();
                Save();
                Close();
                break;
        }
    }

    private void AddTicketGuider()
    {
        if (!GuiderData.instance.IsExist("StageGuider2_10"))
        {
            GuiderManager.instance.Register("lottery", new StageGuider2_10());
        }
    }

}
