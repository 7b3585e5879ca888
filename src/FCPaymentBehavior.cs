using UnityEngine;

/// <summary>
/// Counter duty: claims its own stall's counter, walks behind it and opens it for the paying
/// visitors; with the counter already taken the clerk goes back to waiting.
/// </summary>
public class FCPaymentBehavior : BaseFairClerkBehavior
{
	private FairStoreEntityData occupyStore;

	public FCPaymentBehavior()
	{
		type = FairClerkBehaviorType.payment;
	}

	public override void EnterBehavior(FairClerkEntity _clerkEty)
	{
		base.EnterBehavior(_clerkEty);
		FairStoreEntityData fsDA = clerkEty.storeEty.data;
		if (fsDA.CounterClerk == null)
		{
			// Claimed at once, so no second clerk is sent; the counter opens on arrival.
			occupyStore = fsDA;
			occupyStore.CounterClerk = clerkEty.data;
			// The counter is on layer 1 of the clerk's own stall.
			if (clerkEty.storeIndex != occupyStore.storeIndex || clerkEty.layerIndex != 1)
			{
				MoveToBackstage(MoveToCounterLayerCallBack);
			}
			else
			{
				fun = MoveToCounter;
			}
		}
		else
		{
			clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
		}
	}

	/// <summary>
	/// Gives the counter up whichever way the behaviour ends.
	/// </summary>
	public override void ExitBehavior()
	{
		if (occupyStore != null)
		{
			if (occupyStore.CounterClerk == clerkEty.data)
			{
				occupyStore.CounterClerk = null;
				occupyStore.hasWorkCounter = false;
			}
			occupyStore = null;
		}
		base.ExitBehavior();
	}

	private void MoveToCounterLayerCallBack()
	{
		clerkEty.ChangeLayer(occupyStore.storeIndex, 1);
		fun = MoveToCounter;
	}

	private void MoveToCounter()
	{
		float posX = clerkEty.storeEty.mgr.storeUI.paymentPosXDic[occupyStore.storeIndex];
		MoveToPos(posX, MoveToCounterCallBack);
	}

	private void MoveToCounterCallBack()
	{
		// The clerk stands at the counter until ExitBehavior; the visitors do the paying.
		fun = null;
		occupyStore.hasWorkCounter = true;

		// A listener may send this clerk away at once, so nothing is read after Send.
		EventData e = new EventData("HAS_WORK_COUNTER");
		e.SetParameter("fsDA", occupyStore);
		e.Send();
		e.CleanUp();
	}
}
