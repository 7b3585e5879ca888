/*
 * Runs the store's single delivery truck. OpenStore rebuilds the list of props needing an order
 * and sends a fresh truck if any are found. Between StartStore and StopStore it listens for
 * PLACE_AN_ORDER, which creates a truck if none exists. It also listens for
 * DISCHARGE_CARGO_COMPLETE, which stocks the cargo and sends the truck away. Update ticks the
 * truck each frame, and RecoveryTruck unregisters and tears it down.
 */
using UnityEngine;

public class StoreTruckMgr {
    /* 卡车实体 */
    private StoreTruckEntity truckEty;
    /* 便利店界面 */
    private StorefrontUI storeUI;
    
    public StoreTruckMgr(StorefrontUI _storeUI) {
        storeUI = _storeUI;
    }

    /// <summary>
    /// 卸货完成
    /// </summary>
    void OnDischargeCargoCompleteHandle(EventData e) {
        // Ignored when no truck is out.
        if (truckEty == null) return;
         
        GameManager gameMgr = GameManager.GetInstance();
        MyStoreManager msMgr = MyStoreManager.GetInstance();

        /* 货物入库 */
        var props = truckEty.data.props;
        // Adds each delivered count to storeCount. For props on sale in an autoShelf box,
        // caseCount becomes min(capacity, storeCount): capacity 20 with storeCount 35 gives 20.
        // Other boxes are queued once in emptyCaseBoxList when HasStock is true and isClerkCatch
        // is false.
        foreach(var pd in props) {
            var spData = gameMgr.GetStorePropsInfoData(pd.id);
            spData.storeCount += pd.count;

            if(spData.IsOnSell) {
                var cbData = msMgr.GetStoreCaseBoxEtyData(spData.caseBoxPos);
                if (cbData.shelfFDA.SCType == StoreCaseFunctionType.autoShelf) {
                    spData.caseCount = Mathf.Min(cbData.GetCapacity(), spData.storeCount);
                } else if (cbData.HasStock() && !cbData.isClerkCatch 
                    && !msMgr.emptyCaseBoxList.Contains(cbData.itemUI)) {
                    msMgr.emptyCaseBoxList.Add(cbData.itemUI);
                }
            }
        }

        // isDC marks the cargo as delivered before the truck is sent to leave.
        truckEty.data.isDC = true;
        truckEty.ChangeBehavior(StoreTruckBehaviorType.leave);
    }

    /// <summary>
    /// 下订单
    /// </summary>
    void OnPlaceAnOrderHandle(EventData e) {
        // CreateNewTruck can still decline based on the hour or an empty order list.
        if (truckEty == null) CreateNewTruck();
    }

    /// <summary>
    /// 进入场景初始化
    /// </summary>
    public void InitStoreData() {
    }

    /// <summary>
    /// 离开场景清除
    /// </summary>
    public void CleanStoreData() {

    }

    /// <summary>
    /// 营业时间
    /// </summary>
    public void StartStore() {
        // The handlers are active only between StartStore and StopStore.
        EventManager.GetInstance().AddListener("PLACE_AN_ORDER", OnPlaceAnOrderHandle);
        EventManager.GetInstance().AddListener("DISCHARGE_CARGO_COMPLETE", OnDischargeCargoCompleteHandle);
    }

    /// <summary>
    /// 停止营业
    /// </summary>
    public void StopStore() {
        EventManager.GetInstance().RemoveListener("PLACE_AN_ORDER", OnPlaceAnOrderHandle);
        EventManager.GetInstance().RemoveListener("DISCHARGE_CARGO_COMPLETE", OnDischargeCargoCompleteHandle);
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update() {
        if (truckEty != null) {
            truckEty.Update();
        }
    }

    public void OpenStore() {
        GameManager gameMgr = GameManager.GetInstance();
        MyStoreManager msMgr = MyStoreManager.GetInstance();

        /* 不要等待进货的集合 */
        msMgr.needPlaceAnOrderProps.Clear();
        /* 压入等待进货的集合 */
        var dic = gameMgr.GetStorePropsInfoDic();
        // Props whose supplierID equals the id from Get停供供应商 are left out. Only signed props with
        // PurchaseCount above 0 are queued.
        int curSupplier = NewsManager.GetInstance().Get停供供应商();
        foreach (var spData in dic.Values) {
            if (spData.isSign && spData.PurchaseCount > 0 && spData.pVO.supplierID != curSupplier) msMgr.needPlaceAnOrderProps.Add(spData);
        }

        if (msMgr.needPlaceAnOrderProps.Count > 0) {
            // A truck still out from before is recovered, so the new one does not leave it behind.
            if (truckEty != null) RecoveryTruck();
            CreateNewTruck();
        }
    }

    public void CloseStore() {

    }

    /* 创建新的卡车 */
    private void CreateNewTruck() {
        // No truck is sent once the time within the current day reaches 20 * OneHourSec.
        if ((GameManager.GetInstance().GamePassTime % GameConst.OneDaySec) >= 20 * GameConst.OneHourSec) return;
        var needPlaceAnOrderProps = MyStoreManager.GetInstance().needPlaceAnOrderProps;
        if (needPlaceAnOrderProps.Count > 0) {
            StoreTruckEntityData stetyData = new StoreTruckEntityData();
            stetyData.isDC = false;

            truckEty = new StoreTruckEntity(stetyData, this);
            truckEty.SetParent(storeUI.streetLayer);
            truckEty.transform.SetAsFirstSibling();
            // Starts off to the left as the first sibling, so it is drawn behind later siblings in
            // the street layer.
            truckEty.transform.anchoredPosition = new Vector2(-550f, -25f);
            truckEty.ChangeBehavior(StoreTruckBehaviorType.stocking);

            // Registered here and removed again in RecoveryTruck.
            MyStoreManager.GetInstance().existenceTruckList.Add(stetyData);
        }
    }

    /// <summary>
    /// 回收
    /// </summary>
    public void RecoveryTruck() {
        // Called through the truck's Recovery, or by OpenStore for a truck still out; truckEty must
        // be set here.
        MyStoreManager.GetInstance().existenceTruckList.Remove(truckEty.data);
        // The data is removed from the list first, because CleanUp sets truckEty.data to null.
        truckEty.CleanUp();
        truckEty = null;
    }
}
