/*
 * Shows details for a store case, built from a placed interior case, a storefront case or a bare
 * CaseVO, and offers remove and switch buttons. InitUI caches the texts, the four audience rows
 * keyed 1 to 4 and two pooled sub-views, then publishes itself through the static Instance. The
 * three static show methods use that Instance after UIManager opens the panel on its pop layer.
 * Every render starts with RenderBaseInfo, which hides the remove and switch buttons; the entity
 * overloads then decide whether to re-show them and overwrite some fields with live entity values.
 * The buttons only raise OnCaseRemove and OnCaseReset. HideUI clears both dispatchers and fires
 * OnHide once before clearing it too, so subscribers must register again for each showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreCaseInfoUI : BaseUI
{
    public const string UIName = "StoreCaseInfoUI";

    private static StoreCaseInfoUI Instance;

    /// <summary>
    /// Listeners here and on OnCaseReset last for one showing only, since HideUI removes them all.
    /// </summary>
    private static EventDispatcher<EventData> onCaseRemoveDispatcher;
    public static EventDispatcher<EventData> OnCaseRemove
    {
        get
        {
            if (onCaseRemoveDispatcher == null)
            {
                onCaseRemoveDispatcher = new EventDispatcher<EventData>();
            }
            return onCaseRemoveDispatcher;
        }
    }

    private static EventDispatcher<EventData> onCaseResetDispatcher;
    public static EventDispatcher<EventData> OnCaseReset
    {
        get
        {
            if (onCaseResetDispatcher == null)
            {
                onCaseResetDispatcher = new EventDispatcher<EventData>();
            }
            return onCaseResetDispatcher;
        }
    }

    /// <summary>
    /// Dispatched once with a null payload from HideUI and then emptied.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    Button btn_switch;
    Button btn_remove;
    Button btn_back;

    Text txt_name;
    /// <summary>
    /// The stock and visit-limit rows are kept as GameObjects because RenderBaseInfo shows exactly
    /// one of them per case.
    /// </summary>
    GameObject stat_stock;
    Text txt_stock;
    GameObject stat_visitLimit;
    Text txt_visitLimit;
    Text txt_salaryPrice;
    Text txt_pop;
    Text txt_desc;

    /// <summary>
    /// Maps audience keys 1 to 4 to the rows named type1 to type4. Every render loops over these
    /// same keys.
    /// </summary>
    Dictionary<int, RectTransform> supportDic;

    //物品UI
    CaseItemUI caseUI;
    //效果范围
    CaseEffectRangeUI effectRangeUI;

    List<int> propsComboList;
    List<int> caseEffList;

    /// <summary>
    /// Holds the entity being shown. It is set by the entity RenderPanel overloads and reset to
    /// null on hide; ShowCaseInfoUI does not touch it.
    /// </summary>
    BaseVO caseEtyDA;

    //================================================================

    public StoreCaseInfoUI(GameObject _assets) : base(_assets) { }

    public static void ShowStoreCaseInfoUI(StoreInsideCaseEntityData caseEtyDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        // RenderPanel overwrites parts of the base info with live entity values after
        // RenderBaseInfo has run.
        Instance.RenderPanel(caseEtyDA);
    }

    public static void ShowStoreCaseInfoUI(StoreFrontCaseEntityData sfcEtyDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel(sfcEtyDA);
    }

    public static void ShowCaseInfoUI(CaseVO caseVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        // Only configuration data is rendered here, so remove and switch stay hidden because
        // RenderBaseInfo turns them off.
        Instance.RenderBaseInfo(caseVO);
    }

    //================================================================

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform rect_panel = this.GetComponentByChild<RectTransform>("panel");

        RectTransform tmpRect_footer = UIUtility.GetComponentByChild<RectTransform>(rect_panel, "btnCon");
        btn_switch = UIUtility.GetComponentByChild<Button>(tmpRect_footer, "btn_switch");

        tmpRect_footer = UIUtility.GetComponentByChild<RectTransform>(rect_panel, "pnl_content");
        txt_name = UIUtility.GetComponentByChild<Text>(tmpRect_footer, "txt_name");

        RectTransform tmpRect_statCon = UIUtility.GetComponentByChild<RectTransform>(tmpRect_footer, "statCon");
        RectTransform tmpRect_SalaryStatus = UIUtility.GetComponentByChild<RectTransform>(tmpRect_statCon, "stat_salary");
        txt_salaryPrice = UIUtility.GetComponentByChild<Text>(tmpRect_SalaryStatus, "txt_price");
        tmpRect_SalaryStatus = UIUtility.GetComponentByChild<RectTransform>(tmpRect_statCon, "stat_pop");
        txt_pop = UIUtility.GetComponentByChild<Text>(tmpRect_SalaryStatus, "txt_content");
        tmpRect_SalaryStatus = UIUtility.GetComponentByChild<RectTransform>(tmpRect_statCon, "stat_effRange");
        tmpRect_SalaryStatus = UIUtility.GetComponentByChild<RectTransform>(tmpRect_SalaryStatus, "effRangeItemUI");

        // The pooled effect-range view is parented under effRangeItemUI and reset to zero offset
        // and unit scale, so it lines up with that slot.
        effectRangeUI = CaseEffectRangeUI.GetNewEntity();
        effectRangeUI.SetParent(tmpRect_SalaryStatus);
        effectRangeUI.transfrom.anchoredPosition = Vector2.zero;
        effectRangeUI.transfrom.localScale = Vector3.one;


        stat_stock = tmpRect_statCon.Find("stat_stock").gameObject;
        txt_stock = UIUtility.GetComponentByChild<Text>(stat_stock.transform, "txt_content");

        stat_visitLimit = tmpRect_statCon.Find("stat_visitLimit").gameObject;
        txt_visitLimit = UIUtility.GetComponentByChild<Text>(stat_visitLimit.transform, "txt_content");


        tmpRect_statCon = UIUtility.GetComponentByChild<RectTransform>(tmpRect_footer, "statCon2");
        RectTransform tmpRect_stat = UIUtility.GetComponentByChild<RectTransform>(tmpRect_statCon, "stat_desc");
        txt_desc = UIUtility.GetComponentByChild<Text>(tmpRect_stat, "txt_content");

        tmpRect_statCon = UIUtility.GetComponentByChild<RectTransform>(tmpRect_footer, "support");
        supportDic = new Dictionary<int, RectTransform>();

        // The loop covers keys 1 through 4 and stops before 5.
        for (int i = 1; i < 5; i++)
        {
            supportDic.Add(i, UIUtility.GetComponentByChild<RectTransform>(tmpRect_statCon, "type" + i));
        }

        tmpRect_statCon = UIUtility.GetComponentByChild<RectTransform>(tmpRect_footer, "item");
        // The pooled case item view is parented to pnl_content and copies the anchors and position
        // of the item placeholder. The placeholder is then destroyed so only the live view remains
        // there.
        caseUI = CaseItemUI.GetNewEntity();
        caseUI.SetParent(tmpRect_footer);
        caseUI.transfrom.anchorMax = tmpRect_statCon.anchorMax;
        caseUI.transfrom.anchorMin = tmpRect_statCon.anchorMin;
        caseUI.transfrom.anchoredPosition = tmpRect_statCon.anchoredPosition;

        GameObject.Destroy(tmpRect_statCon.gameObject);

        // The remove and back buttons come from optionBar, a direct child of this UI rather than
        // of panel.
        rect_panel = this.GetComponentByChild<RectTransform>("optionBar");
        btn_remove = UIUtility.GetComponentByChild<Button>(rect_panel, "btn_remove");
        btn_back = UIUtility.GetComponentByChild<Button>(rect_panel, "btn_back");

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();

        // Remove and reset subscribers are dropped first; then OnHide subscribers run once and are
        // dropped as well.
        RemoveListener();

        if (onCaseRemoveDispatcher != null)
        {
            onCaseRemoveDispatcher.RemoveAllListener();
        }
        if(onCaseResetDispatcher != null)
        {
            onCaseResetDispatcher.RemoveAllListener();
        }
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        // Cleared so the panel holds no entity between showings.
        caseEtyDA = null;
    }

    protected override void AddListener()
    {
        // Removing first prevents duplicate handlers when ShowUI runs again.
        RemoveListener();

        btn_back.onClick.AddListener(OnBtnBackClickHandle);
        btn_remove.onClick.AddListener(OnBtnRemoveClickHandle);
        btn_switch.onClick.AddListener(OnBtnSwitchClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
        btn_remove.onClick.RemoveListener(OnBtnRemoveClickHandle);
        btn_switch.onClick.RemoveListener(OnBtnSwitchClickHandle);
    }

    private void OnBtnBackClickHandle()
    {
        // Back only asks UIManager to hide this panel by its UIName.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    private void OnBtnRemoveClickHandle()
    {
        // Remove and switch report the press with a null payload; the entity in caseEtyDA is not
        // passed along.
        if (onCaseRemoveDispatcher != null)
        {
            onCaseRemoveDispatcher.Dispatcher(null);
        }
    }

    private void OnBtnSwitchClickHandle()
    {
        if (onCaseResetDispatcher != null)
        {
            onCaseResetDispatcher.Dispatcher(null);
        }
    }

    public void RenderPanel(StoreInsideCaseEntityData _caseEtyDA)
    {
        // RenderBaseInfo runs first and hides both buttons. The steps after it replace its
        // audience bars and upkeep text with the entity's own values, so this order must hold.
        caseEtyDA = _caseEtyDA;

        //基础参数
        RenderBaseInfo(_caseEtyDA.caseVO);

        //货架信息
        if (_caseEtyDA.IsShelf)
        {
            // Shelf cases get a stock count, and all rows are reset to the tip text.
            RenderShelfInfo(_caseEtyDA);
        }

        //配件加成
        RenderCaseAud(_caseEtyDA.Audience);

        // Replaces the configured upkeep written by RenderBaseInfo with the entity's Maintain
        // value.
        txt_salaryPrice.text = _caseEtyDA.Maintain + string.Empty;

        // A case that is still building keeps both buttons hidden.
        if (!_caseEtyDA.IsBuilding)
        {
            btn_remove.gameObject.SetActive(true);
            btn_switch.gameObject.SetActive(true);
            // A counter's info may have left them off.
            btn_remove.interactable = true;
            btn_switch.interactable = true;
        }
    }

    public void RenderPanel(StoreFrontCaseEntityData _sfcEtyDA)
    {
        caseEtyDA = _sfcEtyDA;

        RenderBaseInfo(_sfcEtyDA.caseVO);

        //物品编辑选项
        if (_sfcEtyDA.buildTime <= 0)
        {
            // Reached only once buildTime is zero or below; before that, both buttons stay hidden
            // by RenderBaseInfo.
            btn_remove.gameObject.SetActive(true);
            btn_switch.gameObject.SetActive(true);

            // When MyStoreManager reports the case cannot be removed, both buttons stay visible
            // but disabled; switch follows the same check as remove.
            if (BaseSingle<MyStoreManager>.GetInstance().CheckCanRemoveFrontCase(_sfcEtyDA))
            {
                btn_remove.interactable = true;
                btn_switch.interactable = true;
            }
            else
            {
                btn_remove.interactable = false;
                btn_switch.interactable = false;
            }
        }
    }

    void RenderBaseInfo(CaseVO caseVO)
    {
        txt_name.text = caseVO.ColorName;
        txt_salaryPrice.text = caseVO.maintain + string.Empty;
        txt_desc.text = caseVO.desc;

        // Types 1 and 17 show the stock row, and every other type shows the visit-limit row
        // instead.
        if (caseVO.type == 1 || caseVO.type == 17)
        {
            stat_stock.SetActive(true);
            stat_visitLimit.SetActive(false);
        }
        else
        {
            stat_stock.SetActive(false);
            stat_visitLimit.SetActive(true);
        }

        //容纳人数
        if (caseVO.limit > 0)
        {
            // A limit of 4 gives the at-most-4-people text; zero or a negative limit gives the
            // unlimited text.
            txt_visitLimit.text = "最多" + caseVO.limit + "人同时使用";
        }
        else
        {
            txt_visitLimit.text = "无限制";
        }

        //附近楼层人气
        if (caseVO.addPop > 0)
        {
            // An addPop of 3 shows +3 after the label. An addPop of -3 needs no added sign because
            // the number carries its own minus, and zero shows the no-bonus text.
            txt_pop.text = "当前楼层人气+" + caseVO.addPop;
        }
        else if (caseVO.addPop < 0)
        {
            txt_pop.text = "当前楼层人气" + caseVO.addPop;
        }
        else
        {
            txt_pop.text = "无加成";
        }

        int tmpAud;
        int tmpFeedback;
        Vector3 tmpScale;
        RectTransform tmpRect;

        foreach (int tmpKey in supportDic.Keys)
        {
            // In each row, the score is the configured share for that key, or 0 when the key is
            // absent. The feedback label replaces the tip only when audFeedback has the key.
            tmpRect = supportDic[tmpKey];

            if (caseVO.audience.ContainsKey(tmpKey))
            {
                tmpAud = caseVO.audience[tmpKey];
            }
            else
            {
                tmpAud = 0;
            }

            if (caseVO.audFeedback.TryGetValue(tmpKey, out tmpFeedback))
            {
                tmpRect.Find("txt_tips").gameObject.SetActive(false);
                tmpRect.Find("txt_feedback").gameObject.SetActive(true);

                // A feedback value of 5 shows as +5.
                UIUtility.GetComponentByChild<Text>(tmpRect, "txt_feedback").text = "+" + tmpFeedback;
            }
            else
            {
                tmpRect.Find("txt_tips").gameObject.SetActive(true);
                tmpRect.Find("txt_feedback").gameObject.SetActive(false);
            }

            UIUtility.GetComponentByChild<Text>(tmpRect, "txt_score").text = tmpAud + "%";

            tmpRect = UIUtility.GetComponentByChild<RectTransform>(tmpRect, "img_progress");
            tmpScale = tmpRect.localScale;
            // The bar width is the share as a fraction of 100, so 45 gives an x scale of 0.45
            // while y and z keep their values.
            tmpScale.x = tmpAud / 100.0f;

            tmpRect.localScale = tmpScale;
        }

        caseUI.SetData(caseVO);

        // Both buttons are hidden on every base render; the entity overloads decide afterwards
        // whether to show them again.
        btn_remove.gameObject.SetActive(false);
        btn_switch.gameObject.SetActive(false);

        effectRangeUI.SetRange(caseVO.effRange);
    }

    void RenderShelfInfo(StoreInsideCaseEntityData _caseEtyDA)
    {
        // Capacity is read from the case's function data cast to SCBaseShelfFunctionData.
        txt_stock.text = (_caseEtyDA.function as SCBaseShelfFunctionData).capacity + string.Empty;

        RectTransform tmpRect;

        // Turns the tip text back on for every row, undoing any feedback labels that
        // RenderBaseInfo showed from the configuration.
        foreach (int tmpKey in supportDic.Keys)
        {
            tmpRect = supportDic[tmpKey];
            tmpRect.Find("txt_tips").gameObject.SetActive(true);
            tmpRect.Find("txt_feedback").gameObject.SetActive(false);
        }


        // Only a positive Pop gets the +N text; zero and negative values both show the no-bonus
        // text, unlike RenderBaseInfo, which prints negative values.
        int pop = _caseEtyDA.Pop;
        if (pop > 0)
        {
            txt_pop.text = "当前楼层人气+" + pop;
        }
        else
        {
            txt_pop.text = "无加成";
        }
    }

    void RenderCaseAud(Dictionary<int, int> audDic)
    {
        // Uses the same bar logic as RenderBaseInfo but reads the entity's audience dictionary, so
        // live values replace configured ones. Keys missing from audDic show 0% and an empty bar.
        int tmpAud = 0;
        Vector3 tmpScale;
        RectTransform tmpRect;

        foreach (int tmpKey in supportDic.Keys)
        {
            tmpRect = supportDic[tmpKey];
            if (audDic.ContainsKey(tmpKey))
            {
                tmpAud = audDic[tmpKey];
            }
            else
            {
                tmpAud = 0;
            }

            UIUtility.GetComponentByChild<Text>(tmpRect, "txt_score").text = tmpAud + "%";

            tmpRect = UIUtility.GetComponentByChild<RectTransform>(tmpRect, "img_progress");
            tmpScale = tmpRect.localScale;
            tmpScale.x = tmpAud / 100.0f;

            tmpRect.localScale = tmpScale;
        }
    }
}
