/*
 * Builds and switches the store floors. RenderFloor clones the CaseCon template once for each
 * floor GameManager reports, fills each clone with StoreCaseItemUI cabinets, and records both in
 * floorDic and caseItemList. The "ADD_NEW_FLOOR" event, subscribed while the UI is shown, adds one
 * more floor the same way but starts it hidden. ChangeFloor then activates only the requested
 * floor. CleanFloor runs before each rebuild and from CleanStoreData, cleaning every cabinet and
 * destroying every floor clone.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 展示楼层
/// </summary>
public class StoreFloorUI : BaseUI
{
    MyStoreManager storeMgr;
    /// <summary>
    /// 模板
    /// </summary>
    RectTransform caseCon;
    /// <summary>
    /// 柜子item集合
    /// </summary>
    List<StoreCaseItemUI> caseItemList;
    /// <summary>
    /// 载体楼层集合
    /// </summary>
    Dictionary<StoreFloorEntityData, RectTransform> floorDic;

    public StoreFloorUI(GameObject _assets)
        : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        caseCon = GetComponentByChild<RectTransform>("CaseCon");
        caseItemList = new List<StoreCaseItemUI>();
        floorDic = new Dictionary<StoreFloorEntityData, RectTransform>();
        storeMgr = BaseSingle<MyStoreManager>.GetInstance();
    }

    #region 开放接口
    /// <summary>
    /// 进入商店界面调用，搭建商店
    /// </summary>
    public void InitStoreData()
    {
        RenderFloor();
    }

    /// <summary>
    /// 退出商店界面调用
    /// </summary>
    public void CleanStoreData()
    {
        CleanFloor();
    }

    /// <summary>
    /// 开店
    /// </summary>
    public void StartStore()
    {
    }

    /// <summary>
    /// 停止营业
    /// </summary>
    public void StopStore()
    {
    }

    /// <summary>
    /// 设置层级
    /// </summary>
    public void ChangeFloor(StoreFloorEntityData sfiDA)
    {
        RectTransform currFloor;
        // Activates the floor whose key matches and hides the rest. A floor missing from the
        // dictionary leaves every floor hidden.
        foreach (StoreFloorEntityData etyDA in floorDic.Keys)
        {
            currFloor = floorDic[etyDA];
            if (etyDA == sfiDA)
            {
                currFloor.gameObject.SetActive(true);
            }
            else
            {
                currFloor.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region BaseFUNC

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first stops repeated ShowUI calls from subscribing twice.
        RemoveListener();
        eventMgr.AddListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);
    }

    protected override void RemoveListener()
    {
        eventMgr.RemoveListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);
    }
    #endregion

    /// <summary>
    /// 新楼层生成时触发
    /// </summary>
    private void OnAddNewFloorHandle(EventData e)
    {
        StoreFloorEntityData sfiDATemp = e.GetParameter<StoreFloorEntityData>("sfiDA");
        //创建底层
        RectTransform floor = GameObject.Instantiate(caseCon.gameObject, transfrom, true).transform as RectTransform;
        floor.localScale = Vector3.one;
        floor.name = sfiDATemp.floorIndex + "层";
        // Dictionary.Add throws if the same floor data arrives twice, such as a repeated event for
        // a floor that is already built.
        floorDic.Add(sfiDATemp, floor);
        //布局各个柜子
        List<StoreInsideCaseEntityData> sciDAList = sfiDATemp.caseEtyList;
        foreach (StoreInsideCaseEntityData sciDA in sciDAList)
        {
            StoreCaseItemUI cItem = StoreCaseItemUI.GetNewEntity();
            cItem.InitItem();
            cItem.ShowUI();
            cItem.SetData(sciDA);
            cItem.SetParent(floor);
            caseItemList.Add(cItem);
        }
        // A new floor stays hidden until ChangeFloor selects it.
        floor.gameObject.SetActive(false);
    }

    /// <summary>
    /// 布置楼层及地图
    /// </summary>
    private void RenderFloor()
    {
        // Clearing first lets InitStoreData run again without creating duplicate floors or
        // duplicate dictionary keys.
        CleanFloor();

        //布局楼层（根据当前有的楼层数量创建）
        List<StoreFloorEntityData> storeFloorList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        foreach (StoreFloorEntityData sfiDATemp in storeFloorList)
        {
            //创建底层
            RectTransform floor = GameObject.Instantiate(caseCon.gameObject, transfrom, true).transform as RectTransform;
            floor.localScale = Vector3.one;
            floor.name = sfiDATemp.floorIndex + "层";
            floorDic.Add(sfiDATemp, floor);
            //布局各个柜子
            List<StoreInsideCaseEntityData> sciDAList = sfiDATemp.caseEtyList;
            foreach (StoreInsideCaseEntityData sciDA in sciDAList)
            {
                StoreCaseItemUI cItem = StoreCaseItemUI.GetNewEntity();
                cItem.InitItem();
                cItem.ShowUI();
                cItem.SetData(sciDA);
                cItem.SetParent(floor);
                caseItemList.Add(cItem);
            }
        }
    }

    private void CleanFloor()
    {
        // Cabinets are cleaned up before their parent floors are destroyed. Both collections are
        // then emptied so the next build starts from nothing.
        foreach (StoreCaseItemUI item in caseItemList)
        {
            item.CleanUp();
        }
        caseItemList.Clear();
        foreach (RectTransform floor in floorDic.Values)
        {
            GameObject.Destroy(floor.gameObject);
        }
        floorDic.Clear();
    }
}
