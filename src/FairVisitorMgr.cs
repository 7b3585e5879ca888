/*
 * Runs visitor and bus traffic for a fair. InitFairData loads the bus schedule, StartFair
 * subscribes to game-time and free-counter events and starts the per-frame chain, and StopFair
 * removes them. Update calls one multicast delegate holding CreateNewVisitor plus each created
 * visitor's and bus's Update; RecoveryVisitor and RecoveryBus take entities back out. A bus is
 * created when the game hour equals the next scheduled hour.
 */
using System.Collections.Generic;

public class FairVisitorMgr {

	public List<FairVisitorEntity> visitorList;
	public List<FairVisitorBusEntity> busList;

	FairManager fairMgr;
	GameManager gameMgr;

	/// <summary>
	/// Remaining bus hours once the first has been moved into visitorWaveTime.
	/// </summary>
	List<int> busSchedule;

	/// <summary>
	/// Hour of the next bus; -1 once the schedule is used up.
	/// </summary>
	int visitorWaveTime;

	public FairStoreUI storeUI;

	System.Action updateFun;

	public FairVisitorMgr(FairStoreUI _storeUI){
		storeUI = _storeUI;

		busList = new List<FairVisitorBusEntity>();
		visitorList = new List<FairVisitorEntity>();

		fairMgr = BaseSingle<FairManager> .GetInstance();

		gameMgr = BaseSingle<GameManager>.GetInstance();
	}

	/// <summary>
	/// 初始化集市相关数据
	/// </summary>
	public void InitFairData(){
		// The schedule must hold at least one hour, since index 0 is read unchecked.
		busSchedule = FairFormulaUtility.GetVisitorBusInterval();
		visitorWaveTime = busSchedule[0];
		busSchedule.RemoveAt(0);
	}
	
	/// <summary>
	/// 清空集市相关数据
	/// </summary>
	public void CleanFairData(){
		CleanVisitor();
		CleanVisitorBus();
	}


	/// <summary>
	/// 开始集市处理 开始监听时分
	/// </summary>
	public void StartFair(){
		gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
		//监听是否有工作间是空格
		BaseSingle<EventManager>.GetInstance().AddListener("HAS_WORK_COUNTER",OnHasWorkCounterHandle);
		// CreateNewVisitor then runs every frame while the fair is open, draining each store's
		// queued visitor types.
		updateFun += CreateNewVisitor;
	}
	
	/// <summary>
	/// 结束集市处理 关闭监听
	/// </summary>
	public void StopFair(){
		gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
		BaseSingle<EventManager>.GetInstance().RemoveListener("HAS_WORK_COUNTER",OnHasWorkCounterHandle);
		updateFun = null;
	}

	/// <summary>
	/// 有工作间处理
	/// </summary>
	/// <param name="e">E.</param>
	void OnHasWorkCounterHandle(EventData e){
		FairStoreEntityData data = e.GetParameter<FairStoreEntityData>("fsDA");
		// Iterating a copy lets each FineWorkCounter call alter the store's waiting list without
		// breaking the loop.
		if(data.waitToPaymentVisitorList.Count > 0){
			List<FVPaymentBehavior> tempList = new List<FVPaymentBehavior>(data.waitToPaymentVisitorList);
			foreach (FVPaymentBehavior item in tempList) {
				item.FineWorkCounter();
			}
		}else{
			BaseSingle<EventManager>.GetInstance().Send("NO_VISITOR_PAYMENT");
		}

	}

	public void Update(){
		if(updateFun != null){
			updateFun();
		}
	}


	/// <summary>
	/// 创建新的顾客（进入商场时刻用）
	/// </summary>
	void CreateNewVisitor(){
		List<FairStoreEntityData> storeEtyList = fairMgr.storeList;
		foreach (FairStoreEntityData item in storeEtyList) {
			List<int> visitorTypeList = item.readyVisitorList;
			// Every queued type becomes a visitor in the same frame; the list is consumed from the
			// front and is empty afterwards until refilled.
			while(visitorTypeList.Count > 0){
				//创建顾客数据
				FairVisitorEntityData visitorData = new FairVisitorEntityData ();
				visitorData.id = BaseSingle<VisitorManager>.GetInstance().GetRandomVisitorIdWithType(visitorTypeList[0]);
				visitorTypeList.RemoveAt(0);
				visitorData.storeIndex = item.storeIndex;
				// Purchase targets come from the fair manager for this visitor's type and store;
				// shoppingDic starts empty.
				visitorData.targetDic = fairMgr.CheckFairCrowdBuyProps(visitorData.vVO.type,item);
				visitorData.shoppingDic = new Dictionary<int, int> ();
				
				//创建顾客实体
				FairVisitorEntity visitorEty = new FairVisitorEntity (visitorData, this);
				visitorEty.SetParent(storeUI.streetLayer);
				// Street visitors enter at x -440 in the getDown behavior and are hooked into
				// updateFun so they move every frame.
				visitorEty.transform.anchoredPosition = new UnityEngine.Vector2(-440,-25);
				visitorEty.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();
				visitorEty.ChangeBehavior(FairVisitorBehaviorType.getDown);
				
				visitorList.Add(visitorEty);
				updateFun += visitorEty.Update;
			}
		}
	}

	/// <summary>
	/// 创建一台公交车
	/// </summary>
	void CreateVisitorBus(){
		FairVisitorBusEntityData busData = new FairVisitorBusEntityData ();
		
		FairVisitorBusEntity busEty = new FairVisitorBusEntity (busData, this);
		busEty.SetParent(storeUI.streetLayer);
		// First sibling draws the bus behind the visitors on the street layer; it starts at x
		// -550.
		busEty.transform.SetAsFirstSibling();
		busEty.transform.anchoredPosition = new UnityEngine.Vector2(-550,-25);
		busEty.ChangeBehavior(FairVisitorBusBehaviorType.visitorBus);
		
		busList.Add(busEty);
		updateFun += busEty.Update;
	}

