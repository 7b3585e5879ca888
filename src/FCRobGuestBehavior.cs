/*
 * Sends a clerk to the front layer of the first store in waitToRobGuestList and shouts there for a
 * timed spell. The target's isRobGuest flag keeps other robbers out until ExitBehavior clears it.
 * On arrival a FAIR_DEFENSE_ROBGUEST event invites a defender, and a FAIR_COUNTERATTACK_ROBGUEST
 * naming the same store switches to a three-second fight decided by FairFormulaUtility.FairBattle.
 * If the timer runs out or the fight is won, heat moves from the target to this clerk's store.
 * Both endings send FAIR_DEFENSE_ROBGUEST_RESULT.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FCRobGuestBehavior : BaseFairClerkBehavior
{
	private FairStoreEntityData robGuestStore;

	private RectTransform tipUI;

	private float robGuestTime;

	private float processTime;

	private FairClerkEntity defClerk;

	public FCRobGuestBehavior()
	{
		type = FairClerkBehaviorType.robGuest;
	}

	public override void EnterBehavior(FairClerkEntity _clerkEty)
	{
		base.EnterBehavior(_clerkEty);
		List<FairStoreEntityData> waitToRobGuestList = clerkEty.storeEty.data.waitToRobGuestList;
		if (waitToRobGuestList.Count > 0)
		{
			robGuestStore = waitToRobGuestList[0];
			waitToRobGuestList.Remove(robGuestStore);
			// A store already being robbed is dropped from the queue, and this clerk falls through
			// to wait with robGuestStore nulled, so ExitBehavior does not clear the other robber's
			// flag.
			if (!robGuestStore.isRobGuest)
			{
				robGuestStore.isRobGuest = true;
				// Layer 2 is the front layer in FairStoreEntity.SetClerkLayer; a clerk anywhere
				// else must go backstage and change store first.
				if (clerkEty.storeIndex != robGuestStore.storeIndex || clerkEty.layerIndex != 2)
				{
					MoveToBackstage(MoveToStoreLayerCallBack);
				}
				else
				{
					fun = MoveToStore;
				}
				return;
			}
			robGuestStore = null;
		}
		clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
	}

	public override void ExitBehavior()
	{
		if (robGuestStore != null)
		{
			robGuestStore.isRobGuest = false;
			robGuestStore = null;
		}
		if ((UnityEngine.Object)tipUI != (UnityEngine.Object)null)
		{
			UnityEngine.Object.Destroy(tipUI.gameObject);
			tipUI = null;
		}
		defClerk = null;
		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_COUNTERATTACK_ROBGUEST", OnCounterattackStoreHandle);
		base.ExitBehavior();
	}

	private void MoveToStoreLayerCallBack()
	{
		clerkEty.ChangeLayer(robGuestStore.storeIndex, 2);
		fun = MoveToStore;
	}

	private void MoveToStore()
	{
		MoveToPos(0f, MoveToStoreCallBack);
	}

	private void MoveToStoreCallBack()
	{
		tipUI = StoreEntityTipsUI.GetTipEntity("TipsShout");
		tipUI.SetParent(clerkEty.transform);
		tipUI.anchoredPosition = new Vector2(0f, 100f);
		tipUI.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
		tipUI.localScale = Vector3.one;
		// processTime counts down from robGuestTime on each WaitToDone call.
		robGuestTime = FairFormulaUtility.FairRobGuest(clerkEty.data);
		processTime = robGuestTime;
		fun = WaitToDone;
		EventData eventData = new EventData("FAIR_DEFENSE_ROBGUEST");
		eventData.SetParameter("fsDA", robGuestStore);
		eventData.Send();
		eventData.CleanUp();
		// Store index 0 gets a tip naming the robbing store; index 0 also gates the success tip in
		// WaitToDone and Buttle.
		if (robGuestStore.storeIndex == 0)
		{
			FairStoreEntityData fairStoreData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(clerkEty.storeEty.data.storeIndex);
			EventData eventData2 = new EventData("ADD_STORE_TIPS");
			eventData2.SetParameter("tips", "<color=#FFCC00>" + fairStoreData.name + "</color><color=#ff0000>正在我们门口抢客人！</color>");
			eventData2.Send();
			eventData2.CleanUp();
		}
		// The counterattack listener is added only after arrival, so a defender can only interrupt
		// during WaitToDone; ExitBehavior removes it.
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_COUNTERATTACK_ROBGUEST", OnCounterattackStoreHandle);
	}

	private void WaitToDone()
	{
		processTime -= Time.deltaTime;
		if (processTime <= 0f)
		{
			UnityEngine.Object.Destroy(tipUI.gameObject);
			tipUI = null;
			RectTransform tipEntity = StoreEntityTipsUI.GetTipEntity("TipsFairPopDOWN");
			// The down tip is placed over the robbed store's shop and the up tip over this clerk's
			// own store, and each is destroyed after three seconds.
			tipEntity.SetParent(robGuestStore.assets.transfrom.Find("shop"));
			tipEntity.anchoredPosition = Vector2.zero;
			tipEntity.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
			tipEntity.localScale = Vector3.one;
			UnityEngine.Object.Destroy(tipEntity.gameObject, 3f);
			tipEntity = StoreEntityTipsUI.GetTipEntity("TipsFairPopUP");
			tipEntity.SetParent(clerkEty.storeEty.data.assets.transfrom.Find("shop"));
			tipEntity.anchoredPosition = Vector2.zero;
			tipEntity.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
			tipEntity.localScale = Vector3.one;
			UnityEngine.Object.Destroy(tipEntity.gameObject, 3f);
			EventData eventData = new EventData("FAIR_DEFENSE_ROBGUEST_RESULT");
			eventData.SetParameter("fsDA", robGuestStore);
			eventData.SetParameter("res", ResultType.Fail);
			eventData.Send();
			eventData.CleanUp();
			if (clerkEty.storeEty.data.storeIndex == 0)
			{
				EventData eventData2 = new EventData("ADD_STORE_TIPS");
				eventData2.SetParameter("tips", "<color=#0000ff>抢客成功，嘿嘿嘿！</color>");
				eventData2.Send();
				eventData2.CleanUp();
			}
			// Heat moves one for one: if FairRobGuestHeat returns 4, this store gains 4 and the
			// robbed store loses 4.
			int num = FairFormulaUtility.FairRobGuestHeat(clerkEty.data);
			clerkEty.storeEty.data.storeHeat += num;
			robGuestStore.storeHeat -= num;
			MoveToBackstage(MoveToBackstageCallBack);
		}
	}

	private void OnCounterattackStoreHandle(EventData e)
	{
		FairStoreEntityData parameter = e.GetParameter<FairStoreEntityData>("fsDA");
		// Every listening robber receives each counterattack; the reference check keeps only the
		// one aimed at this clerk's target.
		if (parameter == robGuestStore)
		{
			defClerk = e.GetParameter<FairClerkEntity>("defClerk");
			fun = Buttle;
			UnityEngine.Object.Destroy(tipUI.gameObject);
			tipUI = null;
			processTime = 3f;
			tipUI = StoreEntityTipsUI.GetTipEntity("TipsFight2");
			// The fight tip is placed 30 to the right and 50 above the clerk within the clerk's
			// parent, then moved to the tips layer keeping its world position.
			Vector2 anchoredPosition = clerkEty.transform.anchoredPosition;
			tipUI.SetParent(clerkEty.transform.parent);
			anchoredPosition.x += 30f;
			anchoredPosition.y += 50f;
			tipUI.anchoredPosition = anchoredPosition;
			tipUI.localScale = Vector3.one;
			tipUI.transform.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
		}
	}

	private void Buttle()
	{
		processTime -= Time.deltaTime;
		if (processTime <= 0f)
		{
			tipUI.Find("obj").gameObject.SetActive(false);
			EventData eventData = new EventData("FAIR_DEFENSE_ROBGUEST_RESULT");
			eventData.SetParameter("fsDA", robGuestStore);
			// FairBattle returns the winner's data, compared by reference with this clerk's. On a
			// win, heat moves as in WaitToDone, the defender becomes dizzy and the result is Fail;
			// on a loss, the defender goes to wait, this clerk becomes dizzy and the result is
			// Success.
			if (FairFormulaUtility.FairBattle(clerkEty.data, defClerk.data) == clerkEty.data)
			{
				tipUI.Find("win_right").gameObject.SetActive(true);
				// The win marker shows for 0.2 seconds before the tip is destroyed.
				UnityEngine.Object.Destroy(tipUI.gameObject, 0.2f);
				tipUI = null;
				RectTransform tipEntity = StoreEntityTipsUI.GetTipEntity("TipsFairPopUP");
				tipEntity.SetParent(clerkEty.storeEty.data.assets.transfrom.Find("shop"));
				tipEntity.anchoredPosition = Vector2.zero;
				tipEntity.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
				UnityEngine.Object.Destroy(tipEntity.gameObject, 3f);
				tipEntity = StoreEntityTipsUI.GetTipEntity("TipsFairPopDOWN");
				tipEntity.SetParent(robGuestStore.assets.transfrom.Find("shop"));
				tipEntity.anchoredPosition = Vector2.zero;
				tipEntity.SetParent(clerkEty.storeEty.mgr.storeUI.tipsLayer, true);
				UnityEngine.Object.Destroy(tipEntity.gameObject, 3f);
				int num = FairFormulaUtility.FairRobGuestHeat(clerkEty.data);
				clerkEty.storeEty.data.storeHeat += num;
				robGuestStore.storeHeat -= num;
				defClerk.ChangeBehavior(FairClerkBehaviorType.dizzy);
				MoveToBackstage(MoveToBackstageCallBack);
				eventData.SetParameter("res", ResultType.Fail);
				if (clerkEty.storeEty.data.storeIndex == 0)
				{
					EventData eventData2 = new EventData("ADD_STORE_TIPS");
					eventData2.SetParameter("tips", "<color=#0000ff>抢客成功，嘿嘿嘿！</color>");
					eventData2.Send();
					eventData2.CleanUp();
				}
			}
			else
			{
				tipUI.Find("win_left").gameObject.SetActive(true);
				UnityEngine.Object.Destroy(tipUI.gameObject, 0.2f);
				tipUI = null;
				defClerk.ChangeBehavior(FairClerkBehaviorType.wait);
				clerkEty.ChangeBehavior(FairClerkBehaviorType.dizzy);
				eventData.SetParameter("res", ResultType.Success);
			}
			eventData.Send();
			eventData.CleanUp();
		}
	}

	private void MoveToBackstageCallBack()
	{
		clerkEty.ChangeBehavior(FairClerkBehaviorType.wait);
	}
}
