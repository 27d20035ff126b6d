/*
 * Brings the player to the main menu and then points at the PvP button, saving and closing at the
 * end, one step per DoNext call. The step -1 sentinel makes Init run only once, so later Start
 * calls keep the cached page. A DoNext that arrives before Init goes through Start instead.
 */
using Assets.UIPart.Scripts.Guider.Interfaces;
using UnityEngine;

public class PvPGuiderF4_10 : BaseGuider
{
    public override string GName
    {
        get
        {
            // Matches the record name that GuiderChecker checks for stage 4_5.
            return "PvPGuiderF4_5";
        }
        set
        {

        }
    }
    public Transform MenuTransform;
    public int nextStep;
    public int step=-1;
    public void Init()
    {
        if (step == -1)
        {
            step = 0;
            MenuTransform = PageController.instance.pages[0].transform;
        }
    }

    public override void Start()
    {
        Init();
        DoNext();
        Save();
    }
    public override void DoNext()
    {
        if (step >= 0)
        {
            switch (nextStep)
            {
                // On the round page this asks to go back and waits for the next call. Already on
                // the main page, it advances and runs step 1 at once. On any other page nothing
                // changes, so the next call tries step 0 again.
                case 0:
                    DebugCustom.Log(GName + "...step..." + nextStep);
                    if (PageController.Cpage == PageController.ROUND)
                    {
                        TestClick.instance.ForceGuideBack(Language.getString("返回主界面"));
                        curStep = nextStep;
                        nextStep = (step + 1);
                    }
                    else if(PageController.Cpage == PageController.MAIN)
                    {
                        curStep = nextStep;
                        nextStep = (step + 1);
                        DoNext();
                    }

                    break;

                case 1:
                    DebugCustom.Log(GName + "...step..." + nextStep);
                    string path2 = "battlemode/pvp";
                    Transform okTrans = MenuTransform.FindChild(path2);
                    TestClick.instance.ShowNewUserStepV2(MenuTransform.FindChild(path2).gameObject, Language.getString("对战模式开启！与人竞技乐无穷"), null, 0, true, false);
                    curStep = nextStep;
                    nextStep = (int.MaxValue);
                    break;

                case int.MaxValue:
                    DebugCustom.Log(GName + "...step..." + nextStep);
                    Save();
                    Close();
                    break;
            }
        }
        else
        {
            Start();
        }
    }
}
