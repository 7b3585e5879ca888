using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives the bus from the left to the stop at x 0, lets its visitors off there, then drives off
/// to the right and is recovered at x 550.
/// </summary>
public class FairVisitorBusBehavior : BaseFairVisitorBusBehavior
{
	public FairVisitorBusBehavior()
	{
		type = FairVisitorBusBehaviorType.visitorBus;
	}

	public override void EnterBehavior(FairVisitorBusEntity _busEty)
	{
		base.EnterBehavior(_busEty);

		MoveToPos(0f, ArriveCallBack);
	}

	public override void ExitBehavior()
	{
		base.ExitBehavior();
	}

	/* 到站 放下顾客 */
	private void ArriveCallBack()
	{
		// One "storeIndex,type" entry per visitor, from each stall's heat and goods at arrival.
		busEty.data.visitor = BaseSingle<FairManager>.GetInstance().GetFairBusVisitorList();
		string[] strs;
		foreach (string str in busEty.data.visitor)
		{
			strs = str.Split(new char[] { ',' });
			busEty.mgr.CreateBusVisitor(int.Parse(strs[0]), int.Parse(strs[1]));
		}
		MoveToPos(550f, LeaveCallBack);
	}

	/* 驶离 回收 */
	private void LeaveCallBack()
	{
		busEty.Recovery();
	}
}
