using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reminder popup; OnConfirm fires when its expand panel closes.
/// </summary>
public class ReminderUI : BaseUI 
{
	private static ReminderUI Instance;

	private static EventDispatcher<EventData> onConfirmDispatcher;

	public static EventDispatcher<EventData> OnConfirm
	{
		get
		{
			if (onConfirmDispatcher == null) 
			{
				onConfirmDispatcher = new EventDispatcher<EventData> ();
			}
			return onConfirmDispatcher;
		}
	}

	public new const string UIName = "ReminderUI";

	private ReminderExpandUI expandUI;

	public ReminderUI(GameObject _assets) : base(_assets)
	{
	}

	/// <summary>
	/// ShowUI must run first so InitUI has set Instance before it is used.
	/// </summary>
	public static void ShowReminderExpand(string str)
	{
		UIManager.GetInstance ().ShowUI (UIName);
		Instance.SetReminderExpandContent (str);
	}

	protected override void InitUI ()
	{
		base.InitUI ();
	
		RectTransform pnl_content = GetComponentByChild<RectTransform>("Panel");
		expandUI = new ReminderExpandUI (((Transform)pnl_content.Find ("expand")).gameObject);
		// SetReminderExpandContent clears this listener and adds its own one that removes
		// every listener on close.
		expandUI.OnClose.AddListener ((EventData e) => {
			if(onConfirmDispatcher != null)
			{
				onConfirmDispatcher.Dispatcher(null);
			}
		});

		expandUI.HideUI ();

		Instance = this;
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
	}

	public override void HideUI ()
	{
		base.HideUI ();
		expandUI.HideUI ();
	}

	public void SetReminderExpandContent(string str)
	{
		expandUI.ShowUI ();
		// Existing OnClose listeners, including the one from InitUI, are cleared first so
		// only the listener added here fires on close.
		expandUI.OnClose.RemoveAllListener();
		expandUI.OnClose.AddListener ((EventData e) => {
			expandUI.OnClose.RemoveAllListener();
			if(onConfirmDispatcher != null)
			{
				onConfirmDispatcher.Dispatcher(null);
			}
		});
		expandUI.SetContent (str);
	}
}
