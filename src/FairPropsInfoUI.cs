/*
 * Shows a details panel for one fair item, opened through two static entry points: one for an item
 * in a store box and one by item id alone. Each entry asks UIManager to show the panel on the pop
 * layer and then calls RenderPanel on the static Instance, which is assigned at the end of InitUI,
 * so InitUI must have run before either entry is used. RenderPanel looks up the item's
 * FairPropsInfoData in a fair store, and RenderBaseData fills in prices, stock counts and four
 * audience bars. The remove and reset buttons only raise static dispatchers, and HideUI drops
 * every caller's listeners after firing OnHide, so callers subscribe again for each showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FairPropsInfoUI : BaseUI
{
    /// <summary>
    /// Set at the end of InitUI; both static entry points render through it right after asking
    /// UIManager to show the panel.
    /// </summary>
    private static FairPropsInfoUI Instance;

    /// <summary>
    /// Backing fields for the three public dispatchers. Each stays null until its property is first
    /// read, and HideUI and the click handlers test these fields directly, so they never create a
    /// dispatcher themselves.
    /// </summary>
    private static EventDispatcher<EventData> onRemovePropsDispatcher;
    private static EventDispatcher<EventData> onCaseResetDispatcher;
    private static EventDispatcher<EventData> onHideDispatcher;
    /// <summary>
    /// Created on first read, so a caller that subscribes through this property makes the remove
    /// button's dispatch reach it.
    /// </summary>
    public static EventDispatcher<EventData> OnRemoveProps
    {
        get
        {
            if (onRemovePropsDispatcher == null)
                onRemovePropsDispatcher = new EventDispatcher<EventData>();
            return FairPropsInfoUI.onRemovePropsDispatcher;
        }
    }
    public static EventDispatcher<EventData> OnCaseReset
    {
        get
        {
            if (onCaseResetDispatcher == null)
                onCaseResetDispatcher = new EventDispatcher<EventData>();
            return FairPropsInfoUI.onCaseResetDispatcher;
        }
    }
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
                onHideDispatcher = new EventDispatcher<EventData>();
            return FairPropsInfoUI.onHideDispatcher;
        }
    }

    /// <summary>
    /// Item inside a store box: unlike the id-only overload, this keeps the reset button visible
    /// and shows remove depending on whether the item is in its box.
    /// </summary>
    public static void ShowPropsInfoUI(FairStoreBoxEntityData fcbDA)
    { 
        BaseSingle<UIManager>.GetInstance().ShowUI(FairPropsInfoUI.UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel(fcbDA);
    }
    /// <summary>
    /// Item by id only: rendered against store index 0, with reset and remove both hidden.
    /// </summary>
    public static void ShowPropsInfoUI(int pID)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(FairPropsInfoUI.UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel(pID);
    }
    public const string UIName = "FairPropsInfoUI";


    private Button btn_caseReset;
    private Button btn_remove;
    private Button btn_back;
    private Button btn_combo;

    private Text txt_propsName;
    private Text txt_profit;
    private Text txt_attrib1;
    private Text txt_attrib2;
    private Text txt_sellPrice;
    private Text txt_buyPrice;
    private Text txt_onCaseNum;
    private Text txt_stockNum;

    private Dictionary<int, RectTransform> supportDic;

    private Text txt_sellRecord;

    private PopProcessUI popUI;
    private PropsItemUI propsItemUI;

    private GameObject optionBar;

    /// <summary>
    /// Id of the item currently shown; both RenderPanel overloads set it, and the combo button
    /// passes it on.
    /// </summary>
    private int pID;
    public FairPropsInfoUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// Resolves widget references once by child name. Every stat row uses the same child name,
    /// "txt_content", so each is looked up under its own container.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform rtf = base.GetComponentByChild<RectTransform>("panel");
        txt_propsName = rtf.GetComponentByChild<Text>("txt_propsName");
        txt_sellRecord = rtf.GetComponentByChild<Text>("txt_sellRecord");
        popUI = new PopProcessUI(rtf.transform.Find("PopProcessUI").gameObject);

        RectTransform statCon = rtf.GetComponentByChild<RectTransform>("stat_profit");
        txt_profit = statCon.GetComponentByChild<Text>("txt_content");

        statCon = rtf.GetComponentByChild<RectTransform>("stat_attrib1");
        txt_attrib1 = statCon.GetComponentByChild<Text>("txt_content");

        statCon = rtf.GetComponentByChild<RectTransform>("stat_attrib2");
        txt_attrib2 = statCon.GetComponentByChild<Text>("txt_content");

        statCon = rtf.GetComponentByChild<RectTransform>("stat_buyPrice");
        txt_buyPrice = statCon.GetComponentByChild<Text>("txt_content");

        statCon = rtf.GetComponentByChild<RectTransform>("stat_sellPrice");
        txt_sellPrice = statCon.GetComponentByChild<Text>("txt_content");

        statCon = rtf.GetComponentByChild<RectTransform>("stat_onCaseNum");
        txt_onCaseNum = statCon.GetComponentByChild<Text>("txt_content");

        statCon = rtf.GetComponentByChild<RectTransform>("stat_stockNum");
        txt_stockNum = statCon.GetComponentByChild<Text>("txt_content");

        statCon = rtf.GetComponentByChild<RectTransform>("support");
        supportDic = new Dictionary<int, RectTransform>();
        // Keys 1 to 4 map to the children "type1" to "type4"; RenderBaseData treats these keys as
        // audience types, so this bound sets how many audience bars are drawn.
        for (int i = 1; i < 5; i++)
        {
            supportDic.Add(i,statCon.GetComponentByChild<RectTransform>("type" + i));
        }

        // The "item" child is only a layout placeholder: a fresh PropsItemUI copies its anchors
        // and anchored position, then the placeholder is destroyed.
        statCon = rtf.GetComponentByChild<RectTransform>("item");
        propsItemUI = PropsItemUI.GetNewEntity();
        propsItemUI.SetParent(rtf);
        propsItemUI.transfrom.anchorMax = statCon.anchorMax;
        propsItemUI.transfrom.anchorMin = statCon.anchorMin;
        propsItemUI.transfrom.anchoredPosition = statCon.anchoredPosition;
        UnityEngine.Object.Destroy(statCon.gameObject);
        
        rtf = base.GetComponentByChild<RectTransform>("btnCon");

        btn_caseReset = rtf.GetComponentByChild<Button>("btn_caseReset");

        optionBar = transfrom.Find("optionBar").gameObject;
        btn_remove = optionBar.transform.GetComponentByChild<Button>("btn_remove");
        btn_back = optionBar.transform.GetComponentByChild<Button>("btn_back");
        btn_combo = optionBar.transform.GetComponentByChild<Button>("btn_combo");

        Instance = this;
    }
    public override void ShowUI()
    {
        base.ShowUI();
        // AddListener removes the button handlers before adding them again.
        AddListener();        
    }
    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        if(onCaseResetDispatcher!=null)
            onCaseResetDispatcher.RemoveAllListener();
        if(onRemovePropsDispatcher!=null)
        onRemovePropsDispatcher.RemoveAllListener();
        // OnHide fires before its listeners are cleared, so each subscriber hears one hide and has
        // to subscribe again for the next showing.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher();
            onHideDispatcher.RemoveAllListener();
        }
    }
    protected override void AddListener()
    {
        RemoveListener();
        btn_caseReset.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnCaseResetClickHandle));
        btn_remove.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnRemovePropsClickHandle));
        btn_back.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnBackClickHandle));
        btn_combo.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnComboClickHandle));

    }

    protected override void RemoveListener()
    {
        btn_caseReset.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnCaseResetClickHandle));
        btn_remove.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnRemovePropsClickHandle));
        btn_back.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnBackClickHandle));
        btn_combo.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnComboClickHandle));

    }
    
    /// <summary>
    /// Deactivates this panel's GameObject directly instead of hiding it through UIManager, opens
    /// the combo view for the current pID, and reactivates the panel when the combo view reports
    /// its own hide.
    /// </summary>
    private void OnBtnComboClickHandle()
    {
        gameObject.SetActive(false);
        PropsComboDicUI.ShowPropsComboDicUI(pID);
        PropsComboDicUI.OnHide.AddListener((EventData e) =>
        {
            gameObject.SetActive(true);
        });
    }
    private void OnBtnBackClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// Only notifies subscribers; the panel neither removes the item nor closes itself.
    /// </summary>
    private void OnBtnRemovePropsClickHandle()
    {
        if (onRemovePropsDispatcher != null)
        {
            onRemovePropsDispatcher.Dispatcher();//发送收回道具事件
        }
    }
    private void OnBtnCaseResetClickHandle()
    {
        if (onCaseResetDispatcher != null)
        {
            onCaseResetDispatcher.Dispatcher();//发送道具详情重置事件
        }
    }

    /// <summary>
    /// fcbDA.storeIndex selects which fair store supplies the item info. Remove is hidden when
    /// IsInBox is true and shown otherwise, while reset is always shown.
    /// </summary>
    public void RenderPanel(FairStoreBoxEntityData fcbDA)
    {
        FairStoreEntityData fsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(fcbDA.storeIndex);
        pID = fcbDA.propsID;
        FairPropsInfoData fPIDA = fsDA.GetFairPropsInfoData(pID);
        RenderBaseData(fPIDA);
        if (fcbDA.IsInBox)
        {
            btn_remove.gameObject.SetActive(false);
        }
        else
        {
            btn_remove.gameObject.SetActive(true);
        }
        btn_caseReset.gameObject.SetActive(true);
    }
    /// <summary>
    /// Looks the id up in store index 0 and hides both action buttons, which leaves back and combo
    /// as the only actions.
    /// </summary>
    public void RenderPanel(int _pID)
    {
        pID = _pID;
        FairStoreEntityData fsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
        FairPropsInfoData fPIDA = fsDA.GetFairPropsInfoData(pID);
        RenderBaseData(fPIDA);
        btn_caseReset.gameObject.SetActive(false);
        btn_remove.gameObject.SetActive(false);
    }
    /// <summary>
    /// Attribute rows are always set to "--" and the sell record is always cleared; everything else
    /// comes from the PropsVO and the store counts.
    /// </summary>
    private void RenderBaseData(FairPropsInfoData fpiDA)
    {
        PropsVO pVO = fpiDA.pVO;
        int heat = pVO.heat;
        popUI.SetPop(heat);
        txt_propsName.text = pVO.ColorName;
        // Appending string.Empty turns the number into its text form.
        txt_sellPrice.text = pVO.price + string.Empty;
        txt_buyPrice.text = pVO.cost + string.Empty;
        // Profit is price minus cost: price 120 and cost 80 show 40, and a cost above the price
        // shows a negative number.
        txt_profit.text = (pVO.price - pVO.cost) + string.Empty;
        txt_attrib1.text = "--";
        txt_attrib2.text = "--";
        // IsOnSell decides which row gets the storeCount/maxCount figure and which shows "--"; for
        // example 3 of 10 on sale shows "3/10" plus a fixed suffix in the on-case row.
        if (fpiDA.IsOnSell)
        {
            txt_stockNum.text = "--";
            txt_onCaseNum.text = fpiDA.storeCount + "/" + fpiDA.maxCount+" 件";
        }
        else
        {
            txt_onCaseNum.text = "--";
            txt_stockNum.text = fpiDA.storeCount + "/" + fpiDA.maxCount + " 件";
        }
        propsItemUI.SetData(pVO);


        int audienceScore;
        // Each bar takes the item's score for that audience type, or 0 when the item has no entry.
        // The label for topAudienceType turns green and the others turn white.
        foreach (var audienceType in supportDic.Keys)
        {
            RectTransform temp = supportDic[audienceType];
            if (pVO.audience.ContainsKey(audienceType))
                audienceScore = pVO.audience[audienceType];
            else
                audienceScore = 0;

            if (audienceType == pVO.topAudienceType)
            {
                temp.GetComponentByChild<Text>("txt_type").color=UnityEngine.Color.green;
            }
            else
            {
                temp.GetComponentByChild<Text>("txt_type").color = UnityEngine.Color.white;
            }
            temp.GetComponentByChild<Text>("txt_score").text = audienceScore + "%";
            // temp is reused for the progress image, so after this line it no longer refers to the
            // row.
            temp = temp.GetComponentByChild<RectTransform>("img_progress");
            UnityEngine.Vector3 tempVec = temp.localScale;
            // The score is read as a percentage: 65 scales the bar's x to 0.65, and a value over
            // 100 stretches it past full width.
            tempVec.x = (float)audienceScore / 100;
            temp.localScale = tempVec;
        }
        txt_sellRecord.text = string.Empty;
    }
}
