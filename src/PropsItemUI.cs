/*
 * A prop card that shows an icon, a name and a star level from a PropsVO, with an Enable state
 * that greys it out. SetData caches the type names and the level so the Enable setter can redraw
 * without the PropsVO. When disabled, the card shows a grey name and no lit stars, and applies the
 * DefaultGray material to the root Image and the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsItemUI :BaseUI{

	EventDispatcher<EventData> onClickDispatcher;
	public EventDispatcher<EventData> OnClick{
		get {

			if (onClickDispatcher == null) {
				onClickDispatcher = new EventDispatcher<EventData> ();
			}

			return onClickDispatcher;
		}
	}

	public Image img_icon;
	private Text txt_name;
	private StarsConUI starUI;
	private bool enable;
	private string typeName;
	private string typeColorName;
	private int lv;

	public PropsItemUI(GameObject _assets):base(_assets){

	}

	public static PropsItemUI GetNewEntity()
	{
		GameObject assets = GameObject.Instantiate (Resources.Load<GameObject> ("UI/PropsItemUI"));

		return new PropsItemUI (assets);
	}

	protected override void InitUI ()
	{
		base.InitUI ();

		img_icon = GetComponentByChild<Image> ("img_icon");
		txt_name = GetComponentByChild<Text> ("txt_name");
		starUI = new StarsConUI (transfrom.Find ("starCon").gameObject);
		// The card starts enabled, so setting Enable to true on a fresh card hits the setter's
		// early return and changes nothing.
		enable = true;
	}

	public void SetData(PropsVO _pVO)
	{
		img_icon.sprite = Resources.Load<Sprite>("Image/Props/"+_pVO.icon);
		img_icon.SetNativeSize ();

		typeName = _pVO.TypeName;
		typeColorName = _pVO.TypeColorName;

		lv = _pVO.level;
		// The star count follows the level, and the lit stars are chosen below by the Enable
		// state.
		starUI.SetStarsCount (lv);

		if (enable) {
			txt_name.text = typeColorName;
			starUI.SetStarsLevel (lv);
		} else {
			txt_name.text = "<color=#aaaaaa>"+ typeName +"</color>";
			starUI.SetStarsLevel (0);
		}
		// The name rect is widened to the text's preferred width so it fits its content.
		Vector2 tmpSD = txt_name.rectTransform.sizeDelta;
		tmpSD.x = txt_name.preferredWidth;
		txt_name.rectTransform.sizeDelta = tmpSD;
	}

	public bool Enable{
		get{
			return this.enable;
		}
		set{
			// Setting the same value again returns early, which skips the material reload and the
			// redraw.
			if (enable == value)
				return;

			enable = value;

			// A null material restores the Image's default material when enabled.
			Material mat = null;
			if (!enable) {
				mat = Resources.Load<Material>("Shader/DefaultGray");
				// Before SetData, typeName is null, and concatenating null gives an empty grey
				// name.
				txt_name.text = "<color=#aaaaaa>"+ typeName +"</color>";
				starUI.SetStarsLevel (0);
			} else {
				txt_name.text = typeColorName;
				starUI.SetStarsLevel (lv);
			}

			base.gameObject.GetComponent<Image> ().material = mat;
			img_icon.material = mat;
		}
	}

	public override void CleanUp ()
	{
		starUI.CleanUp ();
		starUI = null;
		base.CleanUp ();

		if (onClickDispatcher != null) {

			onClickDispatcher.CleanUp ();
			onClickDispatcher = null;
		}
	}
}
