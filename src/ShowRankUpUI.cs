/*
 * Modal rank-up notice opened through the static ShowShowRankUpUI. That method asks UIManager to
 * show it on the black-screen layer, then fills it from a RankUpVO through the static Instance set
 * in InitUI. It shows the new rank, the cash and coin amounts when they are non-zero, and the
 * names of unlocked cases. Showing sends PAUSE_GAME and hiding sends PLAY_GAME. The confirm button
 * hides the view and then fires OnComplete so callers can continue.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示玩家升级
/// </summary>
public class ShowRankUpUI : BaseUI
{
	/// <summary>
	/// Assigned at the end of InitUI. ShowShowRankUpUI needs it set before calling RenderPanel.
	/// </summary>
	private static ShowRankUpUI Instance;   // 单例

	public const string UIName = "ShowRankUpUI";

	private static EventDispatcher<EventData> onCompleteDispatcher;

	private Button btn_confirm;
	private Text txt_costCash;
	private Text txt_costCoin;
	private Text txt_unlock;
	private Text txt_lv;

	public ShowRankUpUI(GameObject _assets)
		: base(_assets)
	{
	}

	/// <summary>
	/// 显示升级UI
	/// </summary>
	public static void ShowShowRankUpUI(RankUpVO ruVO)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
		// Rendering comes after ShowUI, so the data is filled into an already active panel.
		Instance.RenderPanel(ruVO);
	}

	/// <summary>
	/// 隐藏UI完成事件
	/// </summary>
	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			// Created lazily on first access. Nothing in this class removes its listeners, so they
			// persist from one rank-up to the next.
			if (onCompleteDispatcher == null)
				onCompleteDispatcher = new EventDispatcher<EventData>();
			return onCompleteDispatcher;
		}
	}

	/// <summary>
	/// 初始化面板
	/// </summary>
	protected override void InitUI()
	{
		base.InitUI();

		RectTransform panel = this.GetComponentByChild<RectTransform>("panel");

		btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");

		RectTransform img_bg = panel.GetComponentByChild<RectTransform>("img_bg");
		txt_lv = img_bg.GetComponentByChild<Text>("txt_lv");

		panel = panel.GetComponentByChild<RectTransform>("pnl_content");

		panel = panel.GetComponentByChild<RectTransform>("ani_mask");
		panel = panel.GetComponentByChild<RectTransform>("itemCon");
		txt_unlock = panel.GetComponentByChild<Text>("txt_unlock");

		panel = panel.GetComponentByChild<RectTransform>("reward");
		txt_costCash = panel.GetComponentByChild<Text>("txt_costCash");
		txt_costCoin = panel.GetComponentByChild<Text>("txt_costCoin");

		Instance = this;
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();

		EventData e = new EventData("PAUSE_GAME");
		e.SetParameter("ui", this);
		e.Send();
		e.CleanUp();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();

		EventData e = new EventData("PLAY_GAME");
		e.SetParameter("ui", this);
		e.Send();
		e.CleanUp();
	}

	protected override void AddListener()
	{
		// Removing first keeps the confirm handler from being attached twice if ShowUI runs again
		// without a HideUI in between.
		RemoveListener();

		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
	}

	protected override void RemoveListener()
	{
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}

	private void OnBtnConfirmClickHandle()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);

		// Dispatched with null data. If OnComplete was never read, the dispatcher does not exist
		// and nothing fires.
		if (onCompleteDispatcher != null) onCompleteDispatcher.Dispatcher(null);
	}

	/// <summary>
	/// 渲染面板
	/// </summary>
	/// <param name="ruVO">升级信息</param>
	private void RenderPanel(RankUpVO ruVO)
	{
		txt_lv.text = ruVO.rank + string.Empty;

		// 显示金钱消耗
		if (ruVO.cash != 0)
		{
			txt_costCash.gameObject.SetActive(true);
			txt_costCash.text = ruVO.cash + string.Empty;
		}
		else
			txt_costCash.gameObject.SetActive(false);

		// 显示金币消耗
		if (ruVO.coin != 0)
		{
			txt_costCoin.gameObject.SetActive(true);
			txt_costCoin.text = ruVO.coin + string.Empty;
		}
		else
			txt_costCoin.gameObject.SetActive(false);

		// 显示解锁设备
		if (ruVO.caseUnlock.Count > 0)
		{
			txt_unlock.gameObject.SetActive(true);
			string tmpStr = "家具城中解锁了新的设施：";
			CaseVO cVO;
			foreach (int rud in ruVO.caseUnlock)
			{
				// Each unlocked id is looked up in ConfigManager, and its ColorName is appended on
				// its own line after the heading.
				cVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(rud);
				tmpStr += "\n" + cVO.ColorName;
			}

			txt_unlock.text = tmpStr;
		}
		else
			txt_unlock.gameObject.SetActive(false);
	}
}
