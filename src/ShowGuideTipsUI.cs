/*
 * Shows a modal guide tip. ShowShowGuideTipsUI opens the window on the black-screen layer and
 * fills its text and picture from the guide step. The game is paused while the window is shown.
 * The confirm button hides the window, which resumes play, and then fires OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;

///显示新手指导对话
public class ShowGuideTipsUI : BaseUI
{
	/// <summary>
	/// Assigned in InitUI; the static show method renders through it.
	/// </summary>
	private static ShowGuideTipsUI Instance;
	
	/// <summary>
	/// Unlike NewsUI's OnHide, its listeners are never removed here, so they stay attached across
	/// showings.
	/// </summary>
	private static EventDispatcher<EventData> onCompleteDispatcher;
	
	public const string UIName = "ShowGuideTipsUI" ;
	
	private Button btn_confirm;
	private Text txt_desc;
	private Image img_assets;
	
	public ShowGuideTipsUI(GameObject _assets): base(_assets)
	{
	}
	
	public static void ShowShowGuideTipsUI(GuideVO gVO)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
		Instance.RenderPanel(gVO);
	}
	
	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (onCompleteDispatcher == null)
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
		
		btn_confirm = UIUtility.GetComponentByChild<Button>(panel,"btn_confirm");
		
		// panel is reused as a cursor that walks down the hierarchy: panel, then pnl_content, then
		// desc.
		panel = UIUtility.GetComponentByChild<RectTransform>(panel,"pnl_content");
		img_assets = UIUtility.GetComponentByChild<Image>(panel,"img_assets");
		
		panel = UIUtility.GetComponentByChild<RectTransform>(panel,"desc");
		txt_desc = UIUtility.GetComponentByChild<Text>(panel,"txt_desc");
		
		Instance = this;
	}
	
	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
		EventData eda = new EventData("PAUSE_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
	}
	
	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
		EventData eda = new EventData("PLAY_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
	}
	
	protected override void AddListener()
	{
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
		
		if(onCompleteDispatcher != null)
			onCompleteDispatcher.Dispatcher (null);
	}

	//渲染指导界面
	private void RenderPanel(GuideVO gVO)
	{
		txt_desc.text = gVO.guidePicText;
		// The picture is loaded from Resources by the step's guidePic name under Image/GuidePics.
		img_assets.sprite = Resources.Load<Sprite>("Image/GuidePics/"+gVO.guidePic);
	}
}
