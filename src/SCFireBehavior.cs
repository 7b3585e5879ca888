/*
 * Takes a fired clerk out along the same route as a mission. The clerk goes through the backstage
 * to x 440 on floor 0 layer 6 unless already on layer 6, then walks to x -440, where fun is
 * cleared and the clerk entity is recovered.
 */
using UnityEngine;

/// <summary>
/// 解雇
/// </summary>
public class SCFireBehavior : BaseStoreClerkBehavior {

    public SCFireBehavior() {
        this.type = StoreClerkBehaviorType.fire;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);

        if (clerkEty.layerIndex == 6) {
            MoveToPos(-440f, MoveLeaveCallBack);
        } else {
            this.MoveToBackstage(MoveToStreetCallBack);
        }
    }

    private void MoveToStreetCallBack() {
        Vector2 pos = clerkEty.transform.anchoredPosition;
        pos.x = 440;
        clerkEty.transform.anchoredPosition = pos;
        clerkEty.ChangeLayer(0, 6);
        this.MoveToPos(-440f, MoveLeaveCallBack);
    }

    private void MoveLeaveCallBack() {
        fun = null;

        clerkEty.Recovery();
    }
}
