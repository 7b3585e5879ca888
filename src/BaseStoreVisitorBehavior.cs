/*
 * Base class for a visitor's behaviors. It runs whatever delegate is stored in fun once per
 * Update, so each behavior is a small state machine that swaps fun between steps. Instances come
 * from a static pool keyed by behavior type: GetBehavior reuses a pooled instance or builds the
 * matching subclass, and RecoveryBehavior files an instance back. MoveToPos points fun at MoveFun,
 * which walks the visitor's x toward a target and then hands fun to the given callback.
 * EnterBehavior must run before any movement because movement reads the stored visitor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/*
 * 访客行为
 */
public class BaseStoreVisitorBehavior {

    /// <summary>
    /// This is the pool key read by RecoveryBehavior. Each subclass sets it in its constructor,
    /// while a plain base instance keeps the enum's default value.
    /// </summary>
    public StoreVisitorBehaviorType type;

    protected StoreVisitorEntity visitorEty;

    //行为处理函数
    protected System.Action fun;


    /// <summary>
    /// The x that MoveFun stops at. It is reached exactly, because MoveFun clamps any overshoot.
    /// </summary>
    float targetX;

    /// <summary>
    /// Signed speed in units per second: positive walks right, zero or negative walks left.
    /// </summary>
    float moveDir;

    float taskWaitTime;

    /// <summary>
    /// Working copy of the visitor's anchored position. MoveFun advances it and writes it back
    /// every frame.
    /// </summary>
    Vector2 oriPos;

    /// <summary>
    /// Step to run after the current walk arrives. It is cleared on arrival or on exit.
    /// </summary>
    System.Action callBackFun;

    public BaseStoreVisitorBehavior(){

    }

    /// <summary>
    /// Static, so pooled instances are shared across all visitors. A list for a type exists once
    /// that type has been requested or recovered.
    /// </summary>
    static Dictionary<StoreVisitorBehaviorType,List<BaseStoreVisitorBehavior>> behaviorPool = new Dictionary<StoreVisitorBehaviorType, List<BaseStoreVisitorBehavior>>();

    /// <summary>
    /// Maps a type to its concrete class. The wait type and unknown types get the plain base class,
    /// which can only walk and idle.
    /// </summary>
    public static BaseStoreVisitorBehavior GetNewBehavior(StoreVisitorBehaviorType type){
        switch (type) {
        case StoreVisitorBehaviorType.wait:
            return new BaseStoreVisitorBehavior();
        case StoreVisitorBehaviorType.payment:
            return new SVPaymentBehavior ();
        case StoreVisitorBehaviorType.shopping:
            return new SVShoppingBehavior ();
        case StoreVisitorBehaviorType.leave:
            return new SVLeaveBehavior ();
        case StoreVisitorBehaviorType.passStore:
            return new SVPassStoreBehavior ();
        case StoreVisitorBehaviorType.visitCase:
            return new SVVisitCaseBehavior ();
        case StoreVisitorBehaviorType.findNeed:
            return new SVFindNeedBehavior ();
        case StoreVisitorBehaviorType.quest:
            return new SVQuestBehavior ();
        default:
            return new BaseStoreVisitorBehavior ();
        }
    }

    /// <summary>
    /// Takes the oldest pooled instance of the type and removes it from the list, so it is not
    /// handed out again until it is recovered. With an empty list, a fresh one is built.
    /// </summary>
    public static BaseStoreVisitorBehavior GetBehavior(StoreVisitorBehaviorType type){
        List<BaseStoreVisitorBehavior> list;
        if (!behaviorPool.TryGetValue (type, out list)) {
            list = new List<BaseStoreVisitorBehavior> ();
            behaviorPool.Add (type, list);
        }
        BaseStoreVisitorBehavior behavior;
        if (list.Count > 0) {
            behavior = list [0];
            list.RemoveAt (0);
        } else {
            behavior = GetNewBehavior (type);
        }
        return behavior;
    }

    /// <summary>
    /// The as-cast yields null when the instance for that type is not a T.
    /// </summary>
    public static T GetBehavior<T>(StoreVisitorBehaviorType type) where T:BaseStoreVisitorBehavior{
        BaseStoreVisitorBehavior behavior = GetBehavior (type);
        return behavior as T;
    }

    /// <summary>
    /// The instance is filed under its own type field. Nothing here resets its fields, so whatever
    /// ExitBehavior leaves set carries over to the next GetBehavior for that type.
    /// </summary>
    public static void RecoveryBehavior(BaseStoreVisitorBehavior behavior){
        List<BaseStoreVisitorBehavior> list;
        if (!behaviorPool.TryGetValue (behavior.type, out list)) {
            list = new List<BaseStoreVisitorBehavior> ();
            behaviorPool.Add (behavior.type, list);
        }
        list.Add (behavior);
    }

	/// <summary>
	/// A null fun means the behavior idles until a callback or an outside call sets a new step.
	/// </summary>
	public virtual void Update () {
		if (fun != null) {
            fun();
        }
	}

    public virtual void EnterBehavior(StoreVisitorEntity _visitorEty){
        visitorEty = _visitorEty;
    }

    public virtual void ExitBehavior(){
        visitorEty = null;
        fun = null;
        callBackFun = null;
    }

