/*
 * Runs a step-by-step equipment tutorial. It leads from the character button to an empty equipment
 * slot, then to wearing an item in the package panel, back out, and to one upgrade. Start calls
 * Init once to look up the panels, shows the first prompt and saves. Each later DoNext call shows
 * the prompt for nextStep, records it as curStep and moves nextStep on. BaseGuider persists
 * progress: Save writes the runtime class name, curStep and IsEnd to GuiderData, and Close hides
 * the prompt and marks the guide ended.
 */
using Assets.UIPart.Scripts.Guider.Interfaces;
using UnityEngine;
using Fentedor.Charater;
/// <summary>
/// guide for equipment.
/// </summary>
public class EquipGuiderF2_2 : BaseGuider
{
  public Transform characterPanel;
  public Transform packagePanel;
  public Transform MenuTransform;
  /// <summary>
  /// These step and nextStep fields hide BaseGuider's fields of the same names, and DoNext reads
  /// these copies. step starts at -1 so that Init looks up the panels only once.
  /// </summary>
  public int nextStep;
  public int step = -1;


  /// <summary>
  /// Declared without override, so it hides BaseGuider.Init, and Start calls this version. After
  /// the first run step is 1, so later calls keep the cached transforms and the current progress.
  /// </summary>
  public void Init()
  {
    if (step == -1)
    {
      nextStep = step = 1;
      var queuePage = PageController.instance.pages[(int)PageType.QueuesPage].transform;
      characterPanel = queuePage.FindChild("Equip/characterPanel");
      packagePanel = queuePage.FindChild("Equip/packagePanel");
      MenuTransform = PageController.instance.pages[(int)PageType.WorldPage].transform;
    }
  }

  public override void Start()
  {
    Init();
    DoNext();
    Save();
  }

  private void HideRole3D(bool val = true)
  {
  }

  public override void DoNext()
  {
    // Each case shows one prompt, sets curStep to the step shown and sets nextStep to what the
    // next call will show. Case 5 and the branch with no empty slot jump to int.MaxValue, whose
    // case saves and closes.
    switch (nextStep)
    {
      case 0:
        TestClick.instance.ForceGuideBack("返回主界面");
        DebugCustom.Log(GName + "...step..." + nextStep);
        curStep = nextStep;
        // step is 1 after Init, so this sends the guide back to step 2.
        nextStep = step + 1;
        break;
      case 1:
        DebugCustom.Log(GName + "...step..." + nextStep);
        TestClick.instance.ShowNewUserStepV2(MenuTransform.FindChild("Bottom/CharacterBtn").gameObject,
          Language.getString("进入装备页面穿戴装备"), null, 1, true);
        curStep = nextStep;
        nextStep++;
        break;
      case 2:
        HideRole3D();
        // Example: GetEmptyEquipPos returns 3 when slot index 2 is the first empty one. The prompt
        // then targets item3, and because 3 is odd, goLeft is false and direction 3 is used.
        var pos = GetEmptyEquipPos();
        DebugCustom.Log(GName + "...step..." + nextStep+"..eqpos.."+pos);
        if (pos > -1)
        {
          var goLeft = pos % 2 == 0;
          TestClick.instance.ShowNewUserStepV2(characterPanel.FindChild("equipmentList/Grid/item" + pos).gameObject,
            Language.getString("点击穿戴装备"), null, goLeft ? 0 : 3, goLeft);
          curStep = nextStep;
          nextStep++;
        }
        else
        {
          // With no empty slot to point at, the guide jumps straight to its final case by calling
          // DoNext again.
          curStep = nextStep;
          nextStep = int.MaxValue;
          DoNext();
        }

        break;
      case 3:
        DebugCustom.Log(GName + "...step..." + nextStep);
        TestClick.instance.ShowNewUserStepV2(packagePanel.FindChild("wear").gameObject,
          Language.getString("点击穿戴装备"), packagePanel.FindChild("wear/GdPoint").transform, 2);
        curStep = nextStep;
        nextStep++;
        break;

      case 4:
        HideRole3D();
        DebugCustom.Log(GName + "...step..." + nextStep);
        TestClick.instance.ShowNewUserStepV2(packagePanel.FindChild("buttonBack").gameObject,
          Language.getString("返回装备页面"), packagePanel.FindChild("buttonBack/GdPoint").transform, 2, false);
        curStep = nextStep;
        nextStep++;
        break;

      case 5:
        HideRole3D();
        DebugCustom.Log(GName + "...step..." + nextStep);
        TestClick.instance.ShowNewUserStepV2(characterPanel.FindChild("rightPanel/upgrade").gameObject,
          Language.getString("强化一次"), characterPanel.FindChild("rightPanel/upgrade/GdPoint").transform, 1);
        curStep = nextStep;
        nextStep = int.MaxValue;
        break;
      case int.MaxValue:
        DebugCustom.Log(GName + "...step..." + nextStep);
        HideRole3D(false);
        Save();
        Close();
        break;
    }
  }

  /// <summary>
  /// Scans the current character's equipment row for the package level shown in packagePanel, where
  /// the row is level minus 1. Returns the 1-based index of the first slot whose m_Id is 0, or -1
  /// when every slot in that row is filled.
  /// </summary>
  private int GetEmptyEquipPos()
  {
    YYCharacter character = YYCharacterModel.GetInstance().getCurCharacter();
    int curPackgeLevel = packagePanel.GetComponent<PackagePanel>().GetPackageLevel();
    for (int index = 0; index < character.m_Equipments.GetLength(1); index++)
    {
      var obj = character.m_Equipments[curPackgeLevel - 1, index];
      if (obj.m_Id == 0)
      {
        return index + 1;
      }
    }
    return -1;
  }
}

/// <summary>
/// Shared state and persistence for guides. Subclasses supply Start and DoNext, and Save and Close
/// report progress to GuiderData under GName.
/// </summary>
public abstract class BaseGuider : IGuider
{
  public int step;
  public bool IsEnd { get; set; }

  public int nextStep;
  public int curStep;
  public abstract void DoNext();
  public abstract void Start();

  public virtual void Init()
  {
    step = 0;
    nextStep = 0;
    curStep = step;

  }

  public virtual void Save()
  {
    // Saves curStep, the step last shown, not the next one.
    GuiderData.instance.SetGuide(GName, curStep, IsEnd);
  }

  public virtual void Close()
  {
    TestClick.instance.HideNewUser();
    // IsEnd is set before SetEnd, and a later Save also records the guide as ended.
    IsEnd = true;
    GuiderData.instance.SetEnd(GName);
  }

  public virtual string GName
  {
    get
    {
      // Uses the runtime type name, so a subclass saves under its own class name. The setter
      // discards any value.
      return this.GetType().Name;
    }
    set
    {

    }
  }

}
