/*
 * At fair start, moves the clerk to x 440 on floor 0 layer 6. Fair attendees then walk left in a
 * queue, while others walk a short way and keep saying farewell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 开启集市
/// </summary>
public class SCStartFairBehavior : BaseStoreClerkBehavior {

    /// <summary>
    /// 发言
    /// </summary>
    private float time;

    public SCStartFairBehavior() {
        this.type = StoreClerkBehaviorType.startFair;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);

        fun = StartFair;
    }

    private void StartFair() {
        // A fired clerk does nothing for as long as this behaviour lasts.
        if (clerkEty.data.isFire) {
            return;
        }

        Vector2 pos = clerkEty.transform.anchoredPosition;
        pos.x = 440;
        clerkEty.transform.anchoredPosition = pos;
        clerkEty.ChangeLayer(0, 6);

        List<ClerkData> list = FairManager.GetInstance().attendClerkList;
        int index = list.IndexOf(clerkEty.data);
        if (index == -1) {
            MoveToPos(UnityEngine.Random.Range(100f, 250f), Farewell);
        } else {
            pos = clerkEty.transform.anchoredPosition;
            // Attendees are spaced 70 units apart behind x 440, so index 2 starts at 580. They
            // then walk to -440 at speed 200 with no callback.
            pos.x = 440 + 70 * index;
            clerkEty.transform.anchoredPosition = pos;
            MoveToPos(-440f, null, 200f);
        }
    }

    private void Farewell() {
        // time starts at 0, so the first call talks at once; later talks come every 2 to 5
        // seconds.
        time -= Time.deltaTime;
        if (time <= 0) {
            time = UnityEngine.Random.Range(2f, 5f);
            GameEntityTalkUtility.ShowClerk_Start_Farewell_Talk(clerkEty);
        }
    }
}
