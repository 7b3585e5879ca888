/*
 * Holds the entire mutable state of one game as plain public fields: the clock, money and coins,
 * warehouse and shop-floor contents, clerks, suppliers, plans, feedback, unlock lists and the
 * current guide, news, talent and plan. The class has no logic. GameManager.StartNewGame creates
 * it and assigns every collection, and all reads and writes then go through GameManager's
 * accessors. Any collection not assigned stays null.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏数据
/// </summary>
public class GameData {
	/// <summary>
	/// Committed game time, in the same units as GameConst.OneHourSec and OneDaySec.
	/// </summary>
	public int time;
	public int money;
	public int coin;
	/// <summary>
	/// Time added but not yet folded into time. GameManager's runner handler adds it to time and
	/// then zeroes it.
	/// </summary>
	public int addTime;
	public int storeRank;
	public Dictionary<int, StorePropsInfoData> storePropsDic;
	public Dictionary<int, StoreCaseInfoData> storeCaseDic;
	public Dictionary<int, StoreVisitorInfoData> storeVisitorDic;
	public List<StoreFloorEntityData> storeFloorEtyList;
	public List<StoreFrontCaseEntityData> storeFrontCaseEtyList;
	public Dictionary<int, ClerkData> storeClerkDic;
	public List<ClerkData> outClerkList;
	public int clerkIdNumber;
	public int clerkInitSoure;
	public int maxClerkCount;
	public int clerkRefreshTime;
	public int clerkRefreshInterval;
	public Dictionary<int, int> massesPraiseDic;
	public Dictionary<int, SupplierData> supplierDic;
	public List<int> fairUnlockPropsList;
	public List<int> openSupplierList;
	public List<int> noviceList;
	public Dictionary<int, PlanData> storePlanDic;
	public List<FeedbackData> todayFeedbackList;
	public List<FeedbackData> yesterdayFeedbackList;
	public List<int> openSceneList;
	public List<int> openCaseSupplierList;
	public List<int> openBuyCaseList;
	public List<int> newBuyCaseList;
	public List<int> openNewsList;
	public Dictionary<string, TalentData> storeTalentDic;
	public int storeBaseCapacity;
	public float caseMaintainProportion;
	public int storeBasePop;
	public int storeFirstFloorAddPop;
	public List<int> openFunction;
	public List<StoreIncomeData> incomeList;
	public GuideData currGuide;
	public NewsData currNews;
	public TalentData currTalent;
	public PlanData currPlan;
	public List<string> gamePrefs;
	public int totalTurnoverExp;
	public int turnoverLV;
	/// <summary>
	/// Profit waiting to be added to today's income. CheckTurnoverLevel does this and then clears
	/// it.
	/// </summary>
	public int addTurnoverExp;
}
