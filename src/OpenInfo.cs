/*
 * Links an id, description, button and name to a chapter and level.
 */
using UnityEngine;

public class OpenInfo {
	public int id;
	public string desc;
	public int chapter;
	public int level;
	public string button;
	public string name;
}
