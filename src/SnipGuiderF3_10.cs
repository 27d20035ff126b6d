/*
 * Leads from the main menu into sniper mode, then through buying a gun in the weapon bag and back
 * to the fight button, and saves and closes at the end. The steps are SnipGuiderStep values held
 * in nextStep. Each DoNext shows one prompt and moves nextStep on, so the order follows that
 * enum's numbering.
 */
using Assets.UIPart.Scripts.Guider.Interfaces;
using UnityEngine;

public class SnipGuiderF3_10 : BaseGuider
{
    public Transform MenuTransform;

    public SnipChoose mainView;

    public int step;

    public int nextStep;

    public void Init()
    {
        step = 0;
        MenuTransform = PageController.instance.pages[0].transform;
        // pages[13] must hold a BattleField child with a SnipChoose, whose guns and btnStartFight
        // the later steps point at.
        mainView = PageController.instance.pages[13].transform.FindChild("BattleField").GetComponent<SnipChoose>();
    }
    public override string GName
    {
        get
        {
            return "SnipGuiderF2_5";
        }
        set
        {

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
        // nextStep starts at 0, so the first call runs whichever case equals 0.
        switch (nextStep)
        {
            case (int)SnipGuiderStep.SN_CHOOSE_MODEL:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ForceGuideBack(Language.getString("返回主界面"));
                curStep = nextStep;
                // Init sets step to 0, so this moves to the step whose value is 1, whatever this
                // case's own value is.
                nextStep = (step+1);
                break;

            case (int)SnipGuiderStep.ENTRANCE_STIP_THREE:
                DebugCustom.Log(GName + "...step..." + nextStep);
                string path = "battlemode/snipmode";
                TestClick.instance.ShowNewUserStepV2(MenuTransform.FindChild(path).gameObject, Language.getString("进入狙击模式"), null, 0, true, false);
                curStep = nextStep;
                nextStep++;
                break;

            case (int)SnipGuiderStep.BUY_GUN:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ShowNewUserStepV2(mainView.guns[0].gameObject, Language.getString("购买一把狙击枪"), null, 0, false, false);
                curStep = nextStep;
                nextStep++;
                break;
            case (int)SnipGuiderStep.LEVEL_UP:
                DebugCustom.Log(GName + "...step..." + nextStep);
                // WeaponBagPanel(Clone) is found by name beside mainView, so the bag must already
                // be open when this step runs. The buy button of the first grid entry is the one
                // highlighted.
                Transform t = mainView.transform.parent.FindChild("WeaponBagPanel(Clone)/View/Grid").GetChild(0);
                TestClick.instance.ShowNewUserStepV2(t.FindChild("EquipButtons/ButtonBuy").gameObject, Language.getString("点击购买"), null, 2, false, false);
                curStep = nextStep;
                nextStep++;
                break;

            case (int)SnipGuiderStep.LEVEL_UP_BACK:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ShowNewUserStepV2(mainView.transform.parent.FindChild("WeaponBagPanel(Clone)/buttonBack").gameObject, Language.getString("点击返回按钮"), mainView.transform.parent.FindChild("WeaponBagPanel(Clone)/buttonBack/GdPoint").transform, 2, false, false);
                curStep = nextStep;
                nextStep++;
                break;

            case (int)SnipGuiderStep.CLICK_BATTLE:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ShowNewUserStepV2(mainView.btnStartFight.gameObject, Language.getString("开始战斗"), null, 0, true, true);
                // Goes straight to the closing value, so the next call saves and closes.
                nextStep = int.MaxValue;
                break;
            case int.MaxValue:
                DebugCustom.Log(GName + "...step..." + nextStep);
                Save();
                Close();
                break;
           

        }
    }
}
