// Stands in for PureMVC's PureMVC.Interfaces.INotifier: anything that can send a notification
// (src/PureMVC/Patterns/Notifier.cs implements it).
namespace PureMVC.Interfaces
{
	public interface INotifier
	{
		void SendNotification(string notificationName);
		void SendNotification(string notificationName, object body);
		void SendNotification(string notificationName, object body, string type);
	}
}
