using UnityEngine;

/// <summary>
/// A fair visitor walks out through the nearest back door of its layer and is recovered there.
/// </summary>
public class FVLeaveBehavior : BaseFairVisitorBehavior
{
	public FVLeaveBehavior():base()
	{
		type = FairVisitorBehaviorType.leave;
	}

	public override void EnterBehavior (FairVisitorEntity _visiorEty)
	{
		base.EnterBehavior (_visiorEty);

		MoveToBackstage(MoveLeaveCallBack);
	}

	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}

	private void MoveLeaveCallBack()
	{
		visitorEty.Recovery();
	}
}
