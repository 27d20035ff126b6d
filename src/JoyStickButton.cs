/*
 * Forwards this button's press and release to the scene's JoyStickController through
 * SendMessageUpwards, using the two configured method names. An empty name skips that event, and a
 * missing receiver is ignored.
 */
using UnityEngine;

public class JoyStickButton : MonoBehaviour
{
    private JoyStickController controls;

    public string down_Method_Name;
    public string up_Method_Name;

    void Start()
    {
        controls = Object.FindObjectOfType<JoyStickController>();
    }

    public void OnPress(bool isPressed)
    {
        if (isPressed && !string.IsNullOrEmpty(down_Method_Name))
        {
            controls.SendMessageUpwards(down_Method_Name, SendMessageOptions.DontRequireReceiver);
        }
        if (!isPressed && !string.IsNullOrEmpty(up_Method_Name))
        {
            controls.SendMessageUpwards(up_Method_Name, SendMessageOptions.DontRequireReceiver);
        }
    }
}
