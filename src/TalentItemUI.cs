/*
 * Renders one talent node, using a prefab variant chosen by type. It shows one of three states
 * (lock, show or unlock), plus a selection marker and a clock animation that replaces the icon for
 * GameManager's current talent. SetData(TalentData) binds the talent and picks the state from
 * isOpen and isActivity. SetData(TalentVO) only shows the unlocked look, without binding. Clicks
 * pass through the OnClick dispatcher, which is created on first read and filtered by the bound
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalentItemUI : BaseUI {
	EventDispatcher<EventData> onClickDispatcher;

	GameObject lockState;
	GameObject showState;
	GameObject unlockState;
	GameObject select;

	Image icon;
	Button btn;
	GameObject ani_clocking;

	public TalentData tDA;

	public TalentItemUI(GameObject _assets):base(_assets)
	{
	}
	/// <summary>
	/// type becomes the suffix of the prefab path, so 2 loads UI/TalentItemUI_type2.
	/// </summary>
	public static TalentItemUI GetNewEntity(int type)
	{
		return new TalentItemUI (GameObject.Instantiate (Resources.Load<GameObject> ("UI/TalentItemUI_type"+type)));
	}
	/// <summary>
	/// This dispatcher neither returns null nor changes interactable. The listener drops a click
	/// when no TalentData is bound, for example after HideUI, or when a type 1 talent is not open.
	/// </summary>
	public EventDispatcher<EventData> OnClick 
	{
		get {
			if (onClickDispatcher == null) {
				onClickDispatcher = new EventDispatcher<EventData> ();

				btn.onClick.AddListener (delegate {
					if(tDA==null)
					{
	                      return;
					}
					if(tDA.isOpen==false&&tDA.tVO.type==1)
					{
						return;
					}
					onClickDispatcher.Dispatcher (null);
				});
			}
			return onClickDispatcher;
	
		}
	}
	protected override void InitUI ()
	{
		base.InitUI ();
		btn = this.gameObject.GetComponent<Button> ();
		icon = GetComponentByChild<Image> ("icon");
		lockState = (this.transfrom.Find ("lockState")).gameObject;
		showState = (this.transfrom.Find ("showState")).gameObject;
		unlockState = (this.transfrom.Find ("unlockState")).gameObject;
		select =  (this.transfrom.Find ("select")).gameObject;
		ani_clocking =  (this.transfrom.Find ("ani_clocking")).gameObject;
		select.SetActive (false);
		ani_clocking.SetActive (false);


	}

	public override void HideUI()
	{
		base.HideUI ();
		tDA = null;
	}
	/// <summary>
	/// Display only. It shows the unlocked look and the icon but leaves tDA unchanged, so clicks
	/// still follow whatever data was bound earlier.
	/// </summary>
	public void SetData(TalentVO tVO)
	{
			showState.SetActive (false);
			unlockState.SetActive (true);
			lockState.SetActive (false);



			icon.sprite = Resources.Load<Sprite> ("Image/TalentIcon/" + tVO.icon);
			icon.SetNativeSize ();

	}
	public void SetData(TalentData data)
	{
		tDA = data;
		// All three states are cleared first, and exactly one of them is turned back on below.
		showState.SetActive (false);
		unlockState.SetActive (false);
		lockState.SetActive (false);
		icon.sprite = Resources.Load<Sprite> ("Image/TalentIcon/" + data.tVO.icon);
		icon.SetNativeSize ();
		icon.gameObject.SetActive (true);
		ani_clocking.SetActive (false);
		if (tDA.isOpen) {
			if (tDA.isActivity) {
				unlockState.SetActive (true);		
			} else {
				showState.SetActive (true);
				TalentData _tDA=BaseSingle<GameManager>.GetInstance().CurrTalentData;
				// When the bound data equals GameManager's CurrTalentData, the clock animation
				// replaces the icon.
				if(_tDA==tDA)
				{
					icon.gameObject.SetActive (false);
					ani_clocking.SetActive (true);
				}
			}
		} else {
			// A locked type 1 talent hides its icon completely. Locked talents of other types keep
			// the icon visible under the lock state.
			if (data.tVO.type == 1) {
				icon.gameObject.SetActive (false);
			}
			lockState.SetActive (true);
		}
	}
	public void SetSelect(bool boo)
	{
		select.SetActive(boo);
	}
}
