/*
 * Walks a newly hired clerk to x 0, posts a store tip and novice conversation 3 there, then walks
 * on to x 440 and frees the clerk.
 */
using UnityEngine;

/// <summary>
/// 新营业员
/// </summary>
public class SCNewGayBehavior : BaseStoreClerkBehavior {

    public SCNewGayBehavior() {
        this.type = StoreClerkBehaviorType.newGay;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);

        MoveToPos(0f, NewGayCallBack);
    }

    private void NewGayCallBack() {
        EventData tipsEvent = new EventData("ADD_STORE_TIPS");
        tipsEvent.SetParameter("tips", clerkEty.data.ColorName + "今天开始上班啦！");
        tipsEvent.Send();
        tipsEvent.CleanUp();

        BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(3);
        // The steps are chained through callbacks, so the clerk is freed only after reaching x
        // 440.
        MoveToPos(440, ComeStoreCallBack);
    }

    private void ComeStoreCallBack() {
        ClerkFree();
    }
}
