/*
 * Sets the NGUI root's manual height once at start, so a 1280 by 720 layout keeps its full width
 * on narrower screens.
 */
using UnityEngine;
using System;

public class Adjust : MonoBehaviour
{
    private UIRoot root;

    private float StandardWidth = 1280;
    private float StandardHeight = 720;

    private void Start ()
    {
        root = GetComponent<UIRoot>();
        AdjustCameraSize();
    }

    private void Update ()
    {
    }

    private void AdjustCameraSize()
    {
        // A 1024x768 screen has a ratio of 1.33, under 1.78, so manualHeight becomes
        // round(1280*768/1024) = 960.
        if (Convert.ToSingle(Screen.width) / Screen.height < StandardWidth / StandardHeight)//以宽度来适应
        {
            root.manualHeight = Mathf.RoundToInt(StandardWidth * Screen.height / Screen.width);//以Height来适应Width
        }
        else
        {
            root.manualHeight = Mathf.RoundToInt(StandardHeight);//以Height来适应Width
        }
    }
}
