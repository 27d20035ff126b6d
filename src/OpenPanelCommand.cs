/*
 * Opens a panel: the notification body must be a UIPanelType, which is handed to UIManager's
 * PushPanel.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class OpenPanelCommand : SimpleCommand {
	
	public override void Execute (INotification notification)
	{
		base.Execute (notification);
		UIManager.Instance.PushPanel ((UIPanelType)notification.Body);
	}
}
