/*
 * Shows a quest-success popup on UIManager's pop layer, sending PAUSE_GAME when it is shown and
 * PLAY_GAME when it is hidden. InitUI walks panel, pnl_content and ani_mask to cache the two
 * content texts. It then goes into reward for the amount text and its nested add text, and
 * collects four clerk image slots from img_bg before publishing itself through the static
 * Instance. ShowShowQuestSuccessResaultUI shows the panel first and then passes the quest and
 * reward to RenderPanel on that instance. The confirm button only raises OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowQuestSuccessResaultUI : BaseUI
{
    public const string UIName = "ShowQuestSuccessResaultUI";
    private static ShowQuestSuccessResaultUI Instance;

    /// <summary>
    /// Created lazily by OnComplete; while it is still null, confirm clicks dispatch nothing.
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public static EventDispatcher<EventData> OnComplete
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

    #region UII参数
    Button btn_confirm;

    Text txt_content1;
    Text txt_content2;
    Text txt_num;
    Text txt_add;

    List<ClerkImageUI> clerkList;
    #endregion
    //================

    public ShowQuestSuccessResaultUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// 显示任务成功
    /// </summary>
    public static void ShowShowQuestSuccessResaultUI(QuestData qDA, int reward)
    {
        // Show must come before rendering, because Instance is assigned only when InitUI runs.
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);

        Instance.RenderPanel(qDA, reward);
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform pnl_panel = this.GetComponentByChild<RectTransform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(pnl_panel, "btn_confirm");

        //content
        RectTransform pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_panel, "pnl_content");
        // pnl_content is reused as a cursor: it moves to ani_mask here, then to reward, and is
        // then pointed back at img_bg under panel.
        pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "ani_mask");

        txt_content1 = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_content1");
        txt_content2 = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_content2");

        pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "reward");
        txt_num = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_num");

        // txt_add is looked up under the amount text's own transform, not under reward.
        txt_add = UIUtility.GetComponentByChild<Text>(txt_num.transform, "txt_add");

        //服务员img
        pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_panel, "img_bg");

        clerkList = new List<ClerkImageUI>();
        // Children ClerkImageUI0 to ClerkImageUI3 under img_bg must all exist, since Find returns
        // null for a missing one.
        for (int i = 0; i < 4; i++)
        {
            clerkList.Add(new ClerkImageUI(pnl_content.Find("ClerkImageUI" + i).gameObject));
        }

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // Adding here and removing in HideUI ties the confirm handler to the panel's visibility.
        AddListener();
        //暂停游戏
        EventData ed = new EventData("PAUSE_GAME");
        // This is paired with PLAY_GAME in HideUI. Both pass this panel as "ui" and are cleaned up
        // after sending.
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        //继续游戏
        EventData ed = new EventData("PLAY_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing first stops repeated shows from registering the handler more than once.
        RemoveListener();

        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        // A null payload is sent, and the panel is not hidden here.
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    void RenderPanel(QuestData qDA, int reward)
    {
    }
}
