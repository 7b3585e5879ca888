/*
 * Modal panel announcing a visitor's first visit. The static ShowShowNewVisitorUI opens it through
 * UIManager, then fills it through Instance, which InitUI sets. Showing sends PAUSE_GAME and
 * hiding sends PLAY_GAME. Confirm hides the panel and then fires OnComplete. Each task value
 * places a clone of the hidden gift box marker along the slider.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShowNewVisitorUI : BaseUI {
    /* 实例 */
    private static ShowNewVisitorUI Instance;
    /* 事件分发器 */
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /* 界面名 */
    public const string UIName = "ShowNewVisitorUI";

    /* 确定按钮 */
    private Button btn_confirm;
    /* 内容文件 */
    private Text txt_desc;
    /* 任务指示器 */
    private NpcHeadItemUI npcUI;
    private RectTransform expSld;
    private GameObject img_giftbox;

    /// <summary>
    /// Marker clones reused across renders. The list only grows, and unused entries are hidden.
    /// </summary>
    private List<GameObject> taskItemList;

    public ShowNewVisitorUI(GameObject _assets) : base(_assets) { }

    public static void ShowShowNewVisitorUI(VisitorVO vVO) {
        UIManager.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        // Needs InitUI to have run by this point, or Instance is null.
        Instance.RenderPanel(vVO);
    }

    public static EventDispatcher<EventData> OnComplete {
        get {
            if (onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }

            return onCompleteDispatcher;
        }
    }

    #region 继承方法
    protected override void InitUI() {
        base.InitUI();
        var panel = GetComponentByChild<RectTransform>("panel");

        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        var pnl_content = panel.GetComponentByChild<RectTransform>("pnl_content");

        var item = pnl_content.GetComponentByChild<RectTransform>("item");
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(item);
        npcUI.transfrom.anchoredPosition = Vector2.zero;

        expSld = pnl_content.GetComponentByChild<RectTransform>("expSld");

        // The template stays hidden, and markers are cloned from it under expSld.
        img_giftbox = expSld.Find("img_giftbox").gameObject;
        img_giftbox.SetActive(false);

        var desc = pnl_content.GetComponentByChild<RectTransform>("desc");
        txt_desc = desc.GetComponentByChild<Text>("txt_desc");

        taskItemList = new List<GameObject>();

        Instance = this;
    }

    public override void ShowUI() {
        base.ShowUI();

        AddListener();

        EventData ed = new EventData("PAUSE_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    public override void HideUI() {
        base.HideUI();

        RemoveListener();

        EventData ed = new EventData("PLAY_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    protected override void AddListener() {
        // Removing first keeps repeated ShowUI calls from attaching the handler twice.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener() {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }
    #endregion

    #region 监听回调
    private void OnBtnConfirmClickHandle() {
        // The panel is hidden, which sends PLAY_GAME, before listeners receive the null payload.
        UIManager.GetInstance().HideUI(UIName);
        if(onCompleteDispatcher != null)
            onCompleteDispatcher.Dispatcher(null);
    }
    #endregion

    private void RenderPanel(VisitorVO vVO) {
        npcUI.SetData(vVO);
        // Rich-text color tag around the visitor's name.
        txt_desc.text = "<color=#ff9900>" + vVO.name + "</color>第一次光临本店。";
        var dic = vVO.taskDic;
        int index = 0;
        foreach(var num in dic.Values) {
            GameObject go;
            // Reuses the clone at this index if one exists, otherwise clones the template and
            // keeps it.
            if (index >= taskItemList.Count) {
                go = GameObject.Instantiate(img_giftbox, expSld);
                taskItemList.Add(go);
            } else {
                go = taskItemList[index];
            }

            go.SetActive(true);
            var finalPos = (go.transform as RectTransform).anchoredPosition;
            // Maps num / topFeedback onto -200..200. With num 30 and topFeedback 120, x = 400*0.25
            // - 200 = -100.
            finalPos.x = 400f * (num / (float)vVO.topFeedback) - 200f;
            (go.transform as RectTransform).anchoredPosition = finalPos;
            go.transform.GetComponentByChild<Text>("txt_num").text = num + string.Empty;

            index++;
        }

        // Hides markers left over from an earlier visitor with more tasks.
        for (int i = index; i < taskItemList.Count; i++) {
            taskItemList[i].SetActive(false);
        }
    }
}
