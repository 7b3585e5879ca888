/*
 * Plays a scratch card in a pop-up layer. InitUI builds a 444x178 white mask sprite and a list of
 * brush pixel offsets taken from the "Image/scratch" texture. InitInfo fills in the prize,
 * repaints the mask and starts a GameRunner, which calls whatever `fun` holds on every tick: first
 * the stamp slide-in, then scratching. Once enough of the card's centre has been cleared,
 * OnComplete is dispatched and `fun` is set to null, which stops the runner on its next tick.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


/// <summary>
///  关于ScratchCardUI的功能逻辑处理
/// </summary>
public class ScratchCardUI : BaseUI
{
	static private ScratchCardUI Instance;
	/// <summary>
	/// Created lazily by OnComplete; if nothing has read OnComplete, completion dispatches nothing.
	/// </summary>
	static private EventDispatcher<EventData> onCompleteDispatcher;
	/// <summary>
	/// 对话UI名字(全局唯一)
	/// </summary>
	public const string UIName = "ScratchCardUI";

	private RectTransform Stamp;//印花
	private RectTransform item;//商品
	private Image img_icon;//商品图标
	private Text txt_name;//商品名称
	private Text txt_price;//注册额度
	private Image mask;//蒙版
	private Sprite maskSP;//蒙版精灵

	private List<Vector2> scratchList;
	/// <summary>
	/// Set of distinct cleared cells near the centre of the mask, keyed "x_y"; only its count is
	/// used.
	/// </summary>
	private Dictionary<string,int> maskDic;
	private GameRunner runner;
	/// <summary>
	/// Current per-tick step, switched from MoveFun to ScratchFun, or null to stop the runner.
	/// </summary>
	private Action fun;
	private float startTime;

	public ScratchCardUI (GameObject _assets) : base (_assets)
	{
	}

	static public void ShowScratchCardUI(Dictionary<string, string> data) {
		BaseSingle<UIManager>.GetInstance ().ShowUI (UIName,BaseSingle<UIManager>.GetInstance().PopLayer);
		//初始化界面数据
		Instance.InitInfo (data);
	}
	static public EventDispatcher<EventData> OnComplete{
		get {
			if(onCompleteDispatcher == null) {
				onCompleteDispatcher = new EventDispatcher<EventData> ();
			}
			return onCompleteDispatcher;
		}
	}
		
	protected override void InitUI ()
	{
		base.InitUI ();
		Stamp = GetComponentByChild<RectTransform> ("Stamp");
		item = UIUtility.GetComponentByChild<RectTransform> (Stamp,"item");
		txt_name = UIUtility.GetComponentByChild<Text> (item,"txt_name");
		img_icon = UIUtility.GetComponentByChild<Image> (item,"img_icon");
		txt_price = UIUtility.GetComponentByChild<Text> (Stamp,"txt_price");
		mask = UIUtility.GetComponentByChild<Image> (Stamp,"mask");
		Texture2D blackTexture = new Texture2D (444,178);
		blackTexture.wrapMode = TextureWrapMode.Clamp;
		for (int i = 0; i < 444; i++) {
			for (int j = 0; j < 178; j++) {
				blackTexture.SetPixel (i,j,Color.white);
			}
		}
		blackTexture.Apply ();
		maskSP = Sprite.Create (blackTexture,new Rect(0f,0f,444f,178f),Vector2.one*0.5f);
		mask.sprite = maskSP;
		scratchList = new List<Vector2> ();
		Texture2D scratchTexture = Resources.Load<Texture2D>("Image/scratch");
		// Offsets are taken relative to the brush centre, so each stroke is centred on the
		// pointer.
		int halfWidth = (int)(scratchTexture.width * 0.5f);
		int halfHeight = (int)(scratchTexture.height * 0.5f);
		for (int i = 0; i < scratchTexture.width; i++) {
			for (int j = 0; j < scratchTexture.height; j++) {
				// Only brush pixels with alpha above 0.5 are kept as offsets.
				if (scratchTexture.GetPixel (i, j).a > 0.5f) {
					scratchList.Add (new Vector2(i - halfWidth ,j - halfHeight));
				}
			}
		}

		maskDic = new Dictionary<string, int> ();

		runner = new GameRunner (OnRunnerHandle, 0f, 0f);

		Instance = this;
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
	}

	public override void HideUI ()
	{
		base.HideUI ();
	}
		
	private void OnRunnerHandle(float t){
		if (fun != null) {
			fun ();
		} else {
			runner.Stop ();
		}
	}
	/// <summary>
	/// 设置商品
	/// </summary>
	public void InitInfo(Dictionary<string,string> data) {
		// With an "icon" key the item row is shown, and "name" must also be present or the lookup
		// throws. Without it, the "money" value is shown as the price.
		if (data.ContainsKey ("icon")) {
			item.gameObject.SetActive (true);
			txt_price.gameObject.SetActive (false);
			img_icon.sprite = Resources.Load<Sprite> (data["icon"]);
			txt_name.text = data["name"];
		} else {
			item.gameObject.SetActive (false);
			txt_price.gameObject.SetActive (true);
			txt_price.text = data["money"];
		}

		Stamp.anchoredPosition = new Vector2 (0,150);
		fun = MoveFun;
		runner.Start ();
		startTime = Time.time;
		InitMaskSP ();
	}

	private void InitMaskSP() {
		Texture2D blackTexture = maskSP.texture;
		for (int i = 0; i < 444; i++) {
			for (int j = 0; j < 178; j++) {
				blackTexture.SetPixel (i,j,Color.white);
			}
		}
		blackTexture.Apply ();
		maskDic.Clear ();
	}

	private void MoveFun() {
		Vector2 pos = Stamp.anchoredPosition;
		// Mathf.Lerp clamps t to 1, so after 0.25 s y is exactly -640 and the equality check below
		// succeeds.
		pos.y = Mathf.Lerp (150,-640,(Time.time - startTime)/0.25f);
		Stamp.anchoredPosition = pos;
		if (pos.y == -640) {
			fun = ScratchFun;
		}
	}

	private void ScratchFun() {
		if (Input.GetMouseButton (0)) {
			Vector3 mouse = Input.mousePosition;
			// The mouse is converted to canvas reference units with the origin at the screen
			// centre; a click at the screen centre gives (0, 0).
			var width = mouse.x / (float)Screen.width * BaseSingle<UIManager>.GetInstance ().canvasScaler.referenceResolution.x;
			var height = mouse.y / (float)Screen.height * BaseSingle<UIManager>.GetInstance().canvasScaler.referenceResolution.y;
			width = width - BaseSingle<UIManager>.GetInstance ().canvasScaler.referenceResolution.x * 0.5f;
			height = height - BaseSingle<UIManager>.GetInstance ().canvasScaler.referenceResolution.y * 0.5f;
			// Only points inside a 644x378 area around the centre scratch. The shift below maps
			// the centre (0, 0) to mask pixel (222, 89), the middle of the 444x178 texture.
			if (new Rect (-322f,-189f,644,378f).Contains(new Vector2(width,height))) {
				width = width + 322 - 100;
				height = height + 189 - 100;
				Texture2D maskTex = maskSP.texture;
				foreach (Vector2 v in scratchList) {
					int x = (int)(width + v.x);
					int y = (int)(height + v.y);
					maskTex.SetPixel (x,y,Color.clear);
					// Recentred on the mask middle. Only cells with |x|<70 and |y|<40 count, which
					// is 139 × 79 = 10981 cells, and completion needs more than 10900 of them.
					x = x - 222;
					y = y - 89;
					if (Mathf.Abs (x) < 70 && Mathf.Abs (y) < 40) {
						maskDic [x + "_" + y] = 1;
					}
				}
				maskTex.Apply ();
			}
			if (maskDic.Count > 10900) {
				if (onCompleteDispatcher != null) {
					onCompleteDispatcher.Dispatcher (null);
				}
				// With fun null, the next runner tick calls Stop.
				fun = null;
			}
		}
	}

}
