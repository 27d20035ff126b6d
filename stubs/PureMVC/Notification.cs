// Stands in for PureMVC's PureMVC.Patterns.Notification: a name with an optional body and type.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	public class Notification : INotification
	{
		private readonly string m_name;

		public Notification(string name) : this(name, null, null) {}

		public Notification(string name, object body) : this(name, body, null) {}

		public Notification(string name, object body, string type)
		{
			m_name = name;
			Body = body;
			Type = type;
		}

		public virtual string Name
		{
			get { return m_name; }
		}

		public virtual object Body { get; set; }

		public virtual string Type { get; set; }

		public override string ToString()
		{
			return "Notification Name: " + Name
				+ "\nBody:" + (Body == null ? "null" : Body.ToString())
				+ "\nType:" + (Type == null ? "null" : Type);
		}
	}
}
