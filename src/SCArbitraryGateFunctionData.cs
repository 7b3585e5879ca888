/*
 * Moves a visitor to the next store floor when it enters this gate, wrapping from the last floor
 * back to floor 0, and takes no visit time. SetCaseData must run first, because EnterCase reads
 * the GameManager and MyStoreManager it caches; CleanUp drops them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCArbitraryGateFunctionData : SCBaseVisitCaseFunctionData
{
	private MyStoreManager storeMgr;
	private GameManager gameMgr;
	
	public SCArbitraryGateFunctionData() : base (StoreCaseFunctionType.arbitraryGate) {}

	public override void SetCaseData (StoreInsideCaseEntityData caseDA)
	{
		base.SetCaseData (caseDA);

		storeMgr = BaseSingle<MyStoreManager>.GetInstance();
		gameMgr = BaseSingle<GameManager>.GetInstance();
	}

	public override bool EnterCase (StoreVisitorEntity ety)
	{
		int length = gameMgr.GetStoreFloorEtyList().Count;

		// With a single floor there is nowhere to go, so the visitor is handed straight to the
		// base entry.
		if (length > 1) 
		{
			StoreVisitorEntityData svEtyDA = ety.data;
			int floorIndex = svEtyDA.floorIndex;

			floorIndex += 1;

			// With 3 floors, a visitor on floor 2 reaches 3, which is out of range, so it wraps to
			// 0.
			if (floorIndex >= length) 
			{
				floorIndex = 0;
			}

			svEtyDA.floorIndex = floorIndex;
			// Shopping targets and case visits are recomputed only after floorIndex changes, so
			// they refer to the new floor.
			svEtyDA.targetDic = storeMgr.CheckStoreCrowdBuyProps(svEtyDA);
			svEtyDA.visitCaseDic = storeMgr.CheckStoreCrowdVisitCase(svEtyDA);

			ety.transform.anchoredPosition = new Vector2(-440, 0);
		}

		return base.EnterCase (ety);
	}

	public override Dictionary<string, int> ExitCase(StoreVisitorEntity ety)
	{
		return base.ExitCase(ety);
	}

	public override float GetVisitTime ()
	{
		return 0f;
	}

	public override void CleanUp()
	{
		storeMgr = null;
		gameMgr = null;

		base.CleanUp();
	}
}
