// Stands in for PureMVC's PureMVC.Interfaces.IMediator: a named view helper that the facade
// notifies of the notification names it lists.
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
	public interface IMediator
	{
		string MediatorName { get; }
		object ViewComponent { get; set; }
		IList<string> ListNotificationInterests();
		void HandleNotification(INotification notification);
		void OnRegister();
		void OnRemove();
	}
}
