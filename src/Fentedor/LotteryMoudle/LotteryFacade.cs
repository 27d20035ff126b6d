/*
 * PureMVC facade for the lottery module. Instance hides the base accessor and creates a
 * LotteryFacade under m_staticSyncRoot with a second null check inside the lock, so two threads
 * cannot both construct one. Startup sends STARTUP, which PureMVC runs synchronously through
 * StartupCommand, and then asks for the lottery panel to open. Clear removes the panel mediators
 * and the data proxy by name and resets the loaded flag.
 */
namespace Fentedor.LotteryMoudle
{
    using PureMVC.Interfaces;
    using PureMVC.Patterns;

    public class LotteryFacade : Facade
    {
        public bool lotteryMoudleIsLoad = false;

        protected LotteryFacade()
            : base()
        {
        }

        /// <summary>
        /// Singleton ModelLocator accessor and instance creator
        /// </summary>
        static LotteryFacade()
        {
        }

        new public static IFacade Instance
        {
            get
            {
                if (m_instance == null)
                {
                    lock (m_staticSyncRoot)
                    {
                        if (m_instance == null) m_instance = new LotteryFacade();
                    }
                }
                return m_instance;
            }
        }


        /// Register Commands with the Controller 

        protected override void InitializeController()
        {
            base.InitializeController();
            RegisterCommand(EventsEnum.STARTUP, typeof(StartupCommand));
        } // end InitializeController

        //通知FaCade开始启动所有模块
        public void Startup()
        {
			SendNotification(EventsEnum.STARTUP);
			//物品抽奖
			OpenLotteryUI();

            // The flag is set only after both notifications have returned; Clear sets it back to
            // false.
            lotteryMoudleIsLoad = true;
        }

        /// <summary>
        /// 发送通知打开抽奖面板
        /// </summary>
        public void OpenLotteryUI()
        {
            // The body UIPanelType.Lottery tells the panel-opening listener which panel to show;
            // CLOSE_PANEL below carries no body.
            SendNotification(EventsEnum.OPEN_PANEL, UIPanelType.Lottery);
        }

        public void CloseLotteryUI()
        {
            SendNotification(EventsEnum.CLOSE_PANEL);
        }
        //重置抽奖模块
        public void Clear()
        {
            lotteryMoudleIsLoad = false;
            RemoveMediator(LotteryPanelMediator.NAME);
            // This mediator is removed by a literal name, so renaming it needs the same change
            // here.
            RemoveMediator("LotteryResultPanelMediator");
            RemoveProxy(LotteryPanelDataProxy.NAME);
        }
    }
}
