/*
 * Points at a gun slot, the level-up button in the weapon bag and an upgrade button on the weapon
 * page, then sends the player back and points at the fight button, saving and closing last.
 * GuiderChecker registers it for the stage-select view at stage 1_4. The steps are StageGuiderStep
 * values in nextStep, and each DoNext moves to the next one.
 */
using Assets.UIPart.Scripts.Guider.Interfaces;
using UnityEngine;

public class StageGuiderF1_4 : BaseGuider
{
    public StageChoose mainView;
    public Transform MenuTransform;
    public Transform WeaponView;

    public int nextStep;
    public int curStep;
    public int step = -1;

    public void Init()
    {
        // The -1 sentinel stops a repeated Start from looking the views up again. pages[2] must
        // hold BattleField with a StageChoose, and pages[1] must resolve the upgrade path used in
        // a later step.
        if(step == -1)
        {
            step = 0;
            mainView = PageController.instance.pages[2].transform.FindChild("BattleField").GetComponent<StageChoose>();
            WeaponView = PageController.instance.pages[1].transform;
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
        switch (nextStep)
        {
            case (int)StageGuiderStep.CLICK_GUN:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    TestClick.instance.ShowNewUserStepV2(mainView.guns[0].gameObject, Language.getString("强化武器可以对僵尸造成更高伤害"), null, 0, true, false);
                    curStep = nextStep;
                    // step is 0 after Init, so this moves to value 1, whatever CLICK_GUN's own
                    // value is.
                    nextStep = (step +1);
                }
                break;


            case (int)StageGuiderStep.CLICK_ADD_SHOP:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    // Targets the second grid entry (index 1) of the WeaponBagPanel clone found
                    // beside mainView, so the bag must be open by this step.
                    Transform t = mainView.transform.parent.FindChild("WeaponBagPanel(Clone)/View/Grid").GetChild(1);
                    TestClick.instance.ShowNewUserStepV2(t.FindChild("EquipButtons/ButtonLvUp").gameObject, Language.getString("点击强化按钮"), t.FindChild("EquipButtons/ButtonLvUp/GdPoint").transform, 2, true, true);
                    curStep = nextStep;
                    nextStep++;
                }
                break;

            case (int)StageGuiderStep.CLICK_ADD_UPGRADE:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    string path = "TopRight/UpContainer/Ups/up2/Upbutton";
                    // WeaponView is pages[1], and this path must resolve on that page when the
                    // step runs.
                    TestClick.instance.ShowNewUserStepV2(WeaponView.FindChild(path).gameObject, Language.getString("升级一次"), null, 0, true, false);
                    curStep = nextStep;
                    nextStep++;
                }
                break;

            case (int)StageGuiderStep.CLICK_ADD_UPGRADE_BACK:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    TestClick.instance.ForceGuideBack(Language.getString("返回主界面"));
                    curStep = nextStep;
                    nextStep++;
                }
                break;

            case (int)StageGuiderStep.CLICK_BATTLE:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    TestClick.instance.ShowNewUserStepV2(mainView.btnStartFight.gameObject, Language.getString("开始战斗"), null, 0, true, true);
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
