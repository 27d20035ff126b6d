/*
 * Caches the child object named "dot" in Awake and does nothing else with it.
 */
using UnityEngine;

public class WeaponDot : MonoBehaviour {

	GameObject dot;

	void Awake()
	{
		dot = transform.Find("dot").gameObject;
	}
	void OnEnable()
	{
	}
	
	private bool DotShow()
	{
		return true;
	}

	
}
