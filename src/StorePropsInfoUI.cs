/*
 * Shows a detail popup for one store product, either from a shelf it sits on or by product ID. It
 * fills in the product's name, prices, profit, popularity, stock and sales, plus audience bars and
 * combo progress. Three static dispatchers let outside code react to the clear-shelf button, the
 * remove button and the panel closing. Listeners on these dispatchers last for one showing: HideUI
 * fires the hide event and then clears all three. The static show methods reach the panel through
 * Instance, which InitUI sets, so rendering needs InitUI to have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StorePropsInfoUI : BaseUI
{
    /// <summary>
    /// Set at the end of InitUI; the static show methods render through it.
    /// </summary>
    static StorePropsInfoUI Instance;
    /// <summary>
    /// Created lazily by OnRemoveProps. The remove button fires it only if something has read the
    /// property first.
    /// </summary>
    static EventDispatcher<EventData> onRemovePropsDispatcher = null;
    public static EventDispatcher<EventData> OnRemoveProps
    {
        get
        {
            if (onRemovePropsDispatcher == null)
                onRemovePropsDispatcher = new EventDispatcher<EventData>();
            return onRemovePropsDispatcher;
        }
    }
    /// <summary>
    /// Created lazily by OnCaseReset; the clear-shelf button fires it only once it exists.
    /// </summary>
    static EventDispatcher<EventData> onCaseResetDispatcher = null;
    public static EventDispatcher<EventData> OnCaseReset
    {
        get
        {
            if (onCaseResetDispatcher == null)
                onCaseResetDispatcher = new EventDispatcher<EventData>();
            return onCaseResetDispatcher;
        }
    }
    /// <summary>
    /// Created lazily by OnHide; HideUI fires it once and then drops its listeners.
    /// </summary>
    static EventDispatcher<EventData> onHideDispatcher = null;
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
                onHideDispatcher = new EventDispatcher<EventData>();
            return onHideDispatcher;
        }
    }

    public const string UIName = "StorePropsInfoUI";

    Button btn_caseReset = null;//清空货架
    Button btn_stockSetting = null;//库存设置
    Button btn_remove = null;//下架
    Button btn_back = null;
    Button btn_combo;
    Text txt_propsName = null;//商品名字
    Text txt_profit = null;//毛利
    Text txt_attrib = null;//属性
    Text txt_combo = null;//套装属性
    Text txt_sellPrice = null;//售价
    Text txt_buyPrice = null;//进价
    Text txt_onCaseNum = null;//货架数量
    Text txt_stockNum = null;//库存数量
    /// <summary>
    /// Keys 1 to 4, one for each audience bar row "type1" to "type4" under "support".
    /// </summary>
    Dictionary<int, RectTransform> supportDic = null;
    Text txt_sellRecord = null;
    PopProcessUI popUI = null;
    PropsItemUI propsItemUI = null;

    GameObject optionBar;

    /// <summary>
    /// ID of the product on show, kept so the combo button can open its combo list.
    /// </summary>
    int pID;

    public StorePropsInfoUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// If novice conversation 8 shows, opening and rendering wait for ConversationUI.OnComplete;
    /// otherwise they happen at once. Rendering from shelf data shows the clear-shelf and remove
    /// buttons.
    /// </summary>
    public static void ShowPropsOnCaseInfoUI(StoreCaseBoxEntityData scbEtyDA)
    {
        if (BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(8))
        {
            ConversationUI.OnComplete.AddListener(delegate(EventData e)
            {
                BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
                Instance.RenderPanel(scbEtyDA);
            });
        }
        else
        {
            BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
            Instance.RenderPanel(scbEtyDA);
        }
    }

    /// <summary>
    /// Same flow as the shelf overload, but the ID-only render hides the clear-shelf and remove
    /// buttons.
    /// </summary>
    public static void ShowPropsOnCaseInfoUI(int pID)
    {
        if (BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(8))
        {
            ConversationUI.OnComplete.AddListener(delegate(EventData e)
            {
                BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
                Instance.RenderPanel(pID);
            });
        }
        else
        {
            BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
            Instance.RenderPanel(pID);
        }
    }

    /// <summary>
    /// Behaves exactly like ShowPropsOnCaseInfoUI(int).
    /// </summary>
    public static void ShowPropsOrderInfoUI(int pID)
    {
        if (BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(8))
        {
            ConversationUI.OnComplete.AddListener(delegate(EventData e)
            {
                BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
                Instance.RenderPanel(pID);
            });
        }
        else
        {
            BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
            Instance.RenderPanel(pID);
        }
    }

    /// <summary>
    /// Looks up every widget by child name under "panel", "btnCon" and "optionBar". Each stat row
    /// holds its value in a child named "txt_content".
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform rt = base.GetComponentByChild<RectTransform>("panel");
        txt_propsName = rt.GetComponentByChild<Text>("txt_propsName");
        txt_sellRecord = UIUtility.GetComponentByChild<Text>(rt, "txt_sellRecord");
        popUI = new PopProcessUI(rt.transform.Find("PopProcessUI").gameObject);
        RectTransform temp_Rt;
        temp_Rt = rt.GetComponentByChild<RectTransform>("stat_profit");
        txt_profit = UIUtility.GetComponentByChild<Text>(temp_Rt, "txt_content");
        temp_Rt = rt.GetComponentByChild<RectTransform>("stat_attrib");
        txt_attrib = UIUtility.GetComponentByChild<Text>(temp_Rt, "txt_content");
        temp_Rt = rt.GetComponentByChild<RectTransform>("stat_combo");
        txt_combo = UIUtility.GetComponentByChild<Text>(temp_Rt, "txt_content");
        temp_Rt = rt.GetComponentByChild<RectTransform>("stat_buyPrice");
        txt_buyPrice = UIUtility.GetComponentByChild<Text>(temp_Rt, "txt_content");
        temp_Rt = rt.GetComponentByChild<RectTransform>("stat_sellPrice");
        txt_sellPrice = UIUtility.GetComponentByChild<Text>(temp_Rt, "txt_content");
        temp_Rt = rt.GetComponentByChild<RectTransform>("stat_onCaseNum");
        txt_onCaseNum = UIUtility.GetComponentByChild<Text>(temp_Rt, "txt_content");
        temp_Rt = rt.GetComponentByChild<RectTransform>("stat_stockNum");
        txt_stockNum = UIUtility.GetComponentByChild<Text>(temp_Rt, "txt_content");
        temp_Rt = rt.GetComponentByChild<RectTransform>("support");
        supportDic = new Dictionary<int, RectTransform>();
        for (int i = 1; i < 5; i++)
            supportDic.Add(i, temp_Rt.GetComponentByChild<RectTransform>("type" + i));
        // The "item" node is only a layout marker. A pooled PropsItemUI takes its anchors and
        // position, and then the marker is destroyed.
        temp_Rt = rt.GetComponentByChild<RectTransform>("item");
        propsItemUI = PropsItemUI.GetNewEntity();
        propsItemUI.SetParent(rt);
        propsItemUI.transfrom.anchorMax = temp_Rt.anchorMax;
        propsItemUI.transfrom.anchorMin = temp_Rt.anchorMin;
        propsItemUI.transfrom.anchoredPosition = temp_Rt.anchoredPosition;
        GameObject.Destroy(temp_Rt.gameObject);
        rt = base.GetComponentByChild<RectTransform>("btnCon");
        btn_caseReset = rt.GetComponentByChild<Button>("btn_caseReset");
        btn_stockSetting = rt.GetComponentByChild<Button>("btn_stockSetting");

        optionBar = transfrom.Find("optionBar").gameObject;

        btn_remove = optionBar.transform.GetComponentByChild<Button>("btn_remove");
        btn_back = optionBar.transform.GetComponentByChild<Button>("btn_back");
        btn_combo = optionBar.transform.GetComponentByChild<Button>("btn_combo");

        // The stock setting button is always hidden and gets no click handler.
        btn_stockSetting.gameObject.SetActive(false);

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        this.AddListener();
    }

    /// <summary>
    /// Clears the remove and reset listeners, then fires hide before clearing its listeners.
    /// Callers must subscribe again on each showing.
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        this.RemoveListener();
        if (onCaseResetDispatcher != null)
            onCaseResetDispatcher.RemoveAllListener();
        if (onRemovePropsDispatcher != null)
            onRemovePropsDispatcher.RemoveAllListener();
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher();
            onHideDispatcher.RemoveAllListener();
        }
    }

    /// <summary>
    /// Removing first keeps repeated ShowUI calls from registering each handler twice.
    /// </summary>
    protected override void AddListener()
    {
        this.RemoveListener();
        btn_caseReset.onClick.AddListener(OnBtnCaseResetClickHandle);
        btn_remove.onClick.AddListener(OnBtnRemovePropsClickHandle);
        btn_back.onClick.AddListener(OnBtnBackClickHandle);
        btn_combo.onClick.AddListener(OnBtnComboClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_caseReset.onClick.RemoveListener(OnBtnCaseResetClickHandle);
        btn_remove.onClick.RemoveListener(OnBtnRemovePropsClickHandle);
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
        btn_combo.onClick.RemoveListener(OnBtnComboClickHandle);
    }

    /// <summary>
    /// Hides this panel while the combo list is open and shows it again when that list fires
    /// OnHide.
    /// </summary>
    private void OnBtnComboClickHandle()
    {
        this.gameObject.SetActive(false);
        PropsComboDicUI.ShowPropsComboDicUI(pID);
        PropsComboDicUI.OnHide.AddListener((e) => { this.gameObject.SetActive(true); });
    }

    void OnBtnBackClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// Outside code decides what removal does; this panel only raises the event.
    /// </summary>
    void OnBtnRemovePropsClickHandle()
    {
        if (onRemovePropsDispatcher != null)
            onRemovePropsDispatcher.Dispatcher();
    }

    void OnBtnCaseResetClickHandle()
    {
        if (onCaseResetDispatcher != null)
            onCaseResetDispatcher.Dispatcher();
    }

    void OnBtnClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// Opened from a shelf, so the shelf actions are offered.
    /// </summary>
    public void RenderPanel(StoreCaseBoxEntityData scbEtyDA)
    {
        pID = scbEtyDA.propsID;
        StorePropsInfoData spi = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(scbEtyDA.propsID);
        RenderBaseData(spi);
        btn_caseReset.gameObject.SetActive(true);
        btn_remove.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opened by ID alone, with no shelf involved, so the shelf actions are hidden.
    /// </summary>
    public void RenderPanel(int _pID)
    {
        pID = _pID;
        StorePropsInfoData spi = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(_pID);
        RenderBaseData(spi);
        btn_caseReset.gameObject.SetActive(false);
        btn_remove.gameObject.SetActive(false);
    }

    /// <summary>
    /// A product on sale takes price, popularity, heat and audience from its shelf. Otherwise they
    /// come from the product config, and heat adds the supplier's news heat. Profit is sell price
    /// minus cost: a price of 30 and a cost of 18 shows 12.
    /// </summary>
    void RenderBaseData(StorePropsInfoData spiDA)
    {
        PropsVO pvo = spiDA.pVO;
        int topAudienceType;//客户群
        Dictionary<int, int> dic;
        if (spiDA.IsOnSell)
        {
            // caseBoxPos must point to an existing shelf; the result is used without a null check.
            StoreCaseBoxEntityData scbEty = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
            // Shows shelf count over capacity, for example 7 out of 20 as "7/20 件".
            txt_onCaseNum.text = spiDA.caseCount + "/" + scbEty.GetCapacity() + " 件";
            txt_profit.text = (scbEty.Price - pvo.cost) + "";
            txt_attrib.text = "<color=#00ff00>本层人气+" + scbEty.Pop + "</color>";
            popUI.SetPop(scbEty.Heat);
            txt_propsName.text = pvo.ColorName;
            txt_sellPrice.text = scbEty.Price + "";
            txt_buyPrice.text = pvo.cost + "";
            topAudienceType = scbEty.TopAudienceType;
            dic = scbEty.Audience;
        }
        else
        {
            txt_profit.text = (pvo.price - pvo.cost) + "";
            txt_attrib.text = "<color=#00ff00>本层人气+" + pvo.pop + "</color>";
            txt_onCaseNum.text = "--";
            // Off-shelf heat example: config heat 40 plus a supplier news heat of 15 sets the
            // popularity display to 55.
            int tempheat = pvo.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(pvo.supplierID);
            popUI.SetPop(tempheat);
            txt_propsName.text = pvo.ColorName;
            txt_sellPrice.text = pvo.price + "";
            txt_buyPrice.text = pvo.cost + "";
            topAudienceType = pvo.topAudienceType;
            dic = pvo.audience;
        }
        txt_stockNum.text = spiDA.storeCount + " 件";
        propsItemUI.SetData(pvo);

        // Sales above 9999 show as 9999.
        int tempsellcount = Mathf.Min(spiDA.saleCount, 9999);
        txt_sellRecord.text = "累计售出 " + tempsellcount + " 件";
        int value;
        Vector3 sc;
        RectTransform Rt;
        // dic must hold every key from 1 to 4, or the lookup throws. A value of 65 shows "65%" and
        // scales the bar to 0.65 of its width. The top audience type's label turns green and the
        // rest turn white.
        foreach (int key in supportDic.Keys)
        {
            Rt = supportDic[key];
            value = dic[key];
            if (key == topAudienceType)
                UIUtility.GetComponentByChild<Text>(Rt, "txt_type").color = Color.green;
            else
                UIUtility.GetComponentByChild<Text>(Rt, "txt_type").color = Color.white;

            UIUtility.GetComponentByChild<Text>(Rt, "txt_score").text = value + "%";

            // Rt is reassigned to the bar image. This is safe because the row's text lookups are
            // already done.
            Rt = UIUtility.GetComponentByChild<RectTransform>(Rt, "img_progress");
            sc = Rt.localScale;
            sc.x = (float)value / 100f;
            Rt.localScale = sc;
        }

        // Combo progress reads as owned over total, for example "2/5". The total is 0 when the
        // product has no combo entries.
        int count = StoreUtility.GetTakePropsComboCount(pvo.id);
        int totalCount = 0;
        Dictionary<string, PropsComboVO> propComboDic;
        propComboDic = BaseSingle<ConfigManager>.GetInstance().GetPropsComboDicWithPID(pvo.id);
        if (propComboDic != null)
            totalCount = propComboDic.Count;
        txt_combo.text = "<color=#00ff00>" + count + "/" + totalCount + "</color>";
    }
}
