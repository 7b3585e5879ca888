/*
 * Shows one clerk's head icon with a fill bar for how much of the clerk's current mission has
 * elapsed. SetData loads the icon and converts the mission's configured length from days to
 * seconds, so it must run before RefreshProgress, which reads both clerkDA and endTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class CityClerkMissionHeadItemUI : BaseUI
{
	private Image img_icon,img_sld;

	private int endTime;
	private ClerkData clerkDA;

	public CityClerkMissionHeadItemUI (GameObject _assets) : base (_assets)
	{
	}

	public static CityClerkMissionHeadItemUI  GetNewEntity(){
		GameObject obj = GameObject.Instantiate(Resources.Load<GameObject> ("UI/CityClerkMissionHeadItemUI"));
		return new CityClerkMissionHeadItemUI (obj);
	}

	protected override void InitUI(){
		base.InitUI ();
		img_icon = GetComponentByChild<Image>("img_icon");
		img_sld = GetComponentByChild<Image>("img_sld");
	}

	public void SetData(ClerkData _clerkDA){
		clerkDA = _clerkDA;
		img_icon.sprite = Resources.Load<Sprite>("Image/Clerk/"+clerkDA.headAssets);
		img_icon.SetNativeSize ();
		ClerkMissionVO vo = BaseSingle<ConfigManager>.GetInstance().GetClerkMissionVO(clerkDA.missionId);
		endTime = vo.time*24*60*60;
	}

	public void RefreshProgress(int gameT){
		// Fill is one minus the remaining fraction. For example, a 2-day mission gives endTime
		// 172800; with 43200 seconds left the fill is 1 - 0.25 = 0.75.
		img_sld.fillAmount = 1 - (clerkDA.missionTime - gameT) / (float)endTime;
	}

	public override void CleanUp ()
	{
		base.CleanUp ();
		clerkDA = null;
	}
}