	/// <summary>
	/// 通过编号 创建公交成员
	/// </summary>
	/// <param name="storeIndex">Store index.</param>
	/// <param name="type">Type.</param>
	public void CreateBusVisitor(int storeIndex,int type){
		FairStoreEntityData storeData = fairMgr.GetFairStoreData(storeIndex);
		//创建顾客数据
		FairVisitorEntityData visitorData = new FairVisitorEntityData ();
		visitorData.id = BaseSingle<VisitorManager>.GetInstance().GetRandomVisitorIdWithType(type);
		visitorData.storeIndex = storeIndex;
		visitorData.targetDic = fairMgr.CheckFairCrowdBuyProps(visitorData.vVO.type,storeData);
		visitorData.shoppingDic = new Dictionary<int, int> ();
		
		//创建顾客实体
		FairVisitorEntity visitorEty = new FairVisitorEntity (visitorData, this);
		visitorEty.SetParent(storeUI.streetLayer);
		// Unlike street visitors, these appear at x 0.
		visitorEty.transform.anchoredPosition = new UnityEngine.Vector2(0,-25);
		visitorEty.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();
		visitorEty.ChangeBehavior(FairVisitorBehaviorType.getDown);
		
		visitorList.Add(visitorEty);
		updateFun += visitorEty.Update;
	}
	
	/// <summary>
	/// 游戏时间改变处理
	/// </summary>
	/// <param name="e">E.</param>
	void OnGameTimeChangeHandle(EventData e){
		// With a schedule of 9, 13, 17, hour 9 is taken at init; at hour 9 a bus leaves and 13
		// becomes next, and after 17 the value turns -1 and no more buses come.
		if(visitorWaveTime != -1){
			if(gameMgr.GetCurrHour() == visitorWaveTime){
				CreateVisitorBus();
				if(busSchedule.Count > 0){
					visitorWaveTime = busSchedule[0];
					busSchedule.RemoveAt(0);
				}else{
					visitorWaveTime = -1;
				}
			}
		}
		
	}


	/// <summary>
	/// 设置顾客层级(层级0为商店后面 员工区   1为商店柜台  2为商店外面)
	/// </summary>
	/// <param name="visitorEty">Visitor ety.</param>
	/// <param name="storeIndex">Store index.</param>
	/// <param name="layerIndex">Layer index.</param>
	public void SetVisitorLayer(FairVisitorEntity visitorEty,int storeIndex,int layerIndex){
		FairStoreEntityData storeDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(storeIndex);
		FairStoreLaneUI storeUI = storeDA.assets;

		UnityEngine.Vector2 pos = visitorEty.transform.anchoredPosition;
		pos.y = 0;
		// Odd stores use +1, even -1. Layer 0 goes to the shelf layer at the store's shelf y and x
		// -440*index, layer 1 to the counter at 440*index, and any other value to the front layer,
		// keeping x with y reset to 0.
		int index = -1;
		if(storeIndex % 2 == 1){
			index = 1;
		}
		if(layerIndex == 0){
			visitorEty.SetParent(storeUI.visitorShelflayer);
			// this.storeUI is the manager's FairStoreUI, not the local lane UI of the same name.
			pos.y = this.storeUI.visitorShelfPosYDic[storeIndex];
			pos.x = -440 * index;
		}else if(layerIndex == 1){
			visitorEty.SetParent(storeUI.counterlayer);
			pos.x = 440 * index;
		}else {
			visitorEty.SetParent(storeUI.visitorFrontlayer);
		}
		visitorEty.transform.anchoredPosition = pos;
		visitorEty.storeIndex = storeIndex;
		visitorEty.layerIndex = layerIndex;
	}

	/// <summary>
	/// 回收公交车
	/// </summary>
	/// <param name="busEty">Bus ety.</param>
	public void RecoveryBus(FairVisitorBusEntity busEty){
		// Removing from updateFun before CleanUp keeps a cleaned entity from being updated again.
		busList.Remove(busEty);
		updateFun -= busEty.Update;
		busEty.CleanUp();
		busEty = null;
	}

	/// <summary>
	/// 回收顾客
	/// </summary>
	/// <param name="visitorEty">Visitor ety.</param>
	public void RecoveryVisitor(FairVisitorEntity visitorEty){
		visitorList.Remove(visitorEty);
		updateFun -= visitorEty.Update;
		visitorEty.CleanUp();
		visitorEty = null;
	}

	/// <summary>
	/// 清理顾客
	/// </summary>
	void CleanVisitor(){
		foreach (FairVisitorEntity item in visitorList) {
			item.CleanUp();
		}
		visitorList.Clear();
	}

	/// <summary>
	/// 清理公交车
	/// </summary>
	void CleanVisitorBus(){
		foreach (FairVisitorBusEntity item in busList) {
			item.CleanUp();
		}
		busList.Clear();
	}



	/// <summary>
	/// 获取盒子位置
	/// </summary>
	/// <returns>The store box position.</returns>
	/// <param name="_storeIndex">Store index.</param>
	/// <param name="_boxIndex">Box index.</param>
	public float GetStoreBoxPos(int _storeIndex,int _boxIndex){
		// Odd stores read three entries further on: store 1 box 0 uses key 3, store 2 box 0 uses
		// key 0.
		if(_storeIndex % 2 == 1){
			_boxIndex += 3;
		}
		return storeUI.casePropsPosXDic[_boxIndex];
	}
}
