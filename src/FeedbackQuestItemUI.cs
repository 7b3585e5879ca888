/*
 * Renders one quest row with a visitor's head, a coloured name, the task text, and a difficulty
 * label on its start button. The button is wired only while the row is shown. A click is passed on
 * through onStartPlay with null data, and the listener reads sviDA from the row itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackQuestItemUI : BaseUI
{

    /// <summary>
    /// Created on first read of onStartPlay; until then, clicks are not forwarded anywhere.
    /// </summary>
    private EventDispatcher<EventData> onStartPlayDispatcher;

    private NpcHeadItemUI npcUI;
    private Text txt_name;
    private Text txt_desc;
    private Button btn_start;
    private Text txt_mode;

    //顾客信息
    public StoreVisitorInfoData sviDA;

    public FeedbackQuestItemUI(GameObject _assets) : base(_assets)
    {

    }

    public static FeedbackQuestItemUI GetNewEntity()
    {
        FeedbackQuestItemUI page = new FeedbackQuestItemUI(
          GameObject.Instantiate(
              Resources.Load<GameObject>("UI/FeedbackQuestItemUI"))
          );
        return page;
    }

    public EventDispatcher<EventData> onStartPlay
    {
        get
        {

            if (onStartPlayDispatcher == null)
            {
                onStartPlayDispatcher = new EventDispatcher<EventData>();
            }
            return onStartPlayDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_name = this.GetComponentByChild<Text>("txt_name");
        txt_desc = this.GetComponentByChild<Text>("txt_desc");
        btn_start = this.GetComponentByChild<Button>("btn_start");
        txt_mode = btn_start.transform.GetComponentByChild<Text>("txt_mode");

        RectTransform npcUIRoot = this.GetComponentByChild<RectTransform>("NpcHeadItemUI");
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(npcUIRoot);
        npcUI.transfrom.anchoredPosition = Vector2.zero;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    /// <summary>
    /// Hiding unwires the button and drops the visitor, so sviDA is set only while the row is
    /// visible.
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        sviDA = null;
    }

    protected override void AddListener()
    {
        // Removing the handler first keeps repeated ShowUI calls from adding it twice.
        RemoveListener();
        btn_start.onClick.AddListener(OnBtnStartClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_start.onClick.RemoveListener(OnBtnStartClickHandle);
    }

    private void OnBtnStartClickHandle()
    {
        if (onStartPlayDispatcher != null)
        {
            onStartPlayDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// When the visitor has no task, both task texts are cleared, but the head and name still show.
    /// </summary>
    public void SetData(StoreVisitorInfoData _sviDA)
    {
        this.sviDA = _sviDA;

        this.npcUI.SetData(sviDA);

        this.txt_name.text = sviDA.ColorName;

        TaskData tDA;
        if (sviDA.TryGetTask(out tDA))
        {
            this.txt_desc.text = tDA.tVO.text;
            this.txt_mode.text = tDA.tVO.diffcult;
        }
        else
        {
            this.txt_desc.text = string.Empty;
            this.txt_mode.text = string.Empty;
        }



    }
}
