/*
 * Drives the on-screen tile for one store case slot. InitUI finds the child objects and creates a
 * hidden progress slider. SetData binds a case entity, subscribes to its combo and case-change
 * events, and sets the entity's itemUI back to this tile. RenderView then picks the sprite and
 * rebuilds the shelf box tiles. BuildingCase is called with elapsed time: it updates the slider
 * until construction ends, then fires completion tips and events. Selecting the tile shows
 * range-effect markers on linked cases, a GameRunner shows props-combo tips, and HideUI and
 * CleanUp unhook the entity events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreCaseItemUI : BaseUI
{
	RectTransform itemCon;
	Button btn;
	Image img_assets;
	public List<StoreCaseBoxItemUI> boxItemList;
	public StoreInsideCaseEntityData caseEtyDA;
	GameObject select;
	GameObject active;
	SliderUI sldUI;
	public GameObject ani_building;
	public GameObject ani_using;

	public StoreCaseItemUI (GameObject _assets) :base(_assets)
	{
		
	}

	public static StoreCaseItemUI GetNewEntity ()
	{
		// Each call instantiates a fresh copy of the prefab from Resources.
		GameObject obj = GameObject.Instantiate (Resources.Load<GameObject> ("UI/StoreCaseItemUI"));
		StoreCaseItemUI ui = new StoreCaseItemUI (obj);

		return ui;
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		itemCon = GetComponentByChild<RectTransform> ("propsCon");
		btn = gameObject.GetComponent<Button> ();
		img_assets = GetComponentByChild<Image> ("img_assets");
		boxItemList = new List<StoreCaseBoxItemUI> ();
		// The prefab must contain children named select, active, anibuilding and ani_using; if one
		// is missing, Find returns null and .gameObject throws.
		select = transfrom.Find ("select").gameObject;
		active = transfrom.Find ("active").gameObject;
		ani_building = transfrom.Find ("anibuilding").gameObject;
		ani_using = transfrom.Find ("ani_using").gameObject;
		sldUI = SliderUI.GetNewEntity ();
		sldUI.SetParent (transfrom);
		sldUI.transfrom.anchoredPosition = new Vector2 (0, 50);
		sldUI.HideUI ();
		// Both animations start hidden; visit-case function data toggles ani_using through this
		// public field as visitors enter and leave.
		ani_using.SetActive (false);
		ani_building.SetActive (false);
		// The combo lists and runner must exist before ShowPropsComboEffTip, HideCaseEffectTip or
		// CleanUp use them.
		InitComboEffect ();
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();
	}

	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();
		// Unhooking before dropping the reference stops the entity's events from calling
		// RenderView on this hidden tile.
		if (caseEtyDA != null) {
			caseEtyDA.OnPropsComboChange.RemoveListener (OnPropsComboChangeHandle);
			caseEtyDA.OnCaseChange.RemoveListener (OnCaseChangeHandle);
		}
		caseEtyDA = null;
		sldUI.HideUI ();
	}

	protected override void AddListener ()
	{
		// Removing first keeps repeated ShowUI calls from registering the click and event handlers
		// twice.
		RemoveListener ();
		btn.onClick.AddListener (OnBtnClickHandle);
		eventMgr.AddListener ("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
		eventMgr.AddListener ("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
	}

	protected override void RemoveListener ()
	{
		btn.onClick.RemoveListener (OnBtnClickHandle);
		eventMgr.RemoveListener ("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
		eventMgr.RemoveListener ("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
	}

	void OnBtnClickHandle ()
	{
		EventData ev = new EventData ("STORE_OBJECT_CLICK");
		// The tile sends itself as the UI parameter of the click event.
		ev.SetParameter ("UI", this);
		ev.Send ();
		ev.CleanUp ();
	}

	void OnStoreObjectShowActiveHandle (EventData e)
	{
		active.SetActive (true);
	}

	void OnStoreObjectHideActiveHandle (EventData e)
	{
		active.SetActive (false);
		select.SetActive (false);
		// SetStoreObjectSelect may have moved select under the front UI layer, so it is moved back
		// under this tile.
		select.transform.SetParent (transfrom);
		HideCaseEffectTip ();
	}

	public void InitItem ()
	{
		img_assets.sprite = Resources.Load<Sprite> ("Image/CaseBuilding/lock");
		ani_building.SetActive (false);
	}

	public void SetData (StoreInsideCaseEntityData _caseEtyDA)
	{
		// The tile unsubscribes from the previously bound entity only when it is a different one.
		if (caseEtyDA != null) {
			if (caseEtyDA != _caseEtyDA) {
				caseEtyDA.OnPropsComboChange.RemoveListener (OnPropsComboChangeHandle);
				caseEtyDA.OnCaseChange.RemoveListener (OnCaseChangeHandle);
			}
		} 
		caseEtyDA = _caseEtyDA;
		caseEtyDA.OnPropsComboChange.AddListener (OnPropsComboChangeHandle);
		caseEtyDA.OnCaseChange.AddListener (OnCaseChangeHandle);
		// Function data reaches this tile through this back-reference, for example for ani_using
		// and the slot UI's parent.
		caseEtyDA.itemUI = this;
		RenderView ();
	}

	void OnCaseChangeHandle (EventData e)
	{
		RenderView ();
	}

	void OnPropsComboChangeHandle (EventData e)
	{
		RefreshCasePropsComboLock ();
	}

	void RenderView ()
	{
		CleanBoxItem ();
		HideCaseEffectTip ();
		// There are three states: with no case the tile shows the lock sprite; with buildTime
		// above 0 it shows the building sprite; a finished case shows its own asset, plus box
		// tiles when it is a shelf.
		if (caseEtyDA.HasCase ()) {
			if (caseEtyDA.buildTime > 0) {
				img_assets.sprite = Resources.Load<Sprite> ("Image/CaseBuilding/building");
			} else {
				

				CaseVO vo = caseEtyDA.caseVO;
				img_assets.sprite = Resources.Load<Sprite> ("Image/CaseBuilding/" + vo.assets);
				if (caseEtyDA.IsShelf) {
					RenderBoxItem ();
				}
			}
		} else {
			img_assets.sprite = Resources.Load<Sprite> ("Image/CaseBuilding/lock");
		}
		// Sprites differ in size, so the image is resized to match each new sprite.
		img_assets.SetNativeSize ();
	}

	void RefreshCasePropsComboLock ()
	{
		foreach (StoreCaseBoxItemUI item in boxItemList) {
			item.RefreshComboLock ();
		}
	}

	void RenderBoxItem ()
	{
		SCBaseShelfFunctionData fun = caseEtyDA.function as SCBaseShelfFunctionData;
		StoreCaseBoxItemUI boxItem;
		for (int i = 0; i < fun.boxList.Count; i++) {
			// Index i reuses boxItemList[i] when it exists; otherwise a new tile is created and
			// appended.
			if (i + 1 > boxItemList.Count) {
				boxItem = StoreCaseBoxItemUI.GetNewEntity ();
				boxItem.SetParent (itemCon);
				boxItemList.Add (boxItem);
			} else {
				boxItem = boxItemList [i];
			}

			boxItem.ShowUI ();
			boxItem.SetSciDA (caseEtyDA);
			boxItem.SetData (fun.boxList [i]);
		}
	}

	void CleanBoxItem ()
	{
		foreach (StoreCaseBoxItemUI item in boxItemList) {
			// Each tile is taken out of the manager's emptyCaseBoxList before it is recovered.
			BaseSingle<MyStoreManager>.GetInstance ().emptyCaseBoxList.Remove (item);
			StoreCaseBoxItemUI.RecoveryEntity (item);
		}
		boxItemList.Clear ();	
	}

	public void SetStoreObjectSelect (bool boo)
	{
		select.SetActive (boo);
		active.SetActive (!boo);
	
		if (boo) {
			ShowCaseEffectTip ();
			// worldPositionStays keeps the highlight on the same screen spot while it moves under
			// the front UI layer.
			select.transform.SetParent (BaseSingle<MyStoreManager>.GetInstance ().storeUI.frontUI.transfrom, true);
		} else {
			HideCaseEffectTip ();
			select.transform.SetParent (transfrom);
		}
	}

	#region 商品组合效果
	List<PropsComboVO> prospComboList;
	List<GameObject> caseEffectTip;
	GameRunner propsComboEffectTipRunner;

	void InitComboEffect ()
	{
		prospComboList = new List<PropsComboVO> ();
		caseEffectTip = new List<GameObject> ();
		// The runner calls PropsComboEffectTipRunnerHandle while started; ShowPropsComboEffTip
		// starts it and the handler stops it.
		propsComboEffectTipRunner = new GameRunner (PropsComboEffectTipRunnerHandle, 0, 0.5f);
	}

	void CleanUpComboEffect ()
	{
		prospComboList.Clear ();
		propsComboEffectTipRunner.Stop ();
	}

	public void ShowPropsComboEffTip (int pID)
	{
		PropsComboVO vo;
		// Queues every combo bound to this case whose ID list includes pID; the runner then drains
		// the queue.
		foreach (int comboID in caseEtyDA.propsComboList) {
			vo = BaseSingle<ConfigManager>.GetInstance ().GetPropsComboVO (comboID);
			if (vo.comboIDList.Contains (pID)) {
				prospComboList.Add (vo);
			}
		}

		if (prospComboList.Count > 0) {
			propsComboEffectTipRunner.Start ();
		}
	}

	void PropsComboEffectTipRunnerHandle (float t)
	{
		PropsComboVO vo;
		// One combo is shown per tick. The first queued combo whose IDs are all held by active
		// boxes shows its tips and returns, leaving the rest for later ticks. Combos that are not
		// fully covered are dropped, and once the queue is empty the runner stops.
		while (prospComboList.Count > 0) {
			vo = prospComboList [0];
			prospComboList.RemoveAt (0);

			List<StoreCaseBoxItemUI> boxUIList = new List<StoreCaseBoxItemUI> ();
			// The copy lets each active box use up one matching ID without changing the config
			// list. For example, combo [1,2] with active boxes holding 1 and 2 empties the copy,
			// so both boxes show vo.effect.
			List<int> comboIDList = new List<int> (vo.comboIDList);
			foreach (StoreCaseBoxItemUI item in boxItemList) {
				if (item.boxEtyDA != null && item.boxEtyDA.IsActivity && comboIDList.Contains (item.boxEtyDA.propsID)) {
					comboIDList.Remove (item.boxEtyDA.propsID);
					boxUIList.Add (item);
				}
			}

			if (comboIDList.Count <= 0) {
				foreach (StoreCaseBoxItemUI item in boxUIList) {
					item.ShowPropsComboStrTips (vo.effect);
				}
				return;
			}
		}

		propsComboEffectTipRunner.Stop ();
	}
	#endregion

	#region 范围效果
	void ShowCaseEffectTip ()
	{
		// A tile with no bound entity, or with an empty slot, shows no range tips.
		if (caseEtyDA == null) {
			return;
		}
		if (caseEtyDA.HasCase () == false) {
			return;
		}
		CaseRangeEffectData effect = caseEtyDA.rangeEffect;
		if (effect != null) {
			foreach (StoreInsideCaseEntityData item in effect.caseEffLinkCaseEtyList) {
				CreateCaseEffectTip (item, effect);
			}
		}
	}

	void ShowBuildingCompleteCaseEffectTip ()
	{
		// Completion animations play only when the case is on the floor currently shown.
		if (caseEtyDA.floorIndex == BaseSingle<MyStoreManager>.GetInstance ().CurrFloorIndex) {
			CaseRangeEffectData effect = caseEtyDA.rangeEffect;
			if (effect != null) {
				foreach (StoreInsideCaseEntityData item in effect.caseEffLinkCaseEtyList) {
					CreateBuildingCompleteCaseEffectTip (item, effect);
				}
			}
		}
	}

	void CreateCaseEffectTip (StoreInsideCaseEntityData _caseEtyDA, CaseRangeEffectData effect)
	{
		if (_caseEtyDA == null) {
			return;
		}

		// Clones the target's place marker and tracks the clone in caseEffectTip so
		// HideCaseEffectTip can destroy it.
		RectTransform place = _caseEtyDA.itemUI.transfrom.Find ("place") as RectTransform;
		place = GameObject.Instantiate<RectTransform> (place, place.parent);
		place.gameObject.SetActive (true);

		caseEffectTip.Add (place.gameObject);

		// An inactive case gets only the marker, with no effect icon.
		if (_caseEtyDA.IsActivity == false) {
			return;
		}
			
		RectTransform tipObj;
		string tipUrl = StoreUtility.GetStoreEffectTipURL (effect);

		switch (effect.type) {
			case StoreEffectType.商品的热度加成:
			case StoreEffectType.商品售价加成:
			case StoreEffectType.商品人气加成:
			case StoreEffectType.商品组合效果翻倍:
			case StoreEffectType.货架容量加成:
			case StoreEffectType.购物时增加评价:
				if (_caseEtyDA.IsShelf) {
					SCBaseShelfFunctionData scData = _caseEtyDA.function as SCBaseShelfFunctionData;
					foreach (var boxItem in scData.boxList) {
						tipObj = StoreEntityTipsUI.GetEffectTipSpriteEntity (tipUrl);
						// The icon is first centred on the box, then moved into the place clone
						// keeping that world position, so destroying the clone removes the icon
						// too.
						tipObj.SetParent (boxItem.itemUI.transfrom);
						tipObj.anchoredPosition = Vector2.zero;
						tipObj.localScale = Vector3.one;

						tipObj.SetParent (place, true);
					}
				}
				break;
			case StoreEffectType.最大库存加成:
				// This icon appears only when the target case itself carries this effect.
				if (_caseEtyDA.HaseSelfEffect (StoreEffectType.最大库存加成) == true) {
					tipObj = StoreEntityTipsUI.GetEffectTipSpriteEntity (tipUrl);
					tipObj.SetParent (_caseEtyDA.itemUI.transfrom);
					tipObj.anchoredPosition = Vector2.zero;
					tipObj.localScale = Vector3.one;

					tipObj.SetParent (place, true);
				}
				break;
			case StoreEffectType.设施或商品喜爱度加成:
				if (_caseEtyDA.IsShelf) {
					SCBaseShelfFunctionData scData = _caseEtyDA.function as SCBaseShelfFunctionData;
					foreach (var boxItem in scData.boxList) {
						tipObj = StoreEntityTipsUI.GetEffectTipSpriteEntity (tipUrl);
						tipObj.SetParent (boxItem.itemUI.transfrom);
						tipObj.anchoredPosition = Vector2.zero;
						tipObj.localScale = Vector3.one;

						tipObj.SetParent (place, true);
					}
				} else if (_caseEtyDA.IsVisitCase) {
					tipObj = StoreEntityTipsUI.GetEffectTipSpriteEntity (tipUrl);
					tipObj.SetParent (_caseEtyDA.itemUI.transfrom);
					tipObj.anchoredPosition = Vector2.zero;
					tipObj.localScale = Vector3.one;

					tipObj.SetParent (place, true);
				}
				break;
		}
	}

	void CreateBuildingCompleteCaseEffectTip (StoreInsideCaseEntityData _caseEtyDA, CaseRangeEffectData effect)
	{
		if (_caseEtyDA == null) {
			return;
		}

		// Unlike CreateCaseEffectTip, no place marker is made and inactive cases get nothing; each
		// animation destroys itself after 0.5 seconds.
		if (_caseEtyDA.IsActivity == false) {
			return;
		}

		RectTransform tipObj;
		string tipUrl = StoreUtility.GetStoreEffectTipURL (effect);

		switch (effect.type) {
			case StoreEffectType.商品的热度加成:
			case StoreEffectType.商品售价加成:
			case StoreEffectType.商品人气加成:
			case StoreEffectType.商品组合效果翻倍:
			case StoreEffectType.货架容量加成:
			case StoreEffectType.购物时增加评价:
				if (_caseEtyDA.IsShelf) {
					SCBaseShelfFunctionData scData = _caseEtyDA.function as SCBaseShelfFunctionData;
					foreach (var boxItem in scData.boxList) {
						tipObj = StoreEntityTipsUI.GetEffectTipAnimaEntity (tipUrl);
						tipObj.SetParent (boxItem.itemUI.transfrom);
						tipObj.anchoredPosition = Vector2.zero;
						tipObj.localScale = Vector3.one;
						MonoBehaviour.Destroy (tipObj.gameObject, 0.5f);
					}
				}
				break;
			case StoreEffectType.最大库存加成:
				if (_caseEtyDA.HaseSelfEffect (StoreEffectType.最大库存加成) == true) {
					tipObj = StoreEntityTipsUI.GetEffectTipAnimaEntity (tipUrl);
					tipObj.SetParent (_caseEtyDA.itemUI.transfrom);
					tipObj.anchoredPosition = Vector2.zero;
					tipObj.localScale = Vector3.one;
					MonoBehaviour.Destroy (tipObj.gameObject, 0.5f);
				}
				break;
			case StoreEffectType.设施或商品喜爱度加成:
				if (_caseEtyDA.IsShelf) {
					SCBaseShelfFunctionData scData = _caseEtyDA.function as SCBaseShelfFunctionData;
					foreach (var boxItem in scData.boxList) {
						tipObj = StoreEntityTipsUI.GetEffectTipAnimaEntity (tipUrl);
						tipObj.SetParent (boxItem.itemUI.transfrom);
						tipObj.anchoredPosition = Vector2.zero;
						tipObj.localScale = Vector3.one;
						MonoBehaviour.Destroy (tipObj.gameObject, 0.5f);
					}
				} else if (_caseEtyDA.IsVisitCase) {
					tipObj = StoreEntityTipsUI.GetEffectTipAnimaEntity (tipUrl);
					tipObj.SetParent (_caseEtyDA.itemUI.transfrom);
					tipObj.anchoredPosition = Vector2.zero;
					tipObj.localScale = Vector3.one;
					MonoBehaviour.Destroy (tipObj.gameObject, 0.5f);
				}
				break;
		}
	}

	void HideCaseEffectTip ()
	{
		foreach (var item in caseEffectTip) {
			// Destroying the place clones also removes the icons parented to them.
			MonoBehaviour.Destroy (item);
		}
		caseEffectTip.Clear ();
	}
	#endregion

	public bool BuildingCase (float t)
	{
		// A true result means construction finished during this call.
		if (caseEtyDA.BuildingCase (t)) {
			sldUI.HideUI ();
			RenderView ();

			// A few specific case IDs open a matching NoviceManager conversation; other IDs open
			// none.
			if (caseEtyDA.caseID == 4) {
				BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConv (51);
			} else if (caseEtyDA.caseID == 7) {
				BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConv (52);
			} else if (caseEtyDA.caseID == 6) {
				BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConv (53);
			} else if (caseEtyDA.caseID == 102) {
				BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConv (54);
			}

			RectTransform complete = StoreEntityTipsUI.GetCompleteTipEntity ();
			complete.SetParent (transfrom);
			complete.anchoredPosition = new Vector2 (0, 50);
			complete.localScale = Vector3.one;
			MonoBehaviour.Destroy (complete.gameObject, 1);

			CaseVO vo = caseEtyDA.caseVO;

			EventData ev = new EventData ("ADD_STORE_TIPS");
			// floorIndex is zero-based, so floor index 0 is shown as floor 1.
			ev.SetParameter ("tips", (caseEtyDA.floorIndex + 1) + "层的" + vo.ColorName + "建造完成！");
			ev.Send ();
			ev.CleanUp ();
			eventMgr.Send ("STORE_CASE_SETUP");

			if (caseEtyDA.caseID == BaseSingle<NoviceManager>.GetInstance ().guideBuildCaseId) {
				eventMgr.Send ("SETUP_GUIDE_CASE");
			}

			// Linked cases play the effect animation when construction finishes.
			ShowBuildingCompleteCaseEffectTip ();
			return true;
		}

		if (sldUI.isShow == false) {
			sldUI.ShowUI ();
		}
		float totalTime = ClerkFormulaUtility.StoreCaseBuildingTime ();
		// Progress is the fraction of time elapsed; with a total of 60 and buildTime 45 remaining,
		// it is (60-45)/60 = 0.25.
		sldUI.SetProgress ((totalTime - caseEtyDA.buildTime) / totalTime);
		return false;
	}

	public override void CleanUp ()
	{
		foreach (var item in boxItemList) {
			// Here box tiles are cleaned up directly, not recovered as in CleanBoxItem.
			item.CleanUp ();
		}
		boxItemList.Clear ();
		boxItemList = null;
		if (caseEtyDA != null) {
			// The entity events must be unhooked before the reference is cleared, so they no
			// longer reach this destroyed tile.
			caseEtyDA.OnPropsComboChange.RemoveListener (OnPropsComboChangeHandle);
			caseEtyDA.OnCaseChange.RemoveListener (OnCaseChangeHandle);
		}
		caseEtyDA = null;
		sldUI.CleanUp ();
		sldUI = null;
		RemoveListener ();

		prospComboList.Clear ();
		prospComboList = null;
		caseEffectTip.Clear ();
		caseEffectTip = null;
		// The runner is disposed along with the combo queue it drains.
		propsComboEffectTipRunner.CleanUp ();
		propsComboEffectTipRunner = null;
		base.CleanUp ();
	}
}
