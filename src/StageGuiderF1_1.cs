/*
 * Runs a fixed sequence on the stage-select view: the gift gun panel, a gun slot, the equip button
 * in the weapon bag, the bag's back button and the fight button, then saves and closes. nextStep
 * holds StageGuiderStep values and moves up by one on each DoNext, so the order follows that enum.
 */
using Assets.UIPart.Scripts.Guider.Interfaces;
using UnityEngine;
//继续关卡的引导.

public class StageGuiderF1_1 : BaseGuider
{

    public StageChoose mainView;

    public int step;

    public int nextStep;

    public void Init()
    {
        step = 0;
        // Init resets step but not nextStep, so calling Start again resumes from the current
        // nextStep.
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
        switch (nextStep)
        {
            case (int)StageGuiderStep.STAGE_ONE_STIP_ONE:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    mainView.ShowGiftGunPanel();
                    curStep = nextStep;
                    nextStep++;
                }
                break;

            case (int)StageGuiderStep.STAGE_ONE_STIP_TWO:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    TestClick.instance.ShowNewUserStepV2(mainView.guns[0].gameObject, Language.getString("选择要更换的枪械"), null, 0, true, false);
                    curStep = nextStep;
                    nextStep++;
                }
                break;

            case (int)StageGuiderStep.STAGE_ONE_STIP_THREE:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    // Uses the second grid entry (index 1) of the open WeaponBagPanel, so the bag
                    // needs at least two entries when this step runs.
                    Transform t = mainView.transform.parent.FindChild("WeaponBagPanel(Clone)/View/Grid").GetChild(1);
                    TestClick.instance.ShowNewUserStepV2(t.FindChild("EquipButtons/ButtonPutOn").gameObject, Language.getString("点击装备按钮"), t.FindChild("EquipButtons/ButtonPutOn/GdPoint").transform, 2, true, true);
                    curStep = nextStep;
                    nextStep++;
                }
                break;

            case (int)StageGuiderStep.STAGE_ONE_STIP_THREE_BACK:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ShowNewUserStepV2(mainView.transform.parent.FindChild("WeaponBagPanel(Clone)/buttonBack").gameObject, Language.getString("点击返回按钮"), mainView.transform.parent.FindChild("WeaponBagPanel(Clone)/buttonBack/GdPoint").transform, 2, false, false);
                curStep = nextStep;
                nextStep++;
                break;

            case (int)StageGuiderStep.STAGE_ONE_STIP_FIVE:
                DebugCustom.Log(GName + "...step..." + nextStep);
                TestClick.instance.ShowNewUserStepV2(mainView.btnStartFight.gameObject, Language.getString("开始战斗"), null, 0, true, true);
                // curStep is not updated here. The next call reaches int.MaxValue, which saves and
                // closes.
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
