/*
 * A panel that shows a text message and a close button. A click on the button is forwarded through
 * the OnClose dispatcher. The button listener is attached in ShowUI and detached in HideUI, and
 * SetContent replaces the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReminderExpandUI : BaseUI
{
	EventDispatcher<EventData> onCloseDispatcher;

	Button btn_close;
	Text txt_content;

	public ReminderExpandUI(GameObject _assets):base(_assets)
	{
	}
	/// <summary>
	/// Created on first access. Until then, OnBtnCloseClickHandle ignores close clicks.
	/// </summary>
	public EventDispatcher<EventData> OnClose
	{
		get{ if (onCloseDispatcher == null) {
				onCloseDispatcher = new EventDispatcher<EventData> ();
			}
			return onCloseDispatcher;
		}
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		btn_close = GetComponentByChild<Button> ("btn_close");
		txt_content = GetComponentByChild<Text> ("txt_content");
	}
	public override void ShowUI()
	{
		base.ShowUI ();
		AddListener ();
	}
	public override void HideUI()
	{
		base.HideUI ();
		RemoveListener ();
	}
	protected override void AddListener()
	{
		// Removing the handler first stops repeated ShowUI calls from registering it twice.
		RemoveListener ();
		btn_close.onClick.AddListener (OnBtnCloseClickHandle);

	}
	protected override void RemoveListener()
	{
		btn_close.onClick.RemoveListener (OnBtnCloseClickHandle);
	}
	void OnBtnCloseClickHandle()
	{
		if (onCloseDispatcher != null) {
			onCloseDispatcher.Dispatcher (null);
		}
	}
	public void SetContent(string str)
	{
		txt_content.text = str;
	}
}
