/*
 * At fair end, sends the clerk to the stopWork behaviour. Non-attendees switch on the next run of
 * fun, while attendees are first placed at x -440 on floor 0 layer 6 and walk back to x 440.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 集市结束
/// </summary>
public class SCStopFairBehavior : BaseStoreClerkBehavior {

    /// <summary>
    /// 发言
    /// </summary>
    private float time;

    public SCStopFairBehavior() {
        this.type = StoreClerkBehaviorType.stopFair;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);

        List<ClerkData> list = FairManager.GetInstance().attendClerkList;
        int index = list.IndexOf(clerkEty.data);
        if (index == -1) {
            fun = OverFair;
        } else {
            Vector2 pos = clerkEty.transform.anchoredPosition;
            pos.x = -440;
            clerkEty.transform.anchoredPosition = pos;
            clerkEty.ChangeLayer(0, 6);
            MoveToPos(440, OverFair);
        }
    }

    private void OverFair() {
        clerkEty.ChangeBehavior(StoreClerkBehaviorType.stopWork);
    }
}
