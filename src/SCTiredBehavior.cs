/*
 * Shows a tired icon over the clerk and novice conversation 136, waits 3 seconds counted by frame
 * time, then switches the clerk to the rest behaviour.
 */
using UnityEngine;
using System;

/// <summary>
/// 待休息
/// </summary>
public class SCTiredBehavior : BaseStoreClerkBehavior {

    private RectTransform tipUI;

    private float tiredTime;

    public SCTiredBehavior() {
        this.type = StoreClerkBehaviorType.tired;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);

        BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(136);

        tipUI = StoreEntityTipsUI.GetTipEntity("TipsTired");
        tipUI.SetParent(clerkEty.transform);
        tipUI.anchoredPosition = Vector2.zero;
        tipUI.localScale = Vector3.one;

        tiredTime = 3f;

        fun = WaitTired;
    }

    public override void ExitBehavior() {
        if (tipUI != null) {
            UnityEngine.Object.Destroy(tipUI.gameObject);
            tipUI = null;
        }
        base.ExitBehavior();
    }

    private void WaitTired() {
        tiredTime -= Time.deltaTime;
        if (tiredTime <= 0) {
            // The icon is destroyed and nulled here, so ExitBehavior finds nothing left to destroy
            // if the behaviour change runs it.
            UnityEngine.Object.Destroy(tipUI.gameObject);
            tipUI = null;
            clerkEty.ChangeBehavior(StoreClerkBehaviorType.rest);
        }
    }
}
