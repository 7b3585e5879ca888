/*
 * Lets the player pick a stock item to place into one display box of the fair stand. It lists, in
 * pages of seven, the items of fair store 0 that have stock and are not already on sale.
 * ShowFairCaseSetProps shows the screen and then calls RenderPanel, which wires the set button and
 * builds the filtered list. SetCurrPage fills the seven pooled slots, flags the ones that would
 * form a combo with neighbouring boxes through CheckHasCombo, and selects the first slot. The
 * chosen item goes to OnSelectProps subscribers, and HideUI clears those subscribers and fires
 * OnHide once, so callers must subscribe again for every showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class FairPropsListUI: BaseUI
{
    /// <summary>
    /// Set at the end of InitUI; the static show method needs it assigned before it calls
    /// RenderPanel.
    /// </summary>
    private static FairPropsListUI Instance;
    /// <summary>
    /// Both dispatchers are created lazily by their properties and emptied in HideUI, so their
    /// listeners last for one showing of the screen.
    /// </summary>
    private static EventDispatcher<EventData> onSelectPropsDispatcher;
    private static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "FairPropsListUI";

    private Button btn_nextPage;
    private Button btn_prePage;
    private Button btn_setting;
    private Button btn_info;
    private Button btn_back;

    private RectTransform itemCom;
    private GameObject TipsBar;
    private GameObject optionBar;

    private Text txt_title;

    private PropsListTipsUI tipUI;
    /// <summary>
    /// The seven slots are created once in InitUI and reused for every page, while propsList holds
    /// the filtered items for all pages.
    /// </summary>
    private List<FairPropsListItemUI> itemList;
    private List<FairPropsInfoData> propsList;
    private int currPage;
    private int totalPage;
    /// <summary>
    /// The currently highlighted slot; its data feeds the tip panel, the detail button and the set
    /// button.
    /// </summary>
    private FairPropsListItemUI selectItem;
    /// <summary>
    /// The display box being filled; CheckHasCombo treats this box as already holding the candidate
    /// item.
    /// </summary>
    private FairStoreBoxEntityData fsbDA;

    public FairPropsListUI(GameObject _assets):base(_assets)
    {
            
    }

    /// <summary>
    /// 展池上架
    /// </summary>
    /// <param name="fsbDA">Fsb d.</param>
    public static void ShowFairCaseSetProps(FairStoreBoxEntityData fsbDA)
    {
        // ShowUI must run before RenderPanel, because ShowUI's AddListener calls RemoveListener,
        // which strips every set-button listener. Reversing the order would drop the listener that
        // RenderPanel adds.
        BaseSingle<UIManager>.GetInstance().ShowUI(FairPropsListUI.UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel(fsbDA);
    }

    /// <summary>
    /// 展池上架商品成功
    /// </summary>
    public static EventDispatcher<EventData> OnSelectProps
    {
        get
        {
            if(FairPropsListUI.onSelectPropsDispatcher == null)
            {
                onSelectPropsDispatcher = new EventDispatcher<EventData>();
            }
            return onSelectPropsDispatcher;
        }
    }

    /// <summary>
    /// 界面关闭
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if(FairPropsListUI.onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
        btn_prePage = GetComponentByChild<Button>("btn_prePage");
        TipsBar = transfrom.Find("TipsBar").gameObject;

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.GetComponentByChild<Text>("txt_title");
        btn_setting = panel.GetComponentByChild<Button>("btn_setting");
        itemCom = panel.GetComponentByChild<RectTransform>("itemCon");

        //设置下半截
        optionBar = GetComponentByChild<RectTransform>("optionBar").gameObject;
        btn_info = optionBar.transform.GetComponentByChild<Button>("btn_info");
        btn_back = optionBar.transform.GetComponentByChild<Button>("btn_back");

        //tip
        tipUI = PropsListTipsUI.GetNewEntity();
        tipUI.SetParent(transfrom);
        tipUI.transfrom.anchoredPosition = new Vector2(-61, 440);
        tipUI.transfrom.localScale = Vector3.one;

        itemList = new List<FairPropsListItemUI>();
        FairPropsListItemUI ui;
        // Seven slots make one page, and the same 7 is used by InitPageInfo and SetCurrPage, so
        // the three places must stay in step.
        for(int i = 0; i < 7; i++)
        {
            ui = FairPropsListItemUI.GetNewEntity();
            ui.SetParent(itemCom);
            ui.HideUI();
            ui.SetSelect(false);
            // Clicking a slot selects it; this listener is added once here and never removed.
            AddItemClickListener(ui);
            itemList.Add(ui);
        }

        Instance = this;
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        //发送界面暂停的遮罩
        EventData data = new EventData(EventEnum.PAUSE_GAME.ToString());
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // Clearing the selection also hides the tip panel.
        SetSelectItem(null);
        if(FairPropsListUI.onSelectPropsDispatcher != null)
        {
            onSelectPropsDispatcher.RemoveAllListener();
        }

        //发送界面回复的遮罩
        EventData data = new EventData(EventEnum.PLAY_GAME.ToString());
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();

        if(FairPropsListUI.onHideDispatcher != null)
        {
            // Subscribers are told of the close with no data and then removed, so each handler
            // runs at most once per showing.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    /// <summary>
    /// 添加监听事件
    /// </summary>
    protected override void AddListener()
    {
        // Removing first keeps repeated showings from stacking duplicate handlers on the buttons.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_info.onClick.AddListener(OnBtnDetailPageClickHandle);
        btn_back.onClick.AddListener(OnBtnBackClickHandle);
    }

    /// <summary>
    /// 移除监听事件
    /// </summary>
    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        // The set button is cleared wholesale because its handler is added in RenderPanel, not in
        // AddListener.
        btn_setting.onClick.RemoveAllListeners();
        btn_info.onClick.RemoveListener(OnBtnDetailPageClickHandle);
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
    }

    /// <summary>
    /// 点返回
    /// </summary>
    private void OnBtnBackClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(FairPropsListUI.UIName);
    }

    /// <summary>
    /// 点击详情按钮
    /// </summary>
    private void OnBtnDetailPageClickHandle()
    {
        if(selectItem == null)
            return;
        // The option and tips bars are hidden while the detail screen is open, and the anonymous
        // listener on FairPropsInfoUI.OnHide shows them again when that screen closes.
        FairPropsInfoUI.ShowPropsInfoUI(selectItem.fpiDA.id);
        optionBar.gameObject.SetActive(false);
        TipsBar.SetActive(false);
        FairPropsInfoUI.OnHide.AddListener(delegate (EventData e2) {
            optionBar.gameObject.SetActive(true);
            TipsBar.SetActive(true);
        });
    }

    /// <summary>
    /// 点击上架按钮
    /// </summary>
    private void OnBtnSettingSellPropsClickHandle()
    {
        if(FairPropsListUI.onSelectPropsDispatcher != null)
        {
            EventData e = new EventData();
            // The selected item's data goes out under the key "spiDA". With no items, InitPageInfo
            // disables the set button; otherwise SetCurrPage has already selected the first slot.
            e.SetParameter("spiDA", selectItem.fpiDA);
            onSelectPropsDispatcher.Dispatcher(e);
            e.CleanUp();
        }
    }

    /// <summary>
    /// 点击上一页按钮
    /// </summary>
    private void OnBtnPrePageClickHandle()
    {
        // Pages are numbered from 1, and these guards keep currPage within 1..totalPage.
        if(currPage > 1)
        {
            SetCurrPage(currPage - 1);
        }
    }

    /// <summary>
    /// 点击下一页按钮
    /// </summary>
    private void OnBtnNextPageClickHandle()
    {
        if(currPage < totalPage)
        {
            SetCurrPage(currPage + 1);
        }
    }
 
    public void RenderPanel(FairStoreBoxEntityData _fsbDA)
    {
        fsbDA = _fsbDA;
        TipsBar.SetActive(true);
        // Added here rather than in AddListener; RemoveListener takes it off on hide.
        btn_setting.onClick.AddListener(OnBtnSettingSellPropsClickHandle);
        btn_setting.transform.GetComponentByChild<Text>("Text").text = "上架商品";
        InitPageInfo();
    }

    private void InitPageInfo()
    {
        // Always reads fair store 0, the same store that CheckHasCombo uses.
        FairStoreEntityData fsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
        propsList = new List<FairPropsInfoData>();
        List<FairPropsInfoData> allPropsList = fsDA.propsList;
        foreach(FairPropsInfoData fpiDA in allPropsList)
        {
            // Only items that are not already on sale and still have stock can be placed.
            if(!fpiDA.IsOnSell && fpiDA.storeCount > 0)
            {
                propsList.Add(fpiDA);
            }
        }

        // Pages of seven, rounded up: 15 items give ceil(15/7) = 3 pages, and 0 items give 0
        // pages.
        totalPage = Mathf.CeilToInt((float)propsList.Count/7f);
        SetCurrPage(1);
        // With nothing to place, the set button is disabled; SetCurrPage(1) has already hidden
        // every slot and left nothing selected.
        if(propsList.Count <= 0)
            btn_setting.interactable = false;
        else
            btn_setting.interactable = true;
    }

    private void SetCurrPage(int p)
    {
        currPage = p;
        // Index of the first item on this page. Page 2 starts at 7, so with 10 items, slots 0-2
        // show items 7-9 and slots 3-6 are hidden.
        int currIdx = (currPage-1)*7;
        FairPropsInfoData fpiDA;

        for(int i = 0; i < 7; i++)
        {
            if(propsList.Count > i + currIdx)
            {
                fpiDA = propsList[i + currIdx];
                itemList[i].ShowUI();
                itemList[i].SetData(fpiDA);
                // The combo flag is reset first because slots are reused between pages.
                itemList[i].SetCombo(false);
                if(CheckHasCombo(fpiDA.id))
                {
                    itemList[i].SetCombo(true);
                }
            }
            else
            {
                itemList[i].HideUI();
            }
        }

        // The page arrows and the page counter in the title appear only when there is more than
        // one page, and each arrow is disabled at its end page.
        if(totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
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
            txt_title.text = "选择商品(" + currPage + "/" + totalPage + ")";
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
            txt_title.text = "选择商品";
        }

        // Clearing before selecting slot 0 forces a refresh. Slot 0 may already be selected while
        // now showing a different item, and SetSelectItem returns early when given the same slot.
        SetSelectItem(null);
        if(propsList.Count > 0)
        {
            SetSelectItem(itemList[0]);
        }
    }

    /// <summary>
    /// 设置选择项
    /// </summary>
    /// <param name="item">Item.</param>
    private void SetSelectItem(FairPropsListItemUI item)
    {
        // Returning on the same item keeps a repeated click from redrawing the tip.
        if(selectItem == item)
            return;
        
        if(selectItem != null)
        {
            selectItem.SetSelect(false);
        }

        selectItem = item;

        // The tip panel shows the selected item's data and is hidden when nothing is selected.
        if(selectItem != null)
        {
            selectItem.SetSelect(true);
            tipUI.ShowUI();
            tipUI.SetData(selectItem.fpiDA);
        }
        else
        {
            tipUI.HideUI();
        }
    }

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="ui">User interface.</param>
    private void AddItemClickListener(FairPropsListItemUI ui)
    {
        ui.OnClick.AddListener(delegate(EventData e) {
            SetSelectItem(ui);
        });
    }

    /// <summary>
    /// 检查是否有
    /// </summary>
    /// <returns><c>true</c>, if has combo was checked, <c>false</c> otherwise.</returns>
    /// <param name="pID">P I.</param>
    private bool CheckHasCombo(int pID)
    {
        // Reports whether placing item pID in fsbDA would complete a combo with nearby boxes.
        // Starting two positions before fsbDA.boxIndex, which is used directly as a position in
        // boxList, each non-empty box i starts a run, and up to two following boxes are appended.
        // A run stops at an empty box, and fsbDA counts as holding pID. Whenever a run of two or
        // three ids contains pID, the ids are sorted and turned into a key for box i's combo
        // dictionary.
        FairStoreEntityData fsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
        ConfigManager cm = BaseSingle<ConfigManager>.GetInstance();
        List<FairStoreBoxEntityData> boxList = fsDA.boxList;
        Dictionary<string, PropsComboVO> dic;
        //取当前index的前两个和后两个
        int minIdx = Mathf.Max(0, fsbDA.boxIndex - 2);
        FairStoreBoxEntityData i_fsb, j_fsb;
        int id_1, id_2;
        List<int> list = new List<int>();
        string key;
        PropsComboVO i_ctVO;
        for(int i = minIdx; i < boxList.Count; i++)
        {
            list.Clear();
            i_fsb = boxList[i];
            if(i_fsb == fsbDA)
            {
                id_1 = pID;
            }
            else
            {
                id_1 = i_fsb.propsID;
            }
            // An empty box (-1) that is not fsbDA starts no run.
            if(id_1 != -1)
            {
                list.Add(id_1);
                dic = cm.GetPropsComboDicWithPID(id_1);

                for(int j = 1; j <= 2; j++)
                {
                    // Runs are cut at the end of the box list.
                    if(i + j >= boxList.Count)
                        break;
                    j_fsb = boxList[i + j];
                    if(j_fsb == fsbDA)
                    {
                        id_2 = pID;
                    }
                    else
                    {
                        // An empty neighbour ends the run, so a combo cannot span a gap.
                        if(j_fsb.propsID == -1)
                            break;
                        id_2 = j_fsb.propsID;
                    }
                    list.Add(id_2);

                    // Only runs that contain pID are looked up, and a lone id is never checked.
                    if(list.IndexOf(pID) != -1)
                    {
                        // Sorting makes the key independent of the order of the boxes.
                        list.Sort();
                        key = BaseVO.ListToString<int>(list, ",");
                        if(dic.TryGetValue(key, out i_ctVO))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
}
