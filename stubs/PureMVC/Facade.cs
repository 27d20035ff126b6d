// Stands in for PureMVC's PureMVC.Patterns.Facade: the singleton that keeps the registered
// commands, proxies and mediators and dispatches notifications to them. Game facades
// (src/Fentedor/LotteryMoudle/LotteryFacade.cs) derive from it, hide Instance to create
// themselves, and override the Initialize* hooks to register their commands.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Facade : IFacade
	{
		/// <summary>
		/// The one facade. A derived facade assigns its own instance here.
		/// </summary>
		protected static volatile IFacade m_instance;

		protected static readonly object m_staticSyncRoot = new object();

		/// <summary>
		/// One entry per (notification name, listener): commands and mediators, in registration
		/// order, which is the order they are notified in.
		/// </summary>
		private class Observer
		{
			public string notificationName;
			public object context;
			public Action<INotification> notify;
		}

		private readonly List<Observer> m_observers = new List<Observer>();
		private readonly Dictionary<string, Type> m_commandMap = new Dictionary<string, Type>();
		private readonly Dictionary<string, IProxy> m_proxyMap = new Dictionary<string, IProxy>();
		private readonly Dictionary<string, IMediator> m_mediatorMap = new Dictionary<string, IMediator>();
		private readonly object m_syncRoot = new object();

		protected Facade()
		{
			// The facade under construction is the singleton from here on, so an actor created while
			// the Initialize* hooks run (a Notifier reads Facade.Instance) gets this facade and not a
			// second one.
			if (m_instance == null)
				m_instance = this;
			InitializeFacade();
		}

		public static IFacade Instance
		{
			get
			{
				if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
						if (m_instance == null) m_instance = new Facade();
					}
				}
				return m_instance;
			}
		}

		protected virtual void InitializeFacade()
		{
			InitializeController();
		}

		/// <summary>
		/// Register the facade's start-up commands here.
		/// </summary>
		protected virtual void InitializeController()
		{
		}

		/// <summary>
		/// From now on each notification with this name runs a new instance of commandType. A second
		/// registration under the same name replaces the type; the command still runs once.
		/// </summary>
		public virtual void RegisterCommand(string notificationName, Type commandType)
		{
			lock (m_syncRoot)
			{
				if (!m_commandMap.ContainsKey(notificationName))
				{
					m_observers.Add(new Observer
					{
						notificationName = notificationName,
						context = m_commandMap,
						notify = ExecuteCommand
					});
				}
				m_commandMap[notificationName] = commandType;
			}
		}

		private void ExecuteCommand(INotification notification)
		{
			Type commandType;
			lock (m_syncRoot)
			{
				if (!m_commandMap.TryGetValue(notification.Name, out commandType)) return;
			}
			ICommand command = (ICommand)Activator.CreateInstance(commandType);
			command.Execute(notification);
		}

		public virtual void RegisterProxy(IProxy proxy)
		{
			lock (m_syncRoot)
			{
				m_proxyMap[proxy.ProxyName] = proxy;
			}
			proxy.OnRegister();
		}

		public virtual IProxy RetrieveProxy(string proxyName)
		{
			lock (m_syncRoot)
			{
				IProxy proxy;
				return m_proxyMap.TryGetValue(proxyName, out proxy) ? proxy : null;
			}
		}

		/// <summary>
		/// Returns the removed proxy, or null when none had that name.
		/// </summary>
		public virtual IProxy RemoveProxy(string proxyName)
		{
			IProxy proxy;
			lock (m_syncRoot)
			{
				if (!m_proxyMap.TryGetValue(proxyName, out proxy)) return null;
				m_proxyMap.Remove(proxyName);
			}
			proxy.OnRemove();
			return proxy;
		}

		/// <summary>
		/// Adds the mediator as a listener of each name it lists, then calls its OnRegister. A
		/// mediator whose name is already registered is ignored.
		/// </summary>
		public virtual void RegisterMediator(IMediator mediator)
		{
			lock (m_syncRoot)
			{
				if (m_mediatorMap.ContainsKey(mediator.MediatorName)) return;
				m_mediatorMap[mediator.MediatorName] = mediator;
				IList<string> interests = mediator.ListNotificationInterests();
				if (interests != null)
				{
					foreach (string name in interests)
					{
						m_observers.Add(new Observer
						{
							notificationName = name,
							context = mediator,
							notify = mediator.HandleNotification
						});
					}
				}
			}
			mediator.OnRegister();
		}

		/// <summary>
		/// Stops the mediator's notifications and calls its OnRemove. Returns it, or null when none
		/// had that name.
		/// </summary>
		public virtual IMediator RemoveMediator(string mediatorName)
		{
			IMediator mediator;
			lock (m_syncRoot)
			{
				if (!m_mediatorMap.TryGetValue(mediatorName, out mediator)) return null;
				m_mediatorMap.Remove(mediatorName);
				m_observers.RemoveAll(o => ReferenceEquals(o.context, mediator));
			}
			mediator.OnRemove();
			return mediator;
		}

		public virtual void SendNotification(string notificationName)
		{
			NotifyObservers(new Notification(notificationName));
		}

		public virtual void SendNotification(string notificationName, object body)
		{
			NotifyObservers(new Notification(notificationName, body));
		}

		public virtual void SendNotification(string notificationName, object body, string type)
		{
			NotifyObservers(new Notification(notificationName, body, type));
		}

		/// <summary>
		/// Hands the notification to every listener of its name, in registration order. The list is
		/// copied first, so listeners added or removed by a handler take effect from the next
		/// notification.
		/// </summary>
		public virtual void NotifyObservers(INotification notification)
		{
			List<Observer> targets;
			lock (m_syncRoot)
			{
				targets = m_observers.FindAll(o => o.notificationName == notification.Name);
			}
			foreach (Observer observer in targets)
			{
				observer.notify(notification);
			}
		}
	}
}
