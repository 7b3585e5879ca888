/*
 * Drives a store truck off screen: each frame its anchored x grows by moveSpeed times frame time
 * until it reaches 550, where the truck is recovered.
 */
using UnityEngine;

public class STLeaveBehavior : BaseStoreTruckBehavior {

    public STLeaveBehavior()
    {
        type = StoreTruckBehaviorType.leave;
    }

    public override void EnterBehavior(StoreTruckEntity _truckEty)
    {
        base.EnterBehavior(_truckEty);

        fun = MoveToLeave;
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void MoveToLeave()
    {
        Vector2 pos = truckEty.transform.anchoredPosition;
        pos.x += Time.deltaTime * truckEty.moveSpeed;
        // E.g. x 540 at speed 600 and 0.02 s gives 552, so Recovery runs.
        if (pos.x >= 550)
        {
            pos.x = 550;
            truckEty.Recovery();
        }
        else
        {
            truckEty.transform.anchoredPosition = pos;
        }
    }
}
