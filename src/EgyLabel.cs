/*
 * Shows the time until the next energy point recovers, or the full text at the cap. It updates on
 * each Recover event with the seconds left.
 */
using UnityEngine;

public class EgyLabel : BaseTips
{
    UILabel label;
	void Start ()
	{
	    label = this.GetComponentInChildren<UILabel>();
	    EventManager.RegisterEventWithInt("Recover",SetLabel);
	    SetFirst();
	}

    private void SetFirst()
    {
        long current = CommonUtils.getCurrentTimeStamp();
        // For example, cover 300, rntime 1000 and now 1100 give 300 + 5 - 100 = 205 seconds, shown
        // as 00:03:25.
        SetLabel((int)(InitData.instance.energy_config.cover+5-(current-InitData.instance.playerDatas.rntime)));
    }

    private void SetLabel(int time)
    {
        if (InitData.instance.playerDatas.egy < InitData.instance.energy_config.top)
        {
            label.text = MyText.egyRecover.Replace("?", convert(time));
        }
        else
        {
            label.text = MyText.energyfull;
        }
    }

    string convert(int time)
    {
        int hour = time / 3600;
        int minute = (time / 60)%60;
        int second = time % 60 ;
        // C# % keeps the sign, so a negative time gives negative seconds; only the seconds are
        // clamped.
        second = Mathf.Clamp(second, 0, int.MaxValue);
        return string.Format("{0}:{1}:{2}",hour.ToString("00"),minute.ToString("00"),second.ToString("00"));
    }

    void OnDestroy()
    {
        EventManager.UnRegisterEventWithInt("Recover", SetLabel);
    }
   
}
