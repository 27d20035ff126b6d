/*
 * Serializable records that pair each panel type with a path. panelType is excluded from
 * serialization, so after deserializing, panelTypeStringToEnum fills it from panelTypeString.
 */
using System.Collections.Generic;
using System;

//UI面板类型存储路径
[Serializable]
public class UIPanelPath
{
    //第一步：声明一个枚举
    [NonSerialized]
    public UIPanelType panelType;
    //第二步；一个字符串
    public string panelTypeString;
    //path
    public string path;
}

//UI面板类型与路径对应列表
[Serializable]
public class UIPanelTypeList
{
    public List<UIPanelPath> infoList;

    //返回对应里List<UIPanelPath> infoList字段的枚举值。
    //因为UIPanelType类型的值为非序列化类型，所以在反序列化返回完成后，InfoList中存储其枚举类型，UIPanelTypeString为字符串类型
    public void panelTypeStringToEnum()
    {
        foreach (UIPanelPath info in infoList)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
            // UIPanelType lacks.
            UIPanelType type = (UIPanelType)Enum.Parse(typeof(UIPanelType), info.panelTypeString);
            info.panelType = type;
        }
    }
}
