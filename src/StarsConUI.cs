/*
 * Shows a row of star images cloned from the hidden "stars" template child. SetStarsCount grows a
 * pool of clones under this UI and hides any extras. SetStarsLevel greys stars at or past the
 * level with a grey material, and SetStarImage swaps the sprite on every pooled star and keeps it
 * for future clones. Level and image apply only to stars already in the pool, so SetStarsCount
 * normally comes first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StarsConUI : BaseUI
{
	private Image star;
	private List<Image> starList;
	private Sprite sprite;

	public StarsConUI (GameObject _assets):base(_assets)
	{
	}

	protected override void InitUI(){
		base.InitUI ();
		star = GetComponentByChild<Image> ("stars");
		sprite = star.sprite;
		star.gameObject.SetActive (false);
		starList = new List<Image> ();
	}

	public void SetStarsCount(int count){
		Image img;
		int index = 0;
		for (int i = 0; i < count; i++) {
			if (index >= starList.Count) {
				
				// Clones copy the template's inactive state; they are switched on just below.
				img = GameObject.Instantiate (star.gameObject).GetComponent<Image>();
				img.sprite = sprite;
				img.SetNativeSize ();
				img.transform.SetParent (transfrom);
				img.transform.localScale = Vector3.one;
				starList.Add (img);
			} else {
				img = starList [index];
			}
			img.gameObject.SetActive (true);
			index++;
		}

		if (starList.Count > index) {
			for (int i = index; i < starList.Count; i++) {
				starList [i].gameObject.SetActive (false);
			}	
		}
	}

	public void SetStarsLevel(int lv){
		// Hidden pooled stars are updated too. With lv 3 and five stars, indices 0–2 get the
		// default material (null) and 3–4 get the grey one.
		for (int i = 0; i < starList.Count; i++) {
			if (i < lv) {
				starList[i].material =null;
			} else {
				starList[i].material =Resources.Load<Material>("Shader/DefaultGray");
			}
		}
	}

	public void SetStarImage(Sprite sp){
		sprite = sp;
		for (int i = 0; i < starList.Count; i++) {
			starList[i].sprite = sprite;
			starList[i].SetNativeSize();
		}
	}
}
