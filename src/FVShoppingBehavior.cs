using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks a fair visitor to its target boxes one at a time, takes goods from each, then goes to pay,
/// or leaves when nothing was taken.
/// </summary>
public class FVShoppingBehavior : BaseFairVisitorBehavior
{
	private FairStoreBoxEntityData targetBox;
	private int targetPID;
	private float waitTime;

	public FVShoppingBehavior():base()
	{
		type = FairVisitorBehaviorType.shopping;
	}

	public override void EnterBehavior (FairVisitorEntity _visiorEty)
	{
		base.EnterBehavior (_visiorEty);

		Shopping();
	}

	public override void ExitBehavior ()
	{
		if (targetBox != null)
		{
			targetBox.OnPropsChange.RemoveListener(OnPropsChangeHandle);
			targetBox = null;
		}
		base.ExitBehavior ();
	}

	private void Shopping()
	{
		// Keys are copied so the chosen box can be removed; a removed box is never picked again.
		List<FairStoreBoxEntityData> tempKeys = new List<FairStoreBoxEntityData>(visitorEty.data.targetDic.Keys);
		targetBox = tempKeys[Random.Range(0, tempKeys.Count)];
		targetPID = visitorEty.data.targetDic[targetBox];
		visitorEty.data.targetDic.Remove(targetBox);

		// Any props change on the box while walking sends the visitor on to its next target.
		targetBox.OnPropsChange.AddListener(OnPropsChangeHandle);

		// Boxes are reached from layer 0 of their stall; from elsewhere the visitor goes backstage.
		if (visitorEty.layerIndex != 0 || visitorEty.storeIndex != targetBox.storeIndex)
		{
			MoveToBackstage(MoveToCasePropsLayerCallBack);
		}
		else
		{
			fun = MoveToCaseProps;
		}
	}

	private void OnPropsChangeHandle(EventData e)
	{
		// The switch goes through fun rather than happening inside the box's dispatch.
		fun = NextTarget;
	}

	private void MoveToCasePropsLayerCallBack()
	{
		visitorEty.ChangeLayer(targetBox.storeIndex, 0);
		fun = MoveToCaseProps;
	}

	private void MoveToCaseProps()
	{
		// An offset of up to 30 either way keeps visitors from stacking on one spot.
		float movePosX = visitorEty.mgr.GetStoreBoxPos(targetBox.storeIndex, targetBox.boxIndex) + Random.Range(-30f, 30f);
		MoveToPos(movePosX, MoveToCasePropsCallBack);
	}

	private void MoveToCasePropsCallBack()
	{
		targetBox.OnPropsChange.RemoveListener(OnPropsChangeHandle);
		// While the visitor walked, the box may have gone inactive or changed goods.
		if (!targetBox.IsActivity || targetBox.propsID != targetPID)
		{
			targetBox = null;
			NextTarget();
			return;
		}

		FairStoreEntityData fsDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(targetBox.storeIndex);
		FairPropsInfoData fpiDA = fsDA.GetFairPropsInfoData(targetPID);

		// As in the store: Heat 23 gives ceil(4.6) = 5 and then 1 to 4 items, no more than in stock.
		int heat = Mathf.CeilToInt(targetBox.Heat * 0.2f);
		heat = Random.Range(1, heat);

		int popCount = 0;
		if (fpiDA.storeCount > 0)
		{
			popCount = Mathf.Min(heat, fpiDA.storeCount);
			visitorEty.data.shoppingDic.Add(targetPID, popCount);
			// SubProps may empty the box; the listener is already off, so that does not redirect
			// this visitor.
			targetBox.itemUI.SubProps(popCount);
		}
		targetBox = null;

		fun = Wait;
		// Each item adds 0.3 s, so 3 items wait 1.4 s.
		waitTime = 0.3f * popCount + 0.5f;
	}

	private void Wait()
	{
		waitTime -= Time.deltaTime;
		if (waitTime <= 0)
		{
			NextTarget();
		}
	}

	/// <summary>
	/// Next box if any is left, else pay for what was taken, or leave empty-handed.
	/// </summary>
	private void NextTarget()
	{
		if (targetBox != null)
		{
			targetBox.OnPropsChange.RemoveListener(OnPropsChangeHandle);
			targetBox = null;
		}
		if (visitorEty.data.targetDic.Count > 0)
		{
			Shopping();
		}
		else if (visitorEty.data.shoppingDic.Count > 0)
		{
			visitorEty.ChangeBehavior(FairVisitorBehaviorType.payment);
		}
		else
		{
			visitorEty.ChangeBehavior(FairVisitorBehaviorType.leave);
		}
	}
}
