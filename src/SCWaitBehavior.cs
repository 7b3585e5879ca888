/*
 * Waiting clerk behavior: entering only sends the clerk backstage with no callback, and exiting
 * defers to the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCWaitBehavior : BaseStoreClerkBehavior {

	public SCWaitBehavior()
	{
		type = StoreClerkBehaviorType.wait;
	}

	public override void EnterBehavior (StoreClerkEntity _clerkEty)
	{
		base.EnterBehavior (_clerkEty);
		MoveToBackstage(null);

	}

	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}

}
