/*
 * Drives one step of the new-user guide: it moves a click area and hand onto a target button,
 * copies that button's click handler onto click_button, and places the guide girl and text.
 * TestClick.ShowNewUserStepV2 activates the object and then calls SetStep; Awake publishes the
 * static instance.
 */
using UnityEngine;

public class NewUserManager : MonoBehaviour {
	
	public UISprite mask;
	public UISprite clickArea;
	public ClickDelegate click_button;
	public Transform MainPart;
	public Transform smallGirl;
	public UILabel show_text;
	public static NewUserManager instance;
	public GameObject[] indicators;
	public Transform hand;

	public const int RIGHT = 0;
	public const int DOWN = 1;
	public const int UP = 2;
	public const int LEFT = 3;
	Vector3 leftpos = new Vector3(-245,0,0);
	Vector3 rightpos = new Vector3(208,0,0);
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Awake()
	{
		instance = this;
		// Sized once in Awake; later screen size changes do not resize the mask.
		mask.width = Screen.width * 2;
		mask.height = Screen.height * 2;
	}
	
	public void SetStep(GameObject btn,string text,Transform girl_pos,int indicator ,bool girl_left = true,bool hideGirl = false)
	{
		Vector3 pos = btn.transform.position;
		// The click area, hand and girl all use z = -2 instead of the target's depth.
		pos.z = -2;
		(clickArea.transform as Transform).position = pos;
		hand.position = pos;
		UIWidget widget = btn.gameObject.GetComponent<UIWidget>();
		clickArea.width = widget.width;
		clickArea.height = widget.height;
		clickArea.SetAnchor(btn, 0,0,0,0);
		hand.GetComponent<UISprite>().SetAnchor(btn);
		UIButton button = btn.GetComponent<UIButton>();
		ClickDelegate click = btn.GetComponent<ClickDelegate>();
		UIEventListener listener = btn.GetComponent<UIEventListener>();
		// Handler source order: the button's first onClick entry, else a ClickDelegate, else a
		// UIEventListener; if none exists, click_button keeps the previous step's values.
		if(button && button.onClick.Count != 0)
		{
			click_button.target = button.onClick[0].target.gameObject;
			click_button.methodname = button.onClick[0].methodName;
		}
		else if(click)
		{
			click_button.target = click.target;
			click_button.methodname = click.methodname;
			click_button.SetParams(click.getObj());
		}
		else if(listener != null)
		{
			click_button.listener = listener;
			click_button.target = null;
		}
		
		MainPart.gameObject.SetActive(!hideGirl);
		if(girl_pos != null)
		{
			Vector3 pos1 = girl_pos.position;
			pos1.z = -2;
			MainPart.position = pos1;	
		}else
		{
			// Without a girl_pos the part returns to its parent's origin.
			MainPart.localPosition = Vector3.zero;
		}
		show_text.text = text;
		SetIndicator(indicator);
		(smallGirl as Transform).transform.localPosition = girl_left? leftpos: rightpos;
	}
	void SetIndicator(int num)
	{
	}
	
	void SetAnchor()
	{
	}
}
