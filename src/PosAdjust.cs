/*
 * At Start, sets the local position from the vector for the current language code (zh-cn, en or
 * fa); other codes leave it unchanged.
 */
using UnityEngine;

public class PosAdjust : MonoBehaviour {

	public Vector3 chinese;
	public Vector3 english;
	public Vector3 arabic;

	// Use this for initialization
	void Start () {
		if(Init.instance.language == "zh-cn")
		{
			transform.localPosition = chinese;
		}
		else if(Init.instance.language == "en")
		{
			transform.localPosition = english;
		}else if(Init.instance.language == "fa")
		{
			transform.localPosition = arabic;
		}
	}
}
