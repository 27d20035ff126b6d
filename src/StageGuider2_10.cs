/*
 * Points first at the Bottom/tanbao button on the main page and then at the onebutton on the
 * lottery page, and saves and closes on the call after that. Init runs only once because of the
 * step -1 sentinel, and it starts nextStep at 1, so the first DoNext shows the Bottom/tanbao
 * prompt.
 */
using Assets.UIPart.Scripts.Guider.Interfaces;
using UnityEngine;

public class StageGuider2_10 : BaseGuider
{
    public Transform GameMainbg;
    public Transform Lottery;

    Transform girlPos;

    public int nextStep;
    public int curStep;
    public int step = -1;
    public void Init()
    {
        if(step == -1)
        {
            step = 1;
            nextStep = step;
            GameMainbg = PageController.instance.pages[0].transform;
            // pages[14] must contain LotteryInfo/center/onebutton for step 2.
            Lottery = PageController.instance.pages[14].transform;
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
            case 1:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    GameObject go = GameMainbg.Find("Bottom/tanbao").gameObject;
                    girlPos = go.transform.Find("GdPoint");
                    TestClick.instance.ShowNewUserStepV2(go,Language.getString("进入探宝"), null, 1, true, false);
                    curStep = nextStep;
                    nextStep++;
                }
                break;

            case 2:
                DebugCustom.Log(GName + "...step..." + nextStep);
                {
                    GameObject go = Lottery.Find("LotteryInfo/center/onebutton").gameObject;
                    girlPos = go.transform.Find("GdPoint");
                    TestClick.instance.ShowNewUserStepV2(go,Language.getString("抽奖一次"), null, 1, true, false);
                    // Jumps to the closing value, so the call after this prompt saves and closes.
                    nextStep=int.MaxValue;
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
