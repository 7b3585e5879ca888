/// <summary>
/// 显示经营计划完成界面
/// </summary>
public class ShowTalentDoneUI : BaseUI {

	/// <summary>
	/// Set in InitUI; the static ShowShowTalentDoneUI renders through it right after UIManager
	/// shows the UI.
	/// </summary>
	private static ShowTalentDoneUI Instance;

	/// <summary>
	/// Never cleared in this class, so OnComplete subscribers stay registered and run again on
	/// every later confirm.
	/// </summary>
	private static EventDispatcher<EventData> onCompleteDispatcher;

	public const string UIName = "ShowTalentDoneUI";

	private UnityEngine.UI.Button btn_confirm;

	private UnityEngine.UI.Text txt_content;

	private UnityEngine.UI.Text txt_name;

	private UnityEngine.UI.Image img_icon;

	public ShowTalentDoneUI(UnityEngine.GameObject _assets) : base(_assets) {

	}

	/// <summary>
	/// 显示经营计划完成界面
	/// </summary>
	public static void ShowShowTalentDoneUI(TalentVO tVO) {
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowTalentDoneUI.UIName, UITools.BlackScreenLayer);
		Instance.RenderPanel(tVO);
	}

	/// <summary>
	/// 显示完成后的回调
	/// </summary>
	public static EventDispatcher<EventData> OnComplete { get { if (onCompleteDispatcher == null) { onCompleteDispatcher = new EventDispatcher<EventData>(); } return onCompleteDispatcher; } }

	protected override void InitUI() {
		base.InitUI();
		// Lookups go panel, then name/txt_name, then panel/pnl_content/txt_content. pnl_panel is
		// reused for the content node, so the button and icon must be fetched before it is
		// reassigned.
		UnityEngine.RectTransform pnl_panel = base.GetComponentByChild<UnityEngine.RectTransform>("panel");
		btn_confirm = pnl_panel.GetComponentByChild<UnityEngine.UI.Button>("btn_confirm");
		img_icon = pnl_panel.GetComponentByChild<UnityEngine.UI.Image>("img_icon");

		UnityEngine.RectTransform nameCon = pnl_panel.GetComponentByChild<UnityEngine.RectTransform>("name");
		txt_name = nameCon.GetComponentByChild<UnityEngine.UI.Text>("txt_name");
		pnl_panel = pnl_panel.GetComponentByChild<UnityEngine.RectTransform>("pnl_content");
		txt_content = pnl_panel.GetComponentByChild<UnityEngine.UI.Text>("txt_content");

		Instance = this;
	}

	/// <summary>
	/// ShowUI and HideUI pair PAUSE_GAME and PLAY_GAME events carrying this UI as "ui", so
	/// listeners can match the two.
	/// </summary>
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
		this.RemoveListener();
		this.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
	}

	protected override void RemoveListener() {
		this.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}

	private void OnBtnConfirmClickHandle() {
		// 先隐藏，再通知完成
		BaseSingle<UIManager>.GetInstance().HideUI(ShowTalentDoneUI.UIName);
		if (onCompleteDispatcher != null) {
			// Listeners receive null event data. HideUI has already sent PLAY_GAME by this point.
			onCompleteDispatcher.Dispatcher(null);
		}
	}

	private void RenderPanel(TalentVO tVO) {
		this.txt_name.text = tVO.name;
		// 每条说明一行
		this.txt_content.text = string.Join("\n", tVO.desc);
		// The sprite is loaded from Resources/Image/TalentIcon by icon name; a missing file sets
		// the sprite to null.
		this.img_icon.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Image/TalentIcon/" + tVO.icon);
	}
}
