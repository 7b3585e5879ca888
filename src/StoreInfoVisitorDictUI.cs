/*
 * Drives a paged grid of nine visitor dictionary cards. InitData copies every visitor from the
 * game manager's dictionary into an all list and an obtained list, and counts unlocked, obtained
 * and total entries. SetMode then picks which list backs the grid and computes the page count, and
 * SetCurrPage fills the cards for one page. SetCurrPage reads the list SetMode chose, so SetMode
 * must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoVisitorDictUI : BaseUI
{
    private RectTransform itemCon;
    #region 下部分翻页数据
    private int totalPage;

    private int currPage;
    private int currMode;//1全部，其他已获得

    public int openCount;
    public int getCount;
    public int allCount;

    private List<StoreVisitorInfoData> allDataList;
    private List<StoreVisitorInfoData> getDataList;
    private List<StoreVisitorInfoData> dataList;
    #endregion
    private List<StoreInfoVisitorDictItemUI> itemList;

    /// <summary>
    /// Cards per page. InitUI builds exactly this many cards, and the paging math divides by it.
    /// </summary>
    private int pageCount = 9;


    public StoreInfoVisitorDictUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        itemCon = GetComponentByChild<RectTransform>("itemCon");
        
        allDataList = new List<StoreVisitorInfoData>();
        getDataList = new List<StoreVisitorInfoData>();
        itemList = new List<StoreInfoVisitorDictItemUI>();

        StoreInfoVisitorDictItemUI item;
        for (int i = 0; i < pageCount; i++)
        {
            item = StoreInfoVisitorDictItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }
    }

    public void InitData()
    {
        // Counters and lists are reset because InitData may run again, and getCount and allCount
        // are read from the rebuilt lists.
        openCount = 0;
        getCount = 0;

        Dictionary<int,StoreVisitorInfoData> visitorDic= BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        allDataList.Clear();
        getDataList.Clear();

        foreach (StoreVisitorInfoData data in visitorDic.Values)
        {
            allDataList.Add(data);
            if (data.isGet)
            {
                getDataList.Add(data);
            }

            if (data.isOpen)
            {
                openCount++;
            }
        }
        getCount = getDataList.Count;
        allCount = allDataList.Count;
    }

    public void SetMode(int i)
    {
        currMode = i;

        if (currMode == 1)
        {
            dataList = allDataList;
        }
        else
        {
            dataList = getDataList;
        }
        // Rounded up so a partial page counts: 20 entries give 20/9 = 2.22, so 3 pages, and an
        // empty list gives 0 pages.
        totalPage = Mathf.CeilToInt((float)dataList.Count / pageCount);
    }

    public void SetCurrPage(int p)
    {
        currPage = p;
        // Pages are 1-based, so page 2 starts at index 9. Slots past the end are hidden: the last
        // page of 20 entries shows indices 18 and 19 and hides seven cards.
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

    public int GetTotalPage()
    {
        return totalPage;
    }
}
