/*
 * Displays one attribute row with an icon, a name text and a number.
 */
using UnityEngine;

public class ViewItem : MonoBehaviour {
    public UISprite m_Icon;
    public UILabel m_ItemName;
    public UILabel m_ItemValue;

    string[] itemNames = {"生命值:", "攻击力:", "防御力:"};
    string[] iconNames = {"tips_shengming", "tips_gongji", "tips_fangyu"};

    public void SetAttributeValue(int index, int value)
    {
        // Indices outside 0 to 2 keep the previous name and icon, but the value label is still
        // updated.
        if (index >= 0 && index < 3)
        {
            m_ItemName.text = Language.getString(itemNames[index]);
            m_Icon.spriteName = iconNames[index];
        }
        m_ItemValue.text = value + string.Empty;
    }
	
}
