/*
 * Settles paying visitors without a clerk: whenever it is free it takes the visitor at the head of
 * the shared waiting queue in MyStoreManager. SetupCounter serves the first visitor and subscribes
 * to HAS_VISITOR_PAYMENT. CompletePayment settles through the base class and then pulls the next
 * visitor, and CleanUp unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCAutoCounterFunctionData : SCBaseCounterFunctionData
{
	
	public SCAutoCounterFunctionData() : base (StoreCaseFunctionType.autoCounter) {}

	//开始柜台
	public void SetupCounter()
	{
		FindPaymentVisitor();

		BaseSingle<EventManager>.GetInstance().AddListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);
	}

	private void OnHasVisitorPaymentHandle(EventData e)
	{
		if (!this.isPaymenting)
		{
			FindPaymentVisitor();
		}
	}

	//寻找下一个结算者
	private void FindPaymentVisitor()
	{
		List<SVPaymentBehavior> waitToPaymentVisitorList = BaseSingle<MyStoreManager>.GetInstance().waitToPaymentVisitorList;

		if (waitToPaymentVisitorList.Count > 0)
		{
			// The head visitor is bound to this counter before it leaves the queue, and
			// RESET_PAYMENT_VISITOR_POS is broadcast because the queue has changed.
			SVPaymentBehavior spb = waitToPaymentVisitorList[0];
			spb.TakeCounter(this);
			waitToPaymentVisitorList.RemoveAt(0);

			BaseSingle<EventManager>.GetInstance().Send("RESET_PAYMENT_VISITOR_POS");
		}
	}

	#region 覆盖方法

	public override float GetPaymentTime ()
	{
		// A fixed three seconds, whereas the manual counter's time depends on its clerk.
		return 3f;
	}

	/// <summary>
	/// 完成收银
	/// </summary>
	/// <param name="visitor">Visitor.</param>
    public override Dictionary<string, int> CompletePayment(StoreVisitorEntity ety)
	{
		Dictionary<string, int> dic = base.CompletePayment(ety);

		//寻找收银目标
        FindPaymentVisitor();

		//返回结算摘要
        return dic;
	}
	#endregion


	public override void CleanUp()
	{
		BaseSingle<EventManager>.GetInstance().RemoveListener("HAS_VISITOR_PAYMENT", OnHasVisitorPaymentHandle);

		base.CleanUp();
	}
}
