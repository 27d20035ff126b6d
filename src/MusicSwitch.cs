using UnityEngine;
using LitJson;

public class MusicSwitch : ToggleSwitch {
    protected override bool GetStartState()
    {
        // Music defaults to on when nothing has been stored, as the other readers of the key do.
        int startState = PlayerPrefs.GetInt("Music_Choosed", 1);
        return (startState == 1)?true:false;
    }

    protected override void OnValueChanged(bool state)
    {
        PlayerPrefs.SetInt("Music_Choosed", state ? 1 : 0);
    }
}
