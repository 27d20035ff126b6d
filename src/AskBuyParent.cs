/*
 * Base for screens that ask the player to buy cash or gold. Each dialog's confirm action hides the
 * dialog, opens the matching store page and registers FinishBuyCallBack for the Store_Close event;
 * DontGo only hides the dialog.
 */
using UnityEngine;


public class AskBuyParent : MonoBehaviour
{
	protected virtual void GotoBuyCash()
	{
		TestClick.instance.HideDialog();
		PageController.instance.PurchaseDia();
		EventManager.RegisterEvent("Store_Close", new UnityEngine.Events.UnityAction(this.FinishBuyCallBack));
	}
	
	public virtual void DontGo()
	{
		TestClick.instance.HideDialog();
	}
	
	protected virtual void ShowDialog()
	{
		TestClick.instance.ShowDialog(MyText.askbuycash, new DialogManager.Method(this.GotoBuyCash), new DialogManager.Method(this.DontGo));
	}
	
	protected virtual void GotoBuyCoins()
	{
		TestClick.instance.HideDialog();
		PageController.instance.PurchaseGold();
		EventManager.RegisterEvent("Store_Close", new UnityEngine.Events.UnityAction(this.FinishBuyCallBack));
	}
	
	protected virtual void ShowAskGoldDialog()
	{
		TestClick.instance.ShowDialog(MyText.askbuycoins, new DialogManager.Method(this.GotoBuyCoins), new DialogManager.Method(this.DontGo));
	}
	
	/// <summary>
	/// Does nothing in this class; it is virtual so a derived class can act when Store_Close fires.
	/// </summary>
	protected virtual void FinishBuyCallBack()
	{
	}
}
