using UnityEngine;

/// <summary>
/// Base of an on/off setting shown by the UIToggle on the same object (MusicSwitch,
/// EffectSwitch). At start the toggle shows the stored state; each later change of the toggle
/// is handed to OnValueChanged, where the subclass stores it.
/// </summary>
public abstract class ToggleSwitch : MonoBehaviour
{
    private UIToggle toggle;
    private bool state;

    void Start()
    {
        toggle = GetComponent<UIToggle>();
        state = GetStartState();
        toggle.value = state;
        toggle.onChange.Add(new EventDelegate(OnToggleChanged));
    }

    /// <summary>
    /// The toggle also reports the state it starts with; only a real change is passed on.
    /// </summary>
    private void OnToggleChanged()
    {
        if (toggle.value != state)
        {
            state = toggle.value;
            OnValueChanged(state);
        }
    }

    /// <summary>
    /// The state the toggle shows when the object starts.
    /// </summary>
    protected abstract bool GetStartState();

    /// <summary>
    /// Called with the toggle's new value each time the player switches it.
    /// </summary>
    protected abstract void OnValueChanged(bool state);
}
