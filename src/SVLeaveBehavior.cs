/*
 * Sends a store visitor out. On entry it puts every unit it was carrying back into store stock. It
 * then walks the visitor to x -440 on layer 6, going through the backstage and reappearing at x
 * 440 first if it is on another layer, and recovers it at the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class SVLeaveBehavior : BaseStoreVisitorBehavior
{
    public SVLeaveBehavior()
    {
        type = StoreVisitorBehaviorType.leave;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);
        RecoveryProps();
        if (visitorEty.layerIndex != 6)
        {
            MoveToBackstage(MoveToStreetCallBack);
        }
        else
        {
            MoveToPos(-440f, MoveLeaveCallBack);
        }
        
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void RecoveryProps()
    {
        Dictionary<int, int> shoppingDic = visitorEty.data.shoppingDic;
        GameManager gManager = BaseSingle<GameManager>.GetInstance();
        foreach (int pid in shoppingDic.Keys)
        {
            StorePropsInfoData spiDA = gManager.GetStorePropsInfoData(pid);
            // Each carried count is added back, e.g. a visitor holding 2 of product 7 raises that
            // product's storeCount by 2.
            spiDA.storeCount += shoppingDic[pid];
        }

        visitorEty.data.shoppingDic.Clear();
    }

    private void MoveToStreetCallBack()
    {
        Vector2 pos = visitorEty.transform.anchoredPosition;
        pos.x = 440f;
        visitorEty.transform.anchoredPosition = pos;
        visitorEty.ChangeLayer(0, 6);
        MoveToPos(-440f, MoveLeaveCallBack);
    }

    private void MoveLeaveCallBack()
    {
        visitorEty.Recovery();

    }
}
