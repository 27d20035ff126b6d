using UnityEngine;

/// <summary>
/// Controller of the bag panel. ChallengeSurvival keeps a field of this type but never sets or
/// reads it, so nothing of it is used yet.
/// </summary>
public class PanelBagContrl : MonoBehaviour
{
}
