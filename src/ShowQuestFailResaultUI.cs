/*
 * Shows a quest-failure popup with up to four clerk portraits, sending PAUSE_GAME when it opens
 * and PLAY_GAME when it closes. InitUI caches the confirm button and four ClerkImageUI slots, then
 * stores itself in the static Instance. ShowShowQuestFailResaultUI first asks UIManager to show
 * the panel and then renders through Instance. Confirm only fires OnComplete with a null payload.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 线索任务失败UI
/// </summary>
public class ShowQuestFailResaultUI : BaseUI {
    public const string UIName = "ShowQuestFailResaultUI";
    private static ShowQuestFailResaultUI Instance;


    /// <summary>
    /// 完成
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;
    /// <summary>
    /// Lazily created, so the confirm handler dispatches nothing until some caller has read this
    /// property.
    /// </summary>
    public static EventDispatcher<EventData> OnComplete {
        get {
            if (onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    #region UII参数
    Button btn_confirm;
    List<ClerkImageUI> clerkList;
    #endregion
    //================

    public ShowQuestFailResaultUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// 显示任务失败
    /// </summary>
    public static void ShowShowQuestFailResaultUI(QuestData qDA) {
        // Showing must come first, because Instance is assigned only when InitUI runs.
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);

        Instance.RenderPanel(qDA);
    }

    protected override void InitUI() {
        base.InitUI();

        RectTransform pnl_panel = this.GetComponentByChild<RectTransform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(pnl_panel, "btn_confirm");

        //服务员img
        RectTransform pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_panel, "img_bg");

        clerkList = new List<ClerkImageUI>();
        // The children ClerkImageUI0 to ClerkImageUI3 must all exist under img_bg, since Find
        // returns null for a missing one and RenderPanel indexes all four slots.
        for (int i = 0; i < 4; i++) {
            clerkList.Add(new ClerkImageUI(pnl_content.Find("ClerkImageUI" + i).gameObject));
        }


        Instance = this;
    }

    public override void ShowUI() {
        base.ShowUI();

        // Listeners follow visibility: they are added here and removed in HideUI.
        AddListener();
        //暂停游戏
        EventData ed = new EventData("PAUSE_GAME");
        // This event is paired with PLAY_GAME in HideUI, and both carry this panel as "ui".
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
        // Clearing first stops repeated shows from stacking the same handler.
        RemoveListener();

        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener() {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle() {
        // The handler does not hide the panel itself; it only dispatches.
        if (onCompleteDispatcher != null) {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    void RenderPanel(QuestData qDA)
    {
        // The quest argument is not read. The slots show the clerks held by GameManager, copied
        // from the dictionary's values in their enumeration order.
        List<ClerkData> tmpList = new List<ClerkData>(BaseSingle<GameManager>.GetInstance().GetClerkDic().Values);
        for (int i = 0; i < 4; i++)
        {
            //超出的用空的替代
            if (i >= tmpList.Count)
            {
                // With two clerks, slots 0 and 1 get data and are shown while slots 2 and 3 are
                // hidden. With more than four clerks, only the first four appear.
                clerkList[i].HideUI();
                continue;
            }

            clerkList[i].SetData(tmpList[i]);
            clerkList[i].ShowUI();
        }
    }
}
