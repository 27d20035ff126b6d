using UnityEngine;
using LitJson;

public class MusicSwitch : ToggleSwitch {
    protected override bool GetStartState()
    {
        // Music defaults to off when nothing has been stored.
        int startState = PlayerPrefs.GetInt("Music_Choosed", 0);
        return (startState == 1)?true:false;
    }

    protected override void OnValueChanged(bool state)
    {
        PlayerPrefs.SetInt("Music_Choosed", state ? 1 : 0);
    }
}
