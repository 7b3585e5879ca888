/*
 * Makes a clerk sabotage a completed store box, with an optional fight against a defending clerk.
 * EnterBehavior claims the first queued box by setting its isDestroy flag, skipping boxes that are
 * already claimed or incomplete, and moves the clerk to layer 0 of the box's store. On arrival it
 * shows a tip and a shake Animator, and it announces the attack with FAIR_DEFENSE_BOX. WaitToDone
 * then counts down a formula-derived time, and a matching FAIR_COUNTERATTACK_BOX swaps that
 * countdown for a 3 second battle. Either path sends FAIR_DEFENSE_BOX_RESULT: Fail when the
 * sabotage goes through and Success when the defender wins. ExitBehavior undoes the visuals and
 * releases the claim.
 */
using UnityEngine;
using System.Collections.Generic;

public class FCDestructionBoxBehavior : BaseFairClerkBehavior
{
    FairStoreBoxEntityData destroyBox;

    //特效
    RectTransform tipUI;
    Animator shakeAnima;


    //破坏时间
    float destructionTime, processTime;

    /// <summary>
    /// Set only when a counterattack event names this clerk's box.
    /// </summary>
    FairClerkEntity defClerk;
    
    

    public FCDestructionBoxBehavior()
    {
        
        type = FairClerkBehaviorType.destructionBox;
    }

    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        var list = clerkEty.storeEty.data.waitToDestructionBoxList;
        if (list.Count > 0)
        {
            destroyBox = list[0];
            list.Remove(destroyBox);
            // isDestroy works as a claim, so a box already being destroyed by another clerk is not
            // taken twice.
            if (!destroyBox.isDestroy && destroyBox.isInComplete)
            {
                destroyBox.isDestroy=true;
                if (clerkEty.storeIndex != destroyBox.storeIndex || clerkEty.layerIndex != 0)
                {
                    MoveToBackstage(MoveToBoxLayerCallBack);
                }
                else
                {
                    fun = MoveToBox;
                }
            }
            else
            {
                // The box is cleared before leaving, so ExitBehavior will not reset the isDestroy
                // flag on a box this clerk never claimed.
                destroyBox = null;
                clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
            }
        }
        else
        {
            clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
        }

    }

    public override void ExitBehavior()
    {
        if (destroyBox != null)
        {
            // The case rotation is reset in case the shake animation left it tilted mid-cycle.
            if (destroyBox.isInComplete)
            {
                destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;
                
            }
            destroyBox.isDestroy = false;
            destroyBox = null;
        }
        if (tipUI != null)
        {

            GameObject.Destroy(tipUI.gameObject);
            tipUI = null;
        }
        if (shakeAnima != null)
        {
            // Only the Animator component added to the box item is removed here; the box's
            // GameObject stays.
            GameObject.DestroyImmediate(shakeAnima);
            shakeAnima=null;
        }
        defClerk = null;

        BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_COUNTERATTACK_BOX", OnCounterattackBoxHandle);
        base.ExitBehavior();
    }

    void MoveToBoxLayerCallBack()
    {
        clerkEty.ChangeLayer(destroyBox.storeIndex, 0);
        fun = MoveToBox;
    }


    void MoveToBox()
    {
        // The target height is the box's position plus 60. For example, a box at 200 sends the
        // clerk to 260, just above the box.
        float posy = clerkEty.storeEty.mgr.GetStoreBoxPos(destroyBox.storeIndex, destroyBox.boxIndex) + 60;
        MoveToPos(posy, MoveToBoxCallBack);
    }

    void MoveToBoxCallBack()
    {
        tipUI = StoreEntityTipsUI.GetTipEntity("TipsBroke2");
        // The tip is parented to the box to take its position, then moved to the tips layer with
        // worldPositionStays true, so it keeps that screen spot but draws on top.
        tipUI.SetParent(destroyBox.itemUI.transfrom);
        tipUI.anchoredPosition = Vector2.zero;
        tipUI.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
        tipUI.localScale=Vector3.one;
        
       
        shakeAnima=destroyBox.itemUI.gameObject.AddComponent<Animator>();
        shakeAnima.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/BoxShakeAnima");

        var cleData=clerkEty.data;
        destructionTime=FairFormulaUtility.FairDestructionBoxTime(cleData);
        processTime=destructionTime;
        fun = WaitToDone;

        // The data for the store that owns the box goes out with the event, so that store's side
        // can respond to the attack.
        FairStoreEntityData fsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(destroyBox.storeIndex);
        EventData popularityLoseEvt = new EventData("FAIR_DEFENSE_BOX");
        popularityLoseEvt.SetParameter("fsDA",fsDA);
        popularityLoseEvt.SetParameter("fsbDA",destroyBox);
        popularityLoseEvt.Send();
        popularityLoseEvt.CleanUp();


        // A tip is posted only when the attacked box belongs to store 0, and it names this clerk's
        // own store.
        if (fsDA.storeIndex == 0)
        {
            fsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(clerkEty.storeEty.data.storeIndex);
            EventData tipsEvt = new EventData("ADD_STORE_TIPS");
            tipsEvt.SetParameter("tips","<color=#FFCC00>"+fsDA.name+"</color><color=#ff0000>正在破坏我们的货架！</color>");
            tipsEvt.Send();
            tipsEvt.CleanUp();
        }
        // The listener is added only after arrival, so a counterattack sent before this point is
        // not seen.
        BaseSingle<EventManager>.GetInstance().AddListener("FAIR_COUNTERATTACK_BOX", OnCounterattackBoxHandle);
    }

    void WaitToDone()
    {
        // For example, with a destructionTime of 4, this step runs each frame until about 4
        // seconds of deltaTime have accumulated.
        processTime -= Time.deltaTime;
        if (processTime <= 0)
        {
            Object.Destroy(tipUI.gameObject);
            tipUI = null;
            GameObject.DestroyImmediate(shakeAnima);
            shakeAnima = null;

            destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;
            



            EventData evt=new EventData("FAIR_DEFENSE_BOX_RESULT");
            evt.SetParameter("fsbDA",destroyBox);
            // Fail is sent when the sabotage completes without being stopped.
            evt.SetParameter("res", ResultType.Fail);
            evt.Send();
            evt.CleanUp();


            if (clerkEty.storeEty.data.storeIndex == 0)
            { 
                EventData tipsEvt = new EventData("ADD_STORE_TIPS");
                tipsEvt.SetParameter("tips","<color=#0000ff>捣乱成功，嘿嘿嘿！</color>");
                tipsEvt.Send();
                tipsEvt.CleanUp();
            }
            MoveToBackstage(MoveToBackstageCallBack);
        }

    }

    void OnCounterattackBoxHandle(EventData e)
    {
        FairStoreBoxEntityData target = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
        if (target == destroyBox)
        {
            defClerk=e.GetParameter<FairClerkEntity>("defClerk");
            // Switching fun stops WaitToDone from running, which cancels the destruction countdown
            // in favour of the battle.
            fun = Buttle;

            Object.Destroy(tipUI.gameObject);
            tipUI = null;
            GameObject.DestroyImmediate(shakeAnima);
            shakeAnima = null;

            destroyBox.itemUI.img_case.transform.localEulerAngles = Vector3.zero;


            processTime = 3f;
            tipUI = StoreEntityTipsUI.GetTipEntity("TipsFight2");
            Vector2 pos = clerkEty.transform.anchoredPosition;
            tipUI.SetParent(clerkEty.transform.parent);
            pos.x -= 30;
            // The fight tip sits 30 units left of and 50 units above the clerk's current position.
            pos.y += 50;
            tipUI.anchoredPosition = pos;
            tipUI.localScale=Vector3.one;
            tipUI.transform.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer,true);
        }
    }

    void Buttle()
    {
        processTime -= Time.deltaTime;
        if (processTime <= 0)
        {
            tipUI.Find("obj").gameObject.SetActive(false);

            EventData evt=new EventData("FAIR_DEFENSE_BOX_RESULT");
            evt.SetParameter("fsbDA",destroyBox);

            // This clerk wins only when FairBattle returns this clerk's own data object.
            if (FairFormulaUtility.FairBattle(clerkEty.data,defClerk.data) == clerkEty.data)
            {


                tipUI.Find("win_right").gameObject.SetActive(true);
                // The tip is destroyed after 0.2 seconds, so the win marker shows briefly first.
                Object.Destroy(tipUI.gameObject, 0.2f);
                tipUI = null;


                // The losing defender is stunned, and this clerk leaves through backstage, so the
                // sabotage still counts as Fail.
                defClerk.ChangeBehavior(FairClerkBehaviorType.dizzy);
                MoveToBackstage(MoveToBackstageCallBack);

                evt.SetParameter("res", ResultType.Fail);
                if (clerkEty.storeEty.data.storeIndex == 0)
                {
                    EventData tipsEvt = new EventData("ADD_STORE_TIPS");
                    tipsEvt.SetParameter("tips","<color=#0000ff>捣乱成功，嘿嘿嘿！</color>");
                    tipsEvt.Send();
                    tipsEvt.CleanUp();
                }
            }
            else
            {
                tipUI.Find("win_left").gameObject.SetActive(true);
                Object.Destroy(tipUI.gameObject, 0.2f);
                tipUI = null;
                
                defClerk.ChangeBehavior(FairClerkBehaviorType.wait);
                // On a loss, the defender returns to waiting and this clerk is stunned, so the box
                // is saved and the result is Success.
                clerkEty.ChangeBehavior(FairClerkBehaviorType.dizzy);
                
                evt.SetParameter("res", ResultType.Success);

            }

            // The result is sent after both branches have set res.
            evt.Send();
            evt.CleanUp();



        }

    }

    /// <summary>
    /// Once the clerk is back at backstage, it drops this behavior and waits.
    /// </summary>
    void MoveToBackstageCallBack()
    {
        clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
       
    }
    
}
