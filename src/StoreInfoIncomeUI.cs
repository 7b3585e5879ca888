/*
 * Shows a store's daily income report: a bar chart of turnover per day and a breakdown of one
 * selected day. InitUI caches the ten day labels, ten bars, five per-floor profit rows, the
 * expense texts and the paging controls. ShowUI registers the button handlers and calls
 * RenderPanel, which reads the income list from GameManager, finds the turnover range, draws the
 * chart through UpdateHorizontalLine and selects the newest day. The previous/next buttons move
 * the shared index one step, and SetIncomeIndex refills the breakdown for that entry.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreInfoIncomeUI : BaseUI {

    /// <summary>
    /// Fixed number of chart slots; InitUI looks up exactly this many labels ("txt0".."txt9") and
    /// bars ("item0".."item9").
    /// </summary>
    private int itemCount = 10;
    private List<Text> txtList;
    /// <summary>
    /// Chart container; its vertical position is moved so the zero-turnover baseline sits between
    /// the tallest gain and the deepest loss.
    /// </summary>
    private RectTransform record;
    private List<RectTransform> itemList;
    /// <summary>
    /// Per-floor profit rows, filled in floor order and hidden past the store's floor count.
    /// </summary>
    private List<GameObject> profitItemList;

    private Text txt_maintainItem;//维护人手费
    private Text txt_rentItem;//店面租金
    private Text txt_salary;//员工工资
    private Text txt_tax;//开店税
    private Text txt_totalProfit;//总收益

    private Text txt_date;
    private Button btn_prePage;
    private Button btn_nextPage;

    /// <summary>
    /// Largest positive turnover (at least 0) and most negative turnover (at most 0) in dataList,
    /// set by RenderPanel.
    /// </summary>
    int maxTurnover;
    int minTurnover;
    /// <summary>
    /// Snapshot taken in RenderPanel; index is the entry shown in the breakdown and always stays
    /// within its bounds.
    /// </summary>
    List<StoreIncomeData> dataList;
    int index;
    /// <summary>
    /// 获取实体
    /// </summary>
    public static StoreInfoIncomeUI GetNewEntity()
    {
        GameObject asset = GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreInfoIncomeUI"));
        StoreInfoIncomeUI entity = new StoreInfoIncomeUI(asset);
        return entity;
    }

    public StoreInfoIncomeUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        txtList = new List<Text>();
        RectTransform txtCon = GetComponentByChild<RectTransform>("txtCon");
        for (int i = 0; i < itemCount; i++)
        {
            txtList.Add(UIUtility.GetComponentByChild<Text>(txtCon, "txt" + i));
        }
        itemList = new List<RectTransform>();
        record = GetComponentByChild<RectTransform>("record");
        RectTransform itemCon = UIUtility.GetComponentByChild<RectTransform>(record, "itemCon");
        for (int i = 0; i < itemCount; i++)
        {
            itemList.Add(UIUtility.GetComponentByChild<RectTransform>(itemCon, "item" + i));
        }

        RectTransform con = GetComponentByChild<RectTransform>("itemCon");
        profitItemList = new List<GameObject>();
        // Profit rows are named from 1 to 5, so the list has five entries.
        for (int i = 1; i < 6; i++)
        {
            profitItemList.Add(con.Find("Income_profitItem" + i).gameObject);
        }

        RectTransform item = UIUtility.GetComponentByChild<RectTransform>(con, "Income_maintainItem");
        txt_maintainItem = UIUtility.GetComponentByChild<Text>(item, "txt_num");
        item = UIUtility.GetComponentByChild<RectTransform>(con, "Income_rentItem");
        txt_rentItem = UIUtility.GetComponentByChild<Text>(item, "txt_num");
        item = UIUtility.GetComponentByChild<RectTransform>(con, "Income_salary");
        txt_salary = UIUtility.GetComponentByChild<Text>(item, "txt_num");
        item = UIUtility.GetComponentByChild<RectTransform>(con, "Income_tax");
        txt_tax = UIUtility.GetComponentByChild<Text>(item, "txt_num");
        item = UIUtility.GetComponentByChild<RectTransform>(con, "Income_totalProfit");
        txt_totalProfit = UIUtility.GetComponentByChild<Text>(item, "txt_num");

        RectTransform bottomCon = GetComponentByChild<RectTransform>("bottomCon");
        txt_date = UIUtility.GetComponentByChild<Text>(bottomCon, "txt_date");
        btn_prePage = UIUtility.GetComponentByChild<Button>(bottomCon, "btn_prePage");
        btn_nextPage = UIUtility.GetComponentByChild<Button>(bottomCon, "btn_nextPage");
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // Listeners are added before rendering; RenderPanel rebuilds everything from current
        // GameManager data on each show.
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from registering each handler twice.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    private void OnBtnNextPageClickHandle()
    {
        // SetIncomeIndex ignores indices outside dataList, so paging past either end does nothing.
        SetIncomeIndex(index + 1);
    }

    private void OnBtnPrePageClickHandle()
    {

        SetIncomeIndex(index - 1);
    }

    /// <summary>
    /// 渲染界面
    /// </summary>
    private void RenderPanel()
    {
        dataList = GameManager.GetInstance().GetStoreIncomeList();
        // Both bounds start at 0, so the range always includes zero even when every day is a gain
        // or every day is a loss.
        maxTurnover = 0;
        minTurnover = 0;
        foreach (var item in dataList)
        {
            int turnover = item.turnover;
            if (turnover > 0)
            {
                maxTurnover = Mathf.Max(maxTurnover, turnover);
            }
            else
            {
                minTurnover = Mathf.Min(minTurnover, turnover);
            }
        }
        UpdateHorizontalLine();

        SetIncomeIndex(dataList.Count - 1);
    }

    /// <summary>
    /// 更新水平线
    /// </summary>
    private void UpdateHorizontalLine()
    {
        // Total turnover span used to scale both the baseline and the bars.
        int maxIn = maxTurnover - minTurnover;
        Vector2 pos = record.anchoredPosition;
        if (maxIn == 0)
        {
            // A zero span means every turnover is 0; the fixed position avoids dividing by zero.
            pos.y = -120;
        }
        else
        {
            // Example: max 300, min -100 gives a span of 400, so y = -120 + 120 * 100 / 400 = -90.
            pos.y = -120 + 120 * ((float)Mathf.Abs(minTurnover) / (float)maxIn);
        }
        record.anchoredPosition = pos;

        Vector3 scale;
        int bb;
        int todayIndex = GameManager.GetInstance().GetCurrDay();
        for (int i = itemCount - 1; i >= 0; i--)
        {
            // Slots with no matching entry are hidden along with their labels.
            if (i > dataList.Count - 1)
            {
                itemList[i].gameObject.SetActive(false);
                txtList[i].gameObject.SetActive(false);
            }
            else
            {
                itemList[i].gameObject.SetActive(true);
                txtList[i].gameObject.SetActive(true);
                if (todayIndex == dataList[i].date)
                {
                    txtList[i].text = "今天";
                }
                else
                {
                    // Counts back from today: with 4 entries and today = 10, slot 0 shows 7 and
                    // slot 2 shows 9.
                    txtList[i].text = (todayIndex - (dataList.Count - 1) + i) + "";
                }
                bb = dataList[i].turnover;
                scale = itemList[i].localScale;
                if (bb > 0)
                {
                    // Scale is the share of the span, e.g. 300 / 400 = 0.75; loss bars get a
                    // negative scale such as -100 / 400 = -0.25, which flips them below the
                    // baseline.
                    scale.y = ((float)bb / (float)maxIn);
                    UIUtility.GetComponentByChild<Image>(itemList[i], "Image").color = new Color(0,1,0.87f);
                }
                else if (bb < 0)
                {
                    scale.y = ((float)bb / (float)maxIn);
                    UIUtility.GetComponentByChild<Image>(itemList[i], "Image").color = Color.red;
                }
                else
                {
                    // A zero bar collapses and keeps whatever color it had before.
                    scale.y = 0;
                }
                itemList[i].localScale = scale;
            }
        }

        // The label slot of the newest shown entry is shown as today and tinted green, orange or
        // neutral by today's turnover from GameManager, not from dataList.
        int todaySlot = Mathf.Clamp(dataList.Count - 1, 0, itemCount - 1);
        Text today = txtList[todaySlot];
        today.gameObject.SetActive(true);
        int tb = GameManager.GetInstance().GetTodayIncomeData().turnover;
        Image bg = UIUtility.GetComponentByChild<Image>(today.transform, "bg");
        today = UIUtility.GetComponentByChild<Text>(today.transform, "txt");
        today.text = "今天";
        if (tb > 0)
        {
            today.color = Color.green;
            bg.color = new Color(0,1,0,0.1f);
        }
        else if (tb < 0)
        {
            today.color = new Color(0.95f,0.537f,0);
            bg.color = new Color(0.95f,0.537f,0,0.1f);
        }
        else
        {
            bg.color = Color.clear;
            today.color = Color.white;
        }

        // Relabels the slots before today's, counting back from today as the bars do.
        for (int i = todaySlot - 1; i >= 0; i--)
        {
            today = txtList[i];
            // Slots past the second-newest entry stay hidden here.
            if (i > dataList.Count - 2)
            {
                txtList[i].gameObject.SetActive(false);
            }
            else
            {
                txtList[i].gameObject.SetActive(true);
                today.text = (todayIndex - (dataList.Count - 1) + i) + "";
                // Resets the label color so slots other than today's appear white.
                today.color = Color.white;
            }
        }
    }

    /// <summary>
    /// 设置收入界面
    /// </summary>
    private void SetIncomeIndex(int _index)
    {
        // Out-of-range requests are dropped; with an empty list RenderPanel's call with -1 leaves
        // the breakdown untouched.
        if (_index < 0 || _index > dataList.Count - 1)
        {
            return;
        }
        index = _index;
        StoreIncomeData sid = dataList[index];
        List<StoreFloorEntityData> floorList = GameManager.GetInstance().GetStoreFloorEtyList();
        int cc = 0;
        int profit;
        for (int i = 0; i < floorList.Count; i++)
        {
            profit = 0;
            // Floors missing from floorProfit show +0.
            sid.floorProfit.TryGetValue(floorList[i].floorIndex,out profit);
            profitItemList[i].SetActive(true);
            UIUtility.GetComponentByChild<Text>(profitItemList[i].transform, "txt_num").text = "<color=#00ff00>+" + profit + "</color>";
            cc++;
            // Stops once every profit row is used, so at most five floors are shown.
            if (i >= profitItemList.Count - 1)
            {
                break;
            }
        }
        // Hides the rows left over after the loop; cc is the number just filled.
        for (int i = cc; i < profitItemList.Count; i++)
        {
            profitItemList[i].SetActive(false);
        }

        txt_maintainItem.text = "" + sid.caseRent;
        txt_maintainItem.color = Color.red;
        txt_rentItem.text = "" + sid.floorRent;
        txt_rentItem.color = Color.red;
        txt_salary.text = "" + sid.clerkSalary;
        txt_salary.color = Color.red;
        // Tax is the only expense given a minus sign here.
        txt_tax.text = "-" + sid.tax + "(1%)";
        txt_tax.color = Color.red;

        txt_totalProfit.text = sid.turnover + "";
        //按钮状态
        if (dataList.Count > 1)
        {
            // With more than one entry both buttons are visible, and each is disabled at its own
            // end of the list.
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);

            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (index == 0)
            {
                btn_prePage.interactable = false;
            }
            if (index == dataList.Count - 1)
            {
                btn_nextPage.interactable = false;
                txt_date.text = "今天报表";
            }
            else
            {
                // Dates are shown one higher than stored, so date 4 reads as day 5.
                txt_date.text = "第" + (sid.date + 1) + "天报表";
            }
        }
        else
        {
            // With a single entry (or none) there is nothing to page through.
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
            txt_date.text = "今天报表";
        }
    }
}
