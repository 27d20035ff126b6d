// Stands in for PureMVC's PureMVC.Interfaces.IProxy: a named data holder registered with the
// facade (src/PureMVC/Patterns/Proxy.cs implements it).
namespace PureMVC.Interfaces
{
	public interface IProxy
	{
		string ProxyName { get; }
		object Data { get; set; }
		void OnRegister();
		void OnRemove();
	}
}
