// Stands in for PureMVC's PureMVC.Interfaces.ICommand: a command run by the facade for a
// notification it was registered for (SimpleCommand and MacroCommand in src/ implement it).
namespace PureMVC.Interfaces
{
	public interface ICommand
	{
		void Execute(INotification notification);
	}
}
