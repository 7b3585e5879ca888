using System.Collections.Generic;

/// <summary>
/// 集市摊位的店员调度：空闲的店员被派去做本摊位队列里的工作。每个FC行为自己从队列头取工作，
/// 队列为空时回到等待，所以这里只选店员和行为。
/// </summary>
public class FairStoreExecuteMgr {

	EventManager eventMgr;

	FairStoreEntity storeEty;

	/// <summary>
	/// Clerks in wait that reported free, oldest first. A clerk leaves the list when it is sent.
	/// </summary>
	List<FairClerkEntity> freeClerkList;

	public FairStoreExecuteMgr(FairStoreEntity _storeEty){
		storeEty = _storeEty;
		eventMgr = BaseSingle<EventManager>.GetInstance();
		freeClerkList = new List<FairClerkEntity>();
	}

	/// <summary>
	/// 开始集市
	/// </summary>
	public void StartFair(){
		freeClerkList.Clear();

		//玩家的指令
		eventMgr.AddListener("FAIR_ROBGUEST",OnExecuteHandle);
		eventMgr.AddListener("FAIR_FIX_BOX",OnExecuteHandle);
		eventMgr.AddListener("FAIR_DESTRUCTION_BOX",OnExecuteHandle);
		eventMgr.AddListener("FAIR_CASE_PROPS_CHANGE",OnExecuteHandle);
		//被攻击
		eventMgr.AddListener("FAIR_DEFENSE_BOX",OnDefenseBoxHandle);
		eventMgr.AddListener("FAIR_DEFENSE_BOX_RESULT",OnDefenseBoxResultHandle);
		eventMgr.AddListener("FAIR_DEFENSE_ROBGUEST",OnDefenseRobGuestHandle);
		eventMgr.AddListener("FAIR_DEFENSE_ROBGUEST_RESULT",OnDefenseRobGuestResultHandle);
		//收银台空闲且无人排队
		eventMgr.AddListener("NO_VISITOR_PAYMENT",OnNoVisitorPaymentHandle);
	}

	/// <summary>
	/// 结束集市
	/// </summary>
	public void StopFair(){
		eventMgr.RemoveListener("FAIR_ROBGUEST",OnExecuteHandle);
		eventMgr.RemoveListener("FAIR_FIX_BOX",OnExecuteHandle);
		eventMgr.RemoveListener("FAIR_DESTRUCTION_BOX",OnExecuteHandle);
		eventMgr.RemoveListener("FAIR_CASE_PROPS_CHANGE",OnExecuteHandle);
		eventMgr.RemoveListener("FAIR_DEFENSE_BOX",OnDefenseBoxHandle);
		eventMgr.RemoveListener("FAIR_DEFENSE_BOX_RESULT",OnDefenseBoxResultHandle);
		eventMgr.RemoveListener("FAIR_DEFENSE_ROBGUEST",OnDefenseRobGuestHandle);
		eventMgr.RemoveListener("FAIR_DEFENSE_ROBGUEST_RESULT",OnDefenseRobGuestResultHandle);
		eventMgr.RemoveListener("NO_VISITOR_PAYMENT",OnNoVisitorPaymentHandle);

		freeClerkList.Clear();
	}

	/// <summary>
	/// Every frame: visitors join the payment queue without an event, and FCWait deploys attacks
	/// without one, so the queues are checked here too.
	/// </summary>
	public void Update(){
		Execute();
	}

	/// <summary>
	/// 店员空闲 (FCWait) 只登记，派工在Execute
	/// </summary>
	/// <param name="clerkEty">Clerk ety.</param>
	public void ClerkFree(FairClerkEntity clerkEty){
		if(freeClerkList.IndexOf(clerkEty) == -1){
			freeClerkList.Add(clerkEty);
		}
	}

	/// <summary>
	/// 执行补货
	/// </summary>
	public void ExecuteShelves(){
		Execute();
	}

	/// <summary>
	/// 执行攻击
	/// </summary>
	public void ExecuteAttackStore(){
		Execute();
	}

	/// <summary>
	/// The player's commands carry stall 0 as fsDA; every stall hears them and only that one acts.
	/// </summary>
	void OnExecuteHandle(EventData e){
		FairStoreEntityData fsDA = e.GetParameter<FairStoreEntityData>("fsDA");
		if(fsDA == storeEty.data){
			Execute();
		}
	}

