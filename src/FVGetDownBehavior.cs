using UnityEngine;

/// <summary>
/// A new fair visitor (walk-in or off the bus) walks along the street to the middle, steps in
/// front of its stall, then goes shopping, or leaves when it wants nothing there.
/// </summary>
public class FVGetDownBehavior : BaseFairVisitorBehavior
{
	public FVGetDownBehavior():base()
	{
		type = FairVisitorBehaviorType.getDown;
	}

	public override void EnterBehavior (FairVisitorEntity _visiorEty)
	{
		base.EnterBehavior (_visiorEty);

		// Bus visitors already stand at x 0, so their callback runs on the next update.
		MoveToPos(0f, GetDownCallBack);
	}

	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}

	private void GetDownCallBack()
	{
		visitorEty.ChangeLayer(visitorEty.data.storeIndex, 2);
		if (visitorEty.data.targetDic.Count > 0)
		{
			visitorEty.ChangeBehavior(FairVisitorBehaviorType.shopping);
		}
		else
		{
			visitorEty.ChangeBehavior(FairVisitorBehaviorType.leave);
		}
	}
}
