/*
 * Displays one storefront case slot and redraws whenever the bound StoreFrontCaseEntityData raises
 * OnCaseChange. It shows an empty slot, a build box while building, or the built case's sprite. A
 * click broadcasts STORE_OBJECT_CLICK with this UI as its parameter, and selection marks linked
 * cases with cloned place markers and effect icons. During construction BuildingCase advances a
 * progress slider; on completion it registers the counter and shows tips. SetData must run before
 * RenderView or BuildingCase, since both read sfcEtyDA.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreFrontCaseItemUI : BaseUI 
{
	private Button btn;
	private Image img_assets;
	private GameObject select;
	private GameObject active;
	private GameObject buildBox;
	private SliderUI sldUI;
	public StoreFrontCaseEntityData sfcEtyDA;

	/// <summary>
	/// Clones made for the effect tip; HideCaseEffectTip destroys and clears them.
	/// </summary>
	private List<GameObject> caseEffectTip;

	public StoreFrontCaseItemUI(GameObject _assets):base (_assets) {}

	public static StoreFrontCaseItemUI GetNewEntity() 
	{
		GameObject go = Resources.Load<GameObject>("UI/StoreFrontCaseItemUI");
		return new StoreFrontCaseItemUI(MonoBehaviour.Instantiate<GameObject>(go));
	}

	protected override void InitUI()
	{
		base.InitUI();

		btn = GetComponentByChild<Button>("btn");
		img_assets = GetComponentByChild<Image>("img_assets");
		select = transfrom.Find("select").gameObject;
		active = transfrom.Find("active").gameObject;
		buildBox = transfrom.Find("buildBox").gameObject;
		
		// The slider sits above the slot and stays hidden until building progress is first drawn.
		sldUI = SliderUI.GetNewEntity();
		sldUI.SetParent((Transform)transfrom);
		sldUI.transfrom.anchoredPosition = new Vector2(-10, 75);
		sldUI.HideUI();

		InitComboEffect();
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
		// Hiding also unbinds the data, so SetData is needed again after the item is shown.
		if (sfcEtyDA != null) sfcEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
		sfcEtyDA = null;
		sldUI.HideUI();
	}

	protected override void AddListener()
	{
		// Removing first keeps repeated ShowUI calls from adding the same handlers twice.
		RemoveListener();
		btn.onClick.AddListener(OnBtnClickHandle);
		eventMgr.AddListener("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
		eventMgr.AddListener("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
	}

	protected override void RemoveListener()
	{
		btn.onClick.RemoveListener(OnBtnClickHandle);
		eventMgr.RemoveListener("STORE_OBJECT_SHOW_ACTIVE", OnStoreObjectShowActiveHandle);
		eventMgr.RemoveListener("STORE_OBJECT_HIDE_ACTIVE", OnStoreObjectHideActiveHandle);
	}

	//点击事件
	private void OnBtnClickHandle ()
	{
		EventData e = new EventData("STORE_OBJECT_CLICK");
		e.SetParameter("UI", this);
		e.Send();
		e.CleanUp();
	}

	private void OnStoreObjectShowActiveHandle(EventData e)
	{
		active.SetActive(true);
	}

	private void OnStoreObjectHideActiveHandle(EventData e)
	{
		active.SetActive(false);
		select.SetActive(false);
		HideCaseEffectTip();
		
	}

	public void SetData (StoreFrontCaseEntityData _sfcEtyDA) 
	{
		if (sfcEtyDA != null && sfcEtyDA != _sfcEtyDA) 
		{
			sfcEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
		}

		sfcEtyDA = _sfcEtyDA;
		sfcEtyDA.OnCaseChange.AddListener(OnCaseChangeHandle);
		// The item writes itself into the data, and CreateCaseEffectTip reads itemUI from linked
		// cases.
		sfcEtyDA.itemUI = this;

		RenderView();
	}

	private void OnCaseChangeHandle(EventData e)
	{
		RenderView();
	}

	private void RenderView()
	{
		// With no case both visuals are hidden; while building only the build box shows. Once
		// built, the sprite loads from Image/CaseBuilding/ plus the configured asset name at
		// native size.
		if (!sfcEtyDA.HasCase()) 
		{
			img_assets.gameObject.SetActive(false);
			buildBox.SetActive(false);
		}
		else if (sfcEtyDA.IsBuilding) 
		{
			img_assets.gameObject.SetActive(false);
			buildBox.SetActive(true);
		}
		else 
		{
			CaseVO vo = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(sfcEtyDA.caseID);
			img_assets.gameObject.SetActive(true);
			img_assets.sprite = Resources.Load<Sprite>("Image/CaseBuilding/" + vo.assets);
			img_assets.SetNativeSize();
			buildBox.SetActive(false);
		}
	}

	public void SetStoreObjectSelect(bool boo) 
	{
		select.SetActive(boo);
		active.SetActive(!boo);
		
		if (boo) 
		{
			ShowCaseEffectTip();
			// worldPositionStays keeps the marker in place while it moves under the front UI;
			// deselection moves it back under this item.
			select.transform.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.transfrom, true);
			
		}
		else 
		{
			HideCaseEffectTip();
			select.transform.SetParent(this.transfrom, true);
		}
	}

	#region 陈列柜效果提示
	
	//初始化
	private void InitComboEffect() {
		caseEffectTip = new List<GameObject>();
	}	

	//显示连击提示
	private void ShowCaseEffectTip() 
	{
		if (sfcEtyDA == null) return;
		if (!sfcEtyDA.HasCase()) return;
		CaseRangeEffectData effect = sfcEtyDA.rangeEffect;
		
		if (effect != null)
		{
			foreach (StoreFrontCaseEntityData caseEtyDA in effect.caseEffLinkCaseEtyList) 
			{
				CreateCaseEffectTip(caseEtyDA, effect);
			}
		}
	}
	
	//显示像素动画连击提示
	private void ShowBuildingCompleteCaseEffectTip() 
	{
		CaseRangeEffectData effect = sfcEtyDA.rangeEffect;
		
		if (effect != null)
		{
			foreach (StoreFrontCaseEntityData caseEtyDA in effect.caseEffLinkCaseEtyList) 
			{
				CreateBuildingCompleteCaseEffectTip(caseEtyDA, effect);
			}
		}
	}

	private void CreateCaseEffectTip(StoreFrontCaseEntityData _caseEtyDA, CaseRangeEffectData effect)
	{
		if (_caseEtyDA == null) return;
		

		// The linked case's place child is cloned beside it and tracked so HideCaseEffectTip can
		// destroy it.
		RectTransform rt = _caseEtyDA.itemUI.transfrom.Find("place") as RectTransform;
		rt = MonoBehaviour.Instantiate<RectTransform>(rt, rt.parent);
		
		rt.gameObject.SetActive(true);

		caseEffectTip.Add(rt.gameObject);

		// An inactive linked case gets the place marker but no icon.
		if (!_caseEtyDA.IsActivity) return;

		RectTransform imgTip;
		string url = StoreUtility.GetStoreEffectTipURL(effect);
		
		switch(effect.type)
		{
			// Only the extra-income effect draws an icon, and only on counters.
			case StoreEffectType.附近收银设施有几率获得额外收入:
				if (_caseEtyDA.IsCounter) 
				{
					imgTip = StoreEntityTipsUI.GetEffectTipSpriteEntity(url);
					imgTip.SetParent(_caseEtyDA.itemUI.transfrom);
					imgTip.anchoredPosition = new Vector2(-15, 30);
					imgTip.localScale = Vector3.one;

					// The icon is positioned relative to the case, then moved under the clone with
					// its world position kept, so it is destroyed along with the clone.
					imgTip.SetParent(rt, true);
				}
			break;
		}
	}

	private void CreateBuildingCompleteCaseEffectTip(StoreFrontCaseEntityData _caseEtyDA, CaseRangeEffectData effect)
	{
		if (_caseEtyDA == null) return;

		if (!_caseEtyDA.IsActivity) return;

		RectTransform imgAnima;
		string url = StoreUtility.GetStoreEffectTipURL(effect);
		
		switch(effect.type)
		{
			case StoreEffectType.附近收银设施有几率获得额外收入:
				if (_caseEtyDA.IsCounter) 
				{
					imgAnima = StoreEntityTipsUI.GetEffectTipAnimaEntity(url);
					imgAnima.SetParent(_caseEtyDA.itemUI.transfrom);
					imgAnima.anchoredPosition = new Vector2(-15, 30);
					imgAnima.localScale = Vector3.one;

					// These animated icons are not tracked; each removes itself after half a
					// second.
					MonoBehaviour.Destroy(imgAnima.gameObject, 0.5f);
				}
			break;
		}
	}

	//隐藏连击提示
	private void HideCaseEffectTip() 
	{
		foreach (GameObject go in caseEffectTip) 
		{
			MonoBehaviour.Destroy(go);
		}

		caseEffectTip.Clear();
	}
	#endregion

	#region 建造逻辑

	public bool BuildingCase(float t)
	{
		// sfcEtyDA.BuildingCase returns true once building has finished.
		if (sfcEtyDA.BuildingCase(t))
		{
			sldUI.HideUI();
			RenderView();

			//建造完成
			if (sfcEtyDA.IsManualCounter) 
			{
				SCManualCounterFunctionData counterData = sfcEtyDA.function as SCManualCounterFunctionData;
				// A finished manual counter waits in freeCounterList for a clerk, while an
				// automatic counter starts serving at once.
				BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Add(counterData);
			}
			else if (sfcEtyDA.GetCaseFunctionType() == StoreCaseFunctionType.autoCounter)
			{
				SCAutoCounterFunctionData counterData = sfcEtyDA.function as SCAutoCounterFunctionData;
				counterData.SetupCounter();
			}

			RectTransform rt = StoreEntityTipsUI.GetCompleteTipEntity();
			rt.SetParent(this.transfrom);
			rt.anchoredPosition = new Vector2(0, 50);
			rt.localScale = Vector3.one;
			MonoBehaviour.Destroy(rt.gameObject, 1f);

			ShowBuildingCompleteCaseEffectTip();

			return true;
		}
		else 
		{
			if (!sldUI.isShow) sldUI.ShowUI();

			float value = ClerkFormulaUtility.StoreCaseBuildingTime();
			// Progress treats buildTime as time left out of the total; e.g. total 10 with 4 left
			// gives 0.6.
			sldUI.SetProgress((value - sfcEtyDA.buildTime) / value);

			return false;
		}
	}
	
	#endregion

	#region 资源回收

	public override void CleanUp()
	{
		RemoveListener();

		sldUI.CleanUp();
		sldUI = null;
		if (sfcEtyDA != null) sfcEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
		sfcEtyDA = null;

		caseEffectTip.Clear();
		caseEffectTip = null;

		base.CleanUp();
	}

	#endregion
}
