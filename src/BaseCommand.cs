/*
 * Empty subclass of AskBuyParent that adds no members of its own.
 */
using UnityEngine;
using Fentedor.GameNetwork;

public class BaseCommand : AskBuyParent {
	
}
