/*
 * A small tooltip for a case that shows its level as stars plus its description. InitUI wraps the
 * starCon child in a StarsConUI, which SetData drives.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseListTipsUI2 : BaseUI
{
	StarsConUI starsUI;

	Text txt_desc;

	public StoreCaseListTipsUI2(GameObject _assets):base(_assets)
	{
	}
	public static StoreCaseListTipsUI2 GetNewEntity()
	{
		return new StoreCaseListTipsUI2 (GameObject.Instantiate (Resources.Load<GameObject> ("UI/StoreCaseListTipsUI2")));
	}
	protected override void InitUI()
	{
		base.InitUI ();
		txt_desc = GetComponentByChild<Text> ("txt_desc");
		starsUI = new StarsConUI (transfrom.Find("starCon").gameObject);
	}
	public void SetData(CaseVO caseVO)
	{
		// The case level sets both the number of stars and their level.
		starsUI.SetStarsCount (caseVO.level);
		starsUI.SetStarsLevel (caseVO.level);
		txt_desc.text = caseVO.desc;
	}

}
