// Stand-in for NGUI's UIToggle: an on/off switch; switches sharing a group number (other than 0)
// act as radio buttons: turning one on turns the others off, and the one that is on can't be
// switched off unless optionCanBeNone. A click flips it; onChange runs on every change with
// UIToggle.current set to the switch that changed.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> enabledToggles = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true;
	bool mStarted;

	// Before Start the value is the start state; Start applies it and reports it through onChange.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	public bool isChecked { get { return value; } set { this.value = value; } }

	// The switched-on member of a group among the enabled switches, or null.
	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in enabledToggles) if (t != null && t.group == group && t.value) return t;
		return null;
	}

	void OnEnable() { if (!enabledToggles.Contains(this)) enabledToggles.Add(this); }
	void OnDisable() { enabledToggles.Remove(this); }

	void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (group != 0 && state)
			foreach (UIToggle t in enabledToggles.ToArray())
				if (t != this && t != null && t.group == group && t.mStarted && t.mIsActive) t.Set(false);
		mIsActive = state;
		UIToggle before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}
}
