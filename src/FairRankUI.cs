/*
 * Drives the fair ranking bar: a progress marker that follows the in-game clock across the fair
 * window, plus four FairRankItemUI logos. InitFairData binds the first four stores of
 * FairManager.storeList to the logos, resets the marker and hides the bar. StartFair subscribes
 * the logos and the game-time handler, adds ProgressMove to updateFun and shows the bar; StopFair
 * unsubscribes them and clears updateFun. updateFun is a per-frame hook shared with the logos, and
 * Update must be called from outside every frame to run it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FairRankUI : BaseUI
{
	private List<FairRankItemUI> logoList;
	private RectTransform progress;
	private float startPos = -180f;
	private float enfPos = 440f;
	private int startFairGameTime;
	private int fairActivityTime;
	private float tarPos;
	private FairManager fairMgr;
	public Action updateFun;

	public FairRankUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();
		progress = GetComponentByChild<RectTransform>("progress");
		logoList = new List<FairRankItemUI>();
		RectTransform component;
		// Children icon1 to icon4 become logoList entries 0 to 3.
		for (int i = 1; i < 5; i++)
		{
			component = UIUtility.GetComponentByChild<RectTransform>(progress, "icon" + i);
			logoList.Add(new FairRankItemUI(component.gameObject, this));
		}
		fairMgr = BaseSingle<FairManager>.GetInstance();
		startFairGameTime = 32400;
		fairActivityTime = 43200;
	}

	//对组件进行添加监听事件
	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
	}

	//取消监听事件
	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
	}

	private void OnGameTimeChangeHandle(EventData e)
	{
		int num = GameManager.GetInstance().GamePassTime;
		// The time of day in seconds minus the start offset gives a fraction of the window.
		// Example: a time of day of 32400 + 21600 gives num 21600, ratio 0.5, so tarPos is -180 +
		// 220 = 40. Times outside the window are not clamped.
		num = num % GameConst.OneDaySec - startFairGameTime;
		tarPos = startPos + 440f * ((float)num / (float)fairActivityTime);
	}

	//从FairManager里面获取的商店信息需要传给子项，对组件内容进行初始化
	public void InitFairData()
	{
		List<FairStoreEntityData> list = fairMgr.storeList;
		// storeList must hold at least four entries.
		for (int i = 0; i < 4; i++)
		{
			logoList[i].InitFairData(list[i]);
		}
		Vector2 anchoredPosition = progress.anchoredPosition;
		anchoredPosition.x = startPos;
		progress.anchoredPosition = anchoredPosition;
		base.gameObject.SetActive(false);
	}

	//在清除FairData的时候对排行的组件清除
	public void CleanFairData()
	{
		foreach (FairRankItemUI item in logoList)
		{
			item.CleanFairData();
		}
	}

	//调用每一个排行子项的开始入口
	public void StartFair()
	{
		foreach (FairRankItemUI item in logoList)
		{
			item.StartFair();
		}
		GameManager.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
		updateFun += new Action(ProgressMove);
		// The marker target starts at startPos, so the marker stays put until the first game-time
		// event.
		tarPos = startPos;
		base.gameObject.SetActive(true);
	}

	//调用每一个排行子项的开始出口
	public void StopFair()
	{
		foreach (FairRankItemUI item in logoList)
		{
			item.StopFair();
		}
		// Clearing the delegate also drops any logo MoveToRankPos still registered, so slides in
		// progress stop where they are.
		updateFun = null;
		GameManager.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
	}

	//记时函数
	public void Update()
	{
		if (updateFun != null)
		{
			updateFun();
		}
	}

	//插值将Progress从当前位置，移动到目标位置
	private void ProgressMove()
	{
		Vector2 anchoredPosition = progress.anchoredPosition;
		// Using deltaTime as t moves the marker a frame-dependent share of the remaining distance
		// each frame. This eases toward tarPos with no fixed end time.
		anchoredPosition.x = Mathf.Lerp(anchoredPosition.x, tarPos, Time.deltaTime);
		progress.anchoredPosition = anchoredPosition;
	}
}
