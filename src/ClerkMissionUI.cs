/*
 * Shows a paged, selectable list of missions that a clerk can be sent on, and reports the player's
 * choice through the static OnSelect dispatcher. ShowClerkMissionUI asks UIManager to show the
 * panel on its pop layer and then reaches the live panel through Instance, which is set only in
 * InitUI. Each showing reloads the missions whose condition is 0 from config into cmVOList. It
 * lays them out a page at a time in a fixed pool of item views and selects the first item of every
 * page. Showing and hiding send PAUSE_GAME and PLAY_GAME events that carry this panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// 执行任务面板
/// </summary>
public class ClerkMissionUI : BaseUI
{
    #region 字段           
    //ui响应实例
    private static ClerkMissionUI Instance;
    //ui名  
    public const string UIName = "ClerkMissionUI";
    //选择监听
    private static EventDispatcher<EventData> onSelectDispatcher;
    #endregion

    #region UI元组件
    private Button btn_nextPage;
    private Button btn_prePage;
    private Button btn_setting;
    private Button btn_back;
    private Text txt_title;
    private Text txt_desc;
    private RectTransform itemCon;
    private Text txt_tip;
    #endregion

    //item列表
    private List<ClerkMissionItemUI> itemList;
    /// <summary>
    /// Missions shown during the current showing, rebuilt from config by InitItem on every ShowUI.
    /// </summary>
    private List<ClerkMissionVO> cmVOList;
    //每页展示数量
    private int pageCount = 5;
    /// <summary>
    /// Page numbers start at 1. totalPage is ceil(count / pageCount): 12 missions give 3 pages, and
    /// 0 missions give 0 pages.
    /// </summary>
    private int currPage;
    private int totalPage;
    /// <summary>
    /// Highlighted item, whose cmVO is sent on confirm. It is null when nothing is chosen.
    /// </summary>
    private ClerkMissionItemUI selectItem;
    public ClerkMissionUI(GameObject _assets)
        : base(_assets)
    {


    }
    #region 公开方法
    /// <summary>
    /// The panel is shown first so that Instance refers to it, then the clerk's name is written
    /// into the prompt.
    /// </summary>
    public static void ShowClerkMissionUI(ClerkData clerkDA) {
        UIManager.GetInstance().ShowUI(UIName, UIManager.GetInstance().PopLayer);
        Instance.SetData(clerkDA);
    }
    public static EventDispatcher<EventData> OnSelect
    {
        get
        {
            // Lazy creation lets listeners subscribe before the panel has ever been shown.
            if (onSelectDispatcher == null)
            {
                onSelectDispatcher = new EventDispatcher<EventData>();
            }
            return onSelectDispatcher;
        }
    }
    #endregion
    #region 受保护和私有

    /// <summary>
    /// Finds the widgets by child name under panel, optionBar and TipsBar, then builds the item
    /// pool. Each item starts hidden until SetCurrPage gives it a mission.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        this.btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
        this.btn_prePage = GetComponentByChild<Button>("btn_prePage");

        #region panel
        RectTransform _panel = GetComponentByChild<RectTransform>("panel");
        this.btn_setting = UIUtility.GetComponentByChild<Button>(_panel, "btn_setting");
        this.txt_title = UIUtility.GetComponentByChild<Text>(_panel, "txt_title");
        this.itemCon = UIUtility.GetComponentByChild<RectTransform>(_panel, "itemCon");
        #endregion

        #region option
        RectTransform _optionBar = GetComponentByChild<RectTransform>("optionBar");
        this.btn_back = UIUtility.GetComponentByChild<Button>(_optionBar, "btn_back");
        this.txt_desc = UIUtility.GetComponentByChild<Text>(_optionBar, "txt_desc");
        #endregion

        #region tips
        RectTransform _tipsBar = GetComponentByChild<RectTransform>("TipsBar");
        this.txt_tip = UIUtility.GetComponentByChild<Text>(_tipsBar, "txt");
        #endregion

        //创建组件item
        itemList = new List<ClerkMissionItemUI>();
        ClerkMissionItemUI item;
        for (int i = 0; i < pageCount; i++)
        {
            item = ClerkMissionItemUI.GetNewEntity();
            item.SetParent(itemCon);
            item.HideUI();
            itemList.Add(item);
            // Each pooled item is given one click listener when it is created, and keeps it for
            // the panel's whole life.
            this.AddItemClickListener(item);
        }

        Instance = this;
    }
    
    /// <summary>
    /// The mission list is rebuilt on every opening, and then the panel asks the game to pause.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        InitItem();
        EventData ed = new EventData("PAUSE_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }
    public override void HideUI()
    {
        base.HideUI();
        this.RemoveListener();
        // Clearing the selection removes the highlight and puts "--" back into the description.
        SetSelectItem(null);
        EventData ed = new EventData("PLAY_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing the handlers first keeps a repeated show from attaching each handler twice.
        RemoveListener();
        this.btn_nextPage.onClick.AddListener(this.OnBtnNextPageClickHandle);
        this.btn_prePage.onClick.AddListener(this.OnBtnPrePageClickHandle);
        this.btn_back.onClick.AddListener(this.OnBtnBackPageClickHandle);
        this.btn_setting.onClick.AddListener(this.OnBtnConfirmPageClickHandle);
    }
    protected override void RemoveListener()
    {
        this.btn_nextPage.onClick.RemoveListener(this.OnBtnNextPageClickHandle);
        this.btn_prePage.onClick.RemoveListener(this.OnBtnPrePageClickHandle);
        this.btn_back.onClick.RemoveListener(this.OnBtnBackPageClickHandle);
        this.btn_setting.onClick.RemoveListener(this.OnBtnConfirmPageClickHandle);
    }
    private void OnBtnNextPageClickHandle() {
        // Does nothing on the last page. With 0 pages, currPage 1 is already above totalPage, so
        // the click is ignored.
        if (this.currPage < this.totalPage) {
            this.SetCurrPage(this.currPage + 1);
        }
    }
    private void OnBtnPrePageClickHandle(){
        if (this.currPage > 1) {
            this.SetCurrPage(this.currPage - 1);
        }
    }
    private void OnBtnBackPageClickHandle() {
        // Sends Cancel as the result. The panel does not hide itself here.
        if (onSelectDispatcher != null)
        {
            EventData ed = new EventData();
            ed.SetParameter("res", ResultType.Cancel);
            onSelectDispatcher.Dispatcher(ed);
            ed.CleanUp();
        }
    }
    
    private void OnBtnConfirmPageClickHandle(){
        // Confirm needs a selection. The chosen mission is sent under "cmVO" together with the
        // result.
        if (this.selectItem != null && onSelectDispatcher != null)
        {
            EventData ed = new EventData();
            ed.SetParameter("res", ResultType.Confirm);
            ed.SetParameter("cmVO", selectItem.cmVO);
            onSelectDispatcher.Dispatcher(ed);
            ed.CleanUp();
        }
    }
    public void SetData(ClerkData clerkDA) {
        this.txt_tip.text = "要 " + clerkDA.ColorName + " 执行哪个任务呢？";
    }
    #endregion

    private void InitItem() {
        // Copies the config dictionary's values and walks the list backwards, so a removal does
        // not shift the next unchecked entry. Only missions with condition 0 remain.
        cmVOList = new List<ClerkMissionVO>(ConfigManager.GetInstance().clerkMissionDic.Values);
        for (int i = cmVOList.Count - 1; i >= 0; i--) {
            ClerkMissionVO vo = cmVOList[i];
            if (vo.condition != 0) {
                cmVOList.Remove(vo);
            }
        }
        // The float division makes the ceiling work: 7 missions / 5 = 1.4, which rounds up to 2
        // pages.
        this.totalPage = Mathf.CeilToInt(cmVOList.Count / (float)pageCount);
        SetCurrPage(1);
    }
    private void SetCurrPage(int p) {
        this.currPage = p;
        // On page 2 with pageCount 5 the start index is 5, so slot i shows cmVOList[5 + i]. If the
        // list has 7 missions, only slots 0 and 1 stay visible.
        int startIndex = (this.currPage - 1) * pageCount;
        for (int i = 0; i < pageCount; i++)
        {
            if (cmVOList.Count > (i + startIndex))
            {
                itemList[i].ShowUI();
                itemList[i].SetData(cmVOList[i + startIndex]);
            }
            else {
                itemList[i].HideUI();
            }
        }
        // The arrows appear only when there is more than one page. At either end the matching
        // arrow stays visible but cannot be clicked.
        if (totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            this.btn_prePage.interactable = true;
            this.btn_nextPage.interactable = true;
            if (currPage <= 1) {
                this.btn_prePage.interactable = false;
            }
            if (currPage >= totalPage) {
                this.btn_nextPage.interactable = false;
            }
            this.txt_title.text = "外派任务(" + currPage + "/" + totalPage + ")";
        }else {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
            this.txt_title.text = "外派任务";
        }
        // Passing null first forces a real reselect: slot 0 may already be the selected view while
        // now holding a different mission, and SetSelectItem returns early for the same item.
        if (cmVOList.Count > 0) {
            SetSelectItem(null);
            SetSelectItem(itemList[0]);
        }
    }

    private void SetSelectItem(ClerkMissionItemUI item) {
        // Selecting the item that is already selected changes nothing, so a caller that wants a
        // refresh must pass null first.
        if (this.selectItem == item)
        {
            return;
        }
        if (selectItem != null) {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        if (selectItem != null) 
        {
            selectItem.SetSelect(true);
            txt_desc.text = selectItem.cmVO.desc;
            // Confirm is enabled only when both Money and Coin cover the mission's costs. With a
            // null item the button keeps its previous state.
            if (GameManager.GetInstance().Money >= selectItem.cmVO.costMoney && GameManager.GetInstance().Coin >= selectItem.cmVO.costCoin)
            {
                btn_setting.interactable = true;
            }
            else {
                btn_setting.interactable = false;
            }
        }
        else {
            txt_desc.text = "--";
        }
    }

    private void AddItemClickListener(ClerkMissionItemUI ui) {
        // The lambda captures the pooled view, so a click selects whichever mission that view
        // shows at the time.
        ui.OnClick.AddListener((e) =>
        {
            SetSelectItem(ui);
        });
    }
}