	/// <summary>
	/// 自己的箱子被破坏 派人防守
	/// </summary>
	void OnDefenseBoxHandle(EventData e){
		FairStoreEntityData fsDA = e.GetParameter<FairStoreEntityData>("fsDA");
		if(fsDA == storeEty.data){
			FairStoreBoxEntityData fsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
			if(fsDA.waitToDefenseBoxList.IndexOf(fsbDA) == -1){
				fsDA.waitToDefenseBoxList.Add(fsbDA);
			}
			Execute();
		}
	}

	/// <summary>
	/// A finished attack leaves no job to defend. Fail means the box was broken: it is taken apart
	/// here, and a rival stall queues its own repair (FAIR_FIX_BOX_RESULT then restocks it);
	/// the player repairs by clicking. A defended box whose goods are still boxed goes back on the
	/// shelving queue, which its shelving clerk left when the attack began.
	/// </summary>
	void OnDefenseBoxResultHandle(EventData e){
		FairStoreBoxEntityData fsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
		if(fsbDA.storeIndex == storeEty.data.storeIndex){
			storeEty.data.waitToDefenseBoxList.Remove(fsbDA);
			if(e.GetParameter<ResultType>("res") == ResultType.Fail){
				fsbDA.itemUI.DestructionBox();
				if(storeEty.deployMgr != null){
					storeEty.data.waitToFixBoxList.Add(fsbDA);
					Execute();
				}
			}else if(fsbDA.HasProps() && fsbDA.IsInBox && storeEty.data.emptyCasePropsList.IndexOf(fsbDA.fpiDA) == -1){
				storeEty.data.emptyCasePropsList.Add(fsbDA.fpiDA);
				Execute();
			}
		}
	}

	/// <summary>
	/// 自己门口有人抢客 派人防守；队列里放的是被抢的摊位自己
	/// </summary>
	void OnDefenseRobGuestHandle(EventData e){
		FairStoreEntityData fsDA = e.GetParameter<FairStoreEntityData>("fsDA");
		if(fsDA == storeEty.data){
			if(fsDA.waitToDefenseRobGuestList.IndexOf(fsDA) == -1){
				fsDA.waitToDefenseRobGuestList.Add(fsDA);
			}
			Execute();
		}
	}

	void OnDefenseRobGuestResultHandle(EventData e){
		FairStoreEntityData fsDA = e.GetParameter<FairStoreEntityData>("fsDA");
		if(fsDA == storeEty.data){
			fsDA.waitToDefenseRobGuestList.Remove(fsDA);
		}
	}

	/// <summary>
	/// The event names no stall: a stall whose counter is open with nobody queuing lets its counter
	/// clerk go; Execute seats one again when visitors queue.
	/// </summary>
	void OnNoVisitorPaymentHandle(EventData e){
		FairStoreEntityData data = storeEty.data;
		if(data.CounterClerk != null && data.hasWorkCounter && data.waitToPaymentVisitorList.Count == 0){
			foreach (FairClerkEntity item in storeEty.clerkList) {
				if(item.data == data.CounterClerk){
					item.ChangeBehavior(FairClerkBehaviorType.wait);
					break;
				}
			}
		}
	}

	/// <summary>
	/// 派工 收银优先，然后防守、补货、修理、攻击
	/// </summary>
	void Execute(){
		FairStoreEntityData data = storeEty.data;
		if(data.CounterClerk == null && data.waitToPaymentVisitorList.Count > 0){
			SendFreeClerk(FairClerkBehaviorType.payment);
		}
		// Each behaviour takes the head of its own queue on entry, so one clerk per entry.
		while(data.waitToDefenseRobGuestList.Count > 0 && SendFreeClerk(FairClerkBehaviorType.defenseRobGuest)){}
		while(data.waitToDefenseBoxList.Count > 0 && SendFreeClerk(FairClerkBehaviorType.defenseBox)){}
		while(data.emptyCasePropsList.Count > 0 && SendFreeClerk(FairClerkBehaviorType.shelves)){}
		while(data.waitToFixBoxList.Count > 0 && SendFreeClerk(FairClerkBehaviorType.fixBox)){}
		while(data.waitToDestructionBoxList.Count > 0 && SendFreeClerk(FairClerkBehaviorType.destructionBox)){}
		while(data.waitToRobGuestList.Count > 0 && SendFreeClerk(FairClerkBehaviorType.robGuest)){}
	}

	/// <summary>
	/// Sends the longest-free clerk; false when nobody is free.
	/// </summary>
	bool SendFreeClerk(FairClerkBehaviorType type){
		if(freeClerkList.Count <= 0){
			return false;
		}
		FairClerkEntity clerkEty = freeClerkList[0];
		freeClerkList.RemoveAt(0);
		clerkEty.ChangeBehavior(type);
		return true;
	}
}
