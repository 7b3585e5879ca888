/*
 * Drives the UI of one store lane at the fair. InitUI finds the child elements by name. SetData
 * binds a FairStoreEntityData and fills the logo, heat bar, sales text and box items; the data's
 * change events then refresh the heat bar and sales text. StartFair reveals the counters and
 * subscribes to button and global show/hide events, and StopFair unsubscribes. Store index 0 is
 * treated as the player's own store: its clicks are not broadcast, it uses a different box item
 * entity, and its waitToRobGuestList decides the promo icon of other stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FairStoreLaneUI:BaseUI
{
	/// <summary>
	/// HideEntity and ShowEntity toggle the two visitor layers; the clerk and counter layers stay
	/// visible.
	/// </summary>
	public RectTransform visitorShelflayer;						//顾客层-货架
	public RectTransform clerkShelflayer;						//店员层-货架
	public RectTransform counterlayer;							//收银台层
	public RectTransform visitorFrontlayer;						//顾客层-前台
	public RectTransform clerkFrontlayer;						//店员层-前台
	
	private RectTransform itemCon;								//道具容器
	private Text txt_sale;										//销量
	private Image img_logo;										//广告牌
	private Image img_heat;										//人气
	private GameObject select;									//本商家证明
	private GameObject active;									//本商家证明2
	private Button btn;											//本商家按钮
	private Image img_promo;									//活动图标
	
	private List<FairStoreBoxItemUI> boxList;					//道具箱列表	
	/// <summary>
	/// Set by SetData and cleared by CleanFairData; the click and event handlers read it, so
	/// SetData must run before StartFair.
	/// </summary>
	public FairStoreEntityData fsDA;							//逻辑
	
	public FairStoreLaneUI(GameObject _assets):base(_assets){}

	protected override void InitUI ()
	{
		base.InitUI ();
		
		// These names must match child objects in the lane's asset hierarchy.
		visitorShelflayer=GetComponentByChild<RectTransform>("visitorShelflayer");
        clerkShelflayer=GetComponentByChild<RectTransform>("clerkShelflayer");
        counterlayer=GetComponentByChild<RectTransform>("counterlayer");
        visitorFrontlayer=GetComponentByChild<RectTransform>("visitorFrontlayer");
        clerkFrontlayer=GetComponentByChild<RectTransform>("clerkFrontlayer");
		
		// The sales text sits under a "sale" node; its parent is what InitFairData hides and
		// StartFair shows.
		txt_sale=UIUtility.GetComponentByChild<Text>(GetComponentByChild<RectTransform>("sale"),"txt_sale");
		itemCon=GetComponentByChild<RectTransform>("itemCon");
		btn=GetComponentByChild<Button>("shop");
		img_promo=GetComponentByChild<Image>("img_promo");
		
		RectTransform logo=GetComponentByChild<RectTransform>("logo");
		img_logo=UIUtility.GetComponentByChild<Image>(logo,"img_logo");
		Transform parTf=GetComponentByChild<RectTransform>("shopStatus");
		select=parTf.Find("select").gameObject;
		active=parTf.Find("active").gameObject;
		
		RectTransform heatUi=GetComponentByChild<RectTransform>("heatUI");
		img_heat=UIUtility.GetComponentByChild<Image>(heatUi,"progress");

		// Created here so CleanBoxItem can iterate it on the first RenderBoxItem.
		boxList=new List<FairStoreBoxItemUI>();
	}
	public override void ShowUI ()
	{
		base.ShowUI ();
	}
	public override void HideUI ()
	{
		base.HideUI ();
	}
	protected override void AddListener ()
	{
		// Removing first keeps repeated StartFair calls from subscribing the same handlers twice.
		RemoveListener();
		btn.onClick.AddListener(OnBtnClickHandle);
		
		eventMgr.AddListener("FAIR_OBJECT_SHOW_ACTIVE",OnFairObjectShowActiveHandle);
		eventMgr.AddListener("FAIR_OBJECT_HIDE_ACTIVE",OnFairObjectHideActiveHandle);
	}
	protected override void RemoveListener ()
	{
		btn.onClick.RemoveListener(OnBtnClickHandle);
		
		eventMgr.RemoveListener("FAIR_OBJECT_SHOW_ACTIVE",OnFairObjectShowActiveHandle);
		eventMgr.RemoveListener("FAIR_OBJECT_HIDE_ACTIVE",OnFairObjectHideActiveHandle);
	}
	
	public void InitFairData()
	{
		// The item area, sales and heat stay hidden until StartFair.
		itemCon.gameObject.SetActive(false);
		txt_sale.transform.parent.gameObject.SetActive(false);
		img_heat.transform.parent.gameObject.SetActive(false);
	}

	public void CleanFairData()
	{
		// Drops only the data reference; the shown logo, text and items keep their last values.
		fsDA=null;
	}
	
	public void StartFair()
	{
		itemCon.gameObject.SetActive(true);
		txt_sale.transform.parent.gameObject.SetActive(true);
		img_heat.transform.parent.gameObject.SetActive(true);
		AddListener();
	}
	public void StopFair()
	{
		RemoveListener();
	}



	private void OnBtnClickHandle()
	{
		// Clicks on the player's own store are ignored; other stores send FAIR_OBJECT_CLICK
		// carrying this UI.
		if(fsDA.storeIndex!=0)
		{
			EventData ed=new EventData("FAIR_OBJECT_CLICK");
			ed.SetParameter("UI",this);
			ed.Send();
			ed.CleanUp();
		}
	}
	
	private void OnFairObjectShowActiveHandle(EventData e)
	{
		if(fsDA.storeIndex!=0)
		{
			// The promo icon shows when this store is in store 0's waitToRobGuestList or is itself
			// robbing guests.
			active.SetActive(true);
			FairStoreEntityData mDA=BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
			if(mDA.waitToRobGuestList.IndexOf(fsDA)!=-1 || (fsDA.storeIndex!=0 && fsDA.isRobGuest))
			{
				img_promo.gameObject.SetActive(true);
			}
		}
	}
	private void OnFairObjectHideActiveHandle(EventData e)
	{
		active.SetActive(false);
		select.SetActive(false);
		img_promo.gameObject.SetActive(false);
	}
	/// <summary>
	/// select and active are always set opposite each other here.
	/// </summary>
	public void SetFairObjectSelect(bool boo)
	{
		select.SetActive(boo);
		active.SetActive(!boo);
	}






	public void SetData(FairStoreEntityData data)
	{
		fsDA=data;
		// Back-reference so the data can reach its lane UI.
		fsDA.assets=this;
		// The sprite is loaded from Resources at Image/Logo/ plus the data's logo name.
		img_logo.sprite=Resources.Load<Sprite>("Image/Logo/"+fsDA.logo);
		img_logo.color=fsDA.logoColor;
		
		fsDA.OnSellCountChange.AddListener(OnSellCountChangeHandle);
		fsDA.OnStoreHeatChange.AddListener(OnStoreHeatChangeHandle);
		
		RefreshHeat();
		RefreshSellCount();
		RenderBoxItem();
	}
	
	private void OnStoreHeatChangeHandle(EventData e)
	{
		RefreshHeat();
	}
	private void OnSellCountChangeHandle(EventData e)
	{
		RefreshSellCount();
	}
	
	
	public void RefreshHeat()
	{
		// Heat runs 0 to 100 and maps to fill 0 to 1, so 45 fills 0.45.
		img_heat.fillAmount=fsDA.storeHeat/100f;
	}
	public void RefreshSellCount()
	{
		// Shows sellCount, which checkout raises by profit.
		txt_sale.text="销量："+fsDA.sellCount;
	}

	
	
	//刷新道具箱
	private void RenderBoxItem()
	{
		// Earlier items are cleaned up first so re-binding does not stack duplicates.
		CleanBoxItem();
		FairStoreBoxItemUI ui;
		// Own store uses GetNewEntity and other stores GetNewEntity2, one item per box in the
		// data's boxList.
		bool isMe=fsDA.storeIndex==0?true:false;
		List<FairStoreBoxEntityData> boxDAs=fsDA.boxList;
		for(int i=0;i<boxDAs.Count;i++)
		{
			if(isMe)
			{
				ui=FairStoreBoxItemUI.GetNewEntity();
			}else{
				ui=FairStoreBoxItemUI.GetNewEntity2();
			}
			ui.ShowUI();
			ui.SetData(boxDAs[i]);
			// false keeps the item's local layout instead of its world position.
			ui.transfrom.SetParent(itemCon,false);
			boxList.Add(ui);
		}
	}
	public void RefreshPromoIocn()
	{
		FairStoreEntityData mDA=BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
		// Same rule as the show handler, but also hides the icon when it no longer holds.
		if(mDA.waitToRobGuestList.IndexOf(fsDA)!=-1 || (fsDA.storeIndex!=0 && fsDA.isRobGuest))
		{
			img_promo.gameObject.SetActive(true);
		}else{
			img_promo.gameObject.SetActive(false);
		}
	}
	
	private void CleanBoxItem()
	{
		foreach (FairStoreBoxItemUI ui in boxList) {
			ui.CleanUp ();
		}
		boxList.Clear();
	}
	
	public void HideEntity()
	{
		visitorShelflayer.gameObject.SetActive(false);
		visitorFrontlayer.gameObject.SetActive(false);
	}
	public void ShowEntity()
	{
		visitorShelflayer.gameObject.SetActive(true);
		visitorFrontlayer.gameObject.SetActive(true);
	}
}
