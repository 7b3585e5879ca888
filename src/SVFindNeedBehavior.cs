/*
 * Visitor behavior that picks the next step on its first Update. It chooses randomly between
 * shopping and visitCase, each offered only if its dictionary is non-empty. With neither available
 * it goes to payment if the shopping dictionary has items, otherwise to leave.
 */
using System.Collections.Generic;

public class SVFindNeedBehavior : BaseStoreVisitorBehavior {

	public SVFindNeedBehavior()
    {
        type = StoreVisitorBehaviorType.findNeed;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);
        fun = FindNextDo;
    }

    /// <summary>
    /// 寻找下一个行为
    /// </summary>
    void FindNextDo() {
        List<StoreVisitorBehaviorType> lst = new List<StoreVisitorBehaviorType>();
        if(visitorEty.data.targetDic.Count > 0) lst.Add(StoreVisitorBehaviorType.shopping);

        if(visitorEty.data.visitCaseDic.Count > 0) lst.Add(StoreVisitorBehaviorType.visitCase);

        if(lst.Count > 0) {
            // The int Random.Range excludes lst.Count, so each eligible option is equally likely.
            visitorEty.ChangeBehavior(lst[UnityEngine.Random.Range(0, lst.Count)]);
        } else {
            if (visitorEty.data.shoppingDic.Count > 0) {
                visitorEty.ChangeBehavior(StoreVisitorBehaviorType.payment);
            } else {
                visitorEty.ChangeBehavior(StoreVisitorBehaviorType.leave);
            }
        }
    }
}
