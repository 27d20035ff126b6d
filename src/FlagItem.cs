/*
 * Holds the flag id of a selectable flag entry; FlagPanel reads it from the active toggle through
 * GetFlagId.
 */
using UnityEngine;

public class FlagItem : MonoBehaviour
{
    public int m_Id;
    private UISprite m_Icon;


    void Start() {
        InitComponent();
    }

    void Update() {

    }

    public int GetFlagId() {
        return m_Id;
    }

    private void InitComponent() {
        m_Icon = transform.FindChild("icon").GetComponent<UISprite>();
    }
}
