/*
 * Closes the current panel when its notification fires, by calling UIManager's PopPanel and
 * ignoring the body.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class ClosePanelCommand : SimpleCommand {

	public override void Execute (INotification notification)
	{
		base.Execute (notification);
		UIManager.Instance.PopPanel ();
	}
}
