/*
 * Lists the visitors now in the store, grouped per floor, in a paged grid of twelve rows. InitData
 * empties every floor's list and refills it from MyStoreManager's existenceVisitor entries, adding
 * each info record at most once per floor. SetFloorIndex then picks one floor's list and computes
 * its page count, and SetCurrPage fills the rows for a 1-based page. Floor lists stay in dataDic
 * across calls and are cleared, not removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoVisitorShoppingUI : BaseUI
{
    private RectTransform itemCon;
    private Text txt_visitor;

    private int totalPage;


    private int currPage;
    private int currFloorIndex;

    Dictionary<int, List<StoreVisitorInfoData>> dataDic;
    List<StoreVisitorInfoData> dataList;

    List<StoreInfoVisitorItemUI> itemList;

    private int pageCount = 12;

    public StoreInfoVisitorShoppingUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        itemCon = GetComponentByChild<RectTransform>("itemCon");
        RectTransform visitorInfoTra = GetComponentByChild<RectTransform>("visitorInfo");
        txt_visitor = visitorInfoTra.GetComponentByChild<Text>("txt_visitor");

        itemList = new List<StoreInfoVisitorItemUI>();
        dataDic = new Dictionary<int, List<StoreVisitorInfoData>>();
        dataList = new List<StoreVisitorInfoData>();

        StoreInfoVisitorItemUI item;
        for (int i = 0; i < pageCount; i++)
        {
            item = StoreInfoVisitorItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }
    }

    public void InitData()
    {
        List<StoreVisitorEntityData> visitorEtyList = BaseSingle<MyStoreManager>.GetInstance().existenceVisitor;

        // Clearing in place empties a floor whose visitors all left, and dataList, which may point
        // at one of these lists, stays the same object.
        foreach (List<StoreVisitorInfoData> list in dataDic.Values)
        {
            list.Clear();
        }

        List<StoreVisitorInfoData> datas;
        foreach (StoreVisitorEntityData data in visitorEtyList)
        {
            datas = GetDataList(data.floorIndex);
            // Several entities on a floor can share one info record, and this check keeps one row
            // per record.
            if (!datas.Contains(data.sviDA))
            {
                datas.Add(data.sviDA);
            }
        }
    }

    private  List<StoreVisitorInfoData> GetDataList(int index)
    {
        List<StoreVisitorInfoData> dl;
        // The first request for a floor index stores an empty list, so SetFloorIndex works on
        // floors with no visitors.
        if (!dataDic.TryGetValue(index,out dl))
        {
            dl = new List<StoreVisitorInfoData>();
            dataDic.Add(index,dl);
        }
        return dl;
    }

    public void SetFloorIndex(int index)
    {
        currFloorIndex = index;
        dataList = GetDataList(currFloorIndex);
        // For example, 13 visitors give 2 pages, and the second page shows one row and hides
        // eleven.
        totalPage= Mathf.CeilToInt((float)dataList.Count / pageCount);
    }

    public void SetCurrPage(int p)
    {
        currPage = p;
        int begin = (currPage - 1) * pageCount;
        for (int i = 0; i < pageCount; i++)
        {
            if (dataList.Count > i + begin)
            {
                StoreVisitorInfoData staData = dataList[i + begin];
                itemList[i].ShowUI();
                itemList[i].SetData(staData);
            }
            else
            {
                itemList[i].HideUI();
            }
        }
    }

    public void SetTips(string s)
    {
        txt_visitor.text = s;
    }

    public int GetTotalPage()
    {
        return totalPage;
    }
}
