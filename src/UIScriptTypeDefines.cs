/*
 * Maps a UIPanelType to the script Type of its panel: Lottery gives LotteryPanel and LotteryResult
 * gives LotteryResultPanel.
 */
using System;
using UnityEngine;
using Fentedor.LotteryMoudle;

public class UIScriptTypeDefines
{

    /// <summary>
    /// These are public static and not readonly, so reassigning one changes what the lookup
    /// returns.
    /// </summary>
    public static Type LOTTERY_PANEL = typeof(LotteryPanel);
    public static Type LOTTERY_RESULT_PANEL = typeof(LotteryResultPanel);

    /// <summary>
    /// 根据面板类型，返回脚本类型
    /// </summary>
    /// <param name="_uiType"></param>
    /// <returns></returns>
    public static Type getUIScriptByType(UIPanelType _uiType)
    {
        Type scriptType = null;
        switch (_uiType)
        {
            case UIPanelType.Lottery:
                scriptType = LOTTERY_PANEL;
                break;
            case UIPanelType.LotteryResult:
                scriptType = LOTTERY_RESULT_PANEL;
                break;
            // Any other panel type is logged and gives null, so callers must handle a null Type.
            default:
                Debug.Log("Not Find EnumUIType ! type:" + _uiType.ToString());
                break;
        }
        return scriptType;
    }
}
