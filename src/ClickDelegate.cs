/*
 * Scales like a UIButtonScale and, on click, forwards to a method on the target object by
 * SendMessage, passing the SetParams value when one is set. A listener placed on it fires on the
 * next click and is then cleared. A click sound is attached at Start.
 */
using UnityEngine;
using System;

public class ClickDelegate : UIButtonScale
{
    public GameObject target;
    public String methodname;
    private object para;
    TweenScale ts;

	//IOS点击响应区域内清除GuiderId
    [HideInInspector]
	public UIEventListener listener;

	protected override void Start () {
		base.Start ();
		// Uses TestClick's tap sound when that singleton exists, otherwise UIControl's click clip.
		if (TestClick.instance) {
			this.gameObject.AddComponent<UIPlaySound> ().audioClip = TestClick.instance.tapSound;
		} else {
			this.gameObject.AddComponent<UIPlaySound> ().audioClip = UIControl.Instance.clickClip;
		}
	}

    void Update()
    {
       
    }

    public virtual void OnClick()
    {
        if (methodname != null && target != null)
        {
            if (para == null)
            {
                target.SendMessage(methodname);
            }
            else
            {
                target.SendMessage(methodname, para);
            }
        }

		// Clear GuildeId
		UIEventListener clickedListener = listener;
		if(listener!=null) {
			listener.onClick(listener.gameObject);
			listener = null;
		}

		// Reports one specific guide step, matched by object, method and listener names.
		if (this.gameObject.name == "Sprite_GuildCutOutBg" && target == null
			&& methodname == "ChangeMyWeapon1" && clickedListener != null
			&& clickedListener.gameObject.name == "ButtonPutOn") {
			// 马上装备枪械指引
			GameEventReport.ReportEvent ("equip_1gun");
		}
    }
    public void SetParams(object para)
    {
        this.para = para;
    }

    public object getObj()
    {
        return para;
    }
}
