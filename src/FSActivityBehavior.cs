/*
 * Store behavior for the activity type; its enter and exit only defer to the base.
 */
using UnityEngine;

public class FSActivityBehavior : BaseFairStoreBehavior {

	public FSActivityBehavior(){
		type = FairStoreBehaviorType.activity;
	}


	public override void EnterBehavior (FairStoreEntity _storeEty)
	{
		base.EnterBehavior (_storeEty);
	}

	public override void ExitBehavior ()
	{
		base.ExitBehavior ();
	}


}
