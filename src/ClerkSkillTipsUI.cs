/*
 * Fills a tooltip for clerk preferences. SetData shows the preference's description and hides the
 * tips object, and SetLock does the reverse, so exactly one of the two children is active after
 * either call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClerkSkillTipsUI : BaseUI {
	private Text txt_content ;
	private GameObject txt_tips ;

	public ClerkSkillTipsUI (GameObject _assets) : base (_assets){
	}
	
	public static ClerkSkillTipsUI GetNewEntity(){
		return new ClerkSkillTipsUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/ClerkSkillTipsUI"))) ;
	}

	protected override void InitUI (){
		base.InitUI ();
		txt_content = GetComponentByChild<Text>("txt_content") ;
		txt_tips = transfrom.Find("txt_tips").gameObject;
	}

	public void SetData(ClerkPreferenceVO cpVO){
		txt_tips.SetActive(false);
		txt_content.gameObject.SetActive(true);
		txt_content.text = cpVO.desc;
	}

	public void SetLock(){
		txt_tips.SetActive(true);
		txt_content.gameObject.SetActive(false);
	}
}
