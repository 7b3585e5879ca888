/*
 * A single modal dialog with a title and a message, offering either a confirm/cancel pair or a
 * lone confirm button, and reporting the choice to one callback. The short ShowDialog overloads
 * schedule the full overload on a GameRunner with a delay of 1. The full overload fills and shows
 * the dialog at once. A show counter lets the button handlers tell whether the callback opened a
 * new dialog before they decide to hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DialogUI : BaseUI
{
    private static DialogUI Instance;
    public const string UIName = "DialogUI";
    /// <summary>
    /// 确认按钮
    /// </summary>
    public Button btn_confirm;
    public Button btn_confirm2;
    /// <summary>
    /// 取消按钮
    /// </summary>
    public Button btn_cancel;
    /// <summary>
    /// 确认按钮名称
    /// </summary>
    public Text txt_confirm;
    /// <summary>
    /// 取消按钮名称
    /// </summary>
    public Text txt_cancel;
    /// <summary>
    /// 弹板标题
    /// </summary>
    public Text txt_title;
    /// <summary>
    /// 弹板内容
    /// </summary>
    public Text txt_info;
    public System.Action<DialogUIResult> callback;
    /// <summary>
    /// Incremented on every show; the handlers compare it before and after running a callback.
    /// </summary>
    private int showSerial;


    public DialogUI(GameObject _assets)
        : base(_assets)
    {
    }

    #region 静态显示弹板方法

    public static void ShowDialog(string info)
    {
        GameRunner grr = new GameRunner(delegate(float t)
        {
            // Without a callback the dialog uses the single-button layout.
            ShowDialog("提示", info, null, false, false);
        }, delay: 1);
        grr.Start();
    }

    public static void ShowDialog(string title, string info)
    {
        GameRunner grr = new GameRunner(delegate(float t)
        {
            ShowDialog(title, info, null, false, false);
        }, delay: 1);
        grr.Start();
    }

    public static void ShowDialog(string title, string info, System.Action<DialogUIResult> callback)
    {
        GameRunner grr = new GameRunner(delegate(float t)
        {
            ShowDialog(title, info, callback, true, false);
        }, delay: 1);
        grr.Start();
    }

    public static void ShowDialog(string title, string info, System.Action<DialogUIResult> callback, bool isShowCancel, bool isShowClose, string btnName1 = "确认", string btnName2 = "取消")
    {
        // Instance is set in InitUI, so UIManager.ShowUI must have initialized the UI before its
        // fields are written.
        BaseSingle<UIManager>.GetInstance().ShowUI(DialogUI.UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.txt_title.text = title;
        Instance.txt_info.text = info;
        // A new show replaces any pending callback without calling it.
        Instance.callback = callback;
        Instance.showSerial++;
        // When isShowCancel is true, btn_confirm and btn_cancel are shown; when false, only
        // btn_confirm2 is shown. btnName1 labels btn_confirm only.
        Instance.btn_confirm.gameObject.SetActive(isShowCancel);
        Instance.btn_cancel.gameObject.SetActive(isShowCancel);
        Instance.btn_confirm2.gameObject.SetActive(!isShowCancel);
        Instance.txt_confirm.text = btnName1;
        Instance.txt_cancel.text = btnName2;
    }
    #endregion

    protected override void InitUI()
    {
        base.InitUI();
        Transform t = GetComponentByChild<Transform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(t, "btn_confirm");
        btn_confirm2 = UIUtility.GetComponentByChild<Button>(t, "btn_confirm2");
        btn_cancel = UIUtility.GetComponentByChild<Button>(t, "btn_cancel");
        txt_title = UIUtility.GetComponentByChild<Text>(t, "txt_title");
        txt_info = UIUtility.GetComponentByChild<Text>(t, "txt_info");
        txt_confirm = UIUtility.GetComponentByChild<Text>(btn_confirm.transform, "Text");
        txt_cancel = UIUtility.GetComponentByChild<Text>(btn_cancel.transform, "Text");

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        this.AddListener();

        //暂停游戏
        EventData eda = new EventData("PAUSE_GAME");
        eda.SetParameter("ui", this);
        eda.Send();
        eda.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();

        this.RemoveListener();

        //开始游戏
        EventData eda = new EventData("PLAY_GAME");
        eda.SetParameter("ui", this);
        eda.Send();
        eda.CleanUp();
    }

    protected override void AddListener()
    {
        this.RemoveListener();

        btn_confirm.onClick.AddListener(new UnityEngine.Events.UnityAction(OnConfirmClcik));
        btn_confirm2.onClick.AddListener(new UnityEngine.Events.UnityAction(OnConfirmClcik));
        btn_cancel.onClick.AddListener(new UnityEngine.Events.UnityAction(OnCancelClcik));
    }

    protected override void RemoveListener()
    {
        // New UnityAction objects still match the registered ones, because delegate equality
        // compares target and method.
        btn_confirm.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnConfirmClcik));
        btn_confirm2.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnConfirmClcik));
        btn_cancel.onClick.RemoveListener(new UnityEngine.Events.UnityAction(OnCancelClcik));
    }

    private void OnCloseClcik()
    {
        if (callback != null)
        {
            callback(DialogUIResult.Close);
            callback = null;
        }
        BaseSingle<UIManager>.GetInstance().HideUI(DialogUI.UIName);
    }
    private void OnCancelClcik()
    {
        // The callback is cleared before it runs, so a second click cannot call it again. The
        // dialog is hidden only if showSerial is unchanged; if the callback opened a new dialog,
        // that dialog stays up.
        int serial = showSerial;
        if (callback != null)
        {
            System.Action<DialogUIResult> cb = callback;
            callback = null;
            cb(DialogUIResult.Cancel);
        }
        if (serial == showSerial)
            BaseSingle<UIManager>.GetInstance().HideUI(DialogUI.UIName);
    }

    private void OnConfirmClcik()
    {
        // Same steps as OnCancelClcik, reporting Confirm.
        int serial = showSerial;
        if (callback != null)
        {
            System.Action<DialogUIResult> cb = callback;
            callback = null;
            cb(DialogUIResult.Confirm);
        }
        if (serial == showSerial)
            BaseSingle<UIManager>.GetInstance().HideUI(DialogUI.UIName);
    }
}
