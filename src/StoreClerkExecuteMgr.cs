/*
 * Dispatches idle clerks to store work. Clerks report idle through ClerkFree and join
 * freeClerkList. New idle clerks and store events only raise needExecute, and the next Update
 * while open runs ExecuteWork once. ExecuteWork walks the tasks in a fixed priority; for each task
 * it takes the best-fitting idle clerk and removes it from the list before changing its behavior.
 * OpenStore and CloseStore bracket the working day: they subscribe or unsubscribe the events,
 * switch every clerk not on a mission or fired to start or stop work, and reset the list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 店员工作调度：空闲的店员在这里登记，营业时按店铺的队列给他们派活
/// </summary>
public class StoreClerkExecuteMgr
{
	/// <summary>
	/// 店员管理
	/// </summary>
	private StoreClerkMgr mgr;
	/// <summary>
	/// 空闲店员（柜台后没有顾客的收银员也算）
	/// </summary>
	private List<StoreClerkEntity> freeClerkList;
	/// <summary>
	/// 是否营业中
	/// </summary>
	private bool isOpen;
	/// <summary>
	/// 有新的活或新的空闲店员，下一次 Update 派活
	/// </summary>
	private bool needExecute;

	public StoreClerkExecuteMgr(StoreClerkMgr _mgr)
	{
		this.mgr = _mgr;
		this.freeClerkList = new List<StoreClerkEntity>();
		this.isOpen = false;
		this.needExecute = false;
	}

	#region 店员登记
	/// <summary>
	/// 登记空闲店员；只登记不派活，派活在 Update 里
	/// </summary>
	public void ClerkFree(StoreClerkEntity clerkEty)
	{
		// Contains keeps a clerk from being listed twice when it reports idle repeatedly; the flag
		// is raised even for a duplicate.
		if (!this.freeClerkList.Contains(clerkEty))
		{
			this.freeClerkList.Add(clerkEty);
		}
		this.needExecute = true;
	}

	/// <summary>
	/// 店员有活了（柜台来了顾客）
	/// </summary>
	public void RemoveClerkFree(StoreClerkEntity clerkEty)
	{
		this.freeClerkList.Remove(clerkEty);
	}

	/// <summary>
	/// 解雇店员
	/// </summary>
	public void ClerkFire(StoreClerkEntity clerkEty)
	{
		this.RemoveClerkFree(clerkEty);
		// Removing first means a later ExecuteWork cannot pick the fired clerk.
		clerkEty.Fire();
	}

	/// <summary>
	/// 店员外派
	/// </summary>
	public void ClerkMission(StoreClerkEntity clerkEty)
	{
		this.RemoveClerkFree(clerkEty);
		clerkEty.Mission();
	}
	#endregion

	#region 开店关店
	/// <summary>
	/// 开店：不在外派、没被解雇的店员开始工作，开始工作后空闲
	/// </summary>
	public void OpenStore()
	{
		this.isOpen = true;
		// Starts from an empty list; clerks enter it only through ClerkFree from here on.
		this.freeClerkList.Clear();
		this.AddListener();

		List<StoreClerkEntity> list = new List<StoreClerkEntity>(this.mgr.clerkList);
		foreach (StoreClerkEntity clerkEty in list)
		{
			if (!clerkEty.data.HasMission() && !clerkEty.data.isFire)
			{
				// Stamina came back overnight, so the look and speed are refreshed.
				clerkEty.RefreshAssetsState();
				clerkEty.ChangeBehavior(StoreClerkBehaviorType.startWork);
			}
		}
		this.needExecute = true;
	}

	/// <summary>
	/// 关店：不在外派、没被解雇的店员停止工作，不再派活
	/// </summary>
	public void CloseStore()
	{
		this.isOpen = false;
		this.RemoveListener();

		List<StoreClerkEntity> list = new List<StoreClerkEntity>(this.mgr.clerkList);
		foreach (StoreClerkEntity clerkEty in list)
		{
			if (!clerkEty.data.HasMission() && !clerkEty.data.isFire)
			{
				clerkEty.ChangeBehavior(StoreClerkBehaviorType.stopWork);
			}
		}
		// Cleared after the stop-work loop, so any ClerkFree calls made during it do not linger
		// into the closed store.
		this.freeClerkList.Clear();
		this.needExecute = false;
	}
	#endregion

	#region 事件
	private void AddListener()
	{
		// Removing first keeps a second OpenStore from subscribing the handler twice.
		this.RemoveListener();

		EventManager eventMgr = BaseSingle<EventManager>.GetInstance();
		eventMgr.AddListener("TRUCK_ARRIVE", OnStoreWorkHandle);
		eventMgr.AddListener("HAS_FREE_COUNTER", OnStoreWorkHandle);
		eventMgr.AddListener("HAS_VISITOR_PAYMENT", OnStoreWorkHandle);
		eventMgr.AddListener("STORE_CASE_PROPS_CHANGE", OnStoreWorkHandle);
		eventMgr.AddListener("STORE_CASE_CHANGE", OnStoreWorkHandle);
	}

	private void RemoveListener()
	{
		EventManager eventMgr = BaseSingle<EventManager>.GetInstance();
		eventMgr.RemoveListener("TRUCK_ARRIVE", OnStoreWorkHandle);
		eventMgr.RemoveListener("HAS_FREE_COUNTER", OnStoreWorkHandle);
		eventMgr.RemoveListener("HAS_VISITOR_PAYMENT", OnStoreWorkHandle);
		eventMgr.RemoveListener("STORE_CASE_PROPS_CHANGE", OnStoreWorkHandle);
		eventMgr.RemoveListener("STORE_CASE_CHANGE", OnStoreWorkHandle);
	}

	/// <summary>
	/// 货车到了、柜台空了、有顾客结账、货架要补货、货柜要布置：都在下一次 Update 派活
	/// </summary>
	private void OnStoreWorkHandle(EventData e)
	{
		// These events are sent from inside behaviour changes (SCDischargeCargoBehavior and
		// SCManualCounterFunctionData send them while a clerk exits), so no clerk is switched here.
		this.needExecute = true;
	}
	#endregion

	public void Update()
	{
		if (!this.isOpen || !this.needExecute)
		{
			return;
		}
		// Cleared before ExecuteWork, so a ClerkFree raised during the pass sets it again and
		// triggers another pass on the next Update.
		this.needExecute = false;
		this.ExecuteWork();
	}

	/// <summary>
	/// 给空闲店员派活，按这个先后：休息、收银、卸货、布置柜台、布置货柜、补货、抽烟、守柜台
	/// </summary>
	private void ExecuteWork()
	{
		MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();
		StoreClerkEntity clerkEty;
		int count;

		// 累了的店员去已建好、有空位的休息室
		count = 0;
		foreach (SCClerkLoungeFunctionData lounge in storeMgr.clerkLoungeList)
		{
			if (lounge.HasPosition() && lounge.GetCaseEtyDA().IsActivity)
			{
				count++;
			}
		}
		// A copy is iterated because SendClerk removes entries from freeClerkList.
		foreach (StoreClerkEntity each in new List<StoreClerkEntity>(this.freeClerkList))
		{
			if (count > 0 && each.data.IsTired)
			{
				count--;
				this.SendClerk(each, StoreClerkBehaviorType.tired);
			}
		}

		// 有顾客等结账：收银最好的店员去空柜台
		while (storeMgr.waitToPaymentVisitorList.Count > 0 && storeMgr.freeCounterList.Count > 0)
		{
			// withCounter is false, so an idle cashier already behind a counter is never moved to
			// another counter.
			clerkEty = this.GetBestClerk(ClerkFormulaUtility.CompareClerkWithCashier, false);
			if (clerkEty == null)
			{
				break;
			}
			this.SendClerk(clerkEty, StoreClerkBehaviorType.payment);
		}

		// 货车到了：搬运最好的店员去卸货
		while (storeMgr.arriveTruckList.Count > 0)
		{
			// withCounter is true, so a cashier idle behind a counter is taken only when no other
			// idle clerk exists.
			clerkEty = this.GetBestClerk(ClerkFormulaUtility.CompareClerkWithCarry, true);
			if (clerkEty == null)
			{
				break;
			}
			this.SendClerk(clerkEty, StoreClerkBehaviorType.dischargeCargo);
		}

		// 门口柜台待布置：布置最好的店员
		while (storeMgr.buildingFrontCaseList.Count > 0)
		{
			clerkEty = this.GetBestClerk(ClerkFormulaUtility.CompareClerkWithArrange, true);
			if (clerkEty == null)
			{
				break;
			}
			this.SendClerk(clerkEty, StoreClerkBehaviorType.buildingFrontCase);
		}

		// 货柜待布置：布置最好的店员
		while (storeMgr.buildingCaseList.Count > 0)
		{
			clerkEty = this.GetBestClerk(ClerkFormulaUtility.CompareClerkWithArrange, true);
			if (clerkEty == null)
			{
				break;
			}
			this.SendClerk(clerkEty, StoreClerkBehaviorType.buildingCase);
		}

		// 货箱待开箱或补货：补货最好的店员
		while (storeMgr.emptyCaseBoxList.Count > 0)
		{
			clerkEty = this.GetBestClerk(ClerkFormulaUtility.CompareClerkWithRestock, true);
			if (clerkEty == null)
			{
				break;
			}
			this.SendClerk(clerkEty, StoreClerkBehaviorType.shelves);
		}

		// 没活的烟鬼去已建好、有空位的吸烟室（柜台后的不去）
		count = 0;
		// Counted the same way as the lounges: one smoker per smoking case with a free place in
		// this pass.
		foreach (SCSmokingCaseFunctionData smokingCase in storeMgr.smokingCaseList)
		{
			if (smokingCase.HasPosition() && smokingCase.GetCaseEtyDA().IsActivity)
			{
				count++;
			}
		}
		foreach (StoreClerkEntity each in new List<StoreClerkEntity>(this.freeClerkList))
		{
			if (count > 0 && each.data.skills.IndexOf(ClerkPreferenceUtility.烟鬼) != -1 && each.GetCurrBehaviorType() != StoreClerkBehaviorType.payment)
			{
				count--;
				this.SendClerk(each, StoreClerkBehaviorType.smoke);
			}
		}

		// 其余没活的店员去守空柜台
		while (storeMgr.freeCounterList.Count > 0)
		{
			// Last step: idle clerks not already behind a counter are sent to staff the remaining
			// free counters.
			clerkEty = this.GetBestClerk(ClerkFormulaUtility.CompareClerkWithCashier, false);
			if (clerkEty == null)
			{
				break;
			}
			this.SendClerk(clerkEty, StoreClerkBehaviorType.payment);
		}
	}

	/// <summary>
	/// 从空闲店员里挑最合适的：先挑不在柜台后的，withCounter 时没有再挑柜台后没顾客的收银员
	/// </summary>
	private StoreClerkEntity GetBestClerk(Comparison<ClerkData> compare, bool withCounter)
	{
		StoreClerkEntity best = null;
		foreach (StoreClerkEntity clerkEty in this.freeClerkList)
		{
			// Clerks in payment are skipped in this first pass. A clerk replaces best only when
			// strictly better, so ties keep the earlier clerk in list order.
			if (clerkEty.GetCurrBehaviorType() != StoreClerkBehaviorType.payment && (best == null || this.CompareClerk(compare, clerkEty, best) > 0))
			{
				best = clerkEty;
			}
		}
		// best can only still be null here if every idle clerk is in payment, so this second pass
		// chooses among those cashiers.
		if (best == null && withCounter)
		{
			foreach (StoreClerkEntity clerkEty in this.freeClerkList)
			{
				if (best == null || this.CompareClerk(compare, clerkEty, best) > 0)
				{
					best = clerkEty;
				}
			}
		}
		return best;
	}

	/// <summary>
	/// 按能力比较（喜欢/讨厌该工作优先），相同再比速度
	/// </summary>
	private int CompareClerk(Comparison<ClerkData> compare, StoreClerkEntity x, StoreClerkEntity y)
	{
		// A positive result means x ranks above y. Speed breaks ties, and a tie there too keeps
		// the current best.
		int result = compare(x.data, y.data);
		if (result == 0)
		{
			result = ClerkFormulaUtility.CompareClerkWithSpeed(x.data, y.data);
		}
		return result;
	}

	/// <summary>
	/// 先移出空闲列表再换行为：行为一进入就没活时会再登记空闲
	/// </summary>
	private void SendClerk(StoreClerkEntity clerkEty, StoreClerkBehaviorType type)
	{
		this.freeClerkList.Remove(clerkEty);
		clerkEty.ChangeBehavior(type);
	}
}
