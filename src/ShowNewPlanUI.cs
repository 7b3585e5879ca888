/*
 * Shows a blocking panel with a plan's name and description. The static entry point renders
 * through Instance, which InitUI sets, so the panel must be initialised first. For one plan type
 * it first plays a conversation and opens the panel only when that conversation completes. Showing
 * sends PAUSE_GAME and hiding sends PLAY_GAME, and the confirm button only fires OnComplete,
 * leaving hiding to its subscribers.
 */
#region 加载程序集
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#endregion

/**
* @Description:新计划显示面板
*/

public class ShowNewPlanUI : BaseUI
{
	private static ShowNewPlanUI Instance = null;

	/// <summary>
	/// 事件派发者
	/// </summary>
	private static EventDispatcher<EventData> onCompleteDispatcher = null;
	
	/// <summary>
	/// 变量定义
	/// </summary>
	public const string UIName = "ShowNewPlanUI";

	private Button btn_confirm;

	private Text txt_desc;
	private Text txt_name;

	public ShowNewPlanUI(GameObject _assets) : base(_assets)
	{

	}

	public static void ShowShowNewPlanUI(PlanVO pVO)
	{
		if(pVO.type == (int)PlanType.加筑)
		{
			ConvContentVO convContentVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(118);
			List<string> convs = convContentVO.GetRandomConvContent();
			// Copying keeps the floor edits below out of the list GetRandomConvContent returned.
			convs = new List<string>(convs);
			for(int i=0;i<convs.Count;i++)
			{
				// The floor shown is one past the current count: with 3 store floors, "[Floor]"
				// becomes "第4层".
				convs[i] = convs[i].Replace("[Floor]","第"+(BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count+1)+"层");
			}
			ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA,convs);
			ConversationUI.OnComplete.AddListener((EventData e)=>{
				BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
				// Clears every listener on ConversationUI.OnComplete, not just this one, so this
				// handler runs only once.
				ConversationUI.OnComplete.RemoveAllListener();

				BaseSingle<UIManager>.GetInstance().ShowUI(UIName,UITools.BlackScreenLayer);
				Instance.RenderPanel(pVO);
			});
		}
		else
		{
			BaseSingle<UIManager>.GetInstance().ShowUI(UIName,UITools.BlackScreenLayer);
			Instance.RenderPanel(pVO);
		}
	}

	/// <summary>
	/// 完成派发器
	/// </summary>
	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			if(onCompleteDispatcher == null)
			{
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			
			return onCompleteDispatcher;
		}
	}

	protected override void InitUI()
	{
		base.InitUI();

		RectTransform panel = GetComponentByChild<RectTransform>("panel");
		btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");

		panel = panel.GetComponentByChild<RectTransform>("pnl_content");
		panel = panel.GetComponentByChild<RectTransform>("newPlanItemUI");
		txt_name = panel.GetComponentByChild<Text>("txt_name");
		txt_desc = panel.GetComponentByChild<Text>("txt_desc");

		Instance = this;
	}
	
	public override void ShowUI()
	{
		base.ShowUI();

		AddListener();

		//发送游戏暂停事件
		EventData ed = new EventData("PAUSE_GAME");
		ed.SetParameter("ui", this);
		ed.Send ();
		ed.CleanUp();
	}
	
	public override void HideUI()
	{
		base.HideUI();

		RemoveListener();

		//发送开始游戏事件
		EventData ed = new EventData("PLAY_GAME");
		ed.SetParameter("ui", this);
		ed.Send ();
		ed.CleanUp();
	}
	
	protected override void AddListener()
	{
		// Removing first keeps repeated ShowUI calls from attaching the click handler twice.
		RemoveListener();

		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
	}
	
	protected override void RemoveListener()
	{
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}


	/**-------Event Handle-------**/
	private void OnBtnConfirmClickHandle()
	{
		// Reads the field rather than OnComplete, so a click before anyone has used OnComplete
		// creates no dispatcher and sends nothing.
		if(onCompleteDispatcher != null)
		{
			onCompleteDispatcher.Dispatcher(null);
		}
	}

	private void RenderPanel(PlanVO pVO)
	{
		txt_name.text = pVO.name;
		txt_desc.text = pVO.desc;
	}
}
