using UnityEngine;
using LitJson;

public class EffectSwitch : ToggleSwitch {
    protected override bool GetStartState()
    {
        // Effects default to on when nothing has been stored, as the other readers of the key do.
        int startState = PlayerPrefs.GetInt("Music_Effect_Choosed", 1);
        return (startState == 1) ? true : false;
    }

    protected override void OnValueChanged(bool state)
    {
        PlayerPrefs.SetInt("Music_Effect_Choosed", state ? 1 : 0);
    }
}
