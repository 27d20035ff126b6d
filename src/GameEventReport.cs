/*
 * Holds analytics event names and forwards them to the Android side. ReportEvent logs the name and
 * passes it to AndroidSdk's reportEvent call. The DllImport declaration binds a native function
 * linked into the process itself, and ReportEvent does not use it.
 */
using System.Runtime.InteropServices;


public static class GameEventReport
{
	[DllImport("__Internal")]
	public static extern void ReportGameEvent(string e);
	
	public static string JavaFunReportEvent = "reportEvent";

	public const string RegisterSuccess = "register_success";
	
	public const string Movie1Start = "movie1_begin";
	
	public const string Movie1End = "movie1_end";
	
	public const string FirstShoot = "shoot1st";
	
	public const string Movie2End = "movie2_end";
	
	public const string GirlContinue = "sister_continue";
	
	public const string GetMachinegun = "1gun";
	
	public const string EquipMachinegun = "equip_1gun";
	
	public const string UpGun = "up_gun";
	
	public const string EnterTask = "enter_quest";
	
	public static string EventStoryContinue3 = "StoryContinue3";
	
	public static string EventFinishStoryBattle = "FinishStoryBattle";
	
	public static string EventFinishGuideBattle = "FinishGuideBattle";
	
	public static string EventFirstExplore = "FirstExplore";
	
	public const string OpenShop = "open_shop";
	
	public const string OpenCash = "click_buy_cash";
	
	public const string OpenCoins = "click_buy_coins";
	
	public const string OpenPro = "click_buy_Promo";
	
	public const string OpenWeapon = "click_buy_Weapon";
	
	public const string OpenEquip = "click_buy_Equip";
	
	public const string OpenHP = "click_buy_HP";
	
	public const string OpenFirstCharge = "click_first_charge";
	
	public const string OpenTreasure = "click_treasure_button";
	
	public const string OpenTurnOne = "click_turn1";
	
	public const string OpenTurnTen = "click_turn10";
	
	/// <summary>
	/// Format strings with two placeholders; for example, string.Format(EnterRound, 1, 3) gives
	/// enter_1_3.
	/// </summary>
	public const string EnterRound = "enter_{0}_{1}";
	
	public const string EndRound = "end_{0}_{1}";
	
	/// <summary>
	/// Goes through AndroidSdk.instance, so the first report creates the callback object if it does
	/// not exist yet.
	/// </summary>
	public static void ReportEvent(string eventName)
	{
		DebugCustom.LogError("report event:" + eventName);
		AndroidSdk.instance.ReportGameEvent(eventName);
	}
}
