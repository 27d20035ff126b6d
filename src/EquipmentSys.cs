/*
 * On Awake, activates the CharacterPanel assigned in the inspector and then calls UpdateInfo; with
 * no panel assigned, nothing happens.
 */
using UnityEngine;
/// <summary>
/// 角色系统类
/// 职责：
/// 1.负责游戏角色面板的显示
/// </summary>
public class EquipmentSys : MonoBehaviour
{
    /*角色主界面面板*/
    public GameObject CharacterPanel;
    private GameObject m_BtnCharacter;
    private GameObject m_Bottom;

    private void Awake()
    {
        InitComponent();
    }
    private void InitComponent()
    {
        SetVisible();
    }
    
    /// <summary>
    /// 显示游戏角色
    /// </summary>
    void SetVisible()
    {
        if (CharacterPanel == null) return;
        CharacterPanel.SetActive(true);
        // UpdateInfo runs only after the panel is active; its body is empty, so the call has no
        // effect.
        UpdateInfo();
    }

    /// <summary>
    /// 更新游戏资讯
    /// </summary>
    public void UpdateInfo()
    {
       
    }

}
