/// <summary>
/// The panels UIManager can open. Each name must equal a panelTypeString in the
/// UIPanelTypePrefabPathNGUI config, which UIManager parses with Enum.Parse.
/// </summary>
public enum UIPanelType
{
    Lottery,
    LotteryResult
}
