using System.Collections.Generic;

/// <summary>
/// 集市商店管理 创建并驱动四个摊位的实体
/// </summary>
public class FairStoreMgr {

	public List<FairStoreEntity> storeList;

	public FairStoreUI storeUI;

	FairManager fairMgr;

	System.Action updateFun;

	public FairStoreMgr(FairStoreUI _storeUI){
		storeUI = _storeUI;

		storeList = new List<FairStoreEntity>();

		fairMgr = BaseSingle<FairManager>.GetInstance();
	}

	/// <summary>
	/// 初始化集市相关数据 每个摊位数据一个实体
	/// </summary>
	public void InitFairData(){
		CleanFairData();
		foreach (FairStoreEntityData item in fairMgr.storeList) {
			storeList.Add(new FairStoreEntity(item, this));
		}
	}

	/// <summary>
	/// 清空集市相关数据
	/// </summary>
	public void CleanFairData(){
		foreach (FairStoreEntity item in storeList) {
			item.CleanUp();
		}
		storeList.Clear();
	}

	/// <summary>
	/// 开始集市
	/// </summary>
	public void StartFair(){
		foreach (FairStoreEntity item in storeList) {
			// Sales and heat move the ranks during the fair (FairRankItemUI follows sellRank).
			item.data.OnSellCountChange.AddListener(OnStoreValueChangeHandle);
			item.data.OnStoreHeatChange.AddListener(OnStoreValueChangeHandle);
			item.ChangeBehavior(FairStoreBehaviorType.activity);
			item.StartFair();
			updateFun += item.Update;
		}
	}

	/// <summary>
	/// 结束集市 停止所有摊位的更新
	/// </summary>
	public void StopFair(){
		foreach (FairStoreEntity item in storeList) {
			item.data.OnSellCountChange.RemoveListener(OnStoreValueChangeHandle);
			item.data.OnStoreHeatChange.RemoveListener(OnStoreValueChangeHandle);
			item.StopFair();
		}
		updateFun = null;
	}

	/// <summary>
	/// 销量或人气改变 刷新排名
	/// </summary>
	void OnStoreValueChangeHandle(EventData e){
		fairMgr.RefreshStoreRank();
	}

	public void Update(){
		if(updateFun != null){
			updateFun();
		}
	}

	/// <summary>
	/// 获取盒子位置
	/// </summary>
	/// <returns>The store box position.</returns>
	/// <param name="_storeIndex">Store index.</param>
	/// <param name="_boxIndex">Box index.</param>
	public float GetStoreBoxPos(int _storeIndex,int _boxIndex){
		// Odd stores use the next three slots of the table, as FairVisitorMgr.GetStoreBoxPos does.
		if(_storeIndex % 2 == 1){
			_boxIndex += 3;
		}
		return storeUI.casePropsPosXDic[_boxIndex];
	}
}
