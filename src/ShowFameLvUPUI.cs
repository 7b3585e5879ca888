/*
 * Shows the fame level-up popup for the buffer queue. The static entry opens the panel on the pop
 * layer and fills in the level and its effect from the fame level config. Showing the panel sends
 * PAUSE_GAME and hiding it sends PLAY_GAME, each naming this panel as "ui". Confirm opens
 * conversation 106 with the novice NPC, and OnComplete is dispatched only when that conversation
 * completes; the queue uses it to hide the popup and continue.
 */
using UnityEngine;
using UnityEngine.UI;
using NpcData = System.Collections.Generic.Dictionary<string, string>;

public class ShowFameLvUPUI : BaseUI
{
	private static ShowFameLvUPUI Instance;

	private static EventDispatcher<EventData> onCompleteDispatcher;

	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (onCompleteDispatcher == null) 
			{
				onCompleteDispatcher = new EventDispatcher<EventData> ();
			}
			return onCompleteDispatcher;
		}
	}

	public new const string UIName = "ShowFameLvUPUI";

	private Button btn_confirm;
	private Text txt_lv;
	private Text txt_content2;

	public ShowFameLvUPUI(GameObject _assets) : base(_assets)
	{
	}

	public static void ShowShowFameLvUPUI(int lv)
	{
		UIManager.GetInstance ().ShowUI (UIName, UIManager.GetInstance ().PopLayer);
		// Relies on Instance having been assigned in InitUI by the time the panel is shown.
		Instance.RenderPanel (lv);
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		RectTransform pnl_content = GetComponentByChild<RectTransform>("panel");

		btn_confirm = UIUtility.GetComponentByChild<Button> (pnl_content, "btn_confirm");
		pnl_content = UIUtility.GetComponentByChild<RectTransform> (pnl_content, "pnl_content");
		pnl_content = UIUtility.GetComponentByChild<RectTransform> (pnl_content, "ani_mask");

		txt_lv = UIUtility.GetComponentByChild<Text> (pnl_content, "txt_lv");
		txt_content2 = UIUtility.GetComponentByChild<Text> (pnl_content, "txt_content2");
		Instance = this;
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();

		EventData e = new EventData (EventEnum.PAUSE_GAME.ToString ());
		e.SetParameter ("ui", this);
		e.Send ();
		e.CleanUp ();

	}

	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();

		EventData e = new EventData (EventEnum.PLAY_GAME.ToString ());
		e.SetParameter ("ui", this);
		e.Send ();
		e.CleanUp ();
	}

	protected override void AddListener ()
	{
		// Removing the handler first stops repeated shows from attaching the click handler twice.
		RemoveListener ();
		btn_confirm.onClick.AddListener (OnBtnConfirmClickHandle);
	}

	protected override void RemoveListener ()
	{
		btn_confirm.onClick.RemoveListener (OnBtnConfirmClickHandle);
	}

	void OnBtnConfirmClickHandle()
	{
		NpcData npcDaye = NoviceManager.GetInstance ().noviceNpcDA;
		int convID = 106; //粉丝升级 -- 对话
		ConversationUI.ShowConversationUI (npcDaye, convID);

		// The listener clears ConversationUI's dispatcher itself, so it runs once per confirm.
		ConversationUI.OnComplete.AddListener ((EventData eda2)=> {
			UIManager.GetInstance ().HideUI (ConversationUI.UIName);
			ConversationUI.OnComplete.RemoveAllListener ();
			
			// The dispatcher exists only once something has read OnComplete. If nothing has,
			// confirming just closes the conversation.
			if(onCompleteDispatcher != null)
			{
				onCompleteDispatcher.Dispatcher(null);
			}
		});
	}

	void RenderPanel(int lv)
	{
		txt_lv.text = "LV." + lv;
		// For lv 3, this reads the fame row for level 3 and shows its effect text after the label.
		GameLevelVO gv = ConfigManager.GetInstance ().GetGameLevelVO (GameLevelType.fame, lv);
		txt_content2.text ="每层人气 + " + gv.effect;
	}
}
