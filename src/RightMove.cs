/*
 * SetEnd moves the end point right by adding range to x in place.
 */
using UnityEngine;

public class RightMove : BaseMove
{
    protected override void SetEnd(ref Vector3 num)
    {
        num.x += range;
    }
}
