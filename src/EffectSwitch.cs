using UnityEngine;
using LitJson;

public class EffectSwitch : ToggleSwitch {
    protected override bool GetStartState()
    {
        // Effects default to off when nothing has been stored.
        int startState = PlayerPrefs.GetInt("Music_Effect_Choosed", 0);
        return (startState == 1) ? true : false;
    }

    protected override void OnValueChanged(bool state)
    {
        PlayerPrefs.SetInt("Music_Effect_Choosed", state ? 1 : 0);
    }
}
