/*
 * Loads the saved sensitivity (default 0.5) into the slider. SetValue saves the slider value and
 * passes it to JoyStickController.
 */
using UnityEngine;

public class SensitiveManager : MonoBehaviour {

    UISlider slider;

    void Start()
    {
        slider = GetComponent<UISlider>();
        slider.value = PlayerPrefs.GetFloat("sensitive_parcent", 0.5f);
    }

    public void SetValue()
    {
        float value = slider.value;
        PlayerPrefs.SetFloat("sensitive_parcent",value);
        JoyStickController.instance.SetSense(value);
    }
}
