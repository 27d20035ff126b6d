// Stand-in for NGUI's buttons: UIButtonColor (the button's state), UIButton (a clickable button
// running its onClick list), UIButtonScale (grows while pressed) and UIPlaySound (plays a clip when
// clicked). A switched-off button (isEnabled false) takes no touches at all, as in NGUI, which
// switches its collider off.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	[SerializeField] protected State mState = State.Normal;

	public virtual void SetState(State state, bool instant) { mState = state; }
}

[StandIn]
public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] string mNormalSprite;
	[SerializeField] bool mColliderEnabled = true;

	// Whether a touch can reach the object at all (UICamera asks).
	public bool colliderEnabled { get { return mColliderEnabled; } }

	public bool isEnabled
	{
		get { return enabled && mColliderEnabled; }
		set
		{
			mColliderEnabled = value;
			foreach (Collider c in GetComponents<Collider>()) c.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	// The sprite the button's UISprite shows in the normal state.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (mState == State.Normal) ShowSprite();
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (state == State.Normal) ShowSprite();
	}

	void ShowSprite()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && mNormalSprite != null) sprite.spriteName = mNormalSprite;
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

[StandIn]
public class UIButtonScale : MonoBehaviour
{
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
	Vector3 mScale;
	bool mStarted;

	protected virtual void Start() { Init(); }

	void Init()
	{
		if (mStarted) return;
		mStarted = true;
		mScale = transform.localScale;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Init();
		TweenScale.Begin(gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale);
	}
}

[StandIn]
public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	void OnClick()
	{
		if (enabled) NGUITools.PlaySound(audioClip, volume);
	}
}
