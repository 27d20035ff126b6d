/*
 * On Awake, sets the UIRoot's manualHeight so that the full ManualWidth of the design stays
 * visible on screens proportionally taller than ManualWidth x ManualHeight.
 */
using UnityEngine;

public class UIAdapter : MonoBehaviour {

    public int ManualWidth = 1280;
    public int ManualHeight = 720;

    void Awake() {
        AdaptiveUI();
    }

    void AdaptiveUI() {
        UIRoot uiRoot = GetComponent<UIRoot>();
        if (uiRoot != null)
		{
			// For a 1024x768 screen, 0.75 is greater than 0.5625, so manualHeight becomes
			// 1280/1024*768 = 960.
			if (System.Convert.ToSingle(Screen.height)/Screen.width > System.Convert.ToSingle(ManualHeight)/ManualWidth)
			{
				uiRoot.manualHeight = Mathf.RoundToInt(System.Convert.ToSingle(ManualWidth)/Screen.width * Screen.height);
			}
			else
			{
				uiRoot.manualHeight = ManualHeight;
			}
        }
    }

}
