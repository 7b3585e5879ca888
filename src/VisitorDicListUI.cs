/*
 * Shows a paged catalogue of every configured visitor, seven per page, with visitors recorded in
 * the game's store-visitor dictionary sorted ahead of the rest. Each ShowUI rebuilds and re-sorts
 * the list from the config and opens page 1. SetCurrPage fills the pooled slots, sets each slot's
 * unlock flag and selects the first slot, whose unlock condition is then written to the tip line.
 * Hiding clears the selection and sends the resume event that pairs with the pause event sent on
 * show.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class VisitorDicListUI : BaseUI
{
	public const string UIName = "VisitorDicListUI";

    private Text txt_title;
    private Button btn_nextPage;
    private Button btn_prePage;

    private Button btn_back;
    private Text txt_tip;

    private RectTransform itemCon;
    private List<VisitorDicListItemUI> itemList;
    private List<VisitorVO> dataList;
    private int totalPage;
    private int currPage;
    private VisitorDicListItemUI selectItem;
    /// <summary>
    /// Slots per page, used both to build the pool in InitUI and to page through dataList.
    /// </summary>
    private int pageCount = 7;

    public VisitorDicListUI(GameObject _assets):base(_assets)
    {
            
    }

    protected override void InitUI()
    {
        base.InitUI();

        btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
        btn_prePage = GetComponentByChild<Button>("btn_prePage");

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.GetComponentByChild<Text>("txt_title");
        itemCon = panel.GetComponentByChild<RectTransform>("itemCon");

        //设置下半截
        panel = GetComponentByChild<RectTransform>("optionBar");
        btn_back = panel.GetComponentByChild<Button>("btn_back");
        txt_tip = panel.GetComponentByChild<Text>("txt_tip");

        itemList = new List<VisitorDicListItemUI>();
        VisitorDicListItemUI ui;
        for (int i = 0; i < pageCount; i++ )
        {
            ui = VisitorDicListItemUI.GetNewEntity();
            ui.SetParent(itemCon);
            ui.HideUI();
            // Each slot gets one click listener for the life of the screen.
            AddItemClickListener(ui);
            itemList.Add(ui);
        }

        txt_tip.text = string.Empty;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // The list is rebuilt on every showing, so visitors recorded since the last showing appear
        // when the screen next opens.
        RenderPanel();

        //发送界面暂停的遮罩
        EventData data = new EventData(EventEnum.PAUSE_GAME.ToString());
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // Deselects the slot and empties the tip text.
        SetSelectItem(null);
        //发送界面回复的遮罩
        EventData data = new EventData(EventEnum.PLAY_GAME.ToString());
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }
    
    /// <summary>
    /// 添加监听事件
    /// </summary>
    protected override void AddListener()
    {
        // Removing first prevents duplicate handlers when the screen is shown more than once.
        RemoveListener();

        btn_back.onClick.AddListener(OnBtnBackClickHandle);

        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    /// <summary>
    /// 移除监听事件
    /// </summary>
    protected override void RemoveListener()
    {
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    /// <summary>
    /// 点击上一页按钮
    /// </summary>
    private void OnBtnPrePageClickHandle()
    {
        if (currPage > 1)
        {
            SetCurrPage(currPage - 1);
        }
    }

    /// <summary>
    /// 点击下一页按钮
    /// </summary>
    private void OnBtnNextPageClickHandle()
    {
        if (currPage < totalPage)
        {
            SetCurrPage(currPage + 1);
        }
    }

    /// <summary>
    /// 点返回
    /// </summary>
    private void OnBtnBackClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(VisitorDicListUI.UIName);
    }

    /// <summary>
    /// 渲染管理界面
    /// </summary>
    private void RenderPanel()
    {
        dataList = new List<VisitorVO>(BaseSingle<ConfigManager>.GetInstance().visitorDic.Values);
        // Sort order: nulls first, then visitors present in the store-visitor dictionary (key -1)
        // before absent ones (key 0), then by type, then by id. For example, a recorded visitor of
        // type 2 sorts before an unrecorded one of type 1.
        dataList.Sort(delegate(VisitorVO x, VisitorVO y) {
            if(x == null)
            {
                if(y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            if(y == null)
            {
                return 1;
            }
            // The dictionary is fetched again for every comparison.
            Dictionary<int, StoreVisitorInfoData> dic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
            float x_u = 0, y_u = 0;
            if(dic.ContainsKey(x.id))
            {
                x_u = -1;
            }
            if(dic.ContainsKey(y.id))
            {
                y_u = -1;
            }
            if(x_u == y_u)
            {
                if(x.type == y.type)
                {
                    return x.id.CompareTo(y.id);
                }
                else
                {
                    return x.type.CompareTo(y.type);
                }
            }
            else
            {
                return x_u.CompareTo(y_u);
            }
        });

        // Pages are rounded up: 7 visitors give 1 page and 8 give 2. An empty list gives 0 pages,
        // so page 1 shows no slots, both arrows are disabled and the title reads 1/0.
        totalPage = Mathf.CeilToInt((float)dataList.Count/(float)pageCount);
        SetCurrPage(1);
    }

    private void SetCurrPage(int p)
    {
        currPage = p;
        // Index of the first visitor on this page; page 2 starts at index 7.
        int currIdx = (currPage-1)*pageCount;
        Dictionary<int, StoreVisitorInfoData> dic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
        VisitorVO vVO;

        for(int i = 0; i < pageCount; i++)
        {
            if(dataList.Count > i + currIdx)
            {
                vVO = dataList[i + currIdx];
                itemList[i].ShowUI();
                itemList[i].SetData(vVO);
                // SetUnlock receives false for visitors in the dictionary and true for visitors
                // missing from it.
                if(dic.ContainsKey(vVO.id))
                {
                    //解锁的情况
                    itemList[i].SetUnlock(false);
                }
                else
                {
                    //没解锁
                    itemList[i].SetUnlock(true);
                }
            }
            else
            {
                itemList[i].HideUI();
            }
        }

        // The arrows stay visible even with one page and are only disabled at the first and last
        // page.
        btn_prePage.interactable = true;
        btn_nextPage.interactable = true;
        if(currPage <= 1)
        {
            btn_prePage.interactable = false;
        }
        if(currPage >= totalPage)
        {
            btn_nextPage.interactable = false;
        }
        txt_title.text = "顾客列表(" + currPage + "/" + totalPage + ")";

        // Selecting slot 0 here always refreshes the tip, since this SetSelectItem has no
        // same-item check.
        if (dataList.Count > 0)
        {
            SetSelectItem(itemList[0]);
        }
    }

    /// <summary>
    /// 添加监听件
    /// </summary>
    /// <param name="ui">User interface.</param>
    private void AddItemClickListener(VisitorDicListItemUI ui)
    {
        ui.OnClick.AddListener(delegate(EventData e) {
            // Clicking the slot that is already selected does nothing.
            if(selectItem == ui)
                return;
            SetSelectItem(ui);
        });
    }

    /// <summary>
    /// 设置选择项
    /// </summary>
    /// <param name="item">Item.</param>
    private void SetSelectItem(VisitorDicListItemUI item)
    {
        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }

        selectItem = item;

        if (selectItem != null)
        {
            selectItem.SetSelect(true);

            // A condition of -1 shows the default-unlocked text and 0 shows the unlock-by-event
            // text. Any other value is inserted into the threshold text, so 5 appears as the
            // number to reach.
            int condition = selectItem.vVO.condition;
            if (condition == -1)
            {
                txt_tip.text = "默认解锁";
            }
            else if (condition == 0)
            {
                txt_tip.text = "通过事件解锁";
            }
            else
            {
                txt_tip.text = "达到" + condition + "名后解锁";
            }
        }
        else
        {
            txt_tip.text = string.Empty;
        }
    }
}
