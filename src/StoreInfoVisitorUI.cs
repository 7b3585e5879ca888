/*
 * Hosts two child panels, a customer shopping record filtered by floor and a customer catalogue
 * filtered to all or obtained entries, and shares one set of page buttons between them. ShowUI
 * rebuilds the floor buttons, initialises both panels and sets their tips, then switches to the
 * catalogue. SetMode shows one panel, swaps the floor bar for the catalogue filter bar or back,
 * and calls RenderPanel, which asks the active panel for its page count and opens page 1.
 * SetCurrPage passes the page to the active panel and updates the shared arrows and page text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoVisitorUI : BaseUI
{
    /// <summary>
    ///	页数
    /// </summary>
    private Text txt_page;
    /// <summary>
    ///  上一页 下一页
    /// </summary>
    private Button btn_prePage, btn_nextPage;
    /// <summary>
    ///  顾客购物记录 图鉴
    /// </summary>
    private Button btn_shopping, btn_dict;
    /// <summary>
    ///  楼层容器
    /// </summary>
    private GameObject floorCon;
    private Button btn_selectfloorItem;
    private List<Button> floorBtnList;
    /// <summary>
    /// 全部图鉴 已获得图鉴
    /// </summary>
    private GameObject dictCon;
    private Button btn_all, btn_get;

    /// <summary>
    /// 行为记录ui
    /// </summary>
    private StoreInfoVisitorShoppingUI shoppingUI;
    /// <summary>
    /// 图鉴ui
    /// </summary>
    private StoreInfoVisitorDictUI dictUI;

    /// <summary>
    /// 当前模式 1-行为记录 2-图鉴
    /// </summary>
    private int currMode;
    private int totalPage;
    private int currPage;
    /// <summary>
    /// 当前楼层 -1未陈列
    /// </summary>
    private int currFloorIndex;
    /// <summary>
    /// 当前图鉴模式 1-全部图鉴 2-已获得图鉴
    /// </summary>
    private int currDictMode;


    public StoreInfoVisitorUI(GameObject _assets) : base(_assets) { }

    public static StoreInfoVisitorUI GetNewEntity()
    {
        GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/StoreInfoVisitorUI"));

        return new StoreInfoVisitorUI(obj);
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform tran;
        tran = GetComponentByChild<RectTransform>("headInfo");
        btn_shopping = UIUtility.GetComponentByChild<Button>(tran, "btn_shopping");
        btn_dict = UIUtility.GetComponentByChild<Button>(tran, "btn_dict");
        RectTransform tmpTran = UIUtility.GetComponentByChild<RectTransform>(tran, "floorCon");
        floorCon = tmpTran.gameObject;
        btn_selectfloorItem = UIUtility.GetComponentByChild<Button>(tmpTran, "btn_selectfloorItem");
        btn_selectfloorItem.gameObject.SetActive(false);

        tmpTran = UIUtility.GetComponentByChild<RectTransform>(tran, "dictCon");
        dictCon = tmpTran.gameObject;
        btn_all = UIUtility.GetComponentByChild<Button>(tmpTran, "btn_all");
        btn_get = UIUtility.GetComponentByChild<Button>(tmpTran, "btn_get");

        tran = GetComponentByChild<RectTransform>("bottomCon");
        txt_page = UIUtility.GetComponentByChild<Text>(tran, "txt_page");
        btn_prePage = UIUtility.GetComponentByChild<Button>(tran, "btn_prePage");
        btn_nextPage = UIUtility.GetComponentByChild<Button>(tran, "btn_nextPage");

        // The two panels wrap the visitorShopping and visitorDict children of this UI's own
        // instance rather than loading separate prefabs.
        shoppingUI = new StoreInfoVisitorShoppingUI(transfrom.Find("visitorShopping").gameObject);
        dictUI = new StoreInfoVisitorDictUI(transfrom.Find("visitorDict").gameObject);
        floorBtnList = new List<Button>();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        InitData();
        AddListener();
        // The catalogue is the starting view, and SetMode also draws it, because InitData does not
        // render.
        SetMode(2);
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps handlers from being registered twice when the UI is shown again.
        RemoveListener();

        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_shopping.onClick.AddListener(OnBtnShoppingClickHandle);
        btn_dict.onClick.AddListener(OnBtnDictClickHandle);
        btn_all.onClick.AddListener(OnBtnAllClickHandle);
        btn_get.onClick.AddListener(OnBtnGetClickHandle);

        foreach (Button b in floorBtnList)
        {
            AddBtnListener(b);
        }
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_shopping.onClick.RemoveListener(OnBtnShoppingClickHandle);
        btn_dict.onClick.RemoveListener(OnBtnDictClickHandle);
        btn_all.onClick.RemoveListener(OnBtnAllClickHandle);
        btn_get.onClick.RemoveListener(OnBtnGetClickHandle);

        foreach (Button b in floorBtnList)
        {
            b.onClick.RemoveAllListeners();
        }
    }

    private void AddBtnListener(Button b)
    {
        b.onClick.AddListener(() =>
        {
            // The button name is the floor index given when it was cloned. RenderPanel passes
            // currFloorIndex only to the shopping panel, and the floor bar is hidden in catalogue
            // mode.
            SetFloorIndex(int.Parse(b.name));
            RenderPanel();
        });
    }

    private void OnBtnShoppingClickHandle()
    {
        // Reselecting the active tab does nothing, and switching tabs redraws from page 1.
        if (currMode != 1) SetMode(1);
    }

    private void OnBtnDictClickHandle()
    {
        if (currMode != 2) SetMode(2);
    }

    private void OnBtnAllClickHandle()
    {
        // Unlike the tab buttons, the filter buttons redraw from page 1 even when their filter is
        // already active.
        SetDictMode(1);
        RenderPanel();
    }

    private void OnBtnGetClickHandle()
    {
        SetDictMode(2);
        RenderPanel();
    }

    private void OnBtnNextPageClickHandle()
    {
        if (currPage < totalPage) SetCurrPage(currPage + 1);
    }

    private void OnBtnPrePageClickHandle()
    {
        if (currPage > 1) SetCurrPage(currPage - 1);
    }

    private void InitData()
    {
        List<StoreFloorEntityData> floorList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        Button tmpB;
        int btnListCount = floorBtnList.Count;
        int i = 0;
        // Buttons are matched to floors by position: missing ones are cloned from the hidden
        // template, named with the zero-based floorIndex and labelled floorIndex + 1, and surplus
        // ones are hidden but kept.
        for (int j = 0; j < floorList.Count; j++)
        {
            if (j >= btnListCount)
            {
                tmpB = UnityEngine.Object.Instantiate<GameObject>(btn_selectfloorItem.gameObject).GetComponent<Button>();
                tmpB.transform.SetParent(floorCon.transform);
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
        for (int j = i; j < btnListCount; j++)
        {
            floorBtnList[j].gameObject.SetActive(false);
        }

        shoppingUI.InitData();
        dictUI.InitData();
        // The tips are built after dictUI.InitData so that openCount, getCount and allCount come
        // from the fresh data, for example 5 customers unlocked and 12/40 entries obtained.
        shoppingUI.SetTips("当前已解锁顾客：" + dictUI.openCount + "\n当前已获得图鉴：" + dictUI.getCount + "/" + dictUI.allCount + string.Empty);

        // Resets to floor 0 and the all-entries filter on every show without redrawing.
        SetFloorIndex(0);
        SetDictMode(1);
    }

    private void RenderPanel()
    {
        if (currMode == 1)
        {
            // Shopping mode passes the floor to its panel, and catalogue mode passes the filter.
            // Either panel reports the page count that the arrows use.
            shoppingUI.SetFloorIndex(currFloorIndex);
            //设置总页数
            totalPage = shoppingUI.GetTotalPage();
        }
        else
        {
            //设置Mode，如何获取显示列表
            dictUI.SetMode(currDictMode);

            //设置总页数
            totalPage = dictUI.GetTotalPage();
        }
        SetCurrPage(1);
    }

    private void SetFloorIndex(int index)
    {
        // Highlights the button named after the index through its select child; currFloorIndex is
        // set even when no button matches.
        string cName = index + string.Empty;
        foreach (Button b in floorBtnList)
        {
            if (b.name == cName) b.transform.Find("select").gameObject.SetActive(true);
            else b.transform.Find("select").gameObject.SetActive(false);
        }
        currFloorIndex = index;
    }

    private void SetDictMode(int mode)
    {
        currDictMode = mode;

        if (currDictMode == 1)
        {
            btn_all.transform.Find("select").gameObject.SetActive(true);
            btn_get.transform.Find("select").gameObject.SetActive(false);
        }
        else
        {
            btn_all.transform.Find("select").gameObject.SetActive(false);
            btn_get.transform.Find("select").gameObject.SetActive(true);
        }
    }

    private void SetMode(int mode)
    {
        // Only one panel is visible at a time; the floor bar appears only with the shopping record
        // and the filter bar only with the catalogue.
        currMode = mode;
        if (currMode == 1)
        {
            shoppingUI.ShowUI();
            dictUI.HideUI();

            btn_shopping.transform.Find("select").gameObject.SetActive(true);
            btn_dict.transform.Find("select").gameObject.SetActive(false);

            floorCon.SetActive(true);
            dictCon.SetActive(false);
        }
        else
        {
            shoppingUI.HideUI();
            dictUI.ShowUI();

            btn_shopping.transform.Find("select").gameObject.SetActive(false);
            btn_dict.transform.Find("select").gameObject.SetActive(true);

            floorCon.SetActive(false);
            dictCon.SetActive(true);
        }
        RenderPanel();
    }

    private void SetCurrPage(int p)
    {
        currPage = p;
        if (currMode == 1)
        {
            shoppingUI.SetCurrPage(currPage);
        }
        else
        {
            dictUI.SetCurrPage(currPage);
        }

        // Arrows are hidden for one page or fewer and disabled at either end.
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

        // The page text also depends on totalPage, so a single page shows -- rather than 1/1.
        if (totalPage > 1)
        {
            txt_page.text = currPage + "/" + totalPage;
        }
        else
        {
            txt_page.text = "--";
        }
    }

}
