/*
 * Holds two string lists, one of family names and one of boy names.
 */
using UnityEngine;
using System.Collections.Generic;
public class Name {
	public List<string> family;
	public List<string> boy;
}
