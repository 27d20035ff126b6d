// Stand-in for the sniper kit's FPSController, the sniper hero's body controller. The game only
// holds it (SniperPlayerManager.getFpsControll).
using UnityEngine;

[StandIn]
public class FPSController : MonoBehaviour
{
}
