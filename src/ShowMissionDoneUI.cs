/*
 * Shows a mission-done popup for one clerk, sending PAUSE_GAME when it opens and PLAY_GAME when it
 * closes. InitUI caches the confirm button, the texts and the clerk image and talk sub-views, then
 * stores itself in the static Instance. ShowShowMissionDoneUI asks UIManager to show the panel on
 * its pop layer and then renders through that Instance. Confirm closes ConversationUI, clears its
 * completion listeners, then fires this panel's own OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示任务完成UI
/// </summary>
public class ShowMissionDoneUI : BaseUI {
    public const string UIName = "ShowMissionDoneUI";
    private static ShowMissionDoneUI Instance;


    /// <summary>
    /// 完成
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;
    /// <summary>
    /// Created on first read, so the confirm handler dispatches only after some caller has accessed
    /// this property.
    /// </summary>
    public static EventDispatcher<EventData> OnComplete {
        get {
            if (onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    #region UI参数
    Button btn_confirm;

    Text txt_quest;
    Text txt_effect;

    ClerkImageUI clerkUI;

    TalkUI talkUI;
    #endregion
    //================

    public ShowMissionDoneUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// 显示任务完成
    /// </summary>
    public static void ShowShowMissionDoneUI(ClerkData clerkDA) {
        // Instance is assigned only in InitUI, so it must be set by the time UIManager's ShowUI
        // returns, or the next line has no panel to render.
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);

        Instance.RenderPanel(clerkDA);
    }

    protected override void InitUI() {
        base.InitUI();

        RectTransform tmpRect = this.GetComponentByChild<RectTransform>("panel");

        btn_confirm = UIUtility.GetComponentByChild<Button>(tmpRect, "btn_confirm");


        tmpRect = UIUtility.GetComponentByChild<RectTransform>(tmpRect, "pnl_content");
        RectTransform tmpRect_icon = UIUtility.GetComponentByChild<RectTransform>(tmpRect, "quest");
        txt_quest = UIUtility.GetComponentByChild<Text>(tmpRect_icon, "txt_quest");

        tmpRect_icon = UIUtility.GetComponentByChild<RectTransform>(tmpRect, "effect");
        txt_effect = UIUtility.GetComponentByChild<Text>(tmpRect_icon, "txt_effect");

        tmpRect_icon = UIUtility.GetComponentByChild<RectTransform>(tmpRect, "item");
        clerkUI = new ClerkImageUI(tmpRect_icon.Find("ClerkImageUI").gameObject);
        talkUI = new TalkUI(tmpRect_icon.Find("talk").gameObject);


        Instance = this;
    }

    public override void ShowUI() {
        base.ShowUI();

        // Handlers are attached on every show and detached on every hide, so the button responds
        // only while the panel is visible.
        AddListener();
        //暂停游戏
        EventData ed = new EventData("PAUSE_GAME");
        // The pause event here and the resume event in HideUI both carry this panel as the "ui"
        // parameter, and CleanUp runs only after Send.
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();

        //继续游戏
        EventData ed = new EventData("PLAY_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    protected override void AddListener() {
        // Removing first keeps a second ShowUI from adding the same click handler twice.
        RemoveListener();

        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener() {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle() {
        // The conversation panel is closed and its completion listeners are dropped before this
        // panel's own listeners run.
        BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
        ConversationUI.OnComplete.RemoveAllListener();

        if (onCompleteDispatcher != null) {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    void RenderPanel(ClerkData cDA)
    {
        //图片
        clerkUI.SetData(cDA);
        // The clerk's missionId is looked up in ConfigManager, and that mission's title feeds the
        // text below.
        ClerkMissionVO tmpVO = BaseSingle<ConfigManager>.GetInstance().GetClerkMissionVO(cDA.missionId);

        // The line is built from the clerk's coloured name, a joining word, the mission title and
        // a trailing ellipsis.
        txt_quest.text = cDA.ColorName + "进行" + tmpVO.title + "后……";
    }
}
