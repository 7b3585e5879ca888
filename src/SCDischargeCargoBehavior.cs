/*
 * Sends a store clerk to unload the first truck in the store manager's arrival list, then back
 * into the store. Unless the clerk is already on layer 6, it goes backstage first, then walks to
 * position 0. A progress slider fills over a time from the clerk formula. On finishing, the clerk
 * gains experience and loses hp unless tired, shows a box and walks to x 440, where a completion
 * event is sent and the clerk is freed. If the behavior exits while the truck's isDC is still
 * false, the truck is re-added to the list and TRUCK_ARRIVE is sent again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCDischargeCargoBehavior : BaseStoreClerkBehavior {

	private StoreTruckEntityData dischargeTruck;
	private SliderUI sldUI;

	private float dcTime;
	private float processTime;

	public SCDischargeCargoBehavior()
	{
		type = StoreClerkBehaviorType.dischargeCargo;
	}

	public override void EnterBehavior (StoreClerkEntity _clerkEty)
	{
		base.EnterBehavior (_clerkEty);

		MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance ();
		if (storeMgr.arriveTruckList.Count > 0) 
		{
			dischargeTruck = storeMgr.arriveTruckList [0];
			storeMgr.arriveTruckList.Remove (dischargeTruck);

			if (clerkEty.layerIndex != 6) 
			{
				// Any layer other than 6 goes backstage first; MoveToStreetCallBack then puts the
				// clerk at x 440 on layer 6 before walking on.
				MoveToBackstage (MoveToStreetCallBack);
			}
			else
			{
				MoveToPos (0, MoveToDischargeCargoCallBack);
			}
		} 
		else 
		{
			ClerkFree ();
		}
	}

	public override void ExitBehavior ()
	{
		Transform boxImg = clerkEty.transform.Find ("img_box");
		boxImg.gameObject.SetActive (false);

		if(dischargeTruck != null && !dischargeTruck.isDC)
		{
			BaseSingle<MyStoreManager>.GetInstance().arriveTruckList.Add(dischargeTruck);
			BaseSingle<EventManager>.GetInstance().Send("TRUCK_ARRIVE");	
		}

		if (sldUI != null) 
		{
			sldUI.CleanUp ();
			sldUI = null;
		}

		dischargeTruck = null;

		base.ExitBehavior ();
	}

	private void MoveToStreetCallBack()
	{		
		Vector2 initPos = clerkEty.transform.anchoredPosition;
		initPos.x = 440f;
		clerkEty.transform.anchoredPosition = initPos;

		clerkEty.ChangeLayer (0, 6);

		MoveToPos (0, MoveToDischargeCargoCallBack);
	}
		
	private void MoveToDischargeCargoCallBack()
	{
		sldUI = SliderUI.GetNewEntity ();
		sldUI.SetParent (clerkEty.transform);
		sldUI.transfrom.anchoredPosition = new Vector2 (0f, 100f);
		sldUI.transfrom.SetAsFirstSibling ();

		sldUI.SetProgress (0f);
		dcTime = ClerkFormulaUtility.StoreClerkDischargeCargoTime (clerkEty.data);
		processTime = dcTime;
		// Setting fun starts the countdown; each DischargeCargo call subtracts Time.deltaTime from
		// processTime.
		fun = DischargeCargo;

		GameEntityTalkUtility.ShowClerk_Shelf_Carry_Building_Talk (clerkEty);
	}

	private void DischargeCargo()
	{
		processTime -= Time.deltaTime;
		if (processTime <= 0)
		{
			clerkEty.AddSubExp (ClerkFormulaUtility.ClerkDischargeCargoAddExp ());
			if(!clerkEty.data.IsTired)
			{
				clerkEty.MinusHp (ClerkFormulaUtility.Get上架收货减少体力 (clerkEty.data));
			}

			MoveToPos(440f, ComeStoreCallBack);

			sldUI.CleanUp ();
			sldUI = null;

			Transform boxImg = clerkEty.transform.Find ("img_box");
			boxImg.gameObject.SetActive (true);
		} 
		else
		{
			// Progress is the elapsed fraction, e.g. dcTime 4 and processTime 1 give (4 - 1) / 4 =
			// 0.75.
			sldUI.SetProgress((dcTime - processTime) / dcTime);
		}
	}

	private void ComeStoreCallBack()
	{
		BaseSingle<EventManager>.GetInstance().Send("DISCHARGE_CARGO_COMPLETE");

		ClerkFree ();
	}
}
