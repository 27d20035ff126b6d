/*
 * Wires the lottery module into the PureMVC facade. It registers the panel data proxy and
 * mediators for the lottery and result panels fetched from UIManager. It also maps the
 * lotteryService, openPanel and closePanel notifications to their commands, then initializes
 * LotteryService. The casts require UIManager to return panels of those exact types.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;

namespace Fentedor.LotteryMoudle{
	public class StartupCommand : SimpleCommand{
		
		public override void Execute (INotification notification)
		{
			Facade.RegisterProxy (new LotteryPanelDataProxy ());
			
			Facade.RegisterMediator (new LotteryPanelMediator ((LotteryPanel)UIManager.Instance.GetPanel (UIPanelType.Lottery)));
			Facade.RegisterMediator (new LotteryResultPanelMediator ((LotteryResultPanel)UIManager.Instance.GetPanel (UIPanelType.LotteryResult)));

			Facade.RegisterCommand ("lotteryService", typeof(LotteryCommand));
			Facade.RegisterCommand ("openPanel", typeof(OpenPanelCommand));
			Facade.RegisterCommand ("closePanel", typeof(ClosePanelCommand));

			LotteryService.Instance.initData ();
		}
	}
}
