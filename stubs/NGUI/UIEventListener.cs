// Stand-in for NGUI's UIEventListener: turns the UI events an object receives into delegate calls,
// for code that wires handlers with UIEventListener.Get(go).onClick = ....
using System;
using UnityEngine;

[StandIn]
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	// Handlers are wired by code, so a copy of the object does not carry them (as in Unity).
	[NonSerialized] public VoidDelegate onClick;
	[NonSerialized] public BoolDelegate onPress;
	[NonSerialized] public BoolDelegate onSelect;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
