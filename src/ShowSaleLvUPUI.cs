/*
 * Shows the sales level-up. The level row's effect text is parsed as a supplier id, and
 * conversation 107 is filled with that supplier's name and location. When the conversation
 * completes, the panel opens on the pop layer with the level and the supplier's head and name.
 * Confirm dispatches OnComplete directly with no further conversation, which lets the queue hide
 * the panel and move on. As with the other level-up panels, showing sends PAUSE_GAME and hiding
 * sends PLAY_GAME.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowSaleLvUPUI : BaseUI 
{
	private static ShowSaleLvUPUI Instance;

	private static EventDispatcher<EventData> onCompleteDispatcher = null;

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

	public new const string UIName = "ShowSaleLvUPUI";

	private Button btn_confirm;
	private Text txt_lv;

	private Text txt_name;						//供应商姓名
	private NpcHeadItemUI npcUI;			//供应商头像

	public ShowSaleLvUPUI(GameObject _assets) : base(_assets)
	{
	}

	public static void ShowShowSaleLvUPUI(GameLevelVO glVO)
	{
		//生成对话
		int sID = int.Parse (glVO.effect);
		// sID comes from glVO.effect through int.Parse, so a sales level row must hold a supplier
		// id there; any other text throws.
		SupplierVO supplVO = ConfigManager.GetInstance().GetSupplierVO(sID);
		SceneVO sVO = ConfigManager.GetInstance ().GetSceneVO (supplVO.location);
		ConvContentVO cVO = ConfigManager.GetInstance ().GetConvContentVO (107);
		List<string> randomVO = cVO.GetRandomConvContent ();
		// Placeholders are replaced in a copy. For example, "[supplier]" becomes the supplier's
		// name and "[location]" becomes the name of its location scene.
		List<string> list = new List<string>(randomVO);
		for(int i=0;i<list.Count;i++)
		{
			string str = list[i];
			str = str.Replace("[supplier]",supplVO.name);
			str = str.Replace("[location]",sVO.name);
			list[i] = str;
		}

		ConversationUI.ShowConversationUI (supplVO, list);

		ConversationUI.OnComplete.AddListener ((EventData eda2)=> {
			UIManager.GetInstance ().HideUI (ConversationUI.UIName);
			ConversationUI.OnComplete.RemoveAllListener ();
			UIManager.GetInstance ().ShowUI (ShowSaleLvUPUI.UIName, UIManager.GetInstance ().PopLayer);
			// glVO and supplVO are captured so the panel is filled only after the conversation
			// ends.
			Instance.RenderPanel (glVO.level, supplVO);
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

		// pnl_content now holds the NPC anchor, found from the panel root, and the head item is
		// placed at its zero position.
		pnl_content = GetComponentByChild<RectTransform>("NPC");
		npcUI = NpcHeadItemUI.GetNewEntity ();
		npcUI.SetParent (pnl_content);
		npcUI.transfrom.anchoredPosition = Vector2.zero;

		txt_name = GetComponentByChild<Text> ("txt_name");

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
		RemoveListener ();
		btn_confirm.onClick.AddListener (OnBtnConfirmClickHandle);
	}
	
	protected override void RemoveListener ()
	{
		btn_confirm.onClick.RemoveListener (OnBtnConfirmClickHandle);
	}

	void OnBtnConfirmClickHandle()
	{
		// Nothing is sent unless OnComplete was read earlier and so created the dispatcher.
		if(onCompleteDispatcher != null)
		{
			onCompleteDispatcher.Dispatcher(null);
		}
	}

	void RenderPanel(int lv, SupplierVO supplVO)
	{
		txt_lv.text = "LV." + lv;
		txt_name.text = supplVO.name;
		npcUI.SetIcon (supplVO.icon);
		npcUI.SetName ("供应商");
	}
}
