/*
 * Shows a one-line notice that the next store floor has opened, pausing the game while visible and
 * resuming on hide. The button hides it through UIManager. Hiding runs the OnHide subscribers once
 * and then drops them. Instance is set in InitUI, and ShowShowNewFloorTipsUI uses it right after
 * UIManager shows the UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新楼层开放提示
/// </summary>
public class ShowNewFloorTipsUI : BaseUI {

	private static ShowNewFloorTipsUI Instance;

	private static EventDispatcher<EventData> onHideDispatcher;

	public const string UIName = "ShowNewFloorTipsUI";

	private Text txt_content;

	private Button btn;

	public ShowNewFloorTipsUI(GameObject _assets) : base(_assets) {

	}

	/// <summary>
	/// 显示新楼层提示；楼层在关闭后 (OnHide) 才加上
	/// </summary>
	public static void ShowShowNewFloorTipsUI() {
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowNewFloorTipsUI.UIName, UITools.BlackScreenLayer);
		Instance.SetData();
	}

	/// <summary>
	/// 关闭时派发一次，之后清空监听
	/// </summary>
	public static EventDispatcher<EventData> OnHide {
		get {
			if (onHideDispatcher == null) {
				// Created lazily so subscribers can register before the first show; HideUI sets
				// the field back to null after each dispatch.
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}

	protected override void InitUI() {
		base.InitUI();
		txt_content = GetComponentByChild<Text>("txt_content");
		btn = GetComponentByChild<Button>("btn");
		Instance = this;
	}

	public override void ShowUI() {
		base.ShowUI();
		AddListener();

		var eda = new EventData("PAUSE_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
	}

	public override void HideUI() {
		base.HideUI();
		RemoveListener();
		if (onHideDispatcher != null) {
			// 监听随派发器一起丢弃；监听里马上弹出的下一个提示订阅新的派发器
			EventDispatcher<EventData> dispatcher = onHideDispatcher;
			onHideDispatcher = null;
			dispatcher.Dispatcher();
		}
		var eda = new EventData("PLAY_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
	}

	protected override void AddListener() {
		RemoveListener();
		btn.onClick.AddListener(OnBtnClickHandle);
	}

	protected override void RemoveListener() {
		btn.onClick.RemoveListener(OnBtnClickHandle);
	}

	private void OnBtnClickHandle() {
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
	}

	private void SetData() {
		// 新楼层是现有楼层数 + 1
		int floor = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count + 1;
		txt_content.text = "第" + floor + "层开放了！";
	}
}
