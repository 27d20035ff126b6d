/*
 * Object names for the lottery panel's UI: a title, a close button, and a toggle group with five
 * star-level toggles. For coins and for diamonds there is a box image, a description text, and
 * cost texts and buttons for the single and ten-fold draws. The last name is for the tips object.
 */
namespace Fentedor.LotteryMoudle
{
    public class LotteryPanelComponentsDefins
    {
        public const string TEXT_TITLE_NAME = "Text_TitleName";
        public const string CLOSE_BUTTON = "CloseButton";

        /// <summary>
        /// Any lookup by these values needs the scene object names to match them exactly, so values
        /// and object names change together.
        /// </summary>
        public const string TOGGLE_GROUP   = "G_TroggleGroup";
        public const string TOGGLE_SELECT_1Start = "Toggle_Select1Start";
        public const string TOGGLE_SELECT_2Start = "Toggle_Select2Start";
        public const string TOGGLE_SELECT_3Start = "Toggle_Select3Start";
        public const string TOGGLE_SELECT_4Start = "Toggle_Select4Start";
        public const string TOGGLE_SELECT_5Start = "Toggle_Select5Start";

        public const string IMAGE_BOX_USE_COINS   = "Image_BoxUseCoins";
        public const string TEXT_LOTTERY_DESCRIPT_USE_COINS = "Text_LotteryDescriptUseCoins";
        public const string TEXT_COINS_NUMBER_1TIMES = "Text_CoinsNumber1Times";
        public const string BUTTON_LOTTERY_1TIMES_USE_COINS = "Button_Lottery1TimesUseCoins";
        public const string TEXT_COINS_NUMBER_10TIMES = "Text_CoinsNumber10Times";
        public const string BUTTON_LOTTERY_10TIMES_USE_COINS = "Button_Lottery10TimesUseCoins";
        public const string IMAGE_BOX_USE_DIAMOND = "Image_BoxUseDiamond";
        public const string TEXT_LOTTERY_DESCRIPT_USE_DIAMOND = "Text_LotteryDescriptUseDiamond";
        public const string TEXT_DIAMOND_NUMBER_1TIMES = "Text_DiamondNumber1Times";
        public const string BUTTON_LOTTERY_1TIMES_USE_DIAMOND = "Button_Lottery1TimesUseDiamond";
        public const string TEXT_DIAMOND_NUMBER_10TIMES = "Text_Diamond10Times";
        public const string BUTTON_LOTTERY_10TIMES_USE_DIAMOND = "Button_Lottery10TimesUseDiamond";
        //界面的tips 控制器
        public const string UITips = "FlyText";


    }
}
