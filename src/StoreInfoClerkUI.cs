/*
 * Paged staff chart that lists every hired clerk nine per page on a fixed pool of row widgets,
 * with header totals for headcount against the maximum and for daily salary cost. ShowUI snapshots
 * GameManager's clerk dictionary into dataList and renders page 1, and SetCurrPage then maps the
 * current page's slice onto the rows. Fire and raise events from eventMgr patch the snapshot or a
 * visible row in place instead of rebuilding it. The page buttons step currPage within
 * 1..totalPage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoClerkUI : BaseUI
{
  private Text txt_page;
  private Button btn_prePage;
  private Button btn_nextPage;

  private Text txt_clerknum;
  private Text txt_salaryPerDay;
  private RectTransform itemCon;
  private List<ClerkData> dataList;
  private List<StoreInfoClerkChartItemUI> itemList;
  private int totalPage;
  private int currPage;
  /// <summary>
  /// Rows per page, and also the number of row widgets InitUI creates, so SetCurrPage always has
  /// one widget per slot.
  /// </summary>
  private int pageCount = 9;

  public StoreInfoClerkUI(GameObject _assets) : base(_assets)
  {
  }

  public static StoreInfoClerkUI GetNewEntity()
  {
    return new StoreInfoClerkUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreInfoClerkUI")));
  }

  protected override void InitUI()
  {
    base.InitUI();
    RectTransform bottomCon = GetComponentByChild<RectTransform>("bottomCon");
    txt_page = bottomCon.GetComponentByChild<Text>("txt_page");
    btn_prePage = bottomCon.GetComponentByChild<Button>("btn_prePage");
    btn_nextPage = bottomCon.GetComponentByChild<Button>("btn_nextPage");

    RectTransform headInfo = GetComponentByChild<RectTransform>("headInfo");
    txt_clerknum = headInfo.GetComponentByChild<Text>("txt_clerknum");
    txt_salaryPerDay = headInfo.GetComponentByChild<Text>("txt_salaryPerDay");

    itemCon = GetComponentByChild<RectTransform>("itemCon");
    itemList = new List<StoreInfoClerkChartItemUI>();
    StoreInfoClerkChartItemUI item;
    // Rows are created once and reused for every page; SetCurrPage fills, blanks or hides them.
    for (int i = 0; i < this.pageCount; i++)
    {
      item = StoreInfoClerkChartItemUI.GetNewEntity();
      item.SetParent(itemCon);
      itemList.Add(item);
    }
  }

  public override void ShowUI()
  {
    base.ShowUI();
    AddListener();
    RenderPanel();
  }

  public override void HideUI()
  {
    base.HideUI();
    RemoveListener();

  }

  protected override void AddListener()
  {
    // Removing first keeps repeated ShowUI calls from registering the button and event handlers
    // twice.
    RemoveListener();
    this.btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
    this.btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);

    eventMgr.AddListener("FIRE_CLERK", OnFireClerkHandle);
    eventMgr.AddListener("RAISES_CLERK", OnRaisesClerkHandle); // 监听 提升工资
  }
  protected override void RemoveListener()
  {
    this.btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
    this.btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    eventMgr.RemoveListener("FIRE_CLERK", OnFireClerkHandle);
    eventMgr.RemoveListener("RAISES_CLERK", OnRaisesClerkHandle);
  }

  // 调整工资
  private void OnRaisesClerkHandle(EventData e)
  {
    ClerkData cDA = e.GetParameter<ClerkData>("clerkDA");
    // Only rows on the current page are searched, and they are compared by reference against the
    // ClerkData each row holds. The salary total is refreshed only when the raised clerk is on the
    // current page.
    for (int i = itemList.Count - 1; i >= 0; i--)
    {
      if (itemList[i].clerkDA == cDA)
      {
        itemList[i].SetData(cDA);
        this.txt_salaryPerDay.text = "人力成本：" + MyStoreManager.GetInstance().GetStoreClerkSalary() + "/日";
        return;
      }
    }
  }

  // 解雇员工
  private void OnFireClerkHandle(EventData e)
  {
    ClerkData cDA = e.GetParameter<ClerkData>("clerkDA");
    for (int i = dataList.Count - 1; i >= 0; i--)
    {
      if (dataList[i] == cDA)
      {
        // After the clerk is removed from the snapshot, re-rendering the same page moves each
        // following clerk up one slot. The freed slot becomes an empty or hidden row.
        dataList.RemoveAt(i);
        SetCurrPage(currPage);
        // The salary label is updated by handing FireClerk2 to GameRunner.AddMainThreadRunner,
        // rather than being set inline like the headcount below.
        GameRunner.AddMainThreadRunner(FireClerk2);

        this.txt_clerknum.text = "店员总数：" + dataList.Count + "/" + GameManager.GetInstance().MaxClerkCount + "";
        return;
      }
    }
  }
  private void FireClerk2()
  {
    this.txt_salaryPerDay.text = "人力成本：" + MyStoreManager.GetInstance().GetStoreClerkSalary() + "/日";
  }


  private void OnBtnNextPageClickHandle()
  {
    // This guard keeps currPage within 1..totalPage; SetCurrPage also disables the buttons at the
    // first and last page.
    if (this.currPage < this.totalPage)
    {
      SetCurrPage(currPage + 1);
    }
  }

  private void OnBtnPrePageClickHandle()
  {
    if (this.currPage > 1)
    {
      SetCurrPage(currPage - 1);
    }
  }

  private void RenderPanel()
  {
    this.dataList = new List<ClerkData>(GameManager.GetInstance().GetClerkDic().Values);

    // Pages are rounded up, so 10 clerks give ceil(10/9)=2 pages. Zero clerks give 0 pages, and
    // the label then reads 1/0.
    this.totalPage = Mathf.CeilToInt((float)(dataList.Count / (float)pageCount));
    int maxStaff = GameManager.GetInstance().MaxClerkCount;
    this.txt_clerknum.text = "店员总数：" + dataList.Count + "/" + maxStaff + "";
    this.txt_salaryPerDay.text = "人力成本：" + MyStoreManager.GetInstance().GetStoreClerkSalary() + "/日";
    SetCurrPage(1);
  }

  private void SetCurrPage(int p)
  {
    currPage = p;
    // Index of the first clerk on the page: page 2 starts at (2-1)*9 = 9.
    int index = (currPage - 1) * this.pageCount;

    int maxStaff = GameManager.GetInstance().MaxClerkCount;

    ClerkData cDA;
    for (int i = 0; i < this.pageCount; i++)
    {
      // Each slot takes one of three cases: a clerk exists, so the row is filled; there is no
      // clerk but the index is below MaxClerkCount, so the row is an empty placeholder; otherwise
      // the row is hidden. For example, with 10 clerks, a maximum of 12 and page 2, slot 0 shows
      // clerk 9, slots 1-2 (indexes 10, 11) are placeholders and slots 3-8 are hidden.
      if (dataList.Count > i + index)
      {
        cDA = dataList[i + index];
        // ShowUI runs before SetData so the row's click listener is attached whenever it holds a
        // clerk.
        this.itemList[i].ShowUI();
        this.itemList[i].SetData(cDA);
      }
      else if (i + index < maxStaff)
      {
        this.itemList[i].ShowUI();
        this.itemList[i].InitItem();
      }
      else
      {
        this.itemList[i].HideUI();
      }
    }

    // The page buttons appear only when there is more than one page, and they are made
    // non-interactable at the first and last page.
    if (this.totalPage > 1)
    {
      this.btn_prePage.gameObject.SetActive(true);
      this.btn_nextPage.gameObject.SetActive(true);
      this.btn_prePage.interactable = true;
      this.btn_nextPage.interactable = true;
      if (this.currPage <= 1)
      {
        this.btn_prePage.interactable = false;
      }
      if (this.currPage >= this.totalPage)
      {
        this.btn_nextPage.interactable = false;
      }
    }
    else
    {
      this.btn_prePage.gameObject.SetActive(false);
      this.btn_nextPage.gameObject.SetActive(false);
    }

    this.txt_page.text = currPage + "/" + this.totalPage;
  }
}
