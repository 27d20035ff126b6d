/*
 * Radio-style buttons. Each enabled button registers in a static list for its groupId. Clicking
 * one selects it and deselects every other enabled button in that group, by swapping sprite names
 * and toggling an optional light object.
 */
using UnityEngine;
using System.Collections.Generic;

public class EasyClick : ClickDelegate
{
    public string OnChoose;
    public string UnChoose;
    public int groupId;
	[HideInInspector]
	public GameObject lightObj;
    /// <summary>
    /// Static, so it is shared by all instances and persists across scene loads.
    /// </summary>
    private static Dictionary<int, List<EasyClick>> buttons = new Dictionary<int, List<EasyClick>>();

    public bool _ChooseInStart;

    void Awake()
    {
        // Sets the starting look before OnEnable registers the button.
        SetPhoto(_ChooseInStart);
    }

    public static Dictionary<int, List<EasyClick>> getButtonGroups()
    {
        return buttons;
    }

    void OnEnable()
    {
        if (!buttons.ContainsKey(groupId))
        {
            List<EasyClick> list = new List<EasyClick>();
            buttons.Add(groupId, list);
        }
        List<EasyClick> easyClickList = buttons[groupId];
        easyClickList.Add(this);
    }

    void OnDisable()
    {
        // Disabling a button removes only that button from its group. It is added back
        // when it is enabled again.
        if (buttons.ContainsKey(groupId))
        {
            buttons[groupId].Remove(this);
        }
    }

    public override void OnClick()
    {
        base.OnClick();
        SetPhotos();
    }

    public void SetPhotos()
    {
        // Scans all groups, but only the group matching groupId changes.
        foreach (KeyValuePair<int, List<EasyClick>> entry in buttons)
        {
            if (entry.Key == groupId)
            {
                foreach (EasyClick click in entry.Value)
                {
                    click.SetPhoto(click == this);
                }
            }
        }
    }

    public void SetPhoto(bool choose)
    {
        // The sprite changes only when both names are set.
        if (!string.IsNullOrEmpty(OnChoose) && !string.IsNullOrEmpty(UnChoose))
        {
            GetComponent<UISprite>().spriteName = choose ? OnChoose : UnChoose;
        }
		if (lightObj != null) {
			lightObj.SetActive(choose);
		}
    }
    


}
