/*
 * Manages the clerk entities shown on the storefront UI. It builds them from the game manager's
 * clerk data, places them into UI layers, and runs their Update methods through one multicast
 * delegate. It also reacts to hire, upgrade, mission and fire events. The expected order is the
 * constructor, then InitStoreData to create clerks, then StartStore to subscribe listeners and
 * hook Update methods, and finally StopStore to undo both. OpenStore rebuilds MyStoreManager's
 * shared emptyCaseBoxList before handing off to executeMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class StoreClerkMgr
{
    //这层楼里的店员列表
    public List<StoreClerkEntity> clerkList;
    //店员站位的高度
    public Dictionary<int, float> clerkStorePosYDic;
    /// <summary>
    /// Supplies the counter, street and per-floor parents that SetClerkLayer attaches clerks to.
    /// </summary>
    public StorefrontUI storeUI;
    public StoreClerkExecuteMgr executeMgr;
    /// <summary>
    /// Holds each clerk's Update plus executeMgr.Update. Handlers are added in StartStore and
    /// OnGetNewClerkHandle, removed one at a time in RecoveryClerk, and dropped all at once in
    /// StopStore.
    /// </summary>
    private Action updateFun;
    public StoreClerkMgr(StorefrontUI _storeUI)
    {
        storeUI = _storeUI;
        clerkStorePosYDic = new Dictionary<int, float>();
        // Keys 1 to 5 are the standing rows used by SetClerkLayer. Layers 0 and 6 have no entry
        // because they keep y at 0.
        clerkStorePosYDic.Add(1, 281);
        clerkStorePosYDic.Add(2, 115);
        clerkStorePosYDic.Add(3, -53);
        clerkStorePosYDic.Add(4, -218);
        clerkStorePosYDic.Add(5, -380);
        clerkList = new List<StoreClerkEntity>();
        executeMgr = new StoreClerkExecuteMgr(this);
    }
    //解雇店员
    void OnFireClerkHandle(EventData e)
    {
        ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
        // Compares data with ==, and the break hands only the first matching clerk to ClerkFire.
        for (int i = 0; i < clerkList.Count; i++)
        {
            var clerkEty = clerkList[i];
            if (clerkEty.data == clerkDA)
            {
                executeMgr.ClerkFire(clerkEty);
                break;
            }
        }
    }
    //处理真人对于店员的操作
    void OnMissionClerkHandle(EventData e)
    {
        ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
        foreach (var clerkEty in clerkList)
        {
            // As with firing, only the first clerk whose data matches is passed to ClerkMission.
            if (clerkEty.data == clerkDA && clerkEty.data == clerkDA)
            {
                executeMgr.ClerkMission(clerkEty);
                break;
            }
        }
    }
    //升级店员
    void OnUpgradeClerkHandle(EventData e)
    {
        ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
        foreach (var clerkEty in clerkList)
        {
            // There is no break here, so every entity sharing this data gets the recalculated
            // speed.
            if (clerkEty.data == clerkDA)
            {
                clerkEty.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(clerkDA);
            }
        }
    }
    //获取新店员
    void OnGetNewClerkHandle(EventData e)
    {
        ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
        StoreClerkEntity clerkEty = new StoreClerkEntity(clerkDA, this);
        clerkEty.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(clerkDA);
        //放入列表
        clerkList.Add(clerkEty);
        // A hired clerk starts at x -440 on the street, while CreateClerk puts existing clerks at
        // x 440 behind the counter. SetClerkLayer keeps this x and sets y to 0.
        clerkEty.transform.anchoredPosition = new Vector2(-440, 0);
        //获取新店员，直接放在街道上
        SetClerkLayer(clerkEty, 0, 6);
        //执行新店员行为
        clerkEty.ChangeBehavior(StoreClerkBehaviorType.newGay);
        // The clerk is hooked in directly because StartStore only subscribed the clerks that were
        // in the list when it ran.
        updateFun += clerkEty.Update;

    }
    //初始化时的逻辑
    public void InitStoreData()
    {
        //创建店员
        CreateClerk();
    }
    //清除时的逻辑
    public void CleanStoreData()
    {
        CleanAllClerk();
    }
    //开始营业
    public void StartStore()
    {
        BaseSingle<EventManager>.GetInstance().AddListener("GET_NEW_CLERK", OnGetNewClerkHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("UPGRADE_CLERK", OnUpgradeClerkHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("MISSION_CLERK", OnMissionClerkHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("FIRE_CLERK", OnFireClerkHandle);

        // Calling StartStore twice without StopStore in between would add every Update twice,
        // because delegates keep duplicate handlers.
        foreach (var clerkEty in clerkList)
        {
            updateFun += clerkEty.Update;
        }
        updateFun += executeMgr.Update;
    }
    //结束营业
    public void StopStore()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("GET_NEW_CLERK", OnGetNewClerkHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("UPGRADE_CLERK", OnUpgradeClerkHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("MISSION_CLERK", OnMissionClerkHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("FIRE_CLERK", OnFireClerkHandle);

        // Clearing the delegate stops every clerk and executeMgr.Update at once, but the clerks
        // stay in clerkList.
        updateFun = null;
    }
    //对于空柜子格的统计，虽然空柜子格能通过循环获取到，但因为循环太过频繁，再加上一些开业的准备时间，
    //可以使用一个列表来储存这些信息，降低循环的频率
    public void OpenStore()
    {
        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        GameManager gMgr = BaseSingle<GameManager>.GetInstance();
        // The shared list is rebuilt from scratch each time. A box is added when it has props and
        // is either in the box, or holds stock on a shelf that is not an auto shelf.
        msm.emptyCaseBoxList.Clear();
        var floorList = gMgr.GetStoreFloorEtyList();
        foreach (var floorEty in floorList)
        {
            var caseList = floorEty.caseEtyList;
            foreach (var caseEty in caseList)
            {
                if (caseEty.IsActivity && caseEty.IsShelf)
                {
                    var shelfData = caseEty.function as SCBaseShelfFunctionData;
                    foreach (var boxEty in shelfData.boxList)
                    {
                        if (boxEty.HasProps())
                        {
                            if (boxEty.IsInBox)
                            {
                                msm.emptyCaseBoxList.Add(boxEty.itemUI);
                            }
                            else if (boxEty.shelfFDA.SCType != StoreCaseFunctionType.autoShelf && boxEty.HasStock())
                            {
                                msm.emptyCaseBoxList.Add(boxEty.itemUI);
                            }
                        }
                    }
                }
            }

        }
        // Called only after emptyCaseBoxList has been filled.
        executeMgr.OpenStore();
    }
    //关闭营业
    public void CloseStore()
    {
        executeMgr.CloseStore();
    }
    public void StartFair()
    {
        foreach (var clerkEty in clerkList)
        {
            // Clerks that have a mission or have been fired keep their current behavior, and this
            // same filter is used in StopFair.
            if (!clerkEty.data.HasMission() && !clerkEty.data.isFire)
            {
                clerkEty.ChangeBehavior(StoreClerkBehaviorType.startFair);
            }
        }
    }
    public void StopFair()
    {
        foreach (var clerkEty in clerkList)
        {
            if (!clerkEty.data.HasMission() && !clerkEty.data.isFire)
            {
                clerkEty.ChangeBehavior(StoreClerkBehaviorType.stopFair);
            }

        }
    }

    public void Update()
    {
        // updateFun is null before StartStore and after StopStore, so Update does nothing in those
        // states.
        if (updateFun != null)
        {
            updateFun();
        }
    }
    //创造并放置店员到第0层
    private void CreateClerk()
    {
        // Copies the dictionary values into a list so the loop works on a fixed snapshot.
        List<ClerkData> list = new List<ClerkData>(BaseSingle<GameManager>.GetInstance().GetClerkDic().Values);
        foreach (var clerkDA in list)
        {
            StoreClerkEntity clerkEty = new StoreClerkEntity(clerkDA, this);
            clerkEty.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(clerkDA);
            //放入列表
            clerkList.Add(clerkEty);
            //店员初始位置
            clerkEty.transform.anchoredPosition = new Vector2(440, 0);
            //设在第一层柜台后
            SetClerkLayer(clerkEty, 0, 0);
        }
    }
    /// <summary>
    /// 回收店员预设
    /// </summary>
    public void RecoveryClerk(StoreClerkEntity clerkEty)
    {
        // Unhooking first means the removed clerk's Update is no longer run once it has been
        // cleaned up.
        updateFun -= clerkEty.Update;
        clerkList.Remove(clerkEty);
        clerkEty.CleanUp();
    }
    private void CleanAllClerk()
    {
        foreach (var clerkEty in clerkList)
        {
            // Only cleans the entities; their Update handlers stay in updateFun until StopStore
            // clears it.
            clerkEty.CleanUp();
        }
        clerkList.Clear();
    }
    public void CleanUp()
    {
        // After this, SetClerkLayer can no longer place clerks, because both the UI reference and
        // the row heights are gone.
        clerkStorePosYDic.Clear();
        clerkStorePosYDic = null;
        storeUI = null;
    }
    /// <summary>
    /// 设置店员所在的层次
    /// </summary>
    /// <param name="clerkEty">店员实体</param>
    /// <param name="floor">层数，0代表所有层</param>
    /// <param name="layer">所在的位置，1到5代表最上层到最下层，0代表柜台后,6代表店外</param>
    public void SetClerkLayer(StoreClerkEntity clerkEty, int floor, int layer)
    {
        // Keeps x and resets y to 0. For example, floor 2 with layer 3 parents the clerk to
        // floorDic[2] and then sets y to -53 from the dictionary.
        Vector2 stPos = clerkEty.transform.anchoredPosition;
        stPos = new Vector2(stPos.x, 0);
        if (layer == 0)
        {
            //柜台里面的
            clerkEty.SetParent(storeUI.clerkCounterLayer);

        }
        else if (layer == 6)
        {
            //店外面的
            clerkEty.SetParent(storeUI.streetLayer);
        }
        else
        {
            clerkEty.SetParent(storeUI.floorDic[floor]);
            stPos = new Vector2(stPos.x, clerkStorePosYDic[layer]);
        }
        clerkEty.transform.anchoredPosition = stPos;
        clerkEty.layerIndex = layer;
        clerkEty.floorIndex = floor;
    }

}
