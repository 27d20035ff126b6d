// Stand-in for NGUI's input controls: UIInput (a text field), UISlider (a 0..1 bar) and UITextList
// (a scrolling list of text lines shown in a label). State only; the host types into UIInput.value.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class UIInput : MonoBehaviour
{
	// The label that shows the text (found among the children when the scene sets none).
	public UILabel label { get; set; }
	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";

	// The typed text; the label shows it, or the default text while it is empty.
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null && mDefaultText.Length == 0 && mValue.Length == 0) mDefaultText = label.text;
	}

	void UpdateLabel()
	{
		if (label != null) label.text = mValue.Length > 0 ? mValue : mDefaultText;
	}
}

[StandIn]
public class UISlider : MonoBehaviour
{
	// Runs when the value changes (the scene wires it, e.g. to a script's SetValue).
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

[StandIn]
public class UITextList : MonoBehaviour
{
	public UILabel textLabel { get; set; }
	public int paragraphHistory = 100;
	readonly List<string> mParagraphs = new List<string>();

	void Awake()
	{
		if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
	}

	public void Add(string text)
	{
		mParagraphs.Add(text ?? "");
		while (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		UpdateLabel();
	}

	public void Clear()
	{
		mParagraphs.Clear();
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}
}
