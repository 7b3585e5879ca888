/*
 * Takes the first box from the store's waitToDefenseBoxList, walks the clerk to it and sends a
 * FAIR_COUNTERATTACK_BOX event carrying the box and this clerk. If the clerk is in another store
 * or not on layer 0, it first goes backstage, then changes store and layer before walking. A
 * FAIR_DEFENSE_BOX_RESULT event naming the same box ends the defense by returning the clerk to
 * wait.
 */
using System.Collections.Generic;
using UnityEngine;

public class FCDefenseBoxBehavior : BaseFairClerkBehavior
{
	private FairStoreBoxEntityData defenseBox;

	public FCDefenseBoxBehavior()
	{
		type = FairClerkBehaviorType.defenseBox;
	}

	public override void EnterBehavior(FairClerkEntity _clerkEty)
	{
		base.EnterBehavior(_clerkEty);
		List<FairStoreBoxEntityData> waitToDefenseBoxList = clerkEty.storeEty.data.waitToDefenseBoxList;
		if (waitToDefenseBoxList.Count > 0)
		{
			// The box is removed from the shared queue so that no other clerk of this store is
			// handed the same one.
			defenseBox = waitToDefenseBoxList[0];
			waitToDefenseBoxList.Remove(defenseBox);
			if (clerkEty.storeIndex != defenseBox.storeIndex || clerkEty.layerIndex != 0)
			{
				MoveToBackstage(MoveToBoxLayerCallBack);
			}
			else
			{
				fun = MoveToBox;
			}
		}
		else
		{
			clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
		}
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_BOX_RESULT", OnDefenseBoxResultHandle);
	}

	public override void ExitBehavior()
	{
		base.ExitBehavior();
		defenseBox = null;
		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_BOX_RESULT", OnDefenseBoxResultHandle);
	}

	private void OnDefenseBoxResultHandle(EventData e)
	{
		FairStoreBoxEntityData parameter = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
		// Results for other boxes are ignored; the match is by reference.
		if (defenseBox == parameter)
		{
			fun = DefenseOver;
		}
	}

	private void DefenseOver()
	{
		clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
	}

	private void MoveToBoxLayerCallBack()
	{
		clerkEty.ChangeLayer(defenseBox.storeIndex, 0);
		fun = MoveToBox;
	}

	private void MoveToBox()
	{
		float storeBoxPos = clerkEty.storeEty.mgr.GetStoreBoxPos(defenseBox.storeIndex, defenseBox.boxIndex);
		MoveToPos(storeBoxPos, MoveToBoxCallBack);
	}

	private void MoveToBoxCallBack()
	{
		fun = null;
		EventData eventData = new EventData("FAIR_COUNTERATTACK_BOX");
		eventData.SetParameter("fsbDA", defenseBox);
		eventData.SetParameter("defClerk", clerkEty);
		eventData.Send();
		eventData.CleanUp();
	}
}
