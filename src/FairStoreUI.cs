using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 集市摊位界面组件：四条摊位、街道和提示层，以及摊位和顾客的管理
/// </summary>
public class FairStoreUI : BaseUI {

	#region 视图
	/// <summary>
	/// 街道层 顾客和公交车
	/// </summary>
	public RectTransform streetLayer;
	/// <summary>
	/// 提示层 在所有摊位之上
	/// </summary>
	public RectTransform tipsLayer;
	/// <summary>
	/// 摊位 下标即摊位编号
	/// </summary>
	private List<FairStoreLaneUI> laneList;
	#endregion

	#region 数据
	/// <summary>
	/// 顾客管理
	/// </summary>
	public FairVisitorMgr visitorMgr;
	/// <summary>
	/// 摊位管理
	/// </summary>
	private FairStoreMgr storeMgr;

	private FairManager fairMgr;
	#endregion

	#region 站位
	/// <summary>
	/// 顾客货架层的高度 (摊位编号)
	/// </summary>
	public Dictionary<int, float> visitorShelfPosYDic;
	/// <summary>
	/// 店员货架层的高度 (摊位编号)
	/// </summary>
	public Dictionary<int, float> clerkShelfPosYDic;
	/// <summary>
	/// 箱子前的站位 0-2双数摊位 3-5单数摊位
	/// </summary>
	public Dictionary<int, float> casePropsPosXDic;
	/// <summary>
	/// 收银台的站位 (摊位编号)
	/// </summary>
	public Dictionary<int, float> paymentPosXDic;
	/// <summary>
	/// 发传单的站位 (摊位编号)
	/// </summary>
	public Dictionary<int, float> sendLeafletsPosXDic;
	#endregion

	public FairStoreUI(GameObject _assets) : base(_assets) {
	}

	protected override void InitUI() {
		base.InitUI();

		streetLayer = GetComponentByChild<RectTransform>("streetLayer");
		tipsLayer = GetComponentByChild<RectTransform>("tipsLayer");

		laneList = new List<FairStoreLaneUI>();
		for (int i = 1; i <= 4; i++) {
			laneList.Add(new FairStoreLaneUI(transfrom.Find("FairStoreLaneUI" + i).gameObject));
		}

		// Odd stalls are mirrored: their back doors, boxes and counter sit on the other side.
		visitorShelfPosYDic = new Dictionary<int, float>();
		clerkShelfPosYDic = new Dictionary<int, float>();
		paymentPosXDic = new Dictionary<int, float>();
		sendLeafletsPosXDic = new Dictionary<int, float>();
		for (int i = 0; i < 4; i++) {
			visitorShelfPosYDic.Add(i, 20);
			clerkShelfPosYDic.Add(i, 40);
			paymentPosXDic.Add(i, i % 2 == 0 ? -300 : 300);
			sendLeafletsPosXDic.Add(i, i % 2 == 0 ? 200 : -200);
		}
		casePropsPosXDic = new Dictionary<int, float>();
		casePropsPosXDic.Add(0, 120);
		casePropsPosXDic.Add(1, 220);
		casePropsPosXDic.Add(2, 320);
		casePropsPosXDic.Add(3, -120);
		casePropsPosXDic.Add(4, -220);
		casePropsPosXDic.Add(5, -320);

		visitorMgr = new FairVisitorMgr(this);
		storeMgr = new FairStoreMgr(this);

		fairMgr = BaseSingle<FairManager>.GetInstance();
	}

	/// <summary>
	/// 初始化集市数据
	/// </summary>
	public void InitFairData() {
		// Lanes take their data first: SetData builds the box items the stalls fill at StartFair.
		List<FairStoreEntityData> list = fairMgr.storeList;
		for (int i = 0; i < laneList.Count; i++) {
			laneList[i].SetData(list[i]);
			laneList[i].InitFairData();
		}
		storeMgr.InitFairData();
		visitorMgr.InitFairData();
	}

	/// <summary>
	/// 清空集市数据
	/// </summary>
	public void CleanFairData() {
		visitorMgr.CleanFairData();
		storeMgr.CleanFairData();
		foreach (FairStoreLaneUI item in laneList) {
			item.CleanFairData();
		}
	}

	/// <summary>
	/// 开始集市
	/// </summary>
	public void StartFair() {
		foreach (FairStoreLaneUI item in laneList) {
			item.StartFair();
		}
		storeMgr.StartFair();
		visitorMgr.StartFair();
	}

	/// <summary>
	/// 结束集市
	/// </summary>
	public void StopFair() {
		foreach (FairStoreLaneUI item in laneList) {
			item.StopFair();
		}
		storeMgr.StopFair();
		visitorMgr.StopFair();
	}

	public void Update() {
		storeMgr.Update();
		visitorMgr.Update();
	}

	/// <summary>
	/// 隐藏顾客
	/// </summary>
	public void HideEntity() {
		foreach (FairStoreLaneUI item in laneList) {
			item.HideEntity();
		}
		streetLayer.gameObject.SetActive(false);
	}

	/// <summary>
	/// 显示顾客
	/// </summary>
	public void ShowEntity() {
		foreach (FairStoreLaneUI item in laneList) {
			item.ShowEntity();
		}
		streetLayer.gameObject.SetActive(true);
	}
}
