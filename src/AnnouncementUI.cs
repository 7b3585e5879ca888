/*
 * A dialog with a single confirm button: clicking it hides the dialog through the UI manager and
 * opens a web page in the system browser. Showing the dialog attaches the button handler and
 * hiding it detaches the handler. Hiding also fires the shared static hide dispatcher once with
 * null data and then drops all of its subscribers, so each subscription lasts for one hide only.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementUI : BaseUI
{
    public const string UIName = "AnnouncementUI";

    public Button btn_confirm;

    /// <summary>
    /// Static, so subscribers can register on OnHide before any instance exists; it is created
    /// lazily by the property below.
    /// </summary>
    static EventDispatcher<EventData> onHideDispatcher;

    public AnnouncementUI(GameObject _assets) : base(_assets)
    {

    }

	/// <summary>
    /// 界面隐藏事件的广播容器。
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if(onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
		
		// Reads the field, not the OnHide property, so hiding with no subscribers does not create
		// a dispatcher just to fire it.
		if(onHideDispatcher != null)
        {
			onHideDispatcher.Dispatcher(null);
			// Listeners are cleared after the broadcast, so anyone who wants the next hide must
			// subscribe again.
			onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        // Detaching first keeps repeated ShowUI calls from attaching the click handler twice.
        RemoveListener();

        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        // The dialog is hidden before the page opens, so the hide broadcast goes out as part of
        // the confirm click.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        Application.OpenURL("https://www.taptap.com/app/YOUR_APP_ID");
    }
}
