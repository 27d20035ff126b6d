using UnityEngine;

public class SmartTouch : MonoBehaviour {
    public delegate void Swipe_Start(Vector2 pos);
    public static Swipe_Start OnStart;

    public delegate void OnSwipe(Vector2 pos);
    public static OnSwipe Swipe;

    public delegate void Swipe_End(Vector2 pos);
    public static Swipe_End OnEnd;

    /// <summary>
    /// Only one finger aims at a time; -1 means no aiming finger.
    /// </summary>
    private int Aim_FingerId = -1;

    void Update () {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                // This raycast uses the mouse position, not the touch position, to skip touches
                // that start on the UI.
                if (UICamera.Raycast(Input.mousePosition)) continue;
                if (Aim_FingerId == -1)
                {
                    Aim_FingerId = touch.fingerId;
                    if (OnStart != null)
                    {
                        OnStart(touch.position);
                    }
                }
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                if (touch.fingerId == Aim_FingerId)
                {
                    if (Swipe != null)
                    {
                        Swipe(touch.position);
                    }
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                // The aiming finger is released only when OnEnd has a listener; with no listener
                // the finger stays claimed and later touches cannot aim.
                if (touch.fingerId == Aim_FingerId)
                {
                    if (OnEnd != null)
                    {
                        Aim_FingerId = -1;
                        OnEnd(touch.position);
                    }
                }
            }
        }
    }
}
