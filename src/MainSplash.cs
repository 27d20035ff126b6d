/*
 * Shows the player's coins, cash and energy from InitData, refreshing them whenever the panel is
 * enabled and on each Value_Update event registered in Awake.
 */
using UnityEngine;
using Fentedor.GameNetwork;
using LitJson;

public class MainSplash : MonoBehaviour
{
	public UILabel goldValue;
	public UILabel diamondValue;
	public UILabel energyLabel;

	protected void Start()
	{
	}
	
	void Update ()
	{
		
	}


	void Awake()
	{
		EventManager.RegisterEvent("Value_Update", setValue);
	}

	protected void OnEnable()
	{
		setValue ();
	}

	public void setValue()
	{
		goldValue.text = InitData.instance.playerDatas.coins + "";
		diamondValue.text = InitData.instance.playerDatas.cash + "";
		energyLabel.text =  InitData.instance.playerDatas.egy + "";
	}
}
