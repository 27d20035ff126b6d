/*
 * Card for one PVP opponent. Setting Name, Fire or Rank also updates its label, and Role links a
 * model to the card's SpinWithMouse. The model is shown and hidden along with the card, and Fight
 * starts a match against the card's id.
 */
using System;
using UnityEngine;


public class RoleInfo : MonoBehaviour
{
	private bool _enabled;
	
	/// <summary>
	/// Disabling cannot be undone here: it hides the fight button, disables the button, clears the
	/// labels and destroys SpinWithMouse, and setting true later restores none of these.
	/// </summary>
	public bool Enable
	{
		get
		{
			return this._enabled;
		}
		set
		{
			this._enabled = value;
			if (!this._enabled)
			{
				this.fightbtn.gameObject.SetActive(false);
				base.GetComponent<UIButton>().isEnabled = false;
				this.rank.text = string.Empty;
				this.name.text = string.Empty;
				this.fireLabel.text = string.Empty;
				UnityEngine.Object.Destroy(base.GetComponent<SpinWithMouse>());
			}
		}
	}
	
	public GameObject Role
	{
		get
		{
			return this.role;
		}
		// Needs the SpinWithMouse component, so Role must be assigned before Enable is set to
		// false, and value must not be null.
		set
		{
			base.GetComponent<SpinWithMouse>().target = value.transform;
			this.role = value;
		}
	}
	
	public string Name
	{
		get
		{
			return this._name;
		}
		set
		{
			this._name = value;
			this.name.text = this._name;
		}
	}
	
	public int Fire
	{
		get
		{
			return this.fire;
		}
		set
		{
			this.fire = value;
			this.fireLabel.text = MyText.fire + " : " + this.fire.ToString();
		}
	}
	
	public int Rank
	{
		get
		{
			return this._rank;
		}
		set
		{
			this._rank = value;
			this.rank.text = MyText.rank + this._rank;
		}
	}
	
	private void OnEnable()
	{
		this.ShowRole();
	}
	
	private void OnDisable()
	{
		this.HideRole();
	}
	
	public void ShowRole()
	{
		if (null != this.role)
		{
			this.role.SetActive(true);
		}
	}
	
	public void HideRole()
	{
		if (null != this.role)
		{
			this.role.SetActive(false);
		}
	}
	
	public void Fight()
	{
		PvpManager.instance.StartFight(this.id);
	}
	
	public int id;
	
	private GameObject role;
	
	public UILabel rank;
	
	public UILabel name;
	
	public UIButton fightbtn;
	
	public UILabel fireLabel;
	
	private string _name;
	
	private int fire;
	
	private int _rank;
}
