using System.Collections.Generic;

/// <summary>
/// 布置商店货投 每次集市开始添加假货
/// </summary>
public class FairStoreDeployMgr {

	EventManager eventMgr;

	FairStoreEntity storeEty;

	public FairStoreDeployMgr(FairStoreEntity _storeEty){
		storeEty = _storeEty;
		eventMgr = BaseSingle<EventManager>.GetInstance();
	}

	/// <summary>
	/// 开始集市
	/// </summary>
	public void StartFair(){
		// Boxes are filled before the listeners are added, so the start-up fill raises no box
		// events of its own here.
		InitStoreBox();

		//集市中修复箱子
		eventMgr.AddListener("FAIR_FIX_BOX_RESULT",OnFixBoxResultHandle);
		eventMgr.AddListener("FAIR_BOX_SELL_OUT",OnBoxSellOutHandle);
	}
	
	/// <summary>
	/// 结束集市
	/// </summary>
	public void StopFair(){
		// Must mirror StartFair exactly; a missed removal leaves this store handling events after
		// the fair ends.
		eventMgr.RemoveListener("FAIR_FIX_BOX_RESULT",OnFixBoxResultHandle);
		eventMgr.RemoveListener("FAIR_BOX_SELL_OUT",OnBoxSellOutHandle);
	}

	/// <summary>
	/// 卖出等级改变处理
	/// </summary>
	/// <param name="e">E.</param>
	void OnSellRankChnageHandle(EventData e){ 
		DeployAttackStore();//等级改变无法执行发起攻击
		storeEty.executeMgr.ExecuteAttackStore();//检测商店攻击状态
	}

	/// <summary>
	/// 热度等级改变处理
	/// </summary>
	/// <param name="e">E.</param>
	void OnHeatRankChangeHandle(EventData e){
		DeployAttackStore();//等级改变无法执行发起攻击
		storeEty.executeMgr.ExecuteAttackStore();//检测商店攻击状态
	}

	/// <summary>
	/// 商店售出一个盒子处理：如果盒子的编号和商店编号一致，从假商品的列表里拿出一个给盒子，删除盒子记录
	/// </summary>
	/// <param name="e">E.</param>
	void OnBoxSellOutHandle(EventData e){
		FairStoreBoxEntityData data = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
		// Every store gets the event for every box, so only the owner refills it. Our stall has no
		// deploy manager, so its box is reset by the others; a rival's box is left to its owner.
		if(data.storeIndex == storeEty.data.storeIndex){//如果是自己的盒子
			List<FairPropsInfoData> emptyList = storeEty.data.propsList;
			foreach (FairPropsInfoData item in emptyList) {
				// First goods not on sale win, in propsList order.
				if(!item.IsOnSell){
					data.SetProps(item.id);//从假货中拿一个，做盒子重置
					data.itemUI.SetData(data);
					storeEty.data.emptyCasePropsList.Add(item);//售出的盒子物品重新加在空货架列表
					storeEty.executeMgr.ExecuteShelves();//尝试补货
					// Returning here skips the reset below; the reset runs when the box is ours or
					// no free goods are left.
					return;
				}
			}
		}else if(data.storeIndex != 0) return;
		//如果没有符合条件的假货了，就重置盒子
		data.propsID = -1;
		data.openTime = 0;
		data.itemUI.SetData(data);
	}

	/// <summary>
	/// 修复箱子处理
	/// </summary>
	/// <param name="e">E.</param>
	void OnFixBoxResultHandle(EventData e){
		FairStoreBoxEntityData data = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
		// Same refill as a sale, but a repaired box with no free goods is left as it is.
		if(data.storeIndex == storeEty.data.storeIndex){//如果是自己的盒子
			List<FairPropsInfoData> emptyList = storeEty.data.propsList;
			foreach (FairPropsInfoData item in emptyList) {
				if(!item.IsOnSell){
					data.SetProps(item.id);//从假货中拿一个，做盒子重置
					data.itemUI.SetData(data);
					storeEty.data.emptyCasePropsList.Add(item);//售出的盒子物品重新加在空货架列表
					storeEty.executeMgr.ExecuteShelves();//尝试补货
					return;
				}
			}
		}
	}


