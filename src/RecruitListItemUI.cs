/*
 * Renders one recruit entry as a clickable list row. GetNewEntity instantiates the prefab. InitUI
 * caches the labels under the info child along with the icon, selection and new markers, and
 * disables the button. SetData shows the title, the duration in days, each positive cost coloured
 * by whether GameManager holds enough of it, and an icon loaded by name from Resources. The first
 * read of OnClick creates the dispatcher and enables the button, and HideUI clears the bound
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecruitListItemUI : BaseUI {
	EventDispatcher<EventData> onClickDispatcher;

	GameObject info;
	Text txt_money;
	Text txt_coin;
	Text txt_name;
	Text txt_content;
	GameObject img_select;
	Button btn;
	Image img_assets;
	GameObject ani_new;
	public RecruitListVO rlVO;
	public RecruitListItemUI(GameObject _assets):base(_assets)
	{
	}
	public static RecruitListItemUI GetNewEntity()
	{
		return new RecruitListItemUI (GameObject.Instantiate (Resources.Load<GameObject> ("UI/RecruitListItemUI")));
	}
	/// <summary>
	/// Returns null before InitUI has run. Otherwise the first read builds the dispatcher, adds one
	/// forwarding listener and makes the button interactable.
	/// </summary>
	public EventDispatcher<EventData> OnClick 
	{
		get {
			if (btn == null) {
				return null;
			}
			if (onClickDispatcher == null) {
				onClickDispatcher = new EventDispatcher<EventData> ();
				btn.interactable = true;
				btn.onClick.AddListener (delegate {
					onClickDispatcher.Dispatcher (null);
				});
			}
			return onClickDispatcher;
	
		}
	}
	protected override void InitUI ()
	{
		base.InitUI ();
		img_assets = GetComponentByChild<Image> ("img_assets");
		info = (this.transfrom.Find ("info")).gameObject;

		// These four labels are looked up under the info child, not the root.
		txt_content = info.transform.GetComponentByChild<Text> ("txt_content");
		txt_name = info.transform.GetComponentByChild<Text> ("txt_name");
		txt_money =info.transform.GetComponentByChild<Text> ("txt_money");
		txt_coin = info.transform.GetComponentByChild<Text> ("txt_coin");

		img_select = (this.transfrom.Find ("img_select")).gameObject;
		ani_new =(this.transfrom.Find ("ani_new")).gameObject;
		btn = this.gameObject.GetComponent<Button> ();

		btn.interactable = false;
		img_select.SetActive (false);
		ani_new.SetActive (false);
	}
	public override void ShowUI()
	{
		base.ShowUI ();
	
	}
	public override void HideUI()
	{
		base.HideUI ();
		rlVO = null;
	}
	public void SetData(RecruitListVO _rlVO)
	{
		rlVO = _rlVO;
		txt_name.text = rlVO.title;
		// rlVO.time is inserted without formatting, so a time of 3 puts 3 between the prefix and
		// the day suffix.
		txt_content.text = "需要 " + rlVO.time + " 天";
		// A non-positive cost hides its label. Otherwise the label is white if the player's Money
		// covers the cost and red if not.
		if (rlVO.costMoney > 0) {
			txt_money.gameObject.SetActive (true);
			txt_money.text = rlVO.costMoney + string.Empty;
			if (BaseSingle<GameManager>.GetInstance ().Money >= rlVO.costMoney) {
				txt_money.color = Color.white;
			} else {
				txt_money.color = Color.red;
			}
		} else {
			txt_money.gameObject.SetActive (false);
		}
		if (rlVO.costCoin > 0) {
			txt_coin.gameObject.SetActive (true);
			txt_coin.text = rlVO.costCoin + string.Empty;
			if (BaseSingle<GameManager>.GetInstance ().Coin >= rlVO.costCoin) {
				txt_coin.color = Color.white;
			} else {
				txt_coin.color = Color.red;
			}
		} else {
			txt_coin.gameObject.SetActive (false);
		}
		// The sprite is looked up by icon name under Image/RecruitListIcon. If no asset has that
		// name, Resources.Load returns null and the sprite is cleared.
		img_assets.sprite = Resources.Load<Sprite>("Image/RecruitListIcon/"+rlVO.icon);

	}
	public void SetSelect(bool boo)
	{
		img_select.SetActive(boo);
	}
	public void SetNew(bool boo)
	{
		ani_new.SetActive(boo);
	}

}
