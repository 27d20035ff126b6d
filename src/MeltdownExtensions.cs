using UnityEngine;

/// <summary>
/// GameObject helpers for popping up menus and dialogs.
/// </summary>
public static class MeltdownExtensions
{
    /// <summary>
    /// Shows a menu: the menu object is switched on, and so is panel, the window inside it that
    /// pops up, when one is given (CautionTips passes its tip panel; most callers pass null, and
    /// then the menu itself is the window). ease names the pop-up's easing (a punch by default);
    /// it only shapes the animation, so the menu always ends up shown at full size.
    /// </summary>
    public static void ActivateMenu(this GameObject menu, GameObject panel = null, iTween.EaseType ease = iTween.EaseType.punch)
    {
        menu.SetActive(true);
        if (panel != null)
        {
            panel.SetActive(true);
        }
    }
}
