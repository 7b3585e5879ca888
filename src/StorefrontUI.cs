/*
 * Builds and drives the store scene: front counter items under counterCon, one container per floor
 * under storeLayer, and three sub-managers for clerks, visitors and trucks. Each sub-manager
 * receives the same lifecycle calls and the per-frame Update. InitStoreData lays out the counters
 * and floors, and StartStore fills the manager's free counter list and starts listening for new
 * floors. OpenStore and CloseStore also move the gate, while StopStore and CleanStoreData undo the
 * earlier steps. ChangeFloor picks which floor's container is visible and whose popularity is
 * shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 店铺界面组件
/// </summary>
public class StorefrontUI : BaseUI {

    #region 视图
    /// <summary>
    /// 柜台集合
    /// </summary>
    public RectTransform counterCon;
    /// <summary>
    /// 营业员柜台层
    /// </summary>
    public RectTransform clerkCounterLayer;
    /// <summary>
    /// 店铺层-盛放楼层组件的容器
    /// </summary>
    public RectTransform storeLayer;
    /// <summary>
    /// 街道层
    /// </summary>
    public RectTransform streetLayer;
    #endregion

    #region 数据
    /// <summary>
    /// 店铺经理
    /// </summary>
    private MyStoreManager storeMgr;
    /// <summary>
    /// 营业员管理
    /// </summary>
    private StoreClerkMgr clerkMgr;
    /// <summary>
    /// 游客管理
    /// </summary>
    private StoreVisitorMgr visitorMgr;
    /// <summary>
    /// 卡车管理
    /// </summary>
    private StoreTruckMgr truckMgr;
    #endregion

    /// <summary>
    /// Maps a floor index to its container under storeLayer; clerk behaviours parent tip icons to
    /// these by the clerk's floor index.
    /// </summary>
    public Dictionary<int, RectTransform> floorDic;
    /// <summary>
    /// 柜台列表
    /// </summary>
    public List<StoreFrontCaseItemUI> frontCaseItemList;

    /// <summary>
    /// 门
    /// </summary>
    private RectTransform img_gate;
    /// <summary>
    /// 人气值
    /// </summary>
    private Text txt_pop;

    /// <summary>
    /// 门 移动runner
    /// </summary>
    private GameRunner gateRunner;
    /// <summary>
    /// The step the gate runner calls each tick; setting it to null makes the next tick stop the
    /// runner.
    /// </summary>
    private Action gateFun;

    /// <summary>
    /// 游戏管理
    /// </summary>
    private GameManager gameMgr;

    /// <summary>
    /// 当前选中楼层框架的数据
    /// </summary>
    private StoreFloorEntityData sfiDA;

    public StorefrontUI(GameObject _assets) : base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();

        counterCon = GetComponentByChild<RectTransform>("counterCon");
        clerkCounterLayer = GetComponentByChild<RectTransform>("clerkCounterLayer");
        storeLayer = GetComponentByChild<RectTransform>("storeLayer");
        streetLayer = GetComponentByChild<RectTransform>("streetLayer");

        img_gate = GetComponentByChild<RectTransform>("gateCon");
        // Finds gateCon first and then img_gate inside it; only the inner transform is kept and
        // moved.
        img_gate = UIUtility.GetComponentByChild<RectTransform>(img_gate, "img_gate");
        RectTransform board = GetComponentByChild<RectTransform>("board");
        txt_pop = UIUtility.GetComponentByChild<Text>(board, "txt_pop");
        

        clerkMgr = new StoreClerkMgr(this);
        visitorMgr = new StoreVisitorMgr(this);
        truckMgr = new StoreTruckMgr(this);

        storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        gameMgr = BaseSingle<GameManager>.GetInstance();

        frontCaseItemList = new List<StoreFrontCaseItemUI>();
        floorDic = new Dictionary<int, RectTransform>();

        // Created idle; OpenStore and CloseStore start it after choosing the gate direction.
        gateRunner = new GameRunner(OnRunnerHandle, 0f, 0f);
    }

    /// <summary>
    /// 初始化门店数据
    /// </summary>
    public void InitStoreData() {
        RenderFrontCase();
        // 创建楼层
        CreateFloor();

        // Emptied here and refilled only in StartStore.
        storeMgr.freeCounterList.Clear();

        clerkMgr.InitStoreData();
        visitorMgr.InitStoreData();
        truckMgr.InitStoreData();
    }

    /// <summary>
    /// 清空门店数据
    /// </summary>
    public void CleanStoreData() {
        CleanFrontCase();

        clerkMgr.CleanStoreData();
        visitorMgr.CleanStoreData();
        truckMgr.CleanStoreData();

        foreach (RectTransform r_tf in floorDic.Values) {
            UnityEngine.Object.Destroy(r_tf.gameObject);
        }
        floorDic.Clear();

        // Removes only the listener on the floor that ChangeFloor selected.
        if (sfiDA != null) {
            sfiDA.onFloorPopChange.RemoveListener(OnFloorFameChangeHandle);
        }
    }

    /// <summary>
    /// 开始营业
    /// </summary>
    public void StartStore() {
        List<StoreFrontCaseEntityData> fcList = BaseSingle<GameManager>.GetInstance().GetStoreFrontCaseEtyList();
        foreach (StoreFrontCaseEntityData da in fcList) {
            // Only active manual counters become free counters, and each is reset to not paying.
            if (da.IsActivity && da.IsManualCounter) {
                SCManualCounterFunctionData counterDA = da.function as SCManualCounterFunctionData;
                counterDA.isPaymenting = false;
                storeMgr.freeCounterList.Add(counterDA);
            }
        }

        clerkMgr.StartStore();
        visitorMgr.StartStore();
        truckMgr.StartStore();

        // New floor events are handled only while the store runs.
        AddListener();
    }

    /// <summary>
    /// 结束营业
    /// </summary>
    public void StopStore() {
        storeMgr.freeCounterList.Clear();
        clerkMgr.StopStore();
        visitorMgr.StopStore();
        truckMgr.StopStore();

        RemoveListener();
    }

    /// <summary>
    /// 切换楼层
    /// </summary>
    /// <param name="_sfiDA"></param>
    public void ChangeFloor(StoreFloorEntityData _sfiDA) {
        if (sfiDA != null) {
            sfiDA.onFloorPopChange.RemoveListener(OnFloorFameChangeHandle);
        }

        // The listener moves from the old floor to the new one, so the popularity shown follows
        // the selected floor.
        sfiDA = _sfiDA;
        sfiDA.onFloorPopChange.AddListener(OnFloorFameChangeHandle);

        int floorIndex = sfiDA.floorIndex;
        RectTransform rTf;
        foreach (int index in floorDic.Keys) {
            rTf = floorDic[index];
            // Only the selected floor's container is active; all others are hidden.
            if (index == floorIndex) {
                rTf.gameObject.SetActive(true);
            } else {
                rTf.gameObject.SetActive(false);
            }
        }

        RenderPop();
    }

    private void OnFloorFameChangeHandle(EventData e) {
        RenderPop();
    }

    /// <summary>
    /// 渲染店铺人气
    /// </summary>
    private void RenderPop() {
        int pop = sfiDA.Pop;
        // The feedback effect scales the popularity and the product is truncated. Pop 200 with
        // effect 0.15 shows 230, and a negative effect lowers the value.
        pop += (int)(pop * BaseSingle<FeedbackManager>.GetInstance().GetFeedbackEffect());
        txt_pop.text = pop + string.Empty;
    }

    /// <summary>
    /// 开门
    /// </summary>
    public void OpenStore() {
        gateFun = OpenGate;
        gateRunner.Start();

        visitorMgr.OpenStore();
        clerkMgr.OpenStore();
        truckMgr.OpenStore();
        
        RenderPop();
    }
    /// <summary>
    /// 关门
    /// </summary>
    public void CloseStore() {
        gateFun = CLoseGate;
        gateRunner.Start();

        visitorMgr.CloseStore();
        clerkMgr.CloseStore();
        truckMgr.CloseStore();
    }

    /// <summary>
    /// 召开集市
    /// </summary>
    public void StartFair() {
        clerkMgr.StartFair();
    }

    /// <summary>
    /// 结束集市
    /// </summary>
    public void StopFair() {
        clerkMgr.StopFair();
    }

    /// <summary>
    /// 清除门店游客
    /// </summary>
    public void CleanStoreVisitor() {
        visitorMgr.CleanStoreVisitor();
    }

    public override void ShowUI() {
        base.ShowUI();
    }

    public override void HideUI() {
        base.HideUI();
    }

    protected override void AddListener() {
        // Removing first keeps repeated StartStore calls from registering the handler twice.
        RemoveListener();

        eventMgr.AddListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);
    }

    protected override void RemoveListener() {
        eventMgr.RemoveListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);
    }

    private void OnAddNewFloorHandle(EventData e) {
        StoreFloorEntityData sfiDA = e.GetParameter<StoreFloorEntityData>("sfiDA");

        RectTransform r_tf = new GameObject().AddComponent<RectTransform>();
        r_tf.SetParent(storeLayer);
        r_tf.anchoredPosition = Vector2.zero;
        r_tf.sizeDelta = Vector2.zero;
        r_tf.localScale = Vector3.one;
        r_tf.name = sfiDA.floorIndex + "层";
        // Dictionary.Add throws if the floor index is already present. The container starts hidden
        // until ChangeFloor selects it.
        floorDic.Add(sfiDA.floorIndex, r_tf);
        r_tf.gameObject.SetActive(false);
    }

    /// <summary>
    /// 渲染门口柜台
    /// </summary>
    private void RenderFrontCase() {
        // 清除旧数据
        CleanFrontCase();

        // 生成新数据
        List<StoreFrontCaseEntityData> fcList = BaseSingle<GameManager>.GetInstance().GetStoreFrontCaseEtyList();
        StoreFrontCaseItemUI item;
        float itemW = 83f;
        // Items sit 83 units apart, shifted left by half the row width plus one item. With three
        // counters offsetX is 83, so x comes out at -166, -83 and 0.
        float offsetX = itemW * (fcList.Count - 1) * 0.5f;
        for (int i = 0; i < fcList.Count; i++) {
            item = StoreFrontCaseItemUI.GetNewEntity();
            item.ShowUI();
            item.SetData(fcList[i]);
            item.SetParent(counterCon);
            item.transfrom.anchoredPosition = new Vector2(i * itemW - (offsetX + itemW), 0);

            frontCaseItemList.Add(item);
        }
    }

    /// <summary>
    /// 清除柜台
    /// </summary>
    private void CleanFrontCase() {
        foreach (StoreFrontCaseItemUI item in frontCaseItemList) {
            item.CleanUp();
        }
        frontCaseItemList.Clear();
    }

    /// <summary>
    /// 生成楼层组件
    /// </summary>
    private void CreateFloor() {
        // Destroys the existing containers, then creates one per floor entity, named after its
        // index; they stay active until ChangeFloor runs.
        foreach (RectTransform r_tf in floorDic.Values) {
            UnityEngine.Object.Destroy(r_tf.gameObject);
        }

        List<StoreFloorEntityData> list = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        RectTransform rTf;
        foreach (StoreFloorEntityData each in list) {
            rTf = new GameObject().AddComponent<RectTransform>();
            rTf.SetParent(storeLayer);
            rTf.anchoredPosition = Vector2.zero;
            rTf.sizeDelta = Vector2.zero;
            rTf.localScale = Vector3.one;
            rTf.name = each.floorIndex + "层";
            floorDic.Add(each.floorIndex, rTf);
        }
    }


    /// <summary>
    /// Forwards the frame to clerks, visitors and trucks, in that order.
    /// </summary>
    public void Update() {
        clerkMgr.Update();
        visitorMgr.Update();
        truckMgr.Update();
    }

    /// <summary>
    /// 隐藏营业员和游客
    /// </summary>
    public void HideEntity() {
        // The counter container stays visible; only the clerk counter, store and street layers are
        // hidden.
        clerkCounterLayer.gameObject.SetActive(false);
        storeLayer.gameObject.SetActive(false);
        streetLayer.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示营业员和游客
    /// </summary>
    public void ShowEntity() {
        clerkCounterLayer.gameObject.SetActive(true);
        storeLayer.gameObject.SetActive(true);
        streetLayer.gameObject.SetActive(true);
    }


    private void OnRunnerHandle(float t) {
        if (gateFun != null) {
            gateFun();
        } else {
            gateRunner.Stop();
        }
    }

    private void OpenGate() {
        Vector2 pos = img_gate.anchoredPosition;
        // Moves up 150 units a second and stops at 217, about 1.45 seconds from fully closed.
        pos.y += Time.deltaTime * 150;
        if (pos.y >= 217f) {
            pos.y = 217f;
            gateFun = null;
        }
        img_gate.anchoredPosition = pos;
    }

    private void CLoseGate() {
        Vector2 pos = img_gate.anchoredPosition;
        pos.y -= Time.deltaTime * 150;
        // Moves down at the same speed and stops at 0, then clears gateFun so the runner stops.
        if (pos.y <= 0) {
            pos.y = 0;
            gateFun = null;
        }
        img_gate.anchoredPosition = pos;
    }
}
