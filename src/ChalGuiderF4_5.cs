/*
 * Takes the player from any screen back to the main menu, then points at the challenge-mode
 * button, and saves and closes at the end. Each DoNext call runs the one step that nextStep
 * selects and then sets the step after it.
 */
using Assets.UIPart.Scripts.Guider.Interfaces;
using UnityEngine;

public class ChalGuiderF4_5 : BaseGuider
{
    /// <summary>
    /// Returns the record name that GuiderChecker checks for stage 2_10, and the setter ignores any
    /// value assigned to it.
    /// </summary>
    public override string GName
    {
        get
        {
            return "ChalGuiderF2_10";
        }
        set
        {

        }
    }
    public Transform MenuTransform;//菜单page
    public int step;
    public int nextStep;
    public void Init()
    {
        step = 0;
        //获得菜单page
        MenuTransform = PageController.instance.pages[0].transform;
    }

    public override void Start()
    {
        Init();
        DoNext();
        Save();
    }
    public override void DoNext()
    {
        switch (nextStep)
        {
            case 0:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ForceGuideBack(Language.getString("返回主界面"));
                curStep = nextStep;
                // Init sets step to 0, so this moves on to step 1. The call after that step
                // reaches int.MaxValue, which saves and closes.
                nextStep = (step + 1);
                break;

            case 1:
                DebugCustom.Log(GName + "...step..." + nextStep);
                string path = "battlemode/challangemode";
                TestClick.instance.ShowNewUserStepV2(MenuTransform.FindChild(path).gameObject, Language.getString("挑战模式开启！更多挑战等着你"), null, 0, true, false);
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
}
