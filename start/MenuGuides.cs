// The tutorial guides of the menu scene. Splash/NewUser (NewUserManager, shown by TestClick's
// ShowNewUserStepV2) holds the mask over the screen, the hole over the highlighted button
// ("Sprite_GuildCutOutBg", the click area whose ClickDelegate forwards the button's action, as
// ClickDelegate names it), the hand, the girl (MainPart/girl) and the step's text. The lobby's scene
// name is GameMainbg: the task guides (StageGuiderF1_10, StageGuiderF2_2) look up its task button at
// GamePanel/GameMainbg/Bottom/Taskbtn, which opens the tasks page as the lobby's own does. The
// first-stage guide's gift gun preview (ROUND/GiftGun(Clone)) closes with controls/Background/BtnTry.
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void GuidePages(GameObject splash, PageController pc)
        {
            GameObject guide = Child(splash, "NewUser");
            var m = guide.GetComponent<NewUserManager>();
            m.mask = Add<UISprite>(guide, "mask");
            m.clickArea = Add<UISprite>(guide, "Sprite_GuildCutOutBg");
            m.click_button = m.clickArea.gameObject.AddComponent<ClickDelegate>();
            m.hand = Add<UISprite>(guide, "hand").transform;
            m.MainPart = Child(guide, "MainPart").transform;
            m.smallGirl = Child(guide, "MainPart/girl").transform;
            m.show_text = Add<UILabel>(guide, "text");
            Button(pc.gameObject, "GameMainbg/Bottom/Taskbtn", pc, "OnAchievePressed");
            // The gift previews the first-stage guide opens (GiftShowPanel) show their controls at once:
            // nothing else switches them on.
            StageChoose stage = pc.pages[PageController.ROUND].GetComponentInChildren<StageChoose>(true);
            foreach (GameObject gift in new[] { stage.giftGunPrefab, stage.giftTicketsPrefab }) Child(gift, "controls").SetActive(true);
        }
    }
}
