/*
 * Shows a pop-up panel saying a clerk has come back from a trip, with the clerk's portrait and a
 * line naming the trip. ShowShowMissionFailUI opens the panel through UIManager on its pop layer,
 * then fills it through the instance that InitUI stored. While the panel is visible it pauses the
 * game, and it resumes the game on hide. Its confirm button reports back only through the static
 * OnComplete dispatcher.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowMissionFailUI : BaseUI
{
    /// <summary>
    /// Set only at the end of InitUI; the static show method reaches the panel through it.
    /// </summary>
    private static ShowMissionFailUI Instance;
    /// <summary>
    /// Created lazily by OnComplete and stays null until some code reads that property.
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    public const string UIName = "ShowMissionFailUI";

    private Button btn_confirm;

    private ClerkImageUI clerkUI;
    private TalkUI talkUI;
    private Text txt_content1;
    private Text txt_content2;
    private Image img_bg;

    public ShowMissionFailUI(GameObject _assets) : base(_assets)
    {
    }

    static public void ShowShowMissionFailUI(ClerkData clerkDA, ClerkMissionVO cmVO)
    {
        UIManager.GetInstance().ShowUI(ShowMissionFailUI.UIName, UIManager.GetInstance().PopLayer);
        // Instance stays null until InitUI has run, so this call relies on the ShowUI above having
        // built the panel.
        Instance.RenderPanel(clerkDA, cmVO);
    }

    /// <summary>
    /// 操作完成
    /// </summary>
    static public EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = base.GetComponentByChild<RectTransform>("panel");

        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        img_bg = UIUtility.GetComponentByChild<Image>(panel, "img_bg");

        // The portrait is parented under the ClerkImageUI placeholder and centred on it with a
        // zero anchored position.
        RectTransform clerkUIrt = panel.Find("ClerkImageUI") as RectTransform;
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.transfrom.SetParent(clerkUIrt);
        clerkUI.transfrom.anchoredPosition = Vector2.zero;
        // Removing the Animator leaves the portrait static in this panel.
        GameObject.Destroy(clerkUI.gameObject.GetComponentInChildren<Animator>());

        talkUI = new TalkUI(panel.Find("popTalk").gameObject);

        // panel is reused to walk down pnl_content, then ani_mask, where both text fields live.
        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "pnl_content");
        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "ani_mask");
        txt_content1 = UIUtility.GetComponentByChild<Text>(panel, "txt_content1");
        txt_content2 = UIUtility.GetComponentByChild<Text>(panel, "txt_content2");

        Instance = this;
    }
    /// <summary>
    /// 显示ui
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        this.AddListener();

        // Sends PAUSE_GAME with this panel as "ui"; HideUI sends the matching PLAY_GAME with the
        // same parameter.
        EventData ed = new EventData("PAUSE_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }
    /// <summary>
    /// 隐藏ui
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        this.RemoveListener();

        EventData ed = new EventData("PLAY_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }
    #region 事件处理
    protected override void AddListener()
    {
        // Removing first keeps the click handler registered once, even if ShowUI runs again
        // without a HideUI in between.
        this.RemoveListener();

        this.btn_confirm.onClick.AddListener(this.OnBtnConfirmClickHandle);
    }
    protected override void RemoveListener()
    {
        this.btn_confirm.onClick.RemoveListener(this.OnBtnConfirmClickHandle);
    }
    #endregion
    #region 自身事件处理
    private void OnBtnConfirmClickHandle()
    {
        // Nothing is sent if OnComplete was never read, and the panel does not hide itself here;
        // listeners get null as the payload.
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }
    #endregion
    #region 私有方法
    void RenderPanel(ClerkData clerkDA, ClerkMissionVO cmVO)
    {
        this.clerkUI.SetData(clerkDA);

        // Only the first text line is filled: the clerk's coloured name, then the trip title
        // wrapped in a green rich-text tag inside the sentence.
        this.txt_content1.text = clerkDA.ColorName + "从<color=#00ff00>" + cmVO.title+"</color>出差归来！";
    }
    #endregion
}
