/*
 * Builds a paged clerk picker, a side panel with the selected clerk's details, and a mission row
 * widget. ClerkListUI is opened through the static ShowClerkListUI, which reaches the panel
 * through Instance (set in InitUI) and stores the mode and ability key. RenderPanel then builds a
 * filtered copy of the clerk roster, and SetCurrPage fills five pooled rows per page and selects
 * the first one. SetSelectItem feeds the selected clerk to ClerkListTipsUI and decides whether
 * Confirm is enabled. Confirm raises the static OnSelectComplete event, and every hide fires
 * OnHide and then clears both events. ClerkMissionItemUI stands alone: it shows one mission's
 * title, duration and costs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ClerkListUI : BaseUI
{
    /// <summary>
    /// Assigned only at the end of InitUI. ShowClerkListUI uses it right after asking UIManager to
    /// show the panel, so InitUI must have run by then.
    /// </summary>
    private static ClerkListUI Instance;

    public const string UIName = "ClerkListUI";
    private Text txt_title;

    private RectTransform itemCon;

    private Button btn_confirm;
    private Button btn_info;
    private Button btn_nextPage;
    private Button btn_prePage;
    private Button btn_back;

    private Text txt_tips;

    private ClerkListTipsUI tipUI;

    /// <summary>
    /// Decides how RenderPanel filters the roster, how SetCurrPage fills rows and how SetSelectItem
    /// gates Confirm.
    /// </summary>
    private ClerkListMode mode;
    /// <summary>
    /// Ability key that is highlighted in tipUI, named in the mission tip text and used for each
    /// row's mission rate.
    /// </summary>
    private string keyAbility;
    /// <summary>
    /// Used only in mission mode, where SetCurrPage passes it to int.Parse. A non-numeric value
    /// throws there.
    /// </summary>
    private string cValue;

    /// <summary>
    /// A filtered copy of the roster, rebuilt on each RenderPanel. Removing entries from it never
    /// touches the GameManager dictionary.
    /// </summary>
    private List<ClerkData> clerkList;
    private List<ClerkListItemUI> itemList;
    /// <summary>
    /// Sets both how many rows InitUI creates and how many clerks one page holds, so the two always
    /// match.
    /// </summary>
    private int pageCount = 5;
    private int totalPage;
    /// <summary>
    /// One-based page number; page 1 shows clerkList[0..4].
    /// </summary>
    private int currPage;

    private ClerkListItemUI selectItem;

    public ClerkListUI(GameObject _assets):base(_assets)
    {
    }

    /// <summary>
    /// Fields are set before RenderPanel because it and SetCurrPage read mode, keyAbility and
    /// cValue. InitAbility resets all six ability names to white first, so a highlight left from an
    /// earlier opening does not carry over.
    /// </summary>
    public static void ShowClerkListUI(ClerkListMode mode = ClerkListMode.normal ,string keyV = "",string cValue = "")
    {
        UIManager.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.mode = mode;
        Instance.keyAbility = keyV;
        Instance.cValue = cValue;
        Instance.tipUI.InitAbility();
        Instance.tipUI.HighlightAbility(keyV);
        Instance.RenderPanel();
    }

    private static EventDispatcher<EventData> onSelectCompleteDispatcher;
    /// <summary>
    /// Created lazily and static, so all callers share it. HideUI removes every listener, so a
    /// subscription only lasts until the panel next closes.
    /// </summary>
    public static EventDispatcher<EventData> OnSelectComplete
    {
        get
        {
            if(onSelectCompleteDispatcher == null)
            {
                onSelectCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onSelectCompleteDispatcher;
        }
    }
    private static EventDispatcher<EventData> onHideDispatcher;
    /// <summary>
    /// HideUI fires this with null data and then clears it, so each subscriber is called at most
    /// once.
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if(onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    /// <summary>
    /// Finds the child widgets once. The page buttons and option bar are looked up from the root,
    /// not from "panel". It then creates pageCount rows, hidden and unselected, each with its own
    /// click listener, and reuses them for every page.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        var panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.GetComponentByChild<Text>("txt_title");
        itemCon = panel.GetComponentByChild<RectTransform>("itemCon");
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
        btn_prePage = GetComponentByChild<Button>("btn_prePage");
        var optionBar = GetComponentByChild<RectTransform>("optionBar");
        btn_info = optionBar.GetComponentByChild<Button>("btn_info");
        btn_back = optionBar.GetComponentByChild<Button>("btn_back");
        var optionBar1 = GetComponentByChild<RectTransform>("TipsBar");
        txt_tips = optionBar1.GetComponentByChild<Text>("txt");
        tipUI = ClerkListTipsUI.GetNewEntity();
        tipUI.SetParent(this.transfrom);
        tipUI.transfrom.anchoredPosition = new Vector2(-61f, 440f);
        tipUI.transfrom.localScale = Vector3.one;
        itemList = new List<ClerkListItemUI>();
        for(int i=0;i<pageCount;i++)
        {
            var cl = ClerkListItemUI.GetNewEntity();
            cl.SetParent(itemCon);
            cl.HideUI();
            cl.SetSelect(false);
            AddItemClickListener(cl);
            itemList.Add(cl);
        }
        // Set last, after every widget the static entry point touches exists.
        Instance = this;
    }

    /// <summary>
    /// PAUSE_GAME carries this panel as "ui"; HideUI sends the matching PLAY_GAME.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        EventData eventData = new EventData("PAUSE_GAME");
        eventData.SetParameter("ui", this);
        eventData.Send();
        eventData.CleanUp();
    }

    /// <summary>
    /// Clears the selection before hiding tipUI. Select-complete listeners are dropped without
    /// being called, while OnHide listeners are called once and then dropped.
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        SetSelectItem(null);
        tipUI.HideUI();
        if(onSelectCompleteDispatcher != null)
        {
            onSelectCompleteDispatcher.RemoveAllListener();
        }
        if(onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        EventData eventData = new EventData("PLAY_GAME");
        eventData.SetParameter("ui", this);
        eventData.Send();
        eventData.CleanUp();
    }

    /// <summary>
    /// Removes the listeners first, so repeated ShowUI calls never register a handler twice.
    /// </summary>
    protected override void AddListener()
    {
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_back.onClick.AddListener(OnBtnBackClickHandle);
        btn_info.onClick.AddListener(OnBtnInfoClickHandle);

        eventMgr.AddListener("FIRE_CLERK", OnFireClerkHandle);
        eventMgr.AddListener("UPGRADE_CLERK", OnUpgradeHandle);
        eventMgr.AddListener("MISSION_CLERK", OnMissionClerkHandle);
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
        btn_info.onClick.RemoveListener(OnBtnInfoClickHandle);
        eventMgr.RemoveListener("FIRE_CLERK", OnFireClerkHandle);
        eventMgr.RemoveListener("UPGRADE_CLERK", OnUpgradeHandle);
        eventMgr.RemoveListener("MISSION_CLERK", OnMissionClerkHandle);
    }

    /// <summary>
    /// Hides this panel while ClerkInfoUI shows the selected clerk with its controls turned off.
    /// When that view closes, this panel comes back and every ClerkInfoUI.OnHide listener is
    /// cleared, including any added elsewhere.
    /// </summary>
    private void OnBtnInfoClickHandle()
    {
        if(selectItem!= null && selectItem.clerkDA != null)
        {
            this.gameObject.SetActive(false);
            ClerkInfoUI.ShowClerkInfoUI(selectItem.clerkDA);
            ClerkInfoUI.ShowClerkCtrl(false);
            ClerkInfoUI.OnHide.AddListener((EventData e)=> {
                this.gameObject.SetActive(true);
                ClerkInfoUI.OnHide.RemoveAllListener();
            });
        }
    }

    /// <summary>
    /// A clerk sent on a mission closes the picker.
    /// </summary>
    private void OnMissionClerkHandle(EventData e)
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// Matches rows by reference and refreshes only those showing the upgraded clerk. Rows on other
    /// pages get fresh data the next time SetCurrPage calls SetData.
    /// </summary>
    private void OnUpgradeHandle(EventData e)
    {
        var clerkDA = e.GetParameter<ClerkData>("clerkDA");
        foreach(var item in itemList)
        {
            if(item.clerkDA == clerkDA)
            {
                item.SetData(clerkDA);
            }
        }
    }

    /// <summary>
    /// Removes only the last matching entry, compared by reference, then redraws the same page
    /// number so the rows shift up to fill the gap.
    /// </summary>
    private void OnFireClerkHandle(EventData e)
    {
        var clerkDA = e.GetParameter<ClerkData>("clerkDA");
        for(int i=clerkList.Count-1;i>=0;i--)
        {
            if(clerkList[i] == clerkDA)
            {
                clerkList.RemoveAt(i);
                SetCurrPage(currPage);
                return;
            }
        }
    }

    /// <summary>
    /// Pages stay within 1..totalPage; SetCurrPage also disables the button at either end.
    /// </summary>
    private void OnBtnPrePageClickHandle()
    {
        if(currPage >1)
        {
            SetCurrPage(currPage-1);
        }
    }
    private void OnBtnNextPageClickHandle()
    {
        if(currPage < totalPage)
        {
            SetCurrPage(currPage+1);
        }
    }
    /// <summary>
    /// Dispatches only when a listener exists and the selected row holds a clerk. The panel stays
    /// open; closing it is left to Back or the listener.
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        if(onSelectCompleteDispatcher != null && selectItem != null && selectItem.clerkDA != null)
        {
            var eventData = new EventData();
            eventData.SetParameter("clerkDA", selectItem.clerkDA);
            onSelectCompleteDispatcher.Dispatcher(eventData);
            eventData.CleanUp();
        }
    }

    private void OnBtnBackClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// Mission mode drops clerks that already have a mission. Fair mode drops clerks already in
    /// FairManager's attend list. Other modes keep the whole roster. Each mode sets its own tip
    /// text.
    /// </summary>
    private void RenderPanel()
    {
        clerkList = new List<ClerkData>(BaseSingle<GameManager>.GetInstance().GetClerkDic().Values);
        if(mode == ClerkListMode.mission)
        {
            for(int i=clerkList.Count-1;i>=0;i--)
            {
                if(clerkList[i].HasMission())
                {
                    clerkList.RemoveAt(i);
                    continue;
                }
            }
            txt_tips.text = "派遣员工的<color=#00ff00>[" + ClerkFormulaUtility.GetClerkAbilityName(keyAbility) +"]</color>越好，获得的收益越高哦！";
        }
        else if(mode == ClerkListMode.fair)
        {
            var fairAttendClerkList = BaseSingle<FairManager>.GetInstance().attendClerkList;
            for(int i=clerkList.Count-1;i>=0;i--)
            {
                if(fairAttendClerkList.Contains(clerkList[i]))
                {
                    clerkList.RemoveAt(i);
                    continue;
                }
            }
            txt_tips.text = "要派遣哪个员工去剁手节呢！";
        }
        else
        {
            txt_tips.text = "要查看哪个员工呢？";
        }
        
        // The row that shows the recruit count is not counted. With 7 clerks, 7/5 = 1.4 rounds up
        // to 2 pages; with 0 clerks totalPage is 0.
        totalPage = Mathf.CeilToInt(clerkList.Count / (float)pageCount);
        SetCurrPage(1);
    }
    /// <summary>
    /// Rows before the list's end show clerks, the row at exactly Count shows the recruit tip, and
    /// later rows are hidden. Example with 7 clerks on page 2: start is 5, rows 0–1 show clerks 5
    /// and 6, row 2 (5+2 = 7) shows the tip, and rows 3–4 are hidden.
    /// </summary>
    private void SetCurrPage(int p)
    {
        currPage = p;
        int start = (currPage-1)*pageCount;
        for (int i = 0;i<pageCount;i++)
        {
            if(clerkList.Count> i+start)
            {
                var item = clerkList[i+start];
                itemList[i].ShowUI();
                itemList[i].SetData(item);
                switch(mode)
                {
                    case ClerkListMode.mission:
                        // In mission mode RenderPanel has already removed clerks with missions, so
                        // every shown clerk gets a rate from its keyAbility score and the parsed
                        // cValue.
                        if(!item.HasMission())
                        {
                            itemList[i].SetRate(ClerkFormulaUtility.Get外派成功率(ClerkFormulaUtility.GetClerkAbilityWithTypeName(item, keyAbility), int.Parse(cValue)));
                        }
                        break;
                }
            }
            else if(clerkList.Count == i + start)
            {
                // Free recruit slots are MaxClerkCount minus the clerks in clerkList. Zero gives
                // the red "can't recruit more" message; otherwise the count is shown.
                var hasRecruitClerkCount = BaseSingle<GameManager>.GetInstance().MaxClerkCount - clerkList.Count;
                itemList[i].ShowUI();
                if(hasRecruitClerkCount == 0)
                {
                    itemList[i].SetTip("<color=#ff0000>不能招聘再多的店员了</color>");
                }
                else
                {
                    itemList[i].SetTip("剩余" + hasRecruitClerkCount + "个招募名额");
                }
            }
            else
            {
                itemList[i].HideUI();
            }
        }
        // Page buttons appear only with two or more pages. At the first or last page the matching
        // button stays visible but cannot be clicked.
        if(totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currPage <= 1)
            {
                btn_prePage.interactable = false;
            }
            if(currPage>= totalPage)
            {
                btn_nextPage.interactable = false;
            }
            txt_title.text = "员工列表(" + currPage + "/" + totalPage + ")";
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
            txt_title.text = "员工列表";
        }
        // Clearing first resets the old row's highlight. Row 0 is the first clerk of the current
        // page, not of the whole list. Info is disabled only when the filtered list is empty.
        SetSelectItem(null);
        if(clerkList.Count>0)
        {
            SetSelectItem(itemList[0]);
            btn_info.interactable = true;
        }else
        {
            btn_info.interactable = false;
        }
    }

    /// <summary>
    /// Each row's closure keeps its own reference. Clicking the row that is already selected does
    /// nothing, so the tip panel isn't refreshed again.
    /// </summary>
    private void AddItemClickListener(ClerkListItemUI ui)
    {
        ui.OnClick.AddListener((EventData e)=>{
            if(selectItem == ui)
            {
                return;
            }
            SetSelectItem(ui);
        });
    }

    /// <summary>
    /// Confirm starts disabled on every call, including a null selection. A row without a clerk,
    /// such as the recruit row, hides the tip panel and the Info button.
    /// </summary>
    private void SetSelectItem(ClerkListItemUI item)
    {
        if(selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        btn_confirm.interactable = false;
        if(selectItem != null)
        {
            selectItem.SetSelect(true);
            if(selectItem.clerkDA == null)
            {
                tipUI.HideUI();
                btn_info.gameObject.SetActive(false);
            }
            else
            {
                tipUI.ShowUI();
                tipUI.SetData(selectItem.clerkDA);
                btn_info.gameObject.SetActive(true);

                int freeNum = GetFreeClerkCount();
                // Confirm rules: a clerk on a mission can never be confirmed, fair mode always
                // allows it, and other modes need at least 2 free clerks in clerkList. Example:
                // normal mode, 3 clerks, 2 on missions gives freeNum 1, so Confirm stays disabled.
                if(selectItem.clerkDA.HasMission())
                {
                    btn_confirm.interactable = false;
                }else if(mode == ClerkListMode.fair)
                {
                    btn_confirm.interactable = true;
                }
                else if(freeNum >= 2)
                {
                    btn_confirm.interactable = true;
                }
                else
                {
                        btn_confirm.interactable = false;

                }
            }
        }
    }

    /// <summary>
    /// Counts clerks without a mission in the filtered clerkList, not the full roster. In mission
    /// mode that equals clerkList.Count, because busy clerks were already removed.
    /// </summary>
    public int GetFreeClerkCount()
    {
        int str = 0;
        foreach(var item in clerkList)
        {
            if(!item.HasMission())
            {
                str++;
            }
        }
        return str;
    }
}


/// <summary>
/// Side panel for one clerk. It shows six ability scores with their name labels, up to six skill
/// slots and a star row chosen by level. ClerkListUI resets and highlights the labels on open and
/// calls SetData on each selection.
/// </summary>
public class ClerkListTipsUI : BaseUI
{
    private Text txt_eloqName;
    private Text txt_eloq;

    private Text txt_cashierName;
    private Text txt_cashier;

    private Text txt_speedName;
    private Text txt_speed;

    private Text txt_carryName;
    private Text txt_carry;

    private Text txt_restockName;
    private Text txt_restock;

    private Text txt_arrangeName;
    private Text txt_arrange;

    private List<Text> skillList;

    private RectTransform starCon;

    private GameObject clerkLvObj;

    #region 实现方法
    public ClerkListTipsUI(GameObject _assets) : base(_assets)
    {
    }
    /// <summary>
    /// Loads the prefab from Resources and instantiates a new copy on every call.
    /// </summary>
    public static ClerkListTipsUI GetNewEntity()
    {
        return new ClerkListTipsUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/ClerkListTipsUI")));
    }
    protected override void InitUI()
    {
        base.InitUI();

        starCon = GetComponentByChild<RectTransform>("starCon");

        RectTransform prefix = GetComponentByChild<RectTransform>("skill");
        skillList = new List<Text>();
        // Collects txt_skill1..txt_skill6 into indexes 0..5, which match the clerk's skill indexes
        // in SetData.
        for(int i=1;i<7;i++)
        {
            skillList.Add(prefix.GetComponentByChild<Text>("txt_skill"+i));
        }

        prefix = GetComponentByChild<RectTransform>("attrib");

        RectTransform prefix2 = prefix.GetComponentByChild<RectTransform>("eloq");
        txt_eloqName = prefix2.GetComponentByChild<Text>("txt_name");
        txt_eloq = prefix2.GetComponentByChild<Text>("txt_score");

        prefix2 = prefix.GetComponentByChild<RectTransform>("stock");
        txt_restockName = prefix2.GetComponentByChild<Text>("txt_name");
        txt_restock = prefix2.GetComponentByChild<Text>("txt_score");

        prefix2 = prefix.GetComponentByChild<RectTransform>("cashier");
        txt_cashierName = prefix2.GetComponentByChild<Text>("txt_name");
        txt_cashier = prefix2.GetComponentByChild<Text>("txt_score");

        prefix2 = prefix.GetComponentByChild<RectTransform>("carry");
        txt_carryName = prefix2.GetComponentByChild<Text>("txt_name");
        txt_carry = prefix2.GetComponentByChild<Text>("txt_score");

        prefix2 = prefix.GetComponentByChild<RectTransform>("speed");
        txt_speedName = prefix2.GetComponentByChild<Text>("txt_name");
        txt_speed = prefix2.GetComponentByChild<Text>("txt_score");

        prefix2 = prefix.GetComponentByChild<RectTransform>("arrange");
        txt_arrangeName = prefix2.GetComponentByChild<Text>("txt_name");
        txt_arrange = prefix2.GetComponentByChild<Text>("txt_score");
    }

    public override void ShowUI()
    {
        base.ShowUI();

    }

    /// <summary>
    /// Scores are colored by AddScore500RankColor. A slot below skillMaxCount shows the configured
    /// skill name, or "--" if empty; its color is green for a positive prefer, red for negative and
    /// white for zero. Slots from skillMaxCount upward are hidden. Example: skillMaxCount 3 with
    /// one skill gives a name, "--", "--", then three hidden slots.
    /// </summary>
    public void SetData(ClerkData clerkDA)
    {
        txt_eloq.text = GameFormulaUtility.AddScore500RankColor(clerkDA.Eloq,clerkDA.Eloq + "");
        txt_cashier.text = GameFormulaUtility.AddScore500RankColor(clerkDA.Cashier, clerkDA.Cashier + "");
        txt_speed.text = GameFormulaUtility.AddScore500RankColor(clerkDA.Speed, clerkDA.Speed + "");
        txt_carry.text = GameFormulaUtility.AddScore500RankColor(clerkDA.Carry, clerkDA.Carry + "");
        txt_restock.text = GameFormulaUtility.AddScore500RankColor(clerkDA.Restock, clerkDA.Restock + "");
        txt_arrange.text = GameFormulaUtility.AddScore500RankColor(clerkDA.Arrange, clerkDA.Arrange + "");
        for(int i=0;i<skillList.Count;i++)
        {
            var item = skillList[i];
            if(i < clerkDA.skillMaxCount)
            {
                item.color = Color.white;
                if(i < clerkDA.skills.Count)
                {
                    var skillVO = BaseSingle<ConfigManager>.GetInstance().GetClerkPreferenceVO(clerkDA.skills[i]);
                    item.text = skillVO.name;
                    if(skillVO.prefer > 0)
                    {
                        item.color = Color.green;
                    }else if(skillVO.prefer<0)
                    {
                        item.color = Color.red;
                    }
                }
                else
                {
                    item.text = "--";
                }
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
        // The previous star row is destroyed before a new one is built from the level-specific
        // prefab, so starCon holds only one. Images named "star" or "crown" get sprites chosen by
        // eduLV.
        if(clerkLvObj != null)
        {
            GameObject.DestroyImmediate(clerkLvObj);
        }
        clerkLvObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/StarCon/StarConLv" + clerkDA.lv +"_list"));
        clerkLvObj.transform.SetParent(starCon);
        (clerkLvObj.transform as RectTransform).anchoredPosition = new Vector2(0, 66);
        clerkLvObj.transform.localScale = Vector3.one;
        clerkLvObj.GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleRight;
        var imgList = clerkLvObj.GetComponentsInChildren<Image>();
        var spriteStart = Resources.Load<Sprite>("Image/Frame/star" + (clerkDA.eduLV));
        foreach(var item in imgList)
        {
            if(item.name == "star")
            {
                item.sprite = spriteStart;
            }
            else if(item.name == "crown")
            {
                item.sprite = Resources.Load<Sprite>("Image/Frame/crown"+ (clerkDA.eduLV));
            }
        }
    }

    /// <summary>
    /// Call before HighlightAbility so that only the current key stays green.
    /// </summary>
    public void InitAbility()
    {
        txt_eloqName.color = Color.white;
        txt_cashierName.color = Color.white;
        txt_speedName.color = Color.white;
        txt_restockName.color = Color.white;
        txt_carryName.color = Color.white;
        txt_arrangeName.color = Color.white;
    }

    /// <summary>
    /// Keys are matched exactly. An unknown or empty key highlights nothing, which leaves every
    /// label white after InitAbility.
    /// </summary>
    public void HighlightAbility(string key)
    {
        switch(key)
        {
            case "eloq":
                txt_eloqName.color = Color.green;
                break;
            case "cashier":
                txt_cashierName.color = Color.green;
                break;
            case "speed":
                txt_speedName.color = Color.green;
                break;
            case "restock":
                txt_restockName.color = Color.green;
                break;
            case "carry":
                txt_carryName.color = Color.green;
                break;
            case "arrange":
                txt_arrangeName.color = Color.green;
                break;
        }
 }
    #endregion
}

/// <summary>
/// One mission row showing title, duration in days, money and coin costs, an icon, and selection
/// and "new" markers. The row's owner reads cmVO when OnClick fires.
/// </summary>
public class ClerkMissionItemUI : BaseUI
{
    private EventDispatcher<EventData> onClickDispatcher;

    private GameObject info;
    private Text txt_money;
    private Text txt_coin;
    private Text txt_name;
    private Text txt_content;
    private GameObject img_select;

    private Button btn;
    private Image img_assets;
    private GameObject ani_new;


    /// <summary>
    /// Set by SetData and cleared by HideUI, so a hidden row reports no mission.
    /// </summary>
    public ClerkMissionVO cmVO;



    #region 实现方法
    public ClerkMissionItemUI(GameObject _assets) : base(_assets)
    {

    }
    public static ClerkMissionItemUI GetNewEntity()
    {
        return new ClerkMissionItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/ClerkMissionItemUI")));
    }

    /// <summary>
    /// Returns null until InitUI has found the button. The first access creates the dispatcher,
    /// makes the button clickable and wires the click once. Until then the button stays disabled,
    /// as InitUI left it. Clicks dispatch null, so listeners identify the row by its cmVO.
    /// </summary>
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            if (btn == null)
            {
                return null;
            }

            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.interactable = true;
                btn.onClick.AddListener(() => {
                    onClickDispatcher.Dispatcher(null);
                });
            }
            return onClickDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        img_assets = GetComponentByChild<Image>("img_assets");

        info = transfrom.Find("info").gameObject;
        txt_content = info.transform.GetComponentByChild<Text>("txt_content");
        txt_name = info.transform.GetComponentByChild<Text>("txt_name");
        txt_money = info.transform.GetComponentByChild<Text>("txt_money");
        txt_coin = info.transform.GetComponentByChild<Text>("txt_coin");

        img_select = transfrom.Find("img_select").gameObject;
        ani_new = transfrom.Find("ani_new").gameObject;

        btn = gameObject.GetComponent<Button>();
        // Stays disabled until something first reads OnClick.
        btn.interactable = false;

        img_select.SetActive(false);
        ani_new.SetActive(false);
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        cmVO = null;
    }

    /// <summary>
    /// Each cost is shown only when above zero and turns red when the player has less. Example:
    /// costMoney 500 with Money 300 shows a red 500. The icon sprite is loaded by the mission's
    /// icon name.
    /// </summary>
    public void SetData(ClerkMissionVO _cmVO)
    {
        cmVO = _cmVO;
        txt_name.text = cmVO.title;
        txt_content.text = "需要 " + cmVO.time + " 天";

        if(cmVO.costMoney > 0)
        {
            txt_money.gameObject.SetActive(true);
            txt_money.text = cmVO.costMoney+"";
            if(BaseSingle<GameManager>.GetInstance().Money >= cmVO.costMoney)
            {
                txt_money.color = Color.white;
            }
            else
            {
                txt_money.color = Color.red;
            }
        }
        else
        {
            txt_money.gameObject.SetActive(false);
        }

        if(cmVO.costCoin > 0)
        {
            txt_coin.gameObject.SetActive(true);
            txt_coin.text = cmVO.costCoin+"";
            if(BaseSingle<GameManager>.GetInstance().Coin >= cmVO.costCoin)
            {
                txt_coin.color = Color.white;
            }
            else
            {
                txt_coin.color = Color.red;
            }
        }
        else
        {
            txt_coin.gameObject.SetActive(false);
        }
        img_assets.sprite = Resources.Load<Sprite>("Image/ClerkMissionIcon/" + cmVO.icon);
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }

    public void SetNew(bool boo)
    {
        ani_new.SetActive(boo);
    }
    #endregion
}
