/*
 * Shows the praise level-up as conversation, then panel, then conversation. The static entry first
 * plays conversation 110 with the novice NPC and opens the panel on the pop layer only when that
 * conversation completes. Confirm then plays conversation 111, and its completion dispatches
 * OnComplete for the queue. ShowUI and HideUI pause and resume the game through PAUSE_GAME and
 * PLAY_GAME events that carry this panel, and RenderPanel fills in only the level text.
 */
using UnityEngine;
using UnityEngine.UI;
using NpcData = System.Collections.Generic.Dictionary<string, string>;

public class ShowLikeLvUPUI : BaseUI
{
	private static ShowLikeLvUPUI Instance;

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

	public new const string UIName = "ShowLikeLvUPUI";

	private Button btn_confirm;
	private Text txt_lv;
	private Text txt_content;

	public ShowLikeLvUPUI(GameObject _assets) : base(_assets)
	{
	}

	public static void ShowShowLikeLvUPUI(int lv)
	{
		NpcData npcDaye = NoviceManager.GetInstance ().noviceNpcDA;
		int convID = 110; //星级升级 -- 对话 - [星级]
		ConversationUI.ShowConversationUI (npcDaye, convID);

		// The closure captures lv, so the level reaches RenderPanel after the conversation ends.
		// Clearing ConversationUI's dispatcher makes this listener run only once.
		ConversationUI.OnComplete.AddListener ((EventData eda2)=> {
			UIManager.GetInstance ().HideUI (ConversationUI.UIName);
			ConversationUI.OnComplete.RemoveAllListener ();
			UIManager.GetInstance ().ShowUI (ShowLikeLvUPUI.UIName, UIManager.GetInstance ().PopLayer);
			Instance.RenderPanel (lv);
		});
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		RectTransform pnl_content = GetComponentByChild<RectTransform>("panel");

		btn_confirm = UIUtility.GetComponentByChild<Button> (pnl_content, "btn_confirm");
		pnl_content = UIUtility.GetComponentByChild<RectTransform> (pnl_content, "pnl_content");
		pnl_content = UIUtility.GetComponentByChild<RectTransform> (pnl_content, "ani_mask");

		txt_lv = UIUtility.GetComponentByChild<Text> (pnl_content, "txt_lv");
		txt_content = UIUtility.GetComponentByChild<Text> (pnl_content, "txt_content");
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
		// Clears any earlier registration so the click handler is attached at most once.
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
		int convID1 = 111; //星级升级 -- 对话 - [星级]
		ConversationUI.ShowConversationUI (npcDaye, convID1);
		
		// Same one-shot pattern. OnComplete fires only after this second conversation ends, not
		// when the button is pressed.
		ConversationUI.OnComplete.AddListener ((EventData eda2)=> {
			UIManager.GetInstance ().HideUI (ConversationUI.UIName);
			ConversationUI.OnComplete.RemoveAllListener ();
			
			if(onCompleteDispatcher != null)
			{
				onCompleteDispatcher.Dispatcher(null);
			}
		});
	}

	void RenderPanel(int lv)
	{
		// For example, lv 4 shows "LV.4".
		txt_lv.text = "LV." + lv;
	}
}
