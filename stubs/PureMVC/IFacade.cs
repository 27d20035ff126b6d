// Stands in for PureMVC's PureMVC.Interfaces.IFacade: the single entry point through which
// commands, proxies and mediators are registered and notifications are sent.
using System;

namespace PureMVC.Interfaces
{
	public interface IFacade : INotifier
	{
		void RegisterCommand(string notificationName, Type commandType);

		void RegisterProxy(IProxy proxy);
		IProxy RetrieveProxy(string proxyName);
		IProxy RemoveProxy(string proxyName);

		void RegisterMediator(IMediator mediator);
		IMediator RemoveMediator(string mediatorName);
	}
}
