/*
 * Paged purchase screen for the cases one supplier sells. ShowBuyCaseUI asks the UI manager to
 * show it on the pop layer and then passes data through the static Instance, which only InitUI
 * sets. SetData filters the supplier's cases and opens page 1. SetCurrPage fills five reusable
 * cells, sets the paging buttons and title, and selects the first cell. SetSelectItem prices the
 * selection and fills the tooltip. Buying deducts money and raises the owned count, then queues
 * the actual grant and the panel's reactivation as two buffered game-function events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuyCaseUI : BaseUI {

    /// <summary>
    /// Set at the end of InitUI; the static helpers below go through it and need an initialized
    /// view.
    /// </summary>
    static BuyCaseUI Instance;

    public const string UIName = "BuyCaseUI";

    public static void ShowBuyCaseUI(CaseSupplierVO data) {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.SetData(data);
    }



    /// <summary>
    /// pos selects one of four fixed arrow positions; see SetDialogArrow.
    /// </summary>
    public static void SetPos(int pos) {
        Instance.SetDialogArrow(pos);
    }

    public BuyCaseUI(GameObject _assets) : base(_assets)
    {

    }

    Button btn_nextPage;
    Button btn_prePage;

    RectTransform itemCon;
    Button btn_buy;
    RectTransform img_arrow;

    Text txt_title;
    Text txt_price;

    BuyCaseTipsUI tipUI;

    List<BuyCaseItemUI> itemList;

    List<CaseVO> dataList;

    int totalPage;

    int currPage;

    /// <summary>
    /// Both the number of cases per page and the number of cell objects built in InitUI.
    /// </summary>
    int pageCount = 5;

    protected override void InitUI()
    {
        base.InitUI();
        btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
        btn_prePage = GetComponentByChild<Button>("btn_prePage");

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "itemCon");
        btn_buy = UIUtility.GetComponentByChild<Button>(panel, "btn_buy");
        img_arrow = UIUtility.GetComponentByChild<RectTransform>(panel, "img_arrow");
        txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");

        txt_price = UIUtility.GetComponentByChild<Text>(btn_buy.transform, "txt_price");
        tipUI = BuyCaseTipsUI.GetNewEntity();
        tipUI.SetParent(this.transfrom);
        // The tooltip sits at a fixed offset inside this panel rather than next to the selected
        // cell.
        tipUI.transfrom.anchoredPosition = new Vector2(-61, 407f);
        tipUI.transfrom.localScale = Vector3.one;

        itemList = new List<BuyCaseItemUI>();
        // Cells are built once and reused for every page; each one's click selects that cell.
        for (int i = 0; i < pageCount; i++) {
            BuyCaseItemUI item = BuyCaseItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);

            AddItemClickListener(item);
        }

        Instance = this;
    }

    /// <summary>
    /// The highlighted cell, or null; buying and the price label work from this cell's caseVO.
    /// </summary>
    BuyCaseItemUI selectItem;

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
        // Detaching first keeps repeated ShowUI calls from attaching handlers twice.
        RemoveListener();
        btn_buy.onClick.AddListener(OnBtnBuyClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_buy.onClick.RemoveListener(OnBtnBuyClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    void OnBtnBuyClickHandle()
    {
        if (selectItem != null)
        {
            // Kept because SetCurrPage resets the selection to the first cell; the bought cell is
            // reselected afterwards.
            BuyCaseItemUI _tempBuyItem = selectItem;

            // Same discount formula as the cell and the price label; nothing happens if money has
            // fallen short since selection.
            int price = (int)(selectItem.caseVO.price * BaseSingle<NewsManager>.GetInstance().Get家具城折扣());
            if (BaseSingle<GameManager>.GetInstance().Money >= price)
            {//够钱
             //用户存储数据改变。
                var vo = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(selectItem.caseVO.id);

                BaseSingle<GameManager>.GetInstance().Money -= price;

                // The first copy ever owned marks the case as new.
                if (vo.storeCount == 0)
                {
                    vo.isNew = true;//new
                }

                vo.storeCount++;



                // Redraws the page so every price colour reflects the reduced money.
                SetCurrPage(currPage);//刷新当前UI


                // Reselecting the bought cell re-checks whether another copy is affordable and
                // refreshes the tooltip's remaining count.
                SetSelectItem(_tempBuyItem);





                //扣了钱，还没能得到家具，之前购买，如果之间强制退出，就是钱没了，东西没得。
                EventData _data = new EventData("ADD_GAME_FUNCTION_BUFFER");
                // First buffered entry: grant one copy of the bought case.
                _data.SetParameter("type", GameFunctionBufferType.newCase);
                _data.SetParameter("caseVO", vo.cVO);
                _data.SetParameter("count", 1);
                _data.Send();

                //同时遮挡当前界面的事件
                this.gameObject.SetActive(false);


                // Second buffered entry: a function that reactivates this panel's object and then
                // calls the continuation it is given, so the panel stays inactive until that entry
                // runs.
                _data = new EventData("ADD_GAME_FUNCTION_BUFFER");
                _data.SetParameter("type", GameFunctionBufferType.bufferFun);
                _data.SetParameter("fun", new GameFunctionBufferExecuteDelegate((System.Action fun) => {
                    this.gameObject.SetActive(true);
                    fun();
                }));
                _data.Send();

                // Buying the case named by the novice guide also broadcasts BUY_GUIDE_CASE.
                if(vo.id == BaseSingle<NoviceManager>.GetInstance().guideBuyCaseId){
                    eventMgr.Send("BUY_GUIDE_CASE");
                }

            }

        }
    }

    void OnBtnPrePageClickHandle()
    {
        // Pages are numbered from 1, so these checks keep currPage within 1..totalPage.
        if (currPage > 1)
        {
            SetCurrPage(currPage - 1);
        }
    }

    void OnBtnNextPageClickHandle()
    {
        if (currPage < totalPage)
        {
            SetCurrPage(currPage + 1);
        }
    }

    CaseSupplierVO caseSupplierVO;

    public void SetData(CaseSupplierVO data) {

        caseSupplierVO = data;
         
        // Copied so the removals below do not change the list the config manager returned.
        dataList = new List<CaseVO>(BaseSingle<ConfigManager>.GetInstance().GetCaseListWithSupplier(caseSupplierVO.id));
       
        List<int> openCaseIdList = BaseSingle<GameManager>.GetInstance().GetOpenBuyCaseList();
        for (int i = dataList.Count - 1; i >= 0; i--) {
            CaseVO item = dataList[i];
            // A case with condition 0 is always listed; any other case must be in the open list.
            // The loop runs backwards so each removal does not shift entries still to be checked.
            if (item.condition != 0 && openCaseIdList.IndexOf(item.id) == -1) {
                dataList.RemoveAt(i);
            }
        }
        //分页
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        // For example, 7 cases over 5 per page gives ceil(1.4) = 2 pages; with 0 cases totalPage
        // is 0 and page 1 simply hides every cell.
        SetCurrPage(1);
    }

    void SetCurrPage(int p)
    {
        currPage = p;
        // First data index on the page, e.g. page 2 shows dataList[5] through dataList[9]; cells
        // past the end of the data are hidden.
        int index = (currPage - 1) * pageCount;

        CaseVO item;
        List<int> newBuyCaseIdLis = BaseSingle<GameManager>.GetInstance().GetNewBuyCaseList();

        for (int i = 0; i < pageCount; i++)
        {
            if (dataList.Count > i + index)
            {
                item = dataList[i + index];
                itemList[i].ShowUI();
                itemList[i].SetData(item);
                if (newBuyCaseIdLis.IndexOf(item.id) !=  -1)
                {
                    itemList[i].SetNew(true);
                    newBuyCaseIdLis.Remove(item.id);
                }
                else
                {
                    itemList[i].SetNew(false);
                }
            }
            else
            {
                itemList[i].HideUI();
            }
        }

		//分頁
		if (totalPage > 1) {
			// With more than one page both buttons show and the one at each end is disabled; with
			// one page or none they are hidden and the title has no page counter.
			btn_prePage.gameObject.SetActive (true);
			btn_nextPage.gameObject.SetActive (true);
			btn_prePage.interactable = true;
			btn_nextPage.interactable = true;
			if (currPage <= 1) {
				btn_prePage.interactable = false;
			}
			if (currPage >= totalPage) {
				btn_nextPage.interactable = false;
			}
            // e.g. "购买设备(2/3)" on the second of three pages.
            txt_title.text = "购买设备" + "(" + currPage + "/" + totalPage + ")";
        }else {
			btn_prePage.gameObject.SetActive (false);
			btn_nextPage.gameObject.SetActive (false);
            txt_title.text = "购买设备";
        }

        // Clearing first matters because SetSelectItem ignores reselecting the same cell; this
        // forces cell 0 to be refreshed with its new data. Any page from 1 to totalPage has data
        // in cell 0.
        SetSelectItem(null);
        if (dataList.Count > 0)
        {
            SetSelectItem(itemList[0]);
        }

    }

    void SetSelectItem(BuyCaseItemUI item)
    {
        // Reselecting the current cell changes nothing, which also skips refreshing its price and
        // tooltip.
        if (selectItem == item) return;

        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }

        selectItem = item;

        if (selectItem != null)
        {
            selectItem.SetSelect(true);

            // The buy button is disabled and the price shown in red when money is below the
            // discounted price.
            int price = (int)(selectItem.caseVO.price * BaseSingle<NewsManager>.GetInstance().Get家具城折扣());
            txt_price.text = price + "";

            //money color
            if (BaseSingle<GameManager>.GetInstance().Money>= price ){
                btn_buy.interactable = true;
                txt_price.color = Color.white;
            } else {
                btn_buy.interactable = false;
                txt_price.color = Color.red;
            }

            tipUI.ShowUI();
            tipUI.SetData(selectItem.caseVO);
        }
        else
        {
            // With nothing selected the tooltip is hidden.
            tipUI.HideUI();
        }
    }

    void AddItemClickListener(BuyCaseItemUI ui) {
        // Reading OnClick creates the cell's dispatcher and wires its button; the lambda captures
        // this cell so a click selects it.
        ui.OnClick.AddListener((EventData e) => {
            SetSelectItem(ui);
        });
    }

    public void SetDialogArrow(int pos)
    {
        // Positions 0 to 3 move the arrow along one row; any other value leaves it where it was.
        switch (pos)
        {
            case 0:
                img_arrow.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-219, -10);
                break;
            case 1:
                img_arrow.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-90, -10);
                break;
            case 2:
                img_arrow.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(65, -10);
                break;
            case 3:
                img_arrow.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, -10);
                break;
            default:
                break;
        }
    }
}
