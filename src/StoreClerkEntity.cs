/*
 * A single shop clerk pairs its data record with pooled visuals (a clerk image and a speech
 * bubble) and drives them through one swappable behavior object. A manager is expected to call
 * Update every frame; it invokes a multicast delegate that holds the current behavior's Update
 * and, while a bubble is shown, the bubble countdown. Behavior changes, firing and mission
 * requests all pass through ChangeBehavior, which recycles the old behavior before entering the
 * new one. Experience and stamina changes update the data, raise level-up events or spawn a
 * short-lived tip, and refresh the animation and move speed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using HotFix;

public class StoreClerkEntity
{

    public StoreClerkMgr mgr;
    public ClerkImageUI assets;
    TalkUI talkUI;
    public ClerkData data;
    /// <summary>
    /// Seconds left before the speech bubble hides; counted down by WaitTalkOver.
    /// </summary>
    float talkTime;
    BaseStoreClerkBehavior currBehavior;

    public int layerIndex;
    public int floorIndex;

    float _moveSpeed = 200;

    /// <summary>
    /// Multicast per-frame callback combining the current behavior's Update and, while a bubble is
    /// visible, WaitTalkOver.
    /// </summary>
    System.Action behaviorFun;

    /// <summary>
    /// init
    /// </summary>
    public StoreClerkEntity(ClerkData da, StoreClerkMgr _mgr)
    {
        this.mgr = _mgr;
        this.data = da;

        this.assets = ClerkImageUI.GetNewEntity();
        this.assets.SetData(data);
        this.assets.gameObject.name = da.name;

        this.talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(this.assets.transfrom);
        talkUI.transfrom.localScale = Vector3.one;
        talkUI.transfrom.anchoredPosition = new Vector2(-50, 100);
        this.talkUI.HideUI();

        // currBehavior is still null here, so the moveSpeed setter only stores the speed.
        RefreshAssetsState();
    }

    public void ChangeBehavior(StoreClerkBehaviorType type)
    {
        // Requesting the type already active does nothing, so the behavior is not exited and
        // re-entered.
        if (this.currBehavior != null)
        {
            if (this.currBehavior.type == type)
                return;
            // The old behavior is unsubscribed, exited and returned to the pool before a new one
            // is taken, so it stops receiving per-frame updates.
            behaviorFun -= this.currBehavior.Update;
            this.currBehavior.ExitBehavior();
            BaseStoreClerkBehavior.RecoveryBehavior(this.currBehavior);
        }
        this.currBehavior = BaseStoreClerkBehavior.GetBehavior(type);
        behaviorFun += this.currBehavior.Update;
        this.currBehavior.EnterBehavior(this);
    }

    public BaseStoreClerkBehavior GetBehavior()
    {
        return this.currBehavior;
    }

    public StoreClerkBehaviorType GetCurrBehaviorType()
    {
        // With no behavior yet, the clerk reports the wait type.
        if (this.currBehavior == null)
            return StoreClerkBehaviorType.wait;
        return this.currBehavior.type;
    }

    public void ChangeLayer(int _floor, int _layer)
    {
        this.mgr.SetClerkLayer(this, _floor, _layer);
    }


    public float GetPropsPosX(StoreCaseBoxEntityData boxEtyDA)
    {
        // Even case indexes sit on the left, so they get an extra 330 offset; an item at x 100
        // with caseIndex 4 gives 100 - 20 - 330 = -250, with caseIndex 5 it gives 80.
        float posX = boxEtyDA.itemUI.transfrom.anchoredPosition.x-20;
        if (boxEtyDA.caseIndex % 2 == 0)
        {
            //在左边
            posX -= 330;
        }
        return 
         posX;
    }

    public float GetCasePosX(int caseIndex)
    {
        // Even indexes map to -150 and odd ones to 150.
        int index = caseIndex % 2;
        if (index == 0)
        {
            return -150;
        }

        return 150;
    }

    public void Recovery()
    {
        this.mgr.RecoveryClerk(this);
    }

    public void Update()
    {
        if (this.behaviorFun != null)
            this.behaviorFun();
    }

    public void Fire()
    {
        if (this.currBehavior != null && this.currBehavior.type == StoreClerkBehaviorType.payment)
        {

            SCPaymentBehavior behavior = this.currBehavior as SCPaymentBehavior;
            // While the counter is mid-payment, firing is deferred by replacing the counter's
            // completion callback, so an earlier deferred request is overwritten.
            if (behavior.occupyCounter.isPaymenting)
            {
                behavior.occupyCounter.payCompleteFun = () =>
                {
                    this.ChangeBehavior(StoreClerkBehaviorType.fire);
                }
                ;
                return;
            }
        }
        this.ChangeBehavior(StoreClerkBehaviorType.fire);
    }
    public void Mission()
    {
        if (this.currBehavior.type == StoreClerkBehaviorType.payment)
        {

            SCPaymentBehavior behavior = this.currBehavior as SCPaymentBehavior;
            // Same deferral as Fire, switching to the mission behavior once payment completes.
            if (behavior.occupyCounter.isPaymenting)
            {
                behavior.occupyCounter.payCompleteFun = () =>
                {
                    this.ChangeBehavior(StoreClerkBehaviorType.mission);
                }
                ;
                return;
            }
        }
        this.ChangeBehavior(StoreClerkBehaviorType.mission);
    }

    public void ShowTalk(string str)
    {

        // Bubbles appear only when the clerk's floor is visible.
        if (this.IsShowLayer)
        {
            this.talkUI.SetTalkString(str);
            this.talkUI.ShowUI();
            this.talkTime = 1;
            // Removing before adding keeps a single subscription, so repeated calls restart the
            // one-second timer instead of counting it down twice per frame.
            behaviorFun  -= this.WaitTalkOver;
            behaviorFun += this.WaitTalkOver;
        }
    }
    void WaitTalkOver()
    {
        this.talkTime -= Time.deltaTime;
        if (this.talkTime <= 0)
        {
            this.talkUI.HideUI();
            // The countdown removes itself from the delegate once the bubble hides.
            behaviorFun -= this.WaitTalkOver;
        }
    }

    public void AddSubExp(int exp)
    {
        // Level 6 and above gains no more experience.
        if (this.data.lv >= 6)
            return;
        this.data.subExp += exp;
        // 100 sub-experience converts to one experience point; 90 plus 25 leaves 15 and adds 1 to
        // exp.
        if (this.data.subExp >= 100)
        {
            this.data.subExp-=100;

            this.data.exp  ++;
            if (this.data.exp >= ClerkFormulaUtility.GetLevelUpExp(this.data.lv))
            {
                // Reaching the level threshold sends a level-up event instead of changing the
                // level here, and no tip is shown in that case.
                EventData buffer = new EventData("ADD_GAME_FUNCTION_BUFFER");
                buffer.SetParameter("type", GameFunctionBufferType.clerkLVUP);
                buffer.SetParameter("clerkDA", this.data);
                buffer.Send();
            }
            else
            {
                if (this.IsShowLayer)
                {
                    RectTransform tip = StoreEntityTipsUI.GetExpTipEntity();
                    Vector2 pos = this.assets.transfrom.anchoredPosition;
                    tip.SetParent(this.assets.transfrom.parent);
                    tip.anchoredPosition = pos;
                    tip.localScale = Vector3.one;
                    // The experience tip is placed at the clerk's position in the same parent and
                    // destroyed after one second.
                    GameObject.Destroy(tip.gameObject, 1);
                }
            }

        }

    }
    public void AddExp(int exp)
    {
        if (this.data.lv >= 6)
            return;
        this.data.exp += exp;


        if (this.data.exp >= ClerkFormulaUtility.GetLevelUpExp(this.data.lv))
        {
            EventData buffer = new EventData("ADD_GAME_FUNCTION_BUFFER");
            buffer.SetParameter("type",GameFunctionBufferType.clerkLVUP);
            buffer.SetParameter("clerkDA", this.data);
            buffer.Send();
        }
        else
        {
            if (this.IsShowLayer)
            {
                RectTransform tip = StoreEntityTipsUI.GetExpTipEntity();
                Vector2 pos = this.assets.transfrom.anchoredPosition;
                tip.SetParent(this.assets.transfrom.parent);
                tip.anchoredPosition = pos;
                tip.localScale = Vector3.one;
                GameObject.Destroy(tip.gameObject, 1);
            }
        }
    }

    public void MinusHp(int value)
    {
        this.data.MinusHp(value);

        // The visuals refresh only when this damage leaves the clerk tired.
        if (this.data.IsTired)
        {
            RefreshAssetsState();
        }
    }

    public void RefreshAssetsState()
    {
        if (data.IsTired)
        {
            this.assets.SetAnima(Resources.Load<RuntimeAnimatorController>("Anima/ani_clerkTiired"));

        }
        else
        {
            this.assets.SetAnima(Resources.Load<RuntimeAnimatorController>("Anima/ani_clerkWalking"));

            // Image colour is reset only on the non-tired path.
            this.assets.InitImageColor();
        }

        // Assigning through the property pushes the new speed into the active behavior.
        this.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(data);
    }

    public void SetParent(RectTransform parent)
    {
        this.assets.SetParent(parent);
        // Clerks are drawn at 0.8 scale whenever they are reparented.
        this.assets.transfrom.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    /// <summary>
    /// Floors 0 and 6 are always treated as visible; any other floor only when it is the store
    /// manager's current floor.
    /// </summary>
    public bool IsShowLayer { get { return this.floorIndex == 0 || this.floorIndex == 6 || this.floorIndex == BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex; } }

    public RectTransform transform { get { return this.assets.transfrom; } }
    public float moveSpeed
    {
        get { return _moveSpeed; }
        set {
            this._moveSpeed = value;
            // Lets the active behavior pick up the new speed right away.
            if (this.currBehavior != null)
                this.currBehavior.RefreshMoveSpeed();
        }
    }
  
    public void CleanUp()
    {
        

        this.talkUI.CleanUp();
        this.talkUI = null;
        this.assets.CleanUp();
        this.assets = null;

        // The behavior is exited and pooled after the visuals are cleaned up, and the per-frame
        // delegate is cleared last so Update does nothing afterwards.
        if (this.currBehavior != null)
        {
            this.currBehavior.ExitBehavior();
            BaseStoreClerkBehavior.RecoveryBehavior(this.currBehavior);
            this.currBehavior = null;
        }
        this.data.CleanUp();
        this.data = null;
        this.mgr = null;
        behaviorFun = null;
    }

}
