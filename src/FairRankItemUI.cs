/*
 * One logo marker on the fair sales-ranking bar, placed horizontally by its store's sellRank.
 * InitFairData places it at once. Between StartFair and StopFair it listens to the store's rank
 * changes. When the target slot differs from the current one, it adds MoveToRankPos to the parent
 * FairRankUI's updateFun, and FairRankUI.Update then drives a half-second slide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FairRankItemUI : BaseUI
{
	private FairRankUI rankUI;
	private Image icon;
	private float time;
	private float prePos;
	private float tarPos;
	private FairStoreEntityData fsDA;

	public FairRankItemUI(GameObject _assets, FairRankUI _rankUI) : base(_assets)
	{
		rankUI = _rankUI;
	}

	protected override void InitUI()
	{
		base.InitUI();
		icon = GetComponentByChild<Image>("img_logo");
	}

	//给每一个FairRankItemUI传递单个FairStoreData，并进行初始化
	public void InitFairData(FairStoreEntityData _fsDA)
	{
		fsDA = _fsDA;
		icon.sprite = Resources.Load<Sprite>("Image/Logo/" + fsDA.logo);
		icon.color = fsDA.logoColor;
		Vector2 anchoredPosition = base.transfrom.anchoredPosition;
		// Each rank step is 45 units to the left: rank 1 sits at x 0, rank 3 at -90.
		anchoredPosition.x = -45 * (fsDA.sellRank - 1);
		base.transfrom.anchoredPosition = anchoredPosition;
	}

	//清除FairData的时候清除排行子项
	public void CleanFairData()
	{
		fsDA = null;
	}

	//排行信息的开始函数
	public void StartFair()
	{
		// InitFairData must run first, because fsDA is dereferenced here.
		fsDA.OnSellRankChange.AddListener(OnSellRankChangeHandle);
	}

	//排行开始的出口函数
	public void StopFair()
	{
		fsDA.OnSellRankChange.RemoveListener(OnSellRankChangeHandle);
	}

	//事件中心用到的触发函数，当排行信息发生改变时触发
	private void OnSellRankChangeHandle(EventData e)
	{
		tarPos = -45 * (fsDA.sellRank - 1);
		prePos = base.transfrom.anchoredPosition.x;
		if (prePos != tarPos)
		{
			time = Time.time;
			rankUI.updateFun += new Action(MoveToRankPos);
		}
	}

	//插值运算函数，将商店从原来的位置移动到目标的位置，点线移动
	private void MoveToRankPos()
	{
		Vector2 anchoredPosition = base.transfrom.anchoredPosition;
		// t is the elapsed time divided by 0.5, and Lerp clamps t at 1. After 0.25 s a slide from
		// 0 to -90 is at -45; after 0.5 s x equals tarPos exactly and the handler removes itself.
		anchoredPosition.x = Mathf.Lerp(prePos, tarPos, (Time.time - time) / 0.5f);
		base.transfrom.anchoredPosition = anchoredPosition;
		if (anchoredPosition.x == tarPos)
		{
			rankUI.updateFun -= new Action(MoveToRankPos);
		}
	}
}
