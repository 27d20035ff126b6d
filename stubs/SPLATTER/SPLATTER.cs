// Stand-in for the SPLATTER blood-decal asset: the component on each blood splat left in the
// battle. The game finds them all to clear the blood when a battle ends.
using UnityEngine;

[StandIn]
public class SPLATTER : MonoBehaviour
{
}
