/*
 * Sends the player back to the main menu and then points at the task button under
 * GameMainbg/Bottom, saving and closing on the call after that.
 */
using Assets.UIPart.Scripts.Guider.Interfaces;
using UnityEngine;

public class StageGuiderF1_10 : BaseGuider
{

    public int step;

    public int nextStep;

    public int curStep;

    GameObject btn1;
    GameObject btn3;

    public void Init()
    {
        step = 0;
    }

    public override void Start()
    {
		Debug.Log("%%%%%%%%%%%%%%%开始StageGuiderF1_10");
        Init();
        DoNext();
        Save();
    }
    /// <summary>
    /// Declared without override, so this property hides the base GName rather than replacing it.
    /// Calls made through a BaseGuider or IGuider reference, such as the one in
    /// GuiderManager.Register, do not reach it, while this class's own log lines do.
    /// </summary>
    public string GName
    {
        get
        {
            return "SGD_F1_10";
        }
        set
        {

        }
    }

    public override void DoNext()
    {
        switch (nextStep)
        {
            case 0:
                DebugCustom.Log(GName +"...step..."+nextStep);
                TestClick.instance.ForceGuideBack(Language.getString("返回主菜单"));
                curStep = nextStep;
                // Init sets step to 0, so this moves on to step 1.
                nextStep = (step+1);
                break;

            case 1:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    GameObject go = PageController.instance.transform.Find("GameMainbg/Bottom/Taskbtn").gameObject;
                    TestClick.instance.ShowNewUserStepV2(go, Language.getString("恭喜完成任务！进入任务奖励界面"), null, 1, true, false);
                    curStep = nextStep;
                    nextStep = int.MaxValue;
                }
                break;
            case int.MaxValue:
                DebugCustom.Log(GName + "...step..." + nextStep);
                Save();
                Close();
                break;
        }
    }
}
