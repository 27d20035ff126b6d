/*
 * PureMVC mediator for LotteryResultPanel. On registration it subscribes to the panel's close and
 * open events, turning them into "closePanel" and "openPanel" notifications, and the latter
 * carries UIPanelType.LotteryResult. It also listens for "lotteryFinished" and hands that
 * notification's body to the panel as id-to-count results.
 */
namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using PureMVC.Interfaces;
    using PureMVC.Patterns;

    public class LotteryResultPanelMediator : Mediator, IMediator
    {
        /// <summary>
        /// new hides the base Mediator NAME. This string is the registration key.
        /// </summary>
        public new const string NAME = "LotteryResultPanelMediator";

        public LotteryResultPanelMediator(LotteryResultPanel viewComponent) : base(NAME, viewComponent)
        {
        }

        LotteryResultPanel View
        {
            get
            {
                return (LotteryResultPanel)base.ViewComponent;
            }
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // These are added with +=, so if OnRegister ran twice, each click would send its
            // notification twice.
            View.CloseButton += ClosePanel;
            View.OpenResultPanel += OpenPanel;
        }

        public void ClosePanel()
        {
            SendNotification("closePanel");
        }

        public void OpenPanel()
        {
            SendNotification("openPanel", UIPanelType.LotteryResult);
        }

        public override IList<string> ListNotificationInterests()
        {
            // "lotteryFinished" is the only notification whose handling is shown here.
            IList<string> list = new List<string>();
            list.Add("lotteryFinished");
            return list;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "lotteryFinished":
                    // The body must be a Dictionary<int, int>. Any other type makes this cast
                    // throw InvalidCastException.
                    Dictionary<int, int> lotteryResluts = (Dictionary<int, int>)notification.Body;
                    View.setPanelData(lotteryResluts);
                    break;
            }
        }
    }
}
