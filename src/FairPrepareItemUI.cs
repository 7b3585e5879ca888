/*
 * Shows one clerk slot, either as an empty placeholder (InitItem) or with a clerk's portrait,
 * colored name, level, experience bar and six ability scores with bonuses (SetData). InitUI must
 * run first: it caches every child widget and builds the embedded clerk portrait. InitItem and
 * SetData then switch between the two states and keep clerkDA pointing at the shown clerk, or null
 * when the slot is empty. Clicks reach callers through the OnClick dispatcher. Because the
 * dispatcher sends null, a caller reads clerkDA to know which clerk the slot holds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 托管界面的item
/// </summary>
public class FairPrepareItemUI : BaseUI
{
    private EventDispatcher<EventData> onClickDispatcher;
    private Button btn;
    /// <summary>
    /// Placeholder object: SetData hides it and InitItem shows it again.
    /// </summary>
    private GameObject unknow;

    private ClerkImageUI clerkUI;

    private RectTransform nameCon;
    private RectTransform abilityCon;

    private Text txt_name;
    private Text txt_lv;
    private Text txt_exp;
    private RectTransform sld_exp;

    private Text txt_speedScore;
    private Text txt_cashierScore;
    private Text txt_eloqScore;
    private Text txt_arrangeScore;
    private Text txt_carryScore;
    private Text txt_restockScore;

    /// <summary>
    /// Null after InitItem, otherwise the clerk last passed to SetData.
    /// </summary>
    public ClerkData clerkDA;

    public FairPrepareItemUI(GameObject _assets)
        : base(_assets)
    {
    }

    /// <summary>
    /// Creating the dispatcher on first read also registers the single button listener, so later
    /// reads reuse it and never add a second one. It reads btn, so it must not be used before
    /// InitUI has run. Every click dispatches null as the event data.
    /// </summary>
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.onClick.AddListener(() =>
                {
                    onClickDispatcher.Dispatcher(null);
                });
            }
            return onClickDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        btn = this.gameObject.GetComponent<Button>();
        unknow = transfrom.Find("unknow").gameObject;

        nameCon = GetComponentByChild<RectTransform>("stat_name");
        txt_name = UIUtility.GetComponentByChild<Text>(nameCon, "txt_name");
        txt_lv = UIUtility.GetComponentByChild<Text>(nameCon, "txt_lv");
        RectTransform r = UIUtility.GetComponentByChild<RectTransform>(nameCon, "exp");
        txt_exp = UIUtility.GetComponentByChild<Text>(r, "txt_exp");
        // The experience bar shows its fill through its x scale, which SetData sets.
        sld_exp = UIUtility.GetComponentByChild<RectTransform>(r, "img_progress");

        abilityCon = GetComponentByChild<RectTransform>("stat_ability");
        r = UIUtility.GetComponentByChild<RectTransform>(abilityCon, "speed");
        txt_speedScore = UIUtility.GetComponentByChild<Text>(r, "txt_score");
        r = UIUtility.GetComponentByChild<RectTransform>(abilityCon, "cashier");
        txt_cashierScore = UIUtility.GetComponentByChild<Text>(r, "txt_score");
        r = UIUtility.GetComponentByChild<RectTransform>(abilityCon, "eloq");
        txt_eloqScore = UIUtility.GetComponentByChild<Text>(r, "txt_score");
        r = UIUtility.GetComponentByChild<RectTransform>(abilityCon, "arrange");
        txt_arrangeScore = UIUtility.GetComponentByChild<Text>(r, "txt_score");
        r = UIUtility.GetComponentByChild<RectTransform>(abilityCon, "carry");
        txt_carryScore = UIUtility.GetComponentByChild<Text>(r, "txt_score");
        r = UIUtility.GetComponentByChild<RectTransform>(abilityCon, "restock");
        txt_restockScore = UIUtility.GetComponentByChild<Text>(r, "txt_score");

        // The clerk portrait is a separate prefab, parented under the ClerkImageUI placeholder and
        // pinned to its anchor.
        r = GetComponentByChild<RectTransform>("ClerkImageUI");
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.SetParent(r);
        clerkUI.transfrom.anchoredPosition = Vector2.zero;//内容位置初始化到锚点
        // Destroys the first Animator found on the portrait or its children, so the portrait shown
        // in this slot is not animated by it.
        GameObject.Destroy(clerkUI.gameObject.GetComponentInChildren<Animator>());
    }

    /// <summary>
    /// Resets the slot to the empty state. It clears clerkDA, shows the placeholder, and hides the
    /// portrait, the name block and the ability block.
    /// </summary>
    public void InitItem()
    {
        clerkDA = null;
        unknow.SetActive(true);
        clerkUI.HideUI();
        nameCon.gameObject.SetActive(false);
        abilityCon.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="da"></param>
    public void SetData(ClerkData da)
    {
        this.clerkDA = da;
        unknow.SetActive(false);
        clerkUI.ShowUI();
        nameCon.gameObject.SetActive(true);
        abilityCon.gameObject.SetActive(true);

        clerkUI.SetData(clerkDA);

        txt_name.text = clerkDA.ColorName;

        int lv = clerkDA.lv;
        Vector3 v3 = sld_exp.localScale;
        // Level 6 and above shows LV.MAX with a full bar. Below that, the bar's x scale is exp
        // divided by the experience needed for the current level. For example, exp 30 with 120
        // needed gives 0.25.
        if (lv >= 6)
        {
            txt_lv.text = "LV.MAX";
            v3.x = 1;
        }
        else
        {
            txt_lv.text = "LV." + lv;
            v3.x = (float)clerkDA.exp / (float)(ClerkFormulaUtility.GetLevelUpExp(clerkDA.lv));
        }
        sld_exp.localScale = v3;


        //速度
        string s = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.speed, clerkDA.speed + "");
        if (clerkDA.addSpeed > 0) {
            s += "<color=#00ff00>+" + clerkDA.addSpeed + "</color>";
        } else if (clerkDA.addSpeed < 0) {
            s += "<color=#0000ff>" + clerkDA.addSpeed + "</color>";
        }
        txt_speedScore.text = s;
        // The text rect is widened or narrowed to the preferred width, so it matches the length of
        // the colored score plus its bonus.
        v3 = txt_speedScore.rectTransform.sizeDelta;
        v3.x = txt_speedScore.preferredWidth;
        txt_speedScore.rectTransform.sizeDelta = v3;

        //假币
        s = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.cashier, clerkDA.cashier + "");
        if (clerkDA.addCashier > 0) {
            s += "<color=#00ff00>+" + clerkDA.addCashier + "</color>";
        } else if (clerkDA.addCashier < 0) {
            s += "<color=#0000ff>" + clerkDA.addCashier + "</color>";
        }
        txt_cashierScore.text = s;
        v3 = txt_cashierScore.rectTransform.sizeDelta;
        v3.x = txt_cashierScore.preferredWidth;
        txt_cashierScore.rectTransform.sizeDelta = v3;

        //议价
        s = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.eloq, clerkDA.eloq + "");
        if (clerkDA.addEloq > 0) {
            s += "<color=#00ff00>+" + clerkDA.addEloq + "</color>";
        } else if (clerkDA.addEloq < 0) {
            s += "<color=#0000ff>" + clerkDA.addEloq + "</color>";
        }
        txt_eloqScore.text = s;
        v3 = txt_eloqScore.rectTransform.sizeDelta;
        v3.x = txt_eloqScore.preferredWidth;
        txt_eloqScore.rectTransform.sizeDelta = v3;

        //整理
        s = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.arrange, clerkDA.arrange + "");
        if (clerkDA.addArrange > 0) {
            s += "<color=#00ff00>+" + clerkDA.addArrange + "</color>";
        } else if (clerkDA.addArrange < 0) {
            s += "<color=#0000ff>" + clerkDA.addArrange + "</color>";
        }
        txt_arrangeScore.text = s;
        v3 = txt_arrangeScore.rectTransform.sizeDelta;
        v3.x = txt_arrangeScore.preferredWidth;
        txt_arrangeScore.rectTransform.sizeDelta = v3;

        //搬运
        s = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.carry, clerkDA.carry + "");
        if (clerkDA.addCarry > 0) {
            s += "<color=#00ff00>+" + clerkDA.addCarry + "</color>";
        } else if (clerkDA.addCarry < 0) {
            s += "<color=#0000ff>" + clerkDA.addCarry + "</color>";
        }
        txt_carryScore.text = s;
        v3 = txt_carryScore.rectTransform.sizeDelta;
        v3.x = txt_carryScore.preferredWidth;
        txt_carryScore.rectTransform.sizeDelta = v3;

        //补货
        s = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.restock, clerkDA.restock + "");
        if (clerkDA.addRestock > 0) {
            s += "<color=#00ff00>+" + clerkDA.addRestock + "</color>";
        } else if (clerkDA.addRestock < 0) {
            s += "<color=#0000ff>" + clerkDA.addRestock + "</color>";
        }
        txt_restockScore.text = s;
        v3 = txt_restockScore.rectTransform.sizeDelta;
        v3.x = txt_restockScore.preferredWidth;
        txt_restockScore.rectTransform.sizeDelta = v3;
    }
}
