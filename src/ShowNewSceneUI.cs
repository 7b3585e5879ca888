/// <summary>
/// 显示新场景界面
/// </summary>
public class ShowNewSceneUI : BaseUI {

	/// <summary>
	/// Assigned at the end of InitUI; ShowShowNewSceneUI uses it right after asking UIManager to
	/// show the UI.
	/// </summary>
	private static ShowNewSceneUI Instance;

	/// <summary>
	/// Created lazily by OnComplete; a confirm click dispatches nothing if no listener ever read
	/// it.
	/// </summary>
	private static EventDispatcher<EventData> onCompleteDispatcher;

	public const string UIName = "ShowNewSceneUI";

	private UnityEngine.UI.Button btn_confirm;

	private UnityEngine.UI.Text txt_content;

	private UnityEngine.UI.Text txt_name;

	private UnityEngine.UI.Image img_bg;

	public ShowNewSceneUI(UnityEngine.GameObject _assets) : base(_assets) {

	}

	/// <summary>
	/// 显示新场景的解锁界面
	/// </summary>
	public static void ShowShowNewSceneUI(SceneVO sVO) {
		// The panel is opened on the black-screen layer and then filled from the scene record.
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowNewSceneUI.UIName, UITools.BlackScreenLayer);
		Instance.RenderPanel(sVO);
	}
	/// <summary>
	/// 显示完成后的回调
	/// </summary>
	public static EventDispatcher<EventData> OnComplete { get { if (onCompleteDispatcher == null) { onCompleteDispatcher = new EventDispatcher<EventData>(); } return onCompleteDispatcher; } }

	protected override void InitUI() {
		base.InitUI();
		UnityEngine.RectTransform pnl_panel = base.GetComponentByChild<UnityEngine.RectTransform>("panel");
		btn_confirm = pnl_panel.GetComponentByChild<UnityEngine.UI.Button>("btn_confirm");
		img_bg = pnl_panel.GetComponentByChild<UnityEngine.UI.Image>("img_bg");

		UnityEngine.RectTransform nameCon = pnl_panel.GetComponentByChild<UnityEngine.RectTransform>("name");
		txt_name = nameCon.GetComponentByChild<UnityEngine.UI.Text>("txt_name");
		// pnl_panel is reused to walk down through pnl_content and ani_mask to reach the content
		// text.
		pnl_panel = pnl_panel.GetComponentByChild<UnityEngine.RectTransform>("pnl_content");
		pnl_panel = pnl_panel.GetComponentByChild<UnityEngine.RectTransform>("ani_mask");
		txt_content = pnl_panel.GetComponentByChild<UnityEngine.UI.Text>("txt_content");

		Instance = this;
	}

	public override void ShowUI() {
		base.ShowUI();
		this.AddListener();

		//通知其他界面暂停
		EventData eventData = new EventData("PAUSE_GAME");
		eventData.SetParameter("ui", this);
		eventData.Send();
		eventData.CleanUp();
	}

	public override void HideUI() {
		base.HideUI();
		this.RemoveListener();

		//通知其他界面开启
		EventData eventData = new EventData("PLAY_GAME");
		eventData.SetParameter("ui", this);
		eventData.Send();
		eventData.CleanUp();
	}

	protected override void AddListener() {
		// Removing first keeps repeated ShowUI calls from stacking confirm handlers.
		this.RemoveListener();
		this.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
	}

	protected override void RemoveListener() {
		this.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}

	private void OnBtnConfirmClickHandle() {
		// Hiding runs first, so PLAY_GAME is sent before completion listeners run.
		BaseSingle<UIManager>.GetInstance().HideUI(ShowNewSceneUI.UIName);
		if (onCompleteDispatcher != null) {
			onCompleteDispatcher.Dispatcher(null);
		}
	}

	private void RenderPanel(SceneVO sVO) {
		this.txt_content.text = sVO.unlockText;
		// After the name is set, its container is sized to (preferredWidth + 20) × 2 by 80; a
		// 100-wide name gives 240 × 80.
		this.txt_name.text = sVO.name;
		(txt_name.rectTransform.parent as UnityEngine.RectTransform).sizeDelta = 
			new UnityEngine.Vector2(txt_name.preferredWidth + 20, 40) * 2;
		// The background is loaded by the record's showScene name from that Resources folder;
		// Resources.Load returns null if nothing is at the path.
		this.img_bg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Image/MiniScene/Show/" + sVO.showScene);
	}
}
