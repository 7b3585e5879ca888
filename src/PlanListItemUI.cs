/*
 * Renders one plan as a clickable list row. GetNewEntity instantiates the prefab from Resources.
 * InitUI caches the child widgets and starts the button disabled. SetData fills the name, duration
 * and costs from the plan's config entry, and each cost label turns red when the GameManager
 * balance is below it. The click dispatcher is created on the first read of OnClick, which is also
 * the only place the button is enabled, so a row whose OnClick is never read stays
 * non-interactive. HideUI drops the bound plan.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanListItemUI : BaseUI {
	EventDispatcher<EventData> onClickDispatcher;

	Text txt_money;
	Text txt_coin;
	Text txt_flag;
	Text txt_name;
	Text txt_desc;
	Button btn;
	GameObject img_select;
	GameObject ani_new;
	public PlanData pDA;
	public PlanListItemUI(GameObject _assets):base(_assets)
	{
	}
	public static PlanListItemUI GetNewEntity()
	{
		return new PlanListItemUI (GameObject.Instantiate (Resources.Load<GameObject> ("UI/PlanListItemUI")));
	}
	/// <summary>
	/// Returns null until InitUI has found the Button. The first read registers one onClick
	/// listener that forwards to the dispatcher with null data, and later reads reuse the same
	/// dispatcher, so reading the property again does not add more listeners.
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
		txt_name = GetComponentByChild<Text> ("txt_name");
		txt_desc = GetComponentByChild<Text> ("txt_desc");
		txt_money = GetComponentByChild<Text> ("txt_money");
		txt_coin = GetComponentByChild<Text> ("txt_coin");
		txt_flag = GetComponentByChild<Text> ("txt_flag");
		img_select = (this.transfrom.Find ("img_select")).gameObject;
		ani_new =(this.transfrom.Find ("ani_new")).gameObject;
		btn = this.gameObject.GetComponent<Button> ();

		// The button stays disabled until OnClick is first read, and the selection and new markers
		// start hidden.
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
		pDA = null;
	}
	public void SetData(PlanData _pDA)
	{
		pDA = _pDA;
		PlanVO cVO = BaseSingle<ConfigManager>.GetInstance().GetPlanVO(pDA.id);
		txt_name.text = cVO.name;
		// Plan id 1 shows a fixed 1-5 day duration and the flag label instead of any cost. Every
		// other plan shows its configured time and costs.
		if (pDA.id == 1) {
			txt_desc.text = "需要 1-5 天";
			txt_money.gameObject.SetActive (false);
			txt_coin.gameObject.SetActive (false);
			txt_flag.gameObject.SetActive (true);
		} else {
			// cVO.time is multiplied by 60 before it is passed to FormatTime5, so a time of 30 is
			// passed as 1800.
			txt_desc.text = "需要 " + DateTimeUtility.FormatTime5 (cVO.time*60);
			// A cost of zero or less hides its label. A positive cost is shown white when the
			// balance covers it and red otherwise, so a cost of 500 with 300 money turns red.
			if (cVO.costMoney > 0) {
				txt_money.gameObject.SetActive (true);
				txt_money.text = cVO.costMoney + string.Empty;
				if (BaseSingle<GameManager>.GetInstance ().Money >= cVO.costMoney) {
					txt_money.color = Color.white;
				} else {
					txt_money.color = Color.red;
				}
			} else {
				txt_money.gameObject.SetActive (false);
			}
			if (cVO.costCoin > 0) {
				txt_coin.gameObject.SetActive (true);
				txt_coin.text = cVO.costCoin + string.Empty;
				if (BaseSingle<GameManager>.GetInstance ().Coin >= cVO.costCoin) {
					txt_coin.color = Color.white;
				} else {
					txt_coin.color = Color.red;
				}
			} else {
				txt_coin.gameObject.SetActive (false);
			}
			txt_flag.gameObject.SetActive (false);



		}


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
