/*
 * Notification names passed to PureMVC SendNotification. LotteryFacade maps STARTUP to
 * StartupCommand, and the facade and LotteryPanelMediator send the panel and selection names.
 */
namespace Fentedor.LotteryMoudle
{
    public class EventsEnum
    {
        public const string STARTUP = "startup";
        public const string SELECT_START_EQUIP = "selectStartEquip";
        public const string CLOSE_PANEL = "closePanel";
        public const string OPEN_PANEL = "openPanel";
        public const string LOTTERY_SERVICE = "lotteryService";
        public const string LOTTERY_FINISHED = "lotteryFinished";
    }
}
