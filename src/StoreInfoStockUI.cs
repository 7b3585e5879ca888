/*
 * Shows the store's signed stock items as a paged chart of twelve reusable rows, split between
 * items on sale on a chosen floor and items not on sale. On each show, InitData groups the items
 * from GameManager into dataDic by sale floor, with key -1 for unsold items, rebuilds the floor
 * buttons and resets to on-sale mode and floor 0. RenderPanel then puts the list for the current
 * mode and floor into dataList, counts pages and draws page 1 and the totals row. Button handlers
 * change the mode, floor, page or info mode and redraw through these same methods. Listeners are
 * attached on show and removed on hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoStockUI : BaseUI
{
    /// <summary>
    /// 在售按钮 未售按钮
    /// </summary>
    private Button btn_onsale, btn_unsale;
    /// <summary>
    /// 楼层容器
    /// </summary>
    private GameObject floorCon;
    private Button btn_selectfloorItem;
    private List<Button> floorBtnList;

    /// <summary>
    /// 销售统计 目标客户 切换按钮
    /// </summary>
    private Button btn_change;

    /// <summary>
    /// 标题1
    /// </summary>
    private Text txt_title1;
    /// <summary>
    /// 标题2
    /// </summary>
    private Text txt_title2;
    /// <summary>
    /// 标题3
    /// </summary>
    private Text txt_title3;
    /// <summary>
    /// 标题4
    /// </summary>
    private Text txt_title4;
    /// <summary>
    /// 标题5
    /// </summary>
    private Text txt_title5;
    /// <summary>
    ///	页数
    /// </summary>
    private Text txt_page;
    /// <summary>
    ///	上一页 下一页
    /// </summary>
    private Button btn_prePage, btn_nextPage;

    /// <summary>
    /// 仓库容量
    /// </summary>
    private Text txt_stock;

    /// <summary>
    /// 展示项容器
    /// </summary>
    private RectTransform itemCon;
    /// <summary>
    /// Rows per page, and also the number of chart row items built once in InitUI, so SetCurrPage
    /// can index itemList up to this count.
    /// </summary>
    private int pageCount = 12;

    /// <summary>
    /// 全体顾客统计
    /// </summary>
    private Text txt_total1, txt_total2, txt_total3, txt_total4, txt_total5;
    /// <summary>
    /// 全体顾客容器
    /// </summary>
    private GameObject totalCon;

    /// <summary>
    /// 所有数据
    /// </summary>
    private Dictionary<int, List<StorePropsInfoData>> dataDic;
    /// <summary>
    /// 当前显示数据
    /// </summary>
    private List<StorePropsInfoData> dataList;
    private List<StoreInfoStockChartItemUI> itemList;
    /// <summary>
    /// Stock view: 1 shows the items on sale on currFloorIndex, and any other value (2) shows the
    /// unsold list under key -1.
    /// </summary>
    private int currMode;
    /// <summary>
    /// totalPage is 0 when dataList is empty, and currPage counts from 1.
    /// </summary>
    private int totalPage;
    private int currPage;

    /// <summary>
    /// 当前信息模式 1-销售统计 2-目标客户
    /// </summary>
    private int currInfoMode;
    /// <summary>
    /// 当前楼层 -1未陈列
    /// </summary>
    private int currFloorIndex;

    public StoreInfoStockUI(GameObject _assets) : base(_assets) { }

    public static StoreInfoStockUI GetNewEntity()
    {
        // Each call instantiates a fresh copy of the prefab from Resources and wraps it.
        GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/StoreInfoStockUI"));
        return new StoreInfoStockUI(obj);
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform tran;
        tran = GetComponentByChild<RectTransform>("headInfo");
        btn_onsale = UIUtility.GetComponentByChild<Button>(tran, "btn_onsale");
        btn_unsale = UIUtility.GetComponentByChild<Button>(tran, "btn_unsale");
        tran = UIUtility.GetComponentByChild<RectTransform>(tran, "floorCon");
        floorCon = tran.gameObject;
        btn_selectfloorItem = UIUtility.GetComponentByChild<Button>(tran, "btn_selectfloorItem");
        // The floor button found in the prefab is only a template: it is hidden, and InitData
        // clones it once for each floor.
        btn_selectfloorItem.gameObject.SetActive(false);

        tran = GetComponentByChild<RectTransform>("bottomCon");
        txt_page = UIUtility.GetComponentByChild<Text>(tran, "txt_page");
        btn_prePage = UIUtility.GetComponentByChild<Button>(tran, "btn_prePage");
        btn_nextPage = UIUtility.GetComponentByChild<Button>(tran, "btn_nextPage");

        tran = GetComponentByChild<RectTransform>("stockInfo");
        txt_stock = UIUtility.GetComponentByChild<Text>(tran, "txt_stock");

        tran = GetComponentByChild<RectTransform>("FloorChartCon");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(tran, "itemCon");

        RectTransform total = UIUtility.GetComponentByChild<RectTransform>(tran, "total");
        totalCon = total.gameObject;
        RectTransform tmp;
        tmp = UIUtility.GetComponentByChild<RectTransform>(total, "total1");
        txt_total1 = UIUtility.GetComponentByChild<Text>(tmp, "text");
        tmp = UIUtility.GetComponentByChild<RectTransform>(total, "total2");
        txt_total2 = UIUtility.GetComponentByChild<Text>(tmp, "text");
        tmp = UIUtility.GetComponentByChild<RectTransform>(total, "total3");
        txt_total3 = UIUtility.GetComponentByChild<Text>(tmp, "text");
        tmp = UIUtility.GetComponentByChild<RectTransform>(total, "total4");
        txt_total4 = UIUtility.GetComponentByChild<Text>(tmp, "text");
        tmp = UIUtility.GetComponentByChild<RectTransform>(total, "total5");
        txt_total5 = UIUtility.GetComponentByChild<Text>(tmp, "text");

        RectTransform title = UIUtility.GetComponentByChild<RectTransform>(tran, "title");
        tmp = UIUtility.GetComponentByChild<RectTransform>(title, "title1");
        txt_title1 = UIUtility.GetComponentByChild<Text>(tmp, "text");
        btn_change = UIUtility.GetComponentByChild<Button>(tmp, "btn");
        tmp = UIUtility.GetComponentByChild<RectTransform>(title, "title2");
        txt_title2 = UIUtility.GetComponentByChild<Text>(tmp, "text");
        tmp = UIUtility.GetComponentByChild<RectTransform>(title, "title3");
        txt_title3 = UIUtility.GetComponentByChild<Text>(tmp, "text");
        tmp = UIUtility.GetComponentByChild<RectTransform>(title, "title4");
        txt_title4 = UIUtility.GetComponentByChild<Text>(tmp, "text");
        tmp = UIUtility.GetComponentByChild<RectTransform>(title, "title5");
        txt_title5 = UIUtility.GetComponentByChild<Text>(tmp, "text");

        dataDic = new Dictionary<int, List<StorePropsInfoData>>();
        dataList = new List<StorePropsInfoData>();
        itemList = new List<StoreInfoStockChartItemUI>();
        // The twelve rows are created once and reused for every page; on a page with fewer items
        // the spare rows are cleared, not destroyed.
        for (int i = 0; i < pageCount; i++)
        {
            StoreInfoStockChartItemUI item = StoreInfoStockChartItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }
        // Starts empty and is filled by InitData, so floor buttons exist only after the first
        // ShowUI.
        floorBtnList = new List<Button>();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // InitData must run before AddListener so that floor buttons created there also get click
        // listeners; SetInfoMode draws totals from the old dataList, which RenderPanel then
        // replaces and redraws.
        InitData();
        AddListener();
        SetInfoMode(1);
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps handlers from being registered twice when ShowUI runs again without
        // a HideUI in between.
        RemoveListener();

        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_onsale.onClick.AddListener(OnBtnOnsaleClickHandle);
        btn_unsale.onClick.AddListener(OnBtnUnSaleClickHandle);
        btn_change.onClick.AddListener(OnBtnChangeClickHandle);

        foreach (Button b in floorBtnList)
        {
            AddBtnListener(b);
        }
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_onsale.onClick.RemoveListener(OnBtnOnsaleClickHandle);
        btn_unsale.onClick.RemoveListener(OnBtnUnSaleClickHandle);
        btn_change.onClick.RemoveListener(OnBtnChangeClickHandle);

        foreach (Button b in floorBtnList)
        {
            // Floor buttons hold only the lambda from AddBtnListener, so clearing all their
            // listeners is enough here.
            b.onClick.RemoveAllListeners();
        }
    }

    private void OnBtnChangeClickHandle()
    {
        // Toggles between sales stats (1) and target customers (2); only the headers, row modes
        // and totals are refreshed, and the page stays where it is.
        if (currInfoMode == 1) SetInfoMode(2);
        else SetInfoMode(1);
    }

    private void AddBtnListener(Button b)
    {
        b.onClick.AddListener(() =>
        {
            // The button's name holds its floor index, set when it was cloned, so parsing it gives
            // the key into dataDic.
            SetFloorIndex(int.Parse(b.name));
            RenderPanel();
        });
    }

    private void OnBtnOnsaleClickHandle()
    {
        // Clicking the tab that is already active does nothing, which keeps the current page.
        if (currMode != 1)
        {
            SetMode(1);
            RenderPanel();
        }
    }

    private void OnBtnUnSaleClickHandle()
    {
        if (currMode != 2)
        {
            SetMode(2);
            RenderPanel();
        }
    }

    private void OnBtnNextPageClickHandle()
    {
        // Page bounds are checked here as well as through the disabled buttons set in SetCurrPage.
        if (currPage < totalPage) SetCurrPage(currPage + 1);
    }

    private void OnBtnPrePageClickHandle()
    {
        if (currPage > 1) SetCurrPage(currPage - 1);
    }

    private void InitData()
    {
        // The dictionary values are copied into a new list before grouping.
        List<StorePropsInfoData> tmpList = new List<StorePropsInfoData>(BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic().Values);

        // Lists from the previous show are cleared, not removed, so their keys stay in dataDic and
        // GetDataList returns the same list instances.
        foreach (List<StorePropsInfoData> spidList in dataDic.Values)
        {
            spidList.Clear();
        }
        int total = 0;
        foreach (StorePropsInfoData spiDA in tmpList)
        {
            // Only items with isSign are grouped and add their storeCount to the capacity total;
            // all other items are skipped.
            if (spiDA.isSign)
            {
                // On-sale items go under their SellFloorIndex, and all others share key -1, the
                // unsold list. Example: items on floors 0, 0 and 2 plus one unsold item give key 0
                // with two items, key 2 with one and key -1 with one.
                if (spiDA.IsOnSell) AddDataDicItem(spiDA.SellFloorIndex, spiDA);
                else AddDataDicItem(-1, spiDA);

                total += spiDA.storeCount;
            }
        }
        // Shown as used/capacity: storeCount 30 and 50 against a capacity of 200 gives 80/200.
        txt_stock.text = "当前仓库总容量：" + total + "/" + BaseSingle<MyStoreManager>.GetInstance().StoreCapacity;


        List<StoreFloorEntityData> floorList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        Button tmpB;
        // Buttons are matched to floors by position: a new button is cloned from the template for
        // each floor past the existing count, and existing buttons are simply shown again.
        int btnListCount = floorBtnList.Count;
        int i = 0;
        for (int j = 0; j < floorList.Count; j++)
        {
            if (j >= btnListCount)
            {
                tmpB = UnityEngine.Object.Instantiate<GameObject>(btn_selectfloorItem.gameObject).GetComponent<Button>();
                tmpB.transform.SetParent(floorCon.transform);
                // The name is the zero-based floorIndex read by the click handler and
                // SetFloorIndex, while the label shows floorIndex + 1, so floor 0 reads 1.
                tmpB.name = floorList[j].floorIndex + string.Empty;
                UIUtility.GetComponentByChild<Text>(tmpB.transform, "Text").text = (floorList[j].floorIndex + 1) + string.Empty;
                tmpB.gameObject.SetActive(true);
                floorBtnList.Add(tmpB);
            }
            else
            {
                floorBtnList[j].gameObject.SetActive(true);
            }
            i++;
        }
        // Buttons beyond the current floor count are hidden but kept for reuse. With 3 floors and
        // 5 buttons, i ends at 3 and buttons 3 and 4 are hidden.
        for (int j = i; j < btnListCount; j++)
        {
            floorBtnList[j].gameObject.SetActive(false);
        }

        // Resets the view to on-sale mode on floor 0 on every show; RenderPanel is not called here
        // because ShowUI calls it.
        SetMode(1);
        SetFloorIndex(0);
    }

    private void AddDataDicItem(int index, StorePropsInfoData spiDA)
    {
        // GetDataList creates the list for a key on first use, so adding an item for a new floor
        // needs no check.
        List<StorePropsInfoData> list = GetDataList(index);
        list.Add(spiDA);
    }

    private void RenderPanel()
    {
        // In mode 2 the floor is ignored and the unsold list under -1 is used.
        if (currMode == 1)
        {
            dataList = GetDataList(currFloorIndex);
        }
        else
        {
            dataList = GetDataList(-1);
        }

        // Example: 25 items give ceil(25 / 12) = 3 pages, and 0 items give 0 pages.
        totalPage = Mathf.CeilToInt(dataList.Count / (float)pageCount);

        // Every redraw returns to page 1 and refreshes the totals row from the new dataList.
        SetCurrPage(1);
        RenderTotalInfo();
    }

    private List<StorePropsInfoData> GetDataList(int index)
    {
        List<StorePropsInfoData> list;
        // Never returns null: a missing key gets an empty list stored under it, so later grouping
        // and rendering share that same list.
        if (!dataDic.TryGetValue(index, out list))
        {
            list = new List<StorePropsInfoData>();
            dataDic.Add(index, list);
        }
        return list;
    }

    private void SetMode(int index)
    {
        currMode = index;

        if (currMode == 1)
        {
            // Each tab has a child named select that marks the active tab; the floor bar is shown
            // only in on-sale mode.
            btn_onsale.transform.Find("select").gameObject.SetActive(true);
            btn_unsale.transform.Find("select").gameObject.SetActive(false);

            floorCon.SetActive(true);
        }
        else
        {
            btn_onsale.transform.Find("select").gameObject.SetActive(false);
            btn_unsale.transform.Find("select").gameObject.SetActive(true);

            floorCon.SetActive(false);
        }
    }

    private void SetFloorIndex(int index)
    {
        string cName = index + string.Empty;
        foreach (Button b in floorBtnList)
        {
            // Highlights the button whose name equals the index; if no button matches, none is
            // highlighted, but currFloorIndex is still set.
            if (b.name == cName) b.transform.Find("select").gameObject.SetActive(true);
            else b.transform.Find("select").gameObject.SetActive(false);
        }
        currFloorIndex = index;
    }

    private void SetCurrPage(int p)
    {
        currPage = p;

        // Example: page 2 starts at 12; with 15 items, rows 0 to 2 show items 12 to 14 and rows 3
        // to 11 are cleared with InitItem.
        int startIndex = (currPage - 1) * pageCount;
        StorePropsInfoData spiDA;
        for (int i = 0; i < pageCount; i++)
        {
            if (dataList.Count > i + startIndex)
            {
                spiDA = dataList[i + startIndex];
                itemList[i].SetData(spiDA);
            }
            else
            {
                itemList[i].InitItem();
            }
        }

        // With one page or none the arrows are hidden; otherwise they stay visible and are
        // disabled on the first and last page.
        if (totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);

            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currPage <= 1) btn_prePage.interactable = false;
            if (currPage >= totalPage) btn_nextPage.interactable = false;
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        // Empty data shows -- instead of 1/0.
        if (dataList.Count > 0)
        {
            txt_page.text = currPage + "/" + totalPage;
        }
        else
        {
            txt_page.text = "--";
        }


    }

    private void SetInfoMode(int mode)
    {
        currInfoMode = mode;
        if (currInfoMode == 1)
        {
            txt_title1.text = "销售统计";
            txt_title2.text = "数量";
            txt_title3.text = "热度";
            txt_title4.text = "销量";
            txt_title5.text = "利润";
        }
        else
        {
            txt_title1.text = "目标客户";
            txt_title2.text = "儿童";
            txt_title3.text = "老人";
            txt_title4.text = "女性";
            txt_title5.text = "男性";
        }
        // Each row item gets the same mode so that its columns match the headers set above.
        foreach (StoreInfoStockChartItemUI item in itemList)
        {
            item.SetInfoMode(currInfoMode);
        }

        RenderTotalInfo();
    }

    /// <summary>
    /// 销售统计，展示总销量，总利润
    /// </summary>
    private void RenderTotalInfo()
    {
        // Sales mode: the first column reads total, the next two are blank, and the last two sum
        // saleCount and saleProfit over all of dataList, not only the current page.
        if (currInfoMode == 1)
        {
            txt_total1.text = "总计";
            txt_total2.text = string.Empty;
            txt_total3.text = string.Empty;
            if (dataList.Count > 0)
            {
                int count = 0;
                int profit = 0;
                foreach (StorePropsInfoData spiDA in dataList)
                {
                    profit += spiDA.saleProfit;
                    count += spiDA.saleCount;
                }
                txt_total4.text = count + string.Empty;
                // Profit is shown in green with a leading plus sign; profits of 120 and 80 show
                // +200.
                txt_total5.text = "<color=#00ff00>+" + profit + "</color>";
            }
            else
            {
                txt_total4.text = "<color=#aaaaaa>--</color>";
                txt_total5.text = "<color=#aaaaaa>--</color>";
            }
        }
        else if (dataList.Count > 0)
        {
            // Customer mode: the first column reads average, and each of the four audience keys
            // gets a combined percentage.
            txt_total1.text = "平均";
            MyStoreManager myStore = BaseSingle<MyStoreManager>.GetInstance();
            Dictionary<int, int> totalAudience = new Dictionary<int, int>();
            Dictionary<int, int> tmpAudience;
            int ai;
            foreach (StorePropsInfoData spiDA in dataList)
            {
                // On-sale items take the audience of the case box at their caseBoxPos, and unsold
                // items use the audience in their own pVO.
                if (spiDA.IsOnSell) tmpAudience = myStore.GetStoreCaseBoxEtyData(spiDA.caseBoxPos).Audience;
                else tmpAudience = spiDA.pVO.audience;
                foreach (int key in tmpAudience.Keys)
                {
                    if (totalAudience.TryGetValue(key, out ai))
                    {
                        // Each new value is averaged with the running value and rounded, so later
                        // items weigh more. Example: 40, 60 and 80 for one key give (40 + 60) / 2
                        // = 50, then (50 + 80) / 2 = 65.
                        totalAudience[key] = Mathf.RoundToInt((ai + tmpAudience[key]) / 2f);
                    }
                    else
                    {
                        totalAudience[key] = tmpAudience[key];
                    }
                }
            }
            // Finds the key with the largest value. The comparison is strict, so on a tie the
            // first key reached is kept, and if every value is 0, maxKey stays 0 and no column
            // turns green.
            int maxKey = 0;
            int maxV = 0;
            foreach(int key in totalAudience.Keys)
            {
                if (totalAudience[key] > maxV)
                {
                    maxV = totalAudience[key];
                    maxKey = key;
                }
            }

            // Keys 1 to 4 fill columns 2 to 5, whose headers read children, elderly, women and
            // men. A missing key shows 0%, the largest value is shown in green and the rest in
            // white.
            int value = 0;
            totalAudience.TryGetValue(1, out value);
            if (maxKey == 1)
                txt_total2.text = "<color=#00ff00>" + value + "%</color>";
            else
                txt_total2.text = "<color=#ffffff>" + value + "%</color>";

            value = 0;
            totalAudience.TryGetValue(2, out value);
            if (maxKey == 2)
                txt_total3.text = "<color=#00ff00>" + value + "%</color>";
            else
                txt_total3.text = "<color=#ffffff>" + value + "%</color>";

            value = 0;
            totalAudience.TryGetValue(3, out value);
            if (maxKey == 3)
                txt_total4.text = "<color=#00ff00>" + value + "%</color>";
            else
                txt_total4.text = "<color=#ffffff>" + value + "%</color>";

            value = 0;
            totalAudience.TryGetValue(4, out value);
            if (maxKey == 4)
                txt_total5.text = "<color=#00ff00>" + value + "%</color>";
            else
                txt_total5.text = "<color=#ffffff>" + value + "%</color>";
        }
        else
        {
            // With no items in customer mode, the four value columns show grey dashes.
            txt_total2.text = "<color=#aaaaaa>--</color>";
            txt_total3.text = "<color=#aaaaaa>--</color>";
            txt_total4.text = "<color=#aaaaaa>--</color>";
            txt_total5.text = "<color=#aaaaaa>--</color>";
        }
    }
}
