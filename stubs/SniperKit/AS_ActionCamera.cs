// Stand-in for the sniper kit's AS_ActionCamera, the bullet-following camera. The game only sets
// HaveAnotherTimeSytem: true while another time system (the pause menu) owns Time.timeScale.
using UnityEngine;

[StandIn]
public class AS_ActionCamera : MonoBehaviour
{
    public bool HaveAnotherTimeSytem;
}
