/*
 * Scrolls a label leftward and cycles it through the shared static array of log entries. Each
 * entry is shown as the time since the entry, then the entry's name in one of two phrasings chosen
 * by isInitiAct, then a win or loss text with rNew. Awake clears the array; Update starts moving
 * only after an entry has been shown and at least two exist.
 */
using UnityEngine;

public class AutoMove : MonoBehaviour {

	public static LogInfo[] logs;	

	public int id;

	private UILabel label;

	Vector3 unitDis = Vector3.right;
	
	bool startMove;

	#region Unity_Function
	
	void Awake()
	{
		logs = null;
	}
	
	// Use this for initialization
	void Start () 
	{
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(logs != null && !startMove)
		{
			startMove = SetText();
		}
		if(startMove)
		{
			transform.localPosition -= unitDis * 100f * Time.deltaTime;
			if(transform.localPosition.x <= -550)
			{
				// Past x = -550 the label jumps 1100 to the right and id advances by 2 with
				// wraparound, e.g. length 5 and id 3 gives 5, then 0.
				transform.localPosition += new Vector3(1100,0,0);
				id += 2;
				if(id >= logs.Length)
				{
					id %= logs.Length;
				}
				SetText();
			}
		}
	}
	
	#endregion
	
	bool SetText()
	{
		if(id >= logs.Length)
		{
			return false;
		}
		label.text = GetLog(logs[id]);
		return logs.Length >= 2;
	}
	
	public string GetLog(LogInfo log)
	{
		long currenttimeStamp = CommonUtils.getCurrentTimeStamp();
		long dis = currenttimeStamp - log.t;
		int hour = GetHour(dis);
		string logStr = null;
		if(hour != 0)
		{
			logStr = hour + MyText.hourago;
		}else{
			int min = GetMinute(dis);
			// Under a minute still reads as 1, e.g. dis 30 gives min 0, then 1.
			min = min == 0 ? 1 : min;
			logStr = min + MyText.minuteago;
		}
		int initiation = log.isInitiAct;
		string nickname = log.fname;
		if(initiation == 1)
		{
			logStr += MyText.youfight + nickname;
		}else
		{
			logStr += " " + nickname + MyText.fightyou;
		}
		int result = log.result;
		logStr +=  result == 0 ? MyText.youlost + log.rNew : MyText.youwin + log.rNew;
		return logStr;
	}
	
	public int GetHour(long time)
	{
		int hour = (int)(time / 3600);
		return hour;
	}
	
	public int GetMinute(long time)
	{
		int minute = (int)(time/60);
		return minute;
	}
}
