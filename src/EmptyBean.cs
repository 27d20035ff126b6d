/*
 * Holds only an integer id and derives from UnityEngine.Object.
 */
using UnityEngine;

public class EmptyBean : Object{
	public int id;
}
