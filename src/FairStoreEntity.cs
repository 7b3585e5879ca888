/*
 * Builds a clerk entity for each ClerkData of a store and drives those clerks, the store behavior
 * and the execute manager through one combined delegate that Update invokes. StartFair places
 * every clerk on its store's counter layer in wait and subscribes their updates; StopFair and
 * CleanUp end the current behavior and drop the delegate. Store index 0 gets no deploy manager, so
 * StartFair and StopFair check deployMgr for null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FairStoreEntity
{
	public FairStoreEntityData data;

	public FairStoreMgr mgr;

	public FairStoreDeployMgr deployMgr;

	public FairStoreExecuteMgr executeMgr;

	public List<FairClerkEntity> clerkList;

	private BaseFairStoreBehavior currBehavior;

	private System.Action behaviorFun;

	public FairStoreEntity(FairStoreEntityData _data, FairStoreMgr _mgr)
	{
		data = _data;
		mgr = _mgr;
		// clerkList must exist before CreateClerk runs, because CreateClerk clears it through
		// CleanClerk.
		clerkList = new List<FairClerkEntity>();
		CreateClerk();
		if (data.storeIndex != 0)
		{
			deployMgr = new FairStoreDeployMgr(this);
		}
		executeMgr = new FairStoreExecuteMgr(this);
	}

	private void CreateClerk()
	{
		CleanClerk();
		for (int i = 0; i < data.clerkList.Count; i++)
		{
			ClerkData clerkData = data.clerkList[i];
			FairClerkEntity fairClerkEntity = new FairClerkEntity(clerkData, this);
			fairClerkEntity.moveSpeed = ClerkFormulaUtility.StoreClerkMoveSpeed(clerkData);
			clerkList.Add(fairClerkEntity);
		}
	}

	public void SetClerkLayer(FairClerkEntity clerkEty, int storeIndex, int layerIndex)
	{
		FairStoreEntityData fairStoreData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(storeIndex);
		FairStoreLaneUI assets = fairStoreData.assets;
		Vector2 anchoredPosition = clerkEty.transform.anchoredPosition;
		anchoredPosition.y = 0f;
		// num is -1 for even and 1 for odd store indexes, which mirrors the x offset: store 3 puts
		// shelf clerks at x -440 and counter clerks at 440, and store 2 does the reverse. Layer 1
		// keeps y at 0, and layer 2 keeps x and sets y to 50.
		int num = -1;
		if (storeIndex % 2 == 1)
		{
			num = 1;
		}
		if (layerIndex == 0)
		{
			clerkEty.SetParent(assets.clerkShelflayer);
			anchoredPosition.y = mgr.storeUI.clerkShelfPosYDic[storeIndex];
			anchoredPosition.x = (float)(-440 * num);
		}
		else if (layerIndex == 1)
		{
			clerkEty.SetParent(assets.counterlayer);
			anchoredPosition.x = (float)(440 * num);
		}
		else
		{
			clerkEty.SetParent(assets.clerkFrontlayer);
			anchoredPosition.y = 50f;
		}
		clerkEty.transform.anchoredPosition = anchoredPosition;
		clerkEty.storeIndex = storeIndex;
		clerkEty.layerIndex = layerIndex;
	}

	public void ChangeBehavior(FairStoreBehaviorType type)
	{
		if (currBehavior != null)
		{
			// Asking for the current type does nothing, so the behavior is not exited and entered
			// again.
			if (currBehavior.type == type)
			{
				return;
			}
			behaviorFun -= currBehavior.Update;
			currBehavior.ExitBehavior();
			// The old behavior is unsubscribed and exited before recovery, so its Update stops
			// running once it is handed back.
			BaseFairStoreBehavior.RecoveryBehavior(currBehavior);
		}
		currBehavior = BaseFairStoreBehavior.GetBehavior(type);
		behaviorFun += currBehavior.Update;
		currBehavior.EnterBehavior(this);
	}

	public void StartFair()
	{
		foreach (FairClerkEntity clerk in clerkList)
		{
			behaviorFun += clerk.Update;
			SetClerkLayer(clerk, data.storeIndex, 1);
			clerk.ChangeBehavior(FairClerkBehaviorType.wait);
		}
		if (deployMgr != null)
		{
			deployMgr.StartFair();
		}
		executeMgr.StartFair();
		behaviorFun += executeMgr.Update;
	}

	public void StopFair()
	{
		if (currBehavior != null)
		{
			currBehavior.ExitBehavior();
			BaseFairStoreBehavior.RecoveryBehavior(currBehavior);
			currBehavior = null;
		}
		if (deployMgr != null)
		{
			deployMgr.StopFair();
		}
		executeMgr.StopFair();
		// Clearing the delegate also drops each clerk's Update and the executeMgr.Update that
		// StartFair added.
		behaviorFun = null;
	}

	public void Update()
	{
		if (behaviorFun != null)
		{
			behaviorFun();
		}
	}

	private void CleanClerk()
	{
		foreach (FairClerkEntity clerk in clerkList)
		{
			clerk.CleanUp();
		}
		clerkList.Clear();
	}

	public void CleanUp()
	{
		CleanClerk();
		if (currBehavior != null)
		{
			currBehavior.ExitBehavior();
			BaseFairStoreBehavior.RecoveryBehavior(currBehavior);
			currBehavior = null;
		}
		data = null;
		mgr = null;
		behaviorFun = null;
		deployMgr = null;
		executeMgr = null;
		clerkList = null;
	}
}
