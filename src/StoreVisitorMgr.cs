/*
 * Turns visitor data queued in MyStoreManager's ready list into visitor entities and drives them
 * every frame. Update first drains that list, building one entity per entry with its shopping
 * targets and cases to view, placing it off-screen left on the street layer and adding the
 * entity's Update to the shared updateFun delegate; it then invokes updateFun. RecoveryVisitor
 * reverses that registration. StartStore and StopStore subscribe to and unsubscribe from the
 * reset-payment-position event, which queues a one-shot reset of waiting payers for the next
 * Update. CloseStore and CleanUp null updateFun, which stops every queued callback at once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 店铺顾客管理器，生成顾客，控制顾客。
/// </summary>
public class StoreVisitorMgr{
    List<StoreVisitorEntity> visitorList;
    /// <summary>
    /// The y position inside the store or a floor for layers 0 to 5; layer 6 is the street and has
    /// its own y value.
    /// </summary>
    Dictionary<int, float> visitorStorePosYDic;

    public StorefrontUI storeUI;

    /// <summary>
    /// Multicast delegate holding every per-frame callback: each visitor's Update, plus the pending
    /// payment-queue reset.
    /// </summary>
    System.Action updateFun;

    public StoreVisitorMgr(StorefrontUI _storeUI)
    {
        storeUI = _storeUI;

        //pos dic
        visitorStorePosYDic = new Dictionary<int, float>();

        visitorStorePosYDic[0] = 411;
        visitorStorePosYDic[1] = 244;
        visitorStorePosYDic[2] = 77;
        visitorStorePosYDic[3] = -89;
        visitorStorePosYDic[4] = -254;
        visitorStorePosYDic[5] = -426;

        visitorList = new List<StoreVisitorEntity>();
    }

    public void InitStoreData()
    {
    }

     public void CleanStoreData()
     {
     }

    public void StartStore()
    {
        //基础事件。需要监听。
        BaseSingle<EventManager>.GetInstance().AddListener("RESET_PAYMENT_VISITOR_POS",OnResetPaymentVisitorPosHnadle);
    }

    public void StopStore()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("RESET_PAYMENT_VISITOR_POS",OnResetPaymentVisitorPosHnadle);
    }

    //顾客/NPC
    public void OpenStore() {
    }

    public void CloseStore() {
        updateFun = null;
    }

    public void Update() {
        //创建新用户。
        CreateNewVisitor();
        if (updateFun != null) {
            updateFun();
        }
    }

    //内部接口
    public void CleanStoreVisitor() {
        foreach (StoreVisitorEntity item in visitorList) {
            // Only these two dictionaries are emptied; the entities stay in the list and keep
            // updating.
            item.data.targetDic.Clear();
            item.data.visitCaseDic.Clear();
        }
    }

    private void OnResetPaymentVisitorPosHnadle(EventData e){
        // Remove before add, so several events arriving before the next Update still queue just
        // one reset.
        updateFun -= ResetWaitPaymentVisitorPos;
        updateFun += ResetWaitPaymentVisitorPos;
    }

    private void ResetWaitPaymentVisitorPos () {
        // Removes itself first, so the reset runs once per queued request.
        updateFun -= ResetWaitPaymentVisitorPos;
        MyStoreManager _manager = BaseSingle<MyStoreManager>.GetInstance();
        // Iterates a copy, so the loop does not rely on the manager's list staying unchanged while
        // positions are reset.
        List<SVPaymentBehavior> _list = new List<SVPaymentBehavior>(_manager.waitToPaymentVisitorList);
        //遍历等队列刷新队列位置。
        foreach (SVPaymentBehavior item in _list) {
            item.ResetWaitPos();    
        }
    }

    private void CreateNewVisitor() {

        MyStoreManager _manager = BaseSingle<MyStoreManager>.GetInstance();
        //是不是能创建新顾客，当前关卡的
        List<StoreVisitorEntityData> _list = _manager.readyVisitorList;

        // _list is the manager's own list, so RemoveAt empties the shared ready queue; every
        // pending visitor is created in the same frame.
        while (_list.Count > 0) {
            StoreVisitorEntityData dd = _list[0];
            _list.RemoveAt(0);
            //当前的先读
            //根据当前关卡生成想要购买的道具。
            //顾客订单生成。(购物单，或想要的家具道具)
            dd.targetDic = _manager.CheckStoreCrowdBuyProps(dd);
            dd.shoppingDic = new Dictionary<int, int>();
            //顾客行为生成。(想要看的家具)
            dd.visitCaseDic = _manager.CheckStoreCrowdVisitCase(dd);
            
            StoreVisitorEntity _visitor = new StoreVisitorEntity(dd, this);
            visitorList.Add(_visitor);

            // Starts off-screen left, at an x between -590 and -540; e.g. a roll of 120 gives
            // -560.
            _visitor.transform.anchoredPosition = new Vector2(-440 - UnityEngine.Random.Range(100f, 150f), 0);
            //step1
            //顾客准备(随机速度背装配)
            _visitor.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();

            // Every new visitor starts on the street (layer 6, floor 0) before its pass-store
            // behaviour begins.
            SetVisitorLayer(_visitor, 0, 6);

            _visitor.ChangeBehavior(StoreVisitorBehaviorType.passStore);

            _manager.existenceVisitor.Add(dd);
            // From here on the visitor moves only while updateFun holds its Update.
            updateFun += _visitor.Update;
        }
    }

    public void RecoveryVisitor(StoreVisitorEntity visitorEty) {
        
        // Any positive feedback adds exactly 1, whatever its size.
        if (visitorEty.data.feedback > 0) {
            visitorEty.data.sviDA.AddFeedback(1); //每一位顾客的反馈都会影响魔力值
        }

        BaseSingle<MyStoreManager>.GetInstance().existenceVisitor.Remove(visitorEty.data);
        visitorList.Remove(visitorEty);
        visitorEty.CleanUp();

        // Unregisters the per-frame update so the removed visitor no longer runs.
        updateFun -= visitorEty.Update;
    }

    public void CleanUp() {
        visitorStorePosYDic.Clear();
        visitorStorePosYDic = null;
        storeUI = null;
        updateFun = null;
    }

    public void SetVisitorLayer(StoreVisitorEntity visitorEty, int floor, int layer) {
        Vector2 targetPos = visitorEty.transform.anchoredPosition;
        // Only y changes; the visitor keeps its x.
        targetPos.y = 0;

        // Layer 6 goes on the street at y -32, layer 0 on the store layer, and other layers on
        // floorDic[floor]. Layers 0 to 5 take their y from visitorStorePosYDic, which has no other
        // keys.
        if (layer == 6)
        {
            visitorEty.SetParent(storeUI.streetLayer);
            targetPos.y = -32;
        }
        else  if (layer == 0)
        {
            visitorEty.SetParent(storeUI.storeLayer);
            targetPos.y = visitorStorePosYDic[layer];
        }
        else
        {
            visitorEty.SetParent(storeUI.floorDic[floor]);
            targetPos.y = visitorStorePosYDic[layer];
        }

        visitorEty.transform.anchoredPosition = targetPos;
        visitorEty.layerIndex = layer;
        visitorEty.floorIndex = floor;
    }
}
