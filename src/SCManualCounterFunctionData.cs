/*
 * A counter worked by a clerk. RegisterClerk binds the clerk, SetupCounter starts serving and
 * listens for HAS_VISITOR_PAYMENT, and UnRegisterClerk stops serving and puts the counter back in
 * MyStoreManager's freeCounterList. Each finished payment costs the clerk hp and gains it
 * experience, then runs payCompleteFun or pulls the next queued visitor. The clerk's free state in
 * its manager follows whether a visitor was found.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SCManualCounterFunctionData : SCBaseCounterFunctionData
{
	private StoreClerkEntity clerk;
	public bool isWorking;
	public Action payCompleteFun;

	public SCManualCounterFunctionData () : base (StoreCaseFunctionType.counter)
	{
		isWorking = false;
	}

	//雇员绑定柜台
	public void RegisterClerk(StoreClerkEntity _clerk)
	{
		this.clerk = _clerk;
	}

	//雇员解绑柜台
	public void UnRegisterClerk()
	{
		this.clerk = null;
		this.isWorking = false;
		this.isPaymenting = false;

		payCompleteFun = null;

		// Once the flags and callback are reset, the counter is offered again and HAS_FREE_COUNTER
		// is broadcast.
		BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Add(this);

		BaseSingle<EventManager>.GetInstance().Send("HAS_FREE_COUNTER");
		BaseSingle<EventManager>.GetInstance().RemoveListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
	}

	//开始柜台
	public void SetupCounter()
	{
		isWorking = true;

		FindPaymentVisitor();

		BaseSingle<EventManager>.GetInstance().AddListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
	}

	private void OnHasVisitorPaymentHandle(EventData e)
	{
		// Ignored while settling, or after UnRegisterClerk has cleared isWorking.
		if (!this.isPaymenting && this.IsWork)
		{
			FindPaymentVisitor();
		}
	}

	//寻找下一个结算者
	private void FindPaymentVisitor()
	{
		// A clerk must be bound, since both branches dereference it.
		List<SVPaymentBehavior> waitToPaymentVisitorList = BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList;

		if (waitToPaymentVisitorList.Count > 0)
		{
			SVPaymentBehavior spb = waitToPaymentVisitorList[0];
			spb.TakeCounter(this);
			waitToPaymentVisitorList.RemoveAt(0);

			BaseSingle<EventManager>.GetInstance().Send("RESET_PAYMENT_VISITOR_POS");
			
			// Taking a visitor removes the clerk from the free set; an empty queue marks it free
			// instead.
			this.clerk.mgr.executeMgr.RemoveClerkFree(this.clerk);
		}
		else 
		{
			this.clerk.mgr.executeMgr.ClerkFree(this.clerk);
		}
	}

	public bool IsWork
	{
		get{return this.isWorking;}
	}

	#region 覆盖方法

	/// <summary>
	/// 结账时间：雇员的结账时间
	/// </summary>
	/// <returns>The payment time.</returns>
	public override float GetPaymentTime ()
	{
		// A counter whose SCType is wxCounter uses a fixed formula; any other takes its time from
		// the clerk's data.
		if (this.SCType == StoreCaseFunctionType.wxCounter) 
		{
			return ClerkFormulaUtility.StoreWXPaymentTime();
		}

		return ClerkFormulaUtility.StoreClerkPaymentTime(this.clerk.data);
	}

	/// <summary>
	/// 完成收银
	/// </summary>
	/// <param name="visitor">Visitor.</param>
    public override Dictionary<string, int> CompletePayment(StoreVisitorEntity ety)
	{
		Dictionary<string, int> dic = base.CompletePayment(ety);
		
		//显示Talk (不传状态值按照简单判断规则处理)
		GameEntityTalkUtility.ShowClerk_Payment_Talk(this.clerk);

		//增加确定值
		this.clerk.AddSubExp(ClerkFormulaUtility.ClerkPaymentAddExp());
		// hp is reduced only while the clerk is not tired.
		if (!this.clerk.data.IsTired)
			this.clerk.MinusHp(ClerkFormulaUtility.Get收银减少体力(this.clerk.data));

		//收银回调
		if (this.payCompleteFun != null) 
		{
			// When set, the callback replaces the search for the next visitor, so its owner
			// decides what the clerk does next.
			this.payCompleteFun();
		}
		else 
		{
			//寻找收银目标
	        FindPaymentVisitor();
		}

		//返回结算摘要
        return dic;
	}
	#endregion

	public override void CleanUp()
	{
		
		// A bound clerk is released and switched to the wait behavior before the counter leaves
		// freeCounterList.
		if (this.clerk != null) 
		{
			//让柜员停止执行
			this.clerk.mgr.executeMgr.ClerkFree(this.clerk);
			this.clerk.ChangeBehavior(StoreClerkBehaviorType.wait);
		}

		payCompleteFun = null;

		BaseSingle<MyStoreManager>.GetInstance().freeCounterList.Remove(this);
		BaseSingle<EventManager>.GetInstance().RemoveListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);

		base.CleanUp();
	}
}
