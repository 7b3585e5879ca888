/*
 * A rest area for clerks. It is listed in MyStoreManager's clerkLoungeList while it exists and
 * gives each departing clerk 100 hp. On CleanUp it sends out every clerk still resting in it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCClerkLoungeFunctionData : SCClerkVisitCaseFunctionData
{
	
	public SCClerkLoungeFunctionData () : base (StoreCaseFunctionType.clerkLounge) 
	{}

	public override void SetCaseData (StoreInsideCaseEntityData caseDA)
	{
		BaseSingle<MyStoreManager>.GetInstance().clerkLoungeList.Add(this);

		base.SetCaseData (caseDA);
	}

	public override Dictionary<string, int> ExitCase (StoreClerkEntity ety)
	{
		ety.data.hp += 100;

		return base.ExitCase (ety);
	}

	public override float GetVisitTime ()
	{
		return 5f;
	}

	/// <summary>
	/// True while the number of occupants is below limit, e.g. 2 of 3.
	/// </summary>
	public bool HasPosition () 
	{
		return GetVisitorCount() < limit;
	}

	public override void CleanUp()
	{
		BaseSingle<MyStoreManager>.GetInstance().clerkLoungeList.Remove(this);

		BaseStoreClerkBehavior behavior;
		foreach (StoreClerkEntity cEty in this.clerkList) 
		{
			behavior = cEty.GetBehavior();
			if (behavior != null && behavior is SCRestBehavior) 
			{
				(behavior as SCRestBehavior).KickOutCase();
			}
		}

		base.CleanUp();
	}
}
