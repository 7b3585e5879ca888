/*
 * Renders one stored facility case in a sell list: its icon, its colour name with the remaining
 * count, and a resale price. InitUI caches the widgets under the item and info children and hides
 * the selection marker. SetData fills them from the StoreCaseInfoData and its CaseVO. The first
 * read of OnClick creates the dispatcher, enables the button and attaches one forwarding listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellCaseItemUI : BaseUI {
	EventDispatcher<EventData> onClickDispatcher;

	Button btn;
	Image img_assets;
	Text txt_price;
	Text txt_name;

	GameObject img_select;
	public StoreCaseInfoData sciDA;
	public SellCaseItemUI(GameObject _assets):base(_assets)
	{
	}
	public static SellCaseItemUI GetNewEntity()
	{
		return new SellCaseItemUI (GameObject.Instantiate (Resources.Load<GameObject> ("UI/SellCaseItemUI")));
	}
	public EventDispatcher<EventData> OnClick {
		get {
			if (btn == null) {
				return null;
			}
			if (onClickDispatcher == null) {
				onClickDispatcher = new EventDispatcher<EventData> ();
				btn.interactable = true;
				btn.onClick.AddListener(delegate {
					onClickDispatcher.Dispatcher(null);
				});
			}
			return onClickDispatcher;
		}
	}
	protected override void InitUI ()
	{
		base.InitUI ();
		btn = this.gameObject.GetComponent<Button> ();
		this.img_select = (this.transfrom.Find ("img_select")).gameObject;
		RectTransform item = GetComponentByChild<RectTransform> ("item");
		img_assets = item.GetComponentByChild<Image> ("img_assets");
		RectTransform info = GetComponentByChild<RectTransform> ("info");
		txt_price = info.GetComponentByChild<Text> ("txt_price");
		txt_name = info.GetComponentByChild<Text> ("txt_name");
		img_select.SetActive (false);

	}
	public override void HideUI()
	{
		base.HideUI ();
		sciDA = null;
	}
	public void SetData(StoreCaseInfoData _sciDA)
	{
		sciDA = _sciDA;
		CaseVO cVO = sciDA.cVO;
		// Shows the colour name followed by × and the stock left, so a RemainCount of 3 ends in
		// ×3.
		txt_name.text = cVO.ColorName+"×"+sciDA.RemainCount;
		img_assets.sprite = Resources.Load<Sprite>("Image/CaseMini/"+cVO.assets);
		img_assets.SetNativeSize ();
		// The resale price is the case price times the factor from GameFormulaUtility, and the int
		// cast drops any fraction. With a factor of 0.5, a price of 999 shows 499.
		int price = (int)(cVO.price * GameFormulaUtility.Get设施倒卖折扣());
		txt_price.text = price + string.Empty;
		txt_price.color = Color.green;
	}
	public void SetSelect(bool boo)
	{
		img_select.SetActive(boo);
	}
}
