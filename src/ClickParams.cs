/*
 * Holds a shop button's purchase type and package index as an NGUI EventDelegate parameter object.
 */
using UnityEngine;

public class ClickParams : Object
{
	public int type;
	public int id;
}
