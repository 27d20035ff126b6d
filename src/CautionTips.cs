/*
 * Pauses the game to show an enemy's name, icon and description in a popup, and resumes on the
 * next mouse press. OnEnable registers the instance that GetInstance returns, finds the child
 * widgets by path and hides the popup. ShowTips fills the widgets, opens the panel and mask, hides
 * the joystick and sets timeScale to 0. HideTips clears the widgets and reverses each of those
 * steps.
 */
using UnityEngine;

public class CautionTips : MonoBehaviour
{
    public GameObject JoystickObj;
    private static CautionTips m_Instance;
    private GameObject m_Panel;
    private GameObject m_Mask;
    private UILabel m_Name;
    private UILabel m_Tips;
    private UISprite m_Icon;

    private void OnEnable()
    {
        m_Instance = this;
        // InitComponent must run first, because HideTips uses the widgets that it finds.
        InitComponent();
        HideTips();
    }

    private void Update()
    {
        // Update still runs while timeScale is 0, so a mouse press can close the paused popup.
        if (Input.GetMouseButtonDown(0))
        {
            if (m_Panel.activeInHierarchy)
            {
                CallbackFunc();
            }
        }
    }

    public static CautionTips GetInstance()
    {
        return m_Instance;
    }

    public void ShowTips(EnemyConfig config)
    {
        m_Name.text = Language.getString(config.Name);
        // The icon sprite is named by the enemy's model id.
        m_Icon.spriteName = config.ModelId.ToString();
        m_Tips.text = Language.getString(config.Desc);
        Debug.LogError("描述" + config.Desc);
        gameObject.ActivateMenu(m_Panel, iTween.EaseType.punch);
        m_Mask.SetActive(true);
        JoystickObj.SetActive(false);
        // This stops time-scaled gameplay until HideTips sets timeScale back to 1.
        Time.timeScale = 0;
    }

    public void HideTips()
    {
        Clear();
        m_Panel.SetActive(false);
        m_Mask.SetActive(false);
        Time.timeScale = 1;
        JoystickObj.SetActive(true);
    }

    private void InitComponent()
    {
        m_Name = transform.FindChild("Panel/top/name").GetComponent<UILabel>();
        m_Tips = transform.FindChild("Panel/center/Label").GetComponent<UILabel>();
        m_Icon = transform.FindChild("Panel/center/icon/Sprite").GetComponent<UISprite>();
        m_Panel = transform.FindChild("Panel").gameObject;
        m_Mask = transform.FindChild("mask").gameObject;
    }

    private void CallbackFunc()
    {
        HideTips();
    }

    private void Clear()
    {
        m_Name.text = string.Empty;
        m_Icon.spriteName = string.Empty;
        m_Tips.text = string.Empty;
    }
}
