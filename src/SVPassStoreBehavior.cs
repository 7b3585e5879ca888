/*
 * Walks an arriving visitor to x 440, then either recovers it if it has no shelf targets and no
 * case visits, or sends it to find its needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SVPassStoreBehavior : BaseStoreVisitorBehavior
{
    public SVPassStoreBehavior()
    {
        type = StoreVisitorBehaviorType.passStore;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);

        MoveToPos(440f, PassByStoreCallBack);
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void PassByStoreCallBack()
    {
        // A single remaining target or case visit is enough to send the visitor into the store.
        if (visitorEty.data.targetDic.Count <= 0 && visitorEty.data.visitCaseDic.Count <= 0)
        {
            visitorEty.Recovery();
        }
        else
        {
            // The new-visitor panel is shown only once, because the flag is cleared right after.
            if (visitorEty.data.sviDA.isNew)
            {
                ShowNewVisitorUI.ShowShowNewVisitorUI(visitorEty.data.sviDA.vVO);
                visitorEty.data.sviDA.isNew = false;
            }
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }

    private void LeaveCallBack()
    {
        visitorEty.Recovery();
    }
}
