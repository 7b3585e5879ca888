/*
 * Shows a modal report with two tabs, a feedback info panel and a quest panel, opened through one
 * of two static entry points that differ only in which info render they request. Each show selects
 * the feedback tab, loads an intro animator controller and sends a PAUSE_GAME event; each hide
 * sends PLAY_GAME. The confirm button swaps in an outro controller, waits half a second in a
 * coroutine on the main runner, then hides through UIManager and fires OnHide. A red dot on the
 * quest tab shows the quest count and is refreshed on render and whenever the quest panel raises
 * OnQuestChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FeedbackUI : BaseUI
{

    /// <summary>
    /// Set at the end of InitUI; both static entry points render through it after asking UIManager
    /// to show the panel.
    /// </summary>
    private static FeedbackUI Instance;
    private static EventDispatcher<EventData> OnHideDispatcher;
    public const string UIName = "FeedbackUI";
    /// <summary>
    /// Shows on UITools.PopLayer, while ShowTodayInfo uses UIManager's PopLayer.
    /// </summary>
    public static void ShowSettlementInfo()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(FeedbackUI.UIName, UITools.PopLayer);
        Instance.RenderSettlementInfo();
    }
    public static void ShowTodayInfo()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(FeedbackUI.UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderTodayInfo();
    }
    /// <summary>
    /// Created on first read. HideUIWithAnima fires it only once it exists, and the listeners stay
    /// subscribed after it fires.
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (OnHideDispatcher == null)
                OnHideDispatcher = new EventDispatcher<EventData>();
            return FeedbackUI.OnHideDispatcher;
        }
    }

    private Animator animator;
    private Button btn_confirm;
    private FeedbackInfoUI infoUI;
    private FeedbackQuestUI questUI;
    private Button btn_feedback;
    private Button btn_quest;
    private Text txt_quest;
    /// <summary>
    /// Selected tab: 1 is feedback and any other value is the quest tab. It stays 0 until the first
    /// ShowUI.
    /// </summary>
    private int mode;
    public FeedbackUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        animator = this.gameObject.GetComponent<Animator>();
        RectTransform panel = base.GetComponentByChild<RectTransform>("Panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        btn_feedback = UIUtility.GetComponentByChild<Button>(panel, "btn_feedback");
        btn_quest = UIUtility.GetComponentByChild<Button>(panel, "btn_quest");
        
        // The quest count text sits inside the quest button's "redDot" child, and RefreshQuestDot
        // toggles that parent to show or hide the whole dot.
        txt_quest = UIUtility.GetComponentByChild<RectTransform>(btn_quest.transform, "redDot").GetComponentByChild<Text>("txt_num");

        infoUI = new FeedbackInfoUI(panel.Find("panel_feedback").gameObject);
        // Both sub-panels start hidden, and SetMode decides which one is visible.
        infoUI.HideUI();

        questUI = new FeedbackQuestUI(panel.Find("panel_quest").gameObject);
        questUI.HideUI();

        Instance = this;
    }
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // Each show starts on the feedback tab, whichever tab was open at the last hide.
        SetMode(1);

        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/FeedbackUI_In");

        // The event carries this panel as "ui", and HideUI sends PLAY_GAME with the same
        // parameter.
        EventData data = new EventData("PAUSE_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        EventData data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }
    protected override void AddListener()
    {
        RemoveListener();
        btn_confirm.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnConfirmClickHandle));
        btn_feedback.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnFeedBackClickHandle));
        btn_quest.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnQuestClickHandle));

        questUI.OnQuestChange.AddListener(OnQuestChangeHandle);

    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnConfirmClickHandle));
        btn_feedback.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnFeedBackClickHandle));
        btn_quest.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnQuestClickHandle));

        questUI.OnQuestChange.RemoveListener(OnQuestChangeHandle);
    }

    private void OnQuestChangeHandle(EventData e)
    {
        RefreshQuestDot();
    }
    private void OnBtnFeedBackClickHandle()
    {
        // Clicking the tab that is already active is ignored, so its panel is not shown again.
        if (mode != 1)
            SetMode(1);
    }
    private void OnBtnQuestClickHandle()
    {
        if (mode != 2)
            SetMode(2);
    }
    private void OnBtnConfirmClickHandle()
    {
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/FeedbackUI_Out");
        // The coroutine runs on GameRunner.CurrMainRunner, and UIManager hides the panel only
        // after the delay, which leaves the outro controller time to play.
        GameRunner.CurrMainRunner.StartCoroutine(HideUIWithAnima());
    }

    private IEnumerator HideUIWithAnima()
    {
        yield return new WaitForSeconds(.5f);

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        if (OnHideDispatcher != null)
            OnHideDispatcher.Dispatcher();
    }

    /// <summary>
    /// Mode 1 highlights the feedback tab and shows the info panel; any other value highlights the
    /// quest tab and shows the quest panel. The active tab button goes to x 270 and the other to x
    /// 278, so the two swap x offsets.
    /// </summary>
    private void SetMode(int i)
    {
        mode = i;

        if (mode == 1)
        {

            btn_feedback.transform.GetComponentByChild<Text>("Text").color = Color.white;
            btn_feedback.transform.GetComponentByChild<Image>("select").enabled = true;
            btn_quest.transform.GetComponentByChild<Text>("Text").color = Color.gray;
            btn_quest.transform.GetComponentByChild<Image>("select").enabled=false;

            (btn_feedback.transform as RectTransform).anchoredPosition = new Vector2(270, 370);
            (btn_quest.transform as RectTransform).anchoredPosition = new Vector2(278, 270);

            infoUI.ShowUI();
            questUI.HideUI();
        }
        else
        {            
            btn_quest.transform.GetComponentByChild<Text>("Text").color = Color.white;
            btn_quest.transform.GetComponentByChild<Image>("select").enabled = true;
            btn_feedback.transform.GetComponentByChild<Text>("Text").color = Color.gray;
            btn_feedback.transform.GetComponentByChild<Image>("select").enabled = false;

            (btn_feedback.transform as RectTransform).anchoredPosition = new Vector2(278, 370);
            (btn_quest.transform as RectTransform).anchoredPosition = new Vector2(270, 270);

            
            questUI.ShowUI();
            infoUI.HideUI();
        }
    }

    /// <summary>
    /// Both render paths refresh the quest panel and the dot the same way and differ only in which
    /// info render runs.
    /// </summary>
    private void RenderSettlementInfo()
    {
        infoUI.RenderSettlementInfo();
        questUI.RenderData();

        btn_feedback.gameObject.SetActive(true);
        btn_quest.gameObject.SetActive(true);

        RefreshQuestDot();
    }
    private void RenderTodayInfo()
    {
        infoUI.RenderTodayInfo();
        questUI.RenderData();

        btn_feedback.gameObject.SetActive(true);
        btn_quest.gameObject.SetActive(true);
        RefreshQuestDot();
    }
    /// <summary>
    /// A count of 3 shows "3" on the dot; a count of 0 or less hides the whole dot.
    /// </summary>
    private void RefreshQuestDot()
    {
        if (questUI.questCount > 0)
        {
            txt_quest.transform.parent.gameObject.SetActive(true);
            txt_quest.text = questUI.questCount + string.Empty;
        }
        else
        {
            txt_quest.transform.parent.gameObject.SetActive(false);
        }
    }
}
