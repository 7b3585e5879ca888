/*
 * A list row for one fair item that shows the item's name, storage count and icon from a
 * FairPropsInfoData. Callers toggle its selection and combo highlights. InitUI looks up the child
 * objects once, disables the row's button, and hides the new-item animation and the sell-count
 * text. The first read of OnClick enables the button and forwards its clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FairPropsListItemUI:BaseUI {

	EventDispatcher<EventData> onClickDispatcher;
	public EventDispatcher<EventData> OnClick{
		get {

			// If the root object has no Button component, this returns null, so callers must check
			// the result.
			if (btn == null)
				return null;

			// The dispatcher is built only on the first read, and the click listener is added only
			// then, so repeated reads never stack handlers.
			if (onClickDispatcher == null) {
				onClickDispatcher = new EventDispatcher<EventData> ();
				btn.interactable = true;
				btn.onClick.AddListener (
					() => {
						// Listeners receive null rather than the row's data.
						onClickDispatcher.Dispatcher (null);
					}
				);
			}

			return onClickDispatcher;
		}
	}

	private GameObject img_select;
	private Text txt_name;
	private Text txt_sellnum;
	private Text txt_storagenum;
	private Text txt_rank;
	private Image img_icon;
	private PopProcessUI popItem;
	private Button btn;
	private GameObject ani_new;
	private GameObject img_combo;

	public FairPropsInfoData fpiDA;


	public FairPropsListItemUI(GameObject _assets):base(_assets){

	}

	public static FairPropsListItemUI GetNewEntity()
	{
		GameObject assets = GameObject.Instantiate (Resources.Load<GameObject> ("UI/StorePropsListItemUI"));

		return new FairPropsListItemUI (assets);
	}

	protected override void InitUI ()
	{
		base.InitUI ();

		img_select = transfrom.Find ("img_select").gameObject;


		txt_name = GetComponentByChild<Text> ("txt_name");
		txt_sellnum = GetComponentByChild<Text> ("txt_sellnum");
		txt_storagenum = GetComponentByChild<Text> ("txt_storagenum");
		txt_rank = GetComponentByChild<Text> ("txt_rank");
		img_icon = GetComponentByChild<Image> ("img_icon");
		popItem = new PopProcessUI (transfrom.Find ("PopProcessUI").gameObject);
		btn = base.gameObject.GetComponent<Button> ();

		if (btn != null) {
			// The row stays non-clickable until something reads OnClick.
			btn.interactable = false;
		}

		ani_new = transfrom.Find("ani_new").gameObject;

		img_combo = transfrom.Find ("img_combo").gameObject;

		ani_new.SetActive (false);
		txt_sellnum.gameObject.SetActive (false);
	}

	public override void HideUI ()
	{
		base.HideUI ();

		fpiDA = null;
	}

	public void SetData(FairPropsInfoData _fpiDA)
	{
		fpiDA = _fpiDA;
		PropsVO _pVO = _fpiDA.pVO;

		txt_name.text = _pVO.ColorName;
		txt_storagenum.text = _fpiDA.storeCount + "";

		// The sprite path comes from the prop's icon field, and SetNativeSize resizes the image to
		// the sprite's pixel size.
		img_icon.sprite = Resources.Load<Sprite>("Image/Props/"+_pVO.icon);
		img_icon.SetNativeSize ();
	}

	public void SetSelect(bool boo)
	{
		img_select.SetActive (boo);
	}

	public void SetCombo(bool boo)
	{
		img_combo.SetActive (boo);
	}
}
