/*
 * Builds the city screen's strip of head items, one for each clerk that currently has a mission,
 * each time the screen is shown. Items are pooled in itemList and parented under headCon. A new
 * item is created only when the pool runs short, existing ones are reused by index, and any
 * surplus is hidden rather than destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class CityUI : BaseUI
{
	public const string UIName = "CityUI";
	
    private RectTransform headCon;

	private List<CityClerkMissionHeadItemUI> itemList;

	public CityUI(GameObject _assets) : base(_assets)
	{
    }
	
	protected override void InitUI()
    {
		base.InitUI ();

		headCon = GetComponentByChild<RectTransform> ("headCon");

		itemList = new List<CityClerkMissionHeadItemUI> ();
	}

    public override void ShowUI()
    {
        base.ShowUI();
		AddListener ();
		RenderClerkMissionItem ();
    }

    public override void HideUI()
    {
		base.HideUI ();
		RemoveListener();
    }

	protected override void AddListener(){
		RemoveListener ();
	}

	protected override void RemoveListener(){
		
	}



	private void RenderClerkMissionItem(){
		Dictionary<int,ClerkData> clerkDic = BaseSingle<GameManager>.GetInstance ().GetClerkDic ();
		CityClerkMissionHeadItemUI item;
		int index = 0;
		// Order follows the dictionary's Values, and the n-th clerk with a mission takes
		// itemList[n]. For example, with three pooled items and two clerks on missions, items 0
		// and 1 are shown and filled, and item 2 is hidden by the loop below.
		foreach (ClerkData i in clerkDic.Values) {
			if (i.HasMission()) {
				if(index >= itemList.Count){
					item = CityClerkMissionHeadItemUI.GetNewEntity();
					item.SetParent(headCon);
					itemList.Add(item);
				}else{
					item = itemList[index];
				}
				item.ShowUI();
				item.SetData(i);
				index ++;
			}
		}

		// Leftover items from a previous, longer render stay in the pool and are only hidden, so
		// they can be reused on the next show.
		if (itemList.Count > index) {
			for(int i = index;i < itemList.Count;i++){
				itemList[i].HideUI();
			}
		}
	}
}
