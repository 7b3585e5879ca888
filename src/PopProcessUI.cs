/*
 * Draws a popularity gauge of five icons under bgCon. SetPop lights the first pop/20 + 1 icons and
 * chooses one of three sprites by range.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopProcessUI:BaseUI {

	List<Image> iconList;

	public PopProcessUI(GameObject _assets):base(_assets){

	}

	protected override void InitUI ()
	{
		base.InitUI ();

		RectTransform bgCon = GetComponentByChild<RectTransform> ("bgCon");
		iconList = new List<Image> ();

		for (int i = 0; i < 5; i++) {
			iconList.Add (UIUtility.GetComponentByChild<Image> (bgCon, "item" + i));
		}
	}

	public void SetPop(int pop)
	{
		// Example: pop 45 gives index 2, so icons 0 to 2 show the pop2 sprite. Pop 80 or more
		// lights all five with pop3.
		int index = pop / 20;
		Sprite icon;

		if (pop < 20) {

			icon = Resources.Load<Sprite> ("Image/Icon/pop1");

		} else if (pop < 60) {

			icon = Resources.Load<Sprite> ("Image/Icon/pop2");

		} else {

			icon = Resources.Load<Sprite> ("Image/Icon/pop3");

		}

		for (int i = 0; i < 5; i++) {

			if (i <= index) {

				iconList [i].enabled = true;
				iconList [i].sprite = icon;

            } else {
				
				iconList [i].enabled = false;

            }
		}
	}

	public override void CleanUp ()
	{
		base.CleanUp ();

		// After CleanUp the list is null, so SetPop must not be called again.
		iconList.Clear ();
		iconList = null;
	}
}
