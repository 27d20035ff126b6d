/*
 * Holds one scene reference, the flash object, for other components.
 */
using UnityEngine;

public class GunInfo : MonoBehaviour 
{
	public GameObject flash;
}