	/// <summary>
	/// 初始化布置箱子
	/// </summary>
	void InitStoreBox(){
		// A copy, so goods can be taken off one by one without touching the store's own list.
		List<FairPropsInfoData> tempItemList = new List<FairPropsInfoData>(storeEty.data.propsList);//临时表存货架商品列表
		FairStoreBoxEntityData tempBoxData;
		FairPropsInfoData tempPropsData;
		foreach (FairStoreBoxEntityData item in storeEty.data.boxList) {
			// With fewer goods than boxes the remaining boxes stay unfilled.
			if(tempItemList.Count <= 0) break;
			tempPropsData = tempItemList[0];
			tempItemList.Remove(tempPropsData);
			item.SetProps(tempPropsData.id);
			item.itemUI.SetData(item);
			storeEty.data.emptyCasePropsList.Add(tempPropsData);//将布置好的物品加在空货架物品列表末尾
		}
		storeEty.executeMgr.ExecuteShelves();//开局尝试补货
	}



	/// <summary>
	/// 部署攻击商店目标
	/// </summary>
	public void DeployAttackStore(){
		storeEty.data.waitToDestructionBoxList.Clear();
		storeEty.data.waitToRobGuestList.Clear();

		int sell = storeEty.data.sellRank;
		int heat = storeEty.data.heatRank;
		// A lower rank number here picks robbing visitors; equal ranks fall through to breaking
		// boxes.
		if(sell < heat){
			DeployRobGuest();
		}else{
			DeployDestructionBox();
		}
	}

	/// <summary>
	/// 部署攻击抢劫
	/// </summary>
	void DeployRobGuest(){
		//暂时随机占比
		Dictionary<int,int> dic = new Dictionary<int, int>();
		// Weights add up to 100, so the roll below picks rank 1 with 65%, 2 with 20%, 3 with 10%,
		// 4 with 5%.
		dic[1] = 65;
		dic[2] = 20;
		dic[3] = 10;
		dic[4] = 5;
		// Walks the weights, taking off each one until the roll fits, e.g. 80 → 80-65=15, 15<20 →
		// rank 2.
		int index = UnityEngine.Random.Range(0,100);
		int targetKey = 0;
		foreach (var key in dic.Keys) {
			if(index < dic[key]){
				targetKey = key;
				break;
			}
			index -= dic[key];
		}

		// A store never targets its own heat rank; the roll is not repeated, so nothing is queued
		// this time.
		if(targetKey != storeEty.data.heatRank){//如果热度等级卡到热度了直接不执行
			//取所有相应等级的商店为白名单
			List<FairStoreEntityData> stores = new List<FairStoreEntityData>(BaseSingle<FairManager>.GetInstance().storeList);
			for (int i = stores.Count - 1; i >= 0; i--) {
				if(stores[i].heatRank != targetKey){
					stores.RemoveAt(i);
				}
			}
			// Picks at random among matching stores, dropping any already being robbed; none left
			// means no target.
			while(stores.Count > 0){
				FairStoreEntityData target = stores[UnityEngine.Random.Range(0,stores.Count)];
				if(!target.isRobGuest){
					storeEty.data.waitToRobGuestList.Add(target);
					break;
				}
				stores.Remove(target);//剔除可能不符合条件的商店
			}
		}
	}
	
	/// <summary>
	/// 部署攻击盒子
	/// </summary>
	void DeployDestructionBox(){
		Dictionary<int,int> dic = new Dictionary<int, int>();
		dic[1] = 65;
		dic[2] = 20;
		dic[3] = 10;
		dic[4] = 5;
		int index = UnityEngine.Random.Range(0,100);
		int targetKey = 0;
		foreach (var key in dic.Keys) {
			if(index < dic[key]){
				targetKey = key;
				break;
			}
			index -= dic[key];
		}

		// A store never targets its own sell rank; nothing is queued in that case.
		if(targetKey != storeEty.data.sellRank){//如果卖出等级卡到卖出的直接不执行
			//取所有相应等级的商店
			List<FairStoreEntityData> stores = new List<FairStoreEntityData>(BaseSingle<FairManager>.GetInstance().storeList);
			for (int i = stores.Count - 1; i >= 0; i--) {
				if(stores[i].sellRank != targetKey){
					stores.RemoveAt(i);
				}
			}
			// One store is picked at random; if none of its boxes is incomplete and intact, no box
			// is queued even if other stores qualify.
			if(stores.Count > 0){
				FairStoreEntityData target = stores[UnityEngine.Random.Range(0,stores.Count)];
				List<FairStoreBoxEntityData> boxs = new List<FairStoreBoxEntityData>(target.boxList);
				while(boxs.Count > 0){
					FairStoreBoxEntityData weakest = boxs[UnityEngine.Random.Range(0,boxs.Count)];
					if(weakest.isInComplete && !weakest.isDestroy){
						storeEty.data.waitToDestructionBoxList.Add(weakest);
						break;
					}
					boxs.Remove(weakest);
				}
			}
		}
	}
}
