/*
 * Moves a BaseMove end position down by range on y.
 */
using UnityEngine;

public class BottomMove : BaseMove {

    protected override void SetEnd(ref Vector3 num)
    {
        num.y -= range;
    }


}
