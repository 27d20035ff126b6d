// Stands in for PureMVC's PureMVC.Interfaces.INotification (the PureMVC framework is not in src/):
// the message a facade hands to commands and mediators.
namespace PureMVC.Interfaces
{
	public interface INotification
	{
		string Name { get; }
		object Body { get; set; }
		string Type { get; set; }
	}
}