    /// <summary>
    /// Walks to a stage edge at x 440 or -440. Layer 6 always goes right. Otherwise x in (0, 440]
    /// goes right and x in [-440, 0] goes left, so x = -120 targets -440. Outside ±440 no walk
    /// starts and the callback is not scheduled.
    /// </summary>
    protected void MoveToBackstage(System.Action _moveCallBackFun){
        if(visitorEty.layerIndex == 6){
            MoveToPos(440,_moveCallBackFun);
        }else{
            Vector2 oriPos = visitorEty.transform.anchoredPosition;
            if (oriPos.x > 0 && oriPos.x <= 440){
                MoveToPos(440,_moveCallBackFun);
            }else if(oriPos.x <= 0 && oriPos.x >= -440){
                MoveToPos(-440,_moveCallBackFun);
            }
        }
    }

    /// <summary>
    /// Direction is fixed once, here. At x 100 with target 440, moveDir becomes +moveSpeed and the
    /// sprite flips to face right. A target equal to the current x counts as leftward and arrives
    /// on the first MoveFun frame.
    /// </summary>
    protected void MoveToPos(float _targetX,System.Action _moveCallBackFun){
        targetX = _targetX;
        oriPos = visitorEty.transform.anchoredPosition;
        if (_targetX > oriPos.x) {
            moveDir = visitorEty.moveSpeed;
            visitorEty.SetFlipX(true);
        }else{
            moveDir = -visitorEty.moveSpeed;
            visitorEty.SetFlipX(false);
        }
        callBackFun = _moveCallBackFun;
        fun = MoveFun;
    }

    /// <summary>
    /// Adds deltaTime × moveDir each frame. With speed 200 and 0.02 s frames that is 4 units, so
    /// from 438 toward 440 it reaches 442, which is clamped to 440. On arrival the callback becomes
    /// fun and runs from the next Update. callBackFun is cleared first, so a callback that starts
    /// another walk can set its own.
    /// </summary>
    void MoveFun(){
        oriPos.x += Time.deltaTime * moveDir;
        if (moveDir > 0 && oriPos.x >= targetX) {
            oriPos.x = targetX;
            if (callBackFun != null) {
                fun = callBackFun;
            } else {
                fun = null;
            }
            callBackFun = null;
        } else if (moveDir <= 0 && oriPos.x <= targetX) {
            oriPos.x = targetX;
            if (callBackFun != null) {
                fun = callBackFun;
            } else {
                fun = null;
            }
            callBackFun = null;
        }
        visitorEty.transform.anchoredPosition = oriPos;
    }

    /// <summary>
    /// Re-reads moveSpeed but keeps the current sign, so a speed change applies mid-walk. A moveDir
    /// of zero turns into a leftward speed.
    /// </summary>
    public void RefreshMoveSpeed(){
        if (moveDir > 0) {
            moveDir = visitorEty.moveSpeed;
        } else {
            moveDir = - visitorEty.moveSpeed;
        }
    }

    /// <summary>
    /// Coroutine that pops tips above the visitor 0.3 s apart, only when its layer is shown.
    /// addPraise, addCoin, addMoney and addRating each map to one tip. Any other key is an item
    /// that shows one tip per unit, so {"apple":2} gives two tips over 0.6 s. Tips die after 1 s,
    /// or 2 s for rating. The caller's dictionary is cleared at the end even when nothing was
    /// shown.
    /// </summary>
    protected IEnumerator FlyTips(Dictionary<string,int> tips){
        if (visitorEty.IsShowLayer) {
            Transform parnet = visitorEty.assets.transfrom.parent;
            Vector2 pos  = visitorEty.assets.transfrom.anchoredPosition;
            pos.y += 100;
            // Keys are copied into a list because item counts in the dictionary are rewritten
            // inside the loop.
            List<string> kList = new List<string>(tips.Keys);
            while (kList.Count>0) {
                string key = kList [0];
                float desTime = 1;
                RectTransform tip;
                if (key == "addPraise") {
                    tip = StoreEntityTipsUI.GetNewRatingTipEntity (tips[key]);
                    kList.RemoveAt (0);
                }else if (key == "addCoin") {
                    tip = StoreEntityTipsUI.GetTipsCoinEntity (tips[key]);
                    kList.RemoveAt (0);
                }else if (key == "addMoney") {
                    tip = StoreEntityTipsUI.GetNewCashTipEntity (tips[key]);
                    kList.RemoveAt (0);
                }else if (key == "addRating") {
                    tip = StoreEntityTipsUI.GetTipEntity ("TipsRating2");
                    desTime = 2f;
                    kList.RemoveAt (0);
                }else {
                    tip = StoreEntityTipsUI.GetBuyPropsTipEntity (key);
                    tips [key] = tips [key] - 1;
                    if (tips [key] <= 0) {
                        kList.RemoveAt (0);
                    }
                }
                tip.SetParent (parnet);
                tip.anchoredPosition = pos;
                tip.localScale = Vector3.one;
                Object.Destroy (tip.gameObject,desTime);
                yield return new WaitForSeconds (0.3f);
            }
        }
        tips.Clear ();
    }
}
