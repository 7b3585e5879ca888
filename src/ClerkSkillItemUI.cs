/*
 * Shows one clerk preference as a clickable list entry. setData either fills it from the
 * preference config, with the name coloured by the sign of prefer, or shows a locked "????" entry
 * that cannot be clicked. The OnClick dispatcher is created on first access and is wired to the
 * root Button. HideUI drops the held config record.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClerkSkillItemUI : BaseUI {
	/// <summary>
	/// Created lazily by OnClick; it stays null until that getter is read.
	/// </summary>
	private EventDispatcher<EventData> onClickDispatcher;
	private GameObject select;
	private Text txt_name;
	private Button  btn;
	/// <summary>
	/// Set by setData so that a later first read of OnClick does not make a locked entry clickable
	/// again.
	/// </summary>
	private bool locked;
	private GameObject ani_new;
	public ClerkPreferenceVO cpVO;
	public ClerkSkillItemUI (GameObject _assets) : base (_assets){
	}

	public static ClerkSkillItemUI GetNewEntity(){
		return new ClerkSkillItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/ClerkSkillItemUI"))) ;
	}

	public EventDispatcher<EventData> OnClick {
		get {
			// Before InitUI has found the Button, the getter creates no dispatcher and returns
			// null, so callers must be ready for null.
			if(btn == null){
				return null;
			}
			if(onClickDispatcher == null){
				onClickDispatcher = new EventDispatcher<EventData>() ;
				// First access turns the button back on, unless setData(-1) has locked it.
				btn.interactable = !locked;
				btn.onClick.AddListener(()=>{
					// Dispatches a null payload, so listeners must know which item they subscribed
					// to.
					onClickDispatcher.Dispatcher(null);
				});
			}
			return onClickDispatcher ;
		}
	}

	protected override void InitUI (){
		base.InitUI ();
		select = transfrom.Find("select").gameObject;
		txt_name = GetComponentByChild<Text>("txt_name") ;
		btn = transfrom.GetComponent<Button >() ;
		ani_new = transfrom.Find("ani_new").gameObject;
		ani_new.SetActive(false);
	}

	public override void HideUI ()
	{
		base.HideUI ();
		cpVO = null ;
	}

	public void setData(int cpID){
		// The value -1 marks a locked slot; cpVO is not assigned on this branch.
		if(cpID == -1){
			txt_name.text = "????";
			txt_name.color = Color.white ;
			btn.interactable = false;
			locked = true;
		}else{
			locked = false;
			cpVO = ConfigManager.GetInstance().GetClerkPreferenceVO(cpID);
			txt_name.text = cpVO.name;
			ani_new.SetActive(false);
			btn.interactable = true;
			// For example, prefer 3 gives green, -2 gives red and 0 gives white.
			if(cpVO.prefer > 0 ){
				txt_name.color = Color.green ;
			}else if(cpVO.prefer < 0 ){
				txt_name.color = Color.red ;
			}else{
				txt_name.color = Color.white ;
			}
		}
	}

	public void SetSelect(bool boo){
		select.SetActive(boo);
	}

	public void SetNew(bool boo){
		ani_new.SetActive(boo);
	}

}
