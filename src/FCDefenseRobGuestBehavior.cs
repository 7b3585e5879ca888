/*
 * Sends a clerk to defend a store that is queued for defense against a guest robbery, and keeps it
 * busy until that defense is resolved. EnterBehavior takes the first store from the clerk's
 * store's waiting list, switching to that store's layer 2 through backstage if needed, and then
 * walks to height 60. On arrival it sends a counterattack event carrying the store and this clerk.
 * It then idles until a matching result event arrives and switches back to waiting. The listener
 * is added on enter and removed on exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCDefenseRobGuestBehavior : BaseFairClerkBehavior
{
    FairStoreEntityData defenseStore;

    public FCDefenseRobGuestBehavior()
    {
        type = FairClerkBehaviorType.defenseRobGuest;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);

        List<FairStoreEntityData> list = clerkEty.storeEty.data.waitToDefenseRobGuestList;
        if (list.Count > 0)
        {
            defenseStore = list[0];
            list.Remove(defenseStore);

            // The clerk can walk straight to the store only when it is already on that store's
            // layer 2. Otherwise it goes backstage first, and the callback changes its layer.
            if (clerkEty.storeIndex != defenseStore.storeIndex || clerkEty.layerIndex!=2)
            {
                MoveToBackstage(MoveToStoreLayerCallBack);
            }
            else
            {
                fun = MoveToStore;
            }
        }
        else
        {
            clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
        }
        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_ROBGUEST_RESULT", OnDefenseRobGuestResultHandle);
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
        defenseStore = null;
        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_ROBGUEST_RESULT", OnDefenseRobGuestResultHandle);
    }

    
    /// <summary>
    /// 防御结果处理
    /// </summary>
    /// <param name="e"></param>
    void OnDefenseRobGuestResultHandle(EventData e)
    {
        FairStoreEntityData target = e.GetParameter<FairStoreEntityData>("fsDA");
        // The match is by reference, so results for stores other than the one this clerk claimed
        // are ignored.
        if (target == defenseStore)
        {
            // The change to waiting goes through fun rather than happening inside the event
            // handler, so it runs on the clerk's next step.
            fun = DefenseOver;
        }
    }

    void DefenseOver()
    {
        clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
    }

    void MoveToStoreLayerCallBack()
    {
        clerkEty.ChangeLayer(defenseStore.storeIndex, 2);
        fun = MoveToStore;
    }
    


    void MoveToStore()
    {
        MoveToPos(60f, MoveToStoreCallBack);
    }

    //移动到货架上方后执行
    void MoveToStoreCallBack()
    {
        // Clearing fun stops any further stepping, so the clerk stays in place until the result
        // event arrives.
        fun = null;
        //通知保护员，与目标战斗
        EventData evt = new EventData("FAIR_COUNTERATTACK_ROBGUEST");
        evt.SetParameter("fsDA",defenseStore);
        evt.SetParameter("defClerk", clerkEty);
        evt.Send();
        evt.CleanUp();
    }

    

   

}
