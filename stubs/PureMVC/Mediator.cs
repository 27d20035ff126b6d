// Stands in for PureMVC's PureMVC.Patterns.Mediator: base of the game's mediators
// (src/Fentedor/LotteryMoudle/*Mediator.cs). It holds a name and a view component; the facade
// calls OnRegister/OnRemove and HandleNotification for the names listed by
// ListNotificationInterests.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Mediator : Notifier, IMediator
	{
		/// <summary>
		/// Default name, used when a mediator is built without one. Subclasses hide it with their own.
		/// </summary>
		public const string NAME = "Mediator";

		protected string m_mediatorName;

		protected object m_viewComponent;

		public Mediator() : this(NAME, null) {}

		public Mediator(string mediatorName) : this(mediatorName, null) {}

		public Mediator(string mediatorName, object viewComponent)
		{
			m_mediatorName = (mediatorName != null) ? mediatorName : NAME;
			m_viewComponent = viewComponent;
		}

		public virtual string MediatorName
		{
			get { return m_mediatorName; }
		}

		public virtual object ViewComponent
		{
			get { return m_viewComponent; }
			set { m_viewComponent = value; }
		}

		/// <summary>
		/// The notification names this mediator wants; none by default.
		/// </summary>
		public virtual IList<string> ListNotificationInterests()
		{
			return new List<string>();
		}

		public virtual void HandleNotification(INotification notification)
		{
		}

		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}
	}
}
