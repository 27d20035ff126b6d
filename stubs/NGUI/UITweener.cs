// Stand-in for NGUI's tweens: UITweener moves a value from `from` to `to` over `duration` seconds
// (after `delay`), frame by frame in Update, once, looping or ping-ponging; when a one-shot tween
// reaches its end it switches itself off and runs onFinished. TweenPosition, TweenScale and
// TweenRotation drive the object's local position, scale and rotation. UIPlayTween plays an
// object's tweens when it is clicked.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mFactor;
	float mDirection = 1f;

	float Now { get { return ignoreTimeScale ? Time.unscaledTime : Time.time; } }
	float Delta { get { return ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime; } }

	void Update()
	{
		if (!mStarted) { mStarted = true; mStartTime = Now + delay; }
		if (Now < mStartTime) return;
		mFactor += (duration > 0f ? Delta / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1f; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1f; }
		}
		else if (mDirection > 0f ? mFactor >= 1f - 1e-5f : mFactor <= 1e-5f)
		{
			mFactor = mDirection > 0f ? 1f : 0f;
			OnUpdate(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		OnUpdate(Mathf.Clamp01(mFactor));
	}

	// Puts the value at the given point between from (0) and to (1).
	protected abstract void OnUpdate(float factor);

	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Plays toward `to` (forward) or back toward `from`, from where the tween now is.
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled) { mStarted = false; enabled = true; }
	}

	// Puts the tween back at the end it plays from (from when forward, to when reversed).
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	// The tween of type T on go (added if missing), set to play once from now over `duration`.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
	// A zero-length tween jumps to its end at once.
	protected void EndIfInstant()
	{
		if (duration > 0f) return;
		mFactor = 1f;
		OnUpdate(1f);
		enabled = false;
	}
}

[StandIn]
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	// A tween added at run time starts and ends where the object is.
	void Awake() { if (from == Vector3.zero && to == Vector3.zero) from = to = transform.localPosition; }

	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.EndIfInstant();
		return comp;
	}
}

[StandIn]
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	void Awake() { if (from == Vector3.one && to == Vector3.one) from = to = transform.localScale; }

	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.EndIfInstant();
		return comp;
	}
}

[StandIn]
public class TweenRotation : UITweener
{
	// Euler angles in degrees, blended as angles, so 0 to 360 about z is one full turn.
	public Vector3 from;
	public Vector3 to;

	void Awake() { if (from == Vector3.zero && to == Vector3.zero) from = to = transform.localEulerAngles; }

	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(from * (1f - f) + to * f); }
}

[StandIn]
public class UIPlayTween : MonoBehaviour
{
	// A click plays the object's tweens forward.
	void OnClick()
	{
		if (!enabled) return;
		foreach (UITweener tw in GetComponents<UITweener>()) tw.PlayForward();
	}
}
