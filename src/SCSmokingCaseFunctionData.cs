/*
 * A smoking area for clerks, listed in MyStoreManager's smokingCaseList while it exists.
 * HasPosition is true while occupants are below limit, and CleanUp sends out each clerk still in
 * the smoke behavior before the base cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCSmokingCaseFunctionData : SCClerkVisitCaseFunctionData
{	
	public SCSmokingCaseFunctionData () : base (StoreCaseFunctionType.smokingCase) 
	{}

	public override void SetCaseData (StoreInsideCaseEntityData caseDA)
	{
		BaseSingle<MyStoreManager>.GetInstance().smokingCaseList.Add(this);
		base.SetCaseData (caseDA);
	}

	public bool HasPosition () 
	{
		return GetVisitorCount() < limit;
	}

	public override void CleanUp()
	{
		BaseSingle<MyStoreManager>.GetInstance().smokingCaseList.Remove(this);

		BaseStoreClerkBehavior behavior;
		foreach (StoreClerkEntity cEty in this.clerkList) 
		{
			behavior = cEty.GetBehavior();
			if (behavior != null && behavior is SCSmokeBehavior) 
			{
				(behavior as SCSmokeBehavior).KickOutCase();
			}
		}

		base.CleanUp();
	}
}
