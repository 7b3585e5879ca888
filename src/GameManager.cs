/*
 * Singleton that owns the current GameData and gives the other managers access to it. StartNewGame
 * builds fresh state and then asks those managers to initialize, so it must run before any
 * accessor, because every accessor dereferences gameData. Changes to time and profit are deferred:
 * AddGameTime and AddStoreProfit only record pending amounts and start playerStateRunner.
 * PlayerStateRunnerHandle then checks for turnover level-ups, fires hour and day events, refreshes
 * the clerk pool and daily income, and commits the pending time. Each event dispatcher is created
 * lazily by its property getter, and setters dispatch only if a dispatcher already exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameManager : BaseSingle<GameManager> {

	/// <summary>
	/// Null until StartNewGame runs.
	/// </summary>
	private GameData gameData;
	private GameRunner playerStateRunner;
	private EventDispatcher<EventData> onMyClerkChangeDispatcher;//我的店铺内员工数量变化时
	private EventDispatcher<EventData> onGameDayChangeDispatcher;//游戏内天数变化时
	private EventDispatcher<EventData> onGameTimeChangeDispatcher;//游戏内小时变化时
	private EventDispatcher<EventData> onMoneyChangeDispatcher;//钱数变化时
	private EventDispatcher<EventData> onCoinChangeDispatcher;//钻石数变化时

	public GameManager() {
		// Bound to PlayerStateRunnerHandle. AddGameTime and the AddStoreProfit setter call Start
		// on it so that pending changes get processed.
		this.playerStateRunner = new GameRunner(PlayerStateRunnerHandle, 0f, 0f, 1);
	}

	//开始新游戏
	public void StartNewGame() {
		this.gameData = new GameData();
		this.gameData.time = ConfigManager.defaultStartTime;
		this.gameData.money = ConfigManager.defaultMoney;
		this.gameData.coin = ConfigManager.defaultCoin;
		this.gameData.storeRank = 1000;
		this.gameData.storePropsDic = new Dictionary<int, StorePropsInfoData>();
		this.gameData.storeCaseDic = new Dictionary<int, StoreCaseInfoData>();
		this.gameData.storeVisitorDic = new Dictionary<int, StoreVisitorInfoData>();
		this.gameData.storeFloorEtyList = new List<StoreFloorEntityData>();
		this.gameData.storeFrontCaseEtyList = new List<StoreFrontCaseEntityData>();
		this.gameData.storeClerkDic = new Dictionary<int, ClerkData>();
		this.gameData.clerkIdNumber = 0;
		this.gameData.clerkInitSoure = 0;
		this.gameData.maxClerkCount = ConfigManager.defaultClerkCount;
		this.gameData.clerkRefreshTime = 0;
		this.gameData.clerkRefreshInterval = GameConst.OneWeekSec;
		this.gameData.massesPraiseDic = new Dictionary<int, int>();
		this.gameData.supplierDic = new Dictionary<int, SupplierData>();
		this.gameData.fairUnlockPropsList = new List<int>();
		this.gameData.openSupplierList = new List<int>();
		this.gameData.noviceList = new List<int>();
		this.gameData.storePlanDic = new Dictionary<int, PlanData>();
		this.gameData.todayFeedbackList = new List<FeedbackData>();
		this.gameData.yesterdayFeedbackList = new List<FeedbackData>();
		this.gameData.openSceneList = new List<int>();
		this.gameData.openCaseSupplierList = new List<int>();
		this.gameData.openBuyCaseList = new List<int>();
		this.gameData.newBuyCaseList = new List<int>();
		this.gameData.storeTalentDic = new Dictionary<string, TalentData>();
		this.gameData.openNewsList = new List<int>();
		this.gameData.storeBasePop = ConfigManager.storeBasePop;
		this.gameData.storeFirstFloorAddPop = 0;
		this.gameData.caseMaintainProportion = 1f;
		this.gameData.storeBaseCapacity = ConfigManager.storeBaseCapacity;
		this.gameData.openFunction = new List<int>();
		this.gameData.incomeList = new List<StoreIncomeData>();
		this.gameData.gamePrefs = new List<string>();
		this.gameData.outClerkList = ClerkFormulaUtility.CreateClerkDataList(this.ClerkInitSoure);
		// This is an absolute game time, compared against GamePassTime, not an offset from the
		// start time. If defaultStartTime is already past one interval, the pool regenerates at
		// the first day change.
		this.gameData.clerkRefreshTime = this.gameData.clerkRefreshInterval;
		// AddNewClerk gives this starting clerk id 0, because clerkIdNumber was just set to 0.
		ClerkData cDA = ClerkFormulaUtility.Get李狗蛋Data();
		AddNewClerk(cDA);
		// The manager inits run only after every collection above exists.
		BaseSingle<SceneManager>.GetInstance().InitGameScene();
		BaseSingle<PlanManager>.GetInstance().InitStorePlan();
		BaseSingle<VisitorManager>.GetInstance().InitStoreVisitor();
		BaseSingle<NoviceManager>.GetInstance().InitGameGuide();
		BaseSingle<TalentManager>.GetInstance().InitStorePlanTalent();
		BaseSingle<NewsManager>.GetInstance().InitGameNews();
		BaseSingle<FeedbackManager>.GetInstance().ConfirmTodayFeedbackEffect();
		MyStoreManager myStoreManager = BaseSingle<MyStoreManager>.GetInstance();
		myStoreManager.InitStoreProps();
		myStoreManager.InitStoreCase();
		myStoreManager.InitStoreInfo();
		myStoreManager.RefreshStoreCapacity();
		myStoreManager.RefreshPaymentFeedbackTime();
		// Creates the first income entry, which GetTodayIncomeData and CheckTurnoverLevel need,
		// since they read the last element of incomeList.
		CreateNewDayIncome();
		// Runs last because the setter opens level-1 suppliers through GetSupplier and
		// NewsManager, then checks which scenes to open.
		this.TurnoverLevel = 1;
	}

	//获取是否有祈祷内容
	public bool HasGamePrefs(string str) {
		if (this.gameData.gamePrefs.Contains(str)) {
			return true;
		}
		return false;
	}
	//添加祈祷值
	public void AddGamePrefs(string str) {
		// Duplicate entries are never added, so one Remove in RemoveGamePrefs clears an entry
		// completely.
		if (!this.gameData.gamePrefs.Contains(str)) {
			this.gameData.gamePrefs.Add(str);
		}
	}

	//移除祈祷值
	public void RemoveGamePrefs(string str) {
		this.gameData.gamePrefs.Remove(str);
	}

	//是否此功能已经开启
	public bool HasGameFunction(GameFunctionType type) {
		if (this.gameData.openFunction.Contains((int)type)) {
			return true;
		}
		return false;
	}

	//添加所开启的功能
	public void AddGameFunction(GameFunctionType type) {
		int itype = (int)type;
		if (!this.gameData.openFunction.Contains(itype)) {
			this.gameData.openFunction.Add(itype);
		}
	}

	//移除所开启的功能
	public void RemoveGameFunction(GameFunctionType type) {
		int itype = (int)type;
		// Does nothing if the function was never added.
		this.gameData.openFunction.Remove(itype);
	}

	/// <summary>
	/// Game time at which outClerkList is regenerated next. Only PlayerStateRunnerHandle and
	/// StartNewGame move it.
	/// </summary>
	public int ClerkRefreshTime{
		get{
			return this.gameData.clerkRefreshTime;
		}
	}

	//离散店员刷新时间间隔
	public int ClerkRefreshInterval{
		get{
			return this.gameData.clerkRefreshInterval;
		}set{
			this.gameData.clerkRefreshInterval = value;
		}
	}

	//店铺基础容量
	public int StoreBaseCapacity {
		get {
			return this.gameData.storeBaseCapacity;
		} set {
			this.gameData.storeBaseCapacity = value;
		}
	}

	//陈列柜缓存比例
	public float CaseMaintainProportion {
		get {
			return this.gameData.caseMaintainProportion;
		} set {
			this.gameData.caseMaintainProportion = value;
		}
	}

	//店铺热度
	public int StoreBasePop {
		get {
			return this.gameData.storeBasePop;
		} set {
			this.gameData.storeBasePop = value;
		}
	}

	//一层额外增加热度
	public int StoreFirstFloorAddPop {
		get {
			return this.gameData.storeFirstFloorAddPop;
		} set {
			this.gameData.storeFirstFloorAddPop = value;
		}
	}

	//开启新闻列表
	public List<int> GetOpenNewsList() {
		return this.gameData.openNewsList;
	}
	//当前新闻
	public NewsData CurrNewsData {
		get {
			return this.gameData.currNews;
		} set {
			this.gameData.currNews = value;
		}
	}

	//当前的天赋
	public TalentData CurrTalentData {
		get {
			return this.gameData.currTalent;
		} set {
			this.gameData.currTalent = value;
		}
	}

	//店铺内的天赋统计
	public Dictionary<string, TalentData> GetStoreTalentDic() {
		return this.gameData.storeTalentDic;
	}
	//当前的派活
	public GuideData CurrGuideData {
		get {
			return this.gameData.currGuide;
		} set {
			this.gameData.currGuide = value;
		}
	}
	//开启陈列柜供应商列表
	public List<int> GetOpenCaseSupplierList() {
		return this.gameData.openCaseSupplierList;
	}
	//今天上架的陈列柜
	public List<int> GetNewBuyCaseList() {
		return this.gameData.newBuyCaseList;
	}
	//开启陈列柜商品列表
	public List<int> GetOpenBuyCaseList() {
		return this.gameData.openBuyCaseList;
	}

	//开启场景列表
	public List<int> GetOpenSceneList() {
		return this.gameData.openSceneList;
	}


	//今日决算
	public List<FeedbackData> TodayFeedbackList {
		get {
			return this.gameData.todayFeedbackList;
		} set {
			this.gameData.todayFeedbackList = value;
		}
	}

	//昨日决算
	public List<FeedbackData> YesterdayFeedbackList {
		get {
			return this.gameData.yesterdayFeedbackList;
		}set {
			this.gameData.yesterdayFeedbackList = value;
		}
	}

	//获取顾客数据列表
	public Dictionary<int, StoreVisitorInfoData> GetStoreVisitorInfoDic() {
		return this.gameData.storeVisitorDic;
	}

	//当前的经营计划
	public PlanData CurrPlanData {
		get {
			return this.gameData.currPlan;
		} set {
			this.gameData.currPlan = value;
		}
	}

	//获取经营计划的列表
	public Dictionary<int, PlanData> GetStorePlanDic() {
		return this.gameData.storePlanDic;
	}


	//获取外出寻工作的店员
	public List<ClerkData> GetOutClerkList() {
		return this.gameData.outClerkList;
	}

	//做过此次引导没有
	public bool IsDoneNovice(int nID) {
		// Has a side effect: the first call for an id records it and returns false, and every
		// later call returns true. A plain query therefore also marks the guide as done.
		if (!this.gameData.noviceList.Contains(nID)) {
			this.gameData.noviceList.Add(nID);
			return false;
		} 
		return true;
	}

	//开启供应商列表
	public List<int> GetOpenSupplierList() {
		return this.gameData.openSupplierList;
	}

	//每天雇佣人员数量
	public int ClerkInitSoure {
		get {
			return this.gameData.clerkInitSoure;
		}set {
			this.gameData.clerkInitSoure = value;
		}
	}
	//玩家雇佣员工的最大数量
	public int MaxClerkCount {
		get {
			return this.gameData.maxClerkCount;
		}set {
			this.gameData.maxClerkCount = value;
			// A change in capacity notifies the same listeners as hiring or firing a clerk.
			if (null != this.onMyClerkChangeDispatcher) {
				this.onMyClerkChangeDispatcher.Dispatcher ();
			}
		}
	}

	//获取展销会开启的商品列表
	public List<int> GetFairUnlockPropsList() {
		return this.gameData.fairUnlockPropsList;
	}

	//获取供应商列表
	public Dictionary<int, SupplierData> GetSupplierDic() {
		return this.gameData.supplierDic;
	}

	//获取供应商
	public SupplierData GetSupplier(int id) {
		// Creates the supplier on a miss, so it never returns null and also adds the new entry to
		// supplierDic.
		SupplierData supplierDA = null;
		if (!this.gameData.supplierDic.TryGetValue (id, out supplierDA)) {
			supplierDA = new SupplierData ();
			supplierDA.id = id;
			supplierDA.sellCount = 0;
			supplierDA.isCorp = false;
			supplierDA.isNew = true;
			supplierDA.newList = new List<int>();
			this.gameData.supplierDic.Add (id, supplierDA);
		}
		return supplierDA;
	}

	//获取店面陈列柜实体数据列表
	public List<StoreFrontCaseEntityData> GetStoreFrontCaseEtyList() {
		return this.gameData.storeFrontCaseEtyList;
	}

	//获取店面建筑实体数据列表
	public List<StoreFloorEntityData> GetStoreFloorEtyList() {
		return this.gameData.storeFloorEtyList;
	}

	//获取仓库内道具信息数据的字典表
	public Dictionary<int, StorePropsInfoData> GetStorePropsInfoDic() {
		return this.gameData.storePropsDic;
	}

	//获取仓库内陈列柜的字典表
	public Dictionary<int, StoreCaseInfoData> GetStoreCaseInfoDic() {
		return this.gameData.storeCaseDic;
	}

	public EventDispatcher<EventData> OnMyClerkChange {
		get {
			if (null == this.onMyClerkChangeDispatcher) {
				this.onMyClerkChangeDispatcher = new EventDispatcher<EventData>();
			}
			return this.onMyClerkChangeDispatcher;
		}
	}

	//获取自己店内的店员信息
	public Dictionary<int, ClerkData> GetClerkDic() {
		return this.gameData.storeClerkDic;
	}
	//添加一名新员工
	public void AddNewClerk(ClerkData cDA) {
		// Ids come from a counter that only increases, so ids from removed clerks are never
		// reused. Any id already set on cDA is overwritten. Listeners are notified before the mood
		// and ability refreshes run.
		cDA.id = gameData.clerkIdNumber;
		++gameData.clerkIdNumber;
		gameData.storeClerkDic.Add (cDA.id, cDA);
		if (null != this.onMyClerkChangeDispatcher) {
			this.onMyClerkChangeDispatcher.Dispatcher ();
		}
		cDA.RefreshMoodTendency ();
		cDA.RefresStateAbliltyPlus ();
	}
	//踢除员工
	public void RemoveClerk(ClerkData cDA) {
		// Dispatches even when the id was not present.
		gameData.storeClerkDic.Remove (cDA.id);
		if (null != this.onMyClerkChangeDispatcher) {
			this.onMyClerkChangeDispatcher.Dispatcher ();
		}
	}

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public ClerkData GetClerk(int id) {
		ClerkData cDA = null;
		gameData.storeClerkDic.TryGetValue (id, out cDA);
		return cDA;
	}

	public int GetMassesPraise(int audType) {
		int praise = 0;
		// On a miss, stores 0 for this type and returns 0.
		if (!this.gameData.massesPraiseDic.TryGetValue(audType, out praise)) {
			this.gameData.massesPraiseDic.Add(audType, 0);
		}
		return praise;
	}

	public void SetMassesPraise(int audType, int value) {
		// The indexer adds the key or overwrites it.
		this.gameData.massesPraiseDic[audType] = value;
	}

	#region 时间相关

	public EventDispatcher<EventData> onGameDayChange {
		get {
			if (null == this.onGameDayChangeDispatcher) {
				this.onGameDayChangeDispatcher = new EventDispatcher<EventData>();
			}
			return this.onGameDayChangeDispatcher;
		}
	}

	public EventDispatcher<EventData> onGameTimeChange {
		get {
			if (null == this.onGameTimeChangeDispatcher) {
				this.onGameTimeChangeDispatcher = new EventDispatcher<EventData>();
			}
			return this.onGameTimeChangeDispatcher;
		}
	}

	//游戏时间
	public int GameTime {
		get {
			return this.gameData.time;
		}
	}
	//增加游戏时间
	public bool AddGameTime(int t) {
		// Only accumulates. time itself changes when the runner handler commits it, but
		// GamePassTime already includes the pending amount. Always returns true.
		this.gameData.addTime += t;
		this.playerStateRunner.Start();
		return true;
	}
	//获取增加游戏里的经历时间
	public int GamePassTime {
		get {
			// Committed time plus pending time, so every date helper below sees time that has not
			// yet been committed.
			return this.gameData.time + this.gameData.addTime;
		}
	}
	#endregion

	#region 货币相关

	//货币变化派发
	public EventDispatcher<EventData> onMoneyChange {
		get {
			if (null == this.onMoneyChangeDispatcher) {
				this.onMoneyChangeDispatcher = new EventDispatcher<EventData>();
			}
			return this.onMoneyChangeDispatcher;
		}
	}
	//钱
	public int Money { 
		get {
			return this.gameData.money;
		} set {
			// Unlike Coin, money is not clamped and may go negative.
			this.gameData.money = value;
			if (null != this.onMoneyChangeDispatcher) {
				this.onMoneyChangeDispatcher.Dispatcher();
			}
		}
	}

	//钻石
	public EventDispatcher<EventData> onCoinChange {
		get {
			if (null == this.onCoinChangeDispatcher) {
				this.onCoinChangeDispatcher = new EventDispatcher<EventData>();
			}
			return this.onCoinChangeDispatcher;
		}
	}

	public int Coin { 
		get {
			return this.gameData.coin;
		} set {
			// Negative values clamp to zero, so setting -5 stores 0.
			int temp = Mathf.Max (value, 0);
			this.gameData.coin = temp;
			if (null != this.onCoinChangeDispatcher) {
				this.onCoinChangeDispatcher.Dispatcher();
			}
		}
	}

	//店铺名气
	public int StoreRank {
		get {
			return this.gameData.storeRank;
		} set {
			this.gameData.storeRank = value;
		}
	}
	#endregion

	//获取当前游戏时间转换称为时间字符格式
	public string GetCurrDate() {
		return DateTimeUtility.FormatDate (this.GamePassTime);
	}

	//获取当前游戏时间转换称为时间字符格式
	public string GetCurrTime() {
		return DateTimeUtility.FormatTime (this.GamePassTime);
	}

	//获取当前游戏是第几小时
	public int GetCurrHour() {
		// The remainder gives the time within the day, and integer division gives the hour. For
		// example, two days plus 5.5 hours gives 5.
		return this.GamePassTime  % GameConst.OneDaySec / GameConst.OneHourSec;
	}

	//当前是第几天
	public int GetCurrDay() {
		return this.GamePassTime / GameConst.OneDaySec;
	}

	//当前是第几周
	public int GetCurrWeek() {
		return this.GamePassTime / GameConst.OneWeekSec;
	}

	//当前是周几
	public int GetCurrWeekDay() {
		// Range is 1 to 7: day 0 gives 1, day 6 gives 7, and day 7 wraps to 1.
		return this.GetCurrDay () % 7 + 1;
	}


	//游戏时间跑需要检测数据块
	public void PlayerStateRunnerHandle(float t) {
		// Runs before the day change, so pending profit goes to the day that is ending, before
		// CreateNewDayIncome appends a new entry.
		if (this.AddStoreProfit != 0) {
			this.CheckTurnoverLevel();
		}
		if (this.gameData.addTime != 0) {
			// Compares the hour index of the pass time with that of the committed time. For
			// example, adding 20 minutes at 10:50 moves the index from 10 to 11. A day boundary is
			// also an hour boundary, so dayChange is tested only when the hour changed.
			bool hourChange = (this.GamePassTime / GameConst.OneHourSec - this.gameData.time / GameConst.OneHourSec) > 0 ? true : false; 
			bool dayChange = false;
			if (hourChange) {
				dayChange = (this.GamePassTime / GameConst.OneDaySec - this.gameData.time / GameConst.OneDaySec) > 0 ? true : false; 
			}
			// Fires whenever any time was added, even if no hour boundary was crossed.
			if (null != this.onGameTimeChangeDispatcher) {
				this.onGameTimeChangeDispatcher.Dispatcher();
			}
			// When several days pass in one step, the day event fires once and only one income
			// entry is created.
			if (dayChange) {
				if (null != this.onGameDayChangeDispatcher) {
					this.onGameDayChangeDispatcher.Dispatcher();
				}
				// The clerk pool regenerates only on a day change once the scheduled time has been
				// reached, and the next refresh is scheduled one interval after the current time.
				if (this.GamePassTime >= this.gameData.clerkRefreshTime) {
					this.gameData.outClerkList = ClerkFormulaUtility.CreateClerkDataList(this.ClerkInitSoure);
					this.gameData.clerkRefreshTime = this.GamePassTime + this.gameData.clerkRefreshInterval;
				} 
				// GetCurrDay still includes addTime at this point, so the entry is dated with the
				// new day.
				this.CreateNewDayIncome();
			}
			// Must come after the checks above, because they compare time with GamePassTime. Once
			// committed, the two values are equal.
			this.gameData.time += this.gameData.addTime;
			this.gameData.addTime = 0;
		}
	}
	//获取店铺内道具数据
	public StorePropsInfoData GetStorePropsInfoData(int id) {
		StorePropsInfoData storePil = null;
		if(!gameData.storePropsDic.TryGetValue(id, out storePil)) {
			storePil = new StorePropsInfoData ();
			storePil.id = id;
			// A new prop entry starts with a purchase count of 5 and no sales.
			storePil.purchaseCount = 5;
			storePil.saleCount = 0;
			storePil.caseBoxPos = string.Empty;
			gameData.storePropsDic.Add(id, storePil);
		}
		return storePil;
	}

	//获取店铺内陈列柜数据
	public StoreCaseInfoData GetStoreCaseInfoData(int id) {
		StoreCaseInfoData stoCiA = null;
		if(!gameData.storeCaseDic.TryGetValue(id, out stoCiA)) {
			stoCiA = new StoreCaseInfoData();
			stoCiA.id = id;
			stoCiA.storeCount = 0;
			stoCiA.casePosList = new List<string>();
			gameData.storeCaseDic.Add(id, stoCiA);
		}
		return stoCiA;
	}

	//获取顾客数据
	public StoreVisitorInfoData GetStoreVisitorInfoData (int id) {
		StoreVisitorInfoData sovIA;
		if (!gameData.storeVisitorDic.TryGetValue(id, out sovIA)) {
			sovIA = new StoreVisitorInfoData();
			sovIA.id = id;
			sovIA.feedback = 0;
			sovIA.isOpen = false;
			// id is assigned before level and purchase are read from vVO.
			sovIA.level = sovIA.vVO.level;
			sovIA.purchase = sovIA.vVO.purchase;
			sovIA.taskList = new List<TaskData>();
			gameData.storeVisitorDic.Add(id, sovIA);
		}
		return sovIA;
	}
		
	//添加玩家数值
	public void AddPlayerValue (Dictionary<int, int> valusDic) {
		// Key pt adds money through Money, so listeners are notified. Key ct is converted with *60
		// and passed to AddGameTime. Other keys are ignored.
		foreach (int t in valusDic.Keys) {
			switch(t){ 
			case (int)RewardType.pt:
				this.Money += valusDic[t];
				break;
			case (int)RewardType.ct:
				this.AddGameTime(valusDic[t] * 60);
				break;
			}
		}
	}

	//获取店铺的收支列表
	public List<StoreIncomeData> GetStoreIncomeList() {
		return this.gameData.incomeList;
	}

	//获取当日收支
	public StoreIncomeData GetTodayIncomeData() {
		// Assumes incomeList is non-empty, which holds after StartNewGame.
		return this.gameData.incomeList [this.gameData.incomeList.Count - 1];
	}

	//创建新一天的收支单
	public void CreateNewDayIncome() {
		StoreIncomeData sinA = new StoreIncomeData ();
		sinA.date = this.GetCurrDay ();
		sinA.caseRent = 0;
		sinA.clerkSalary = 0;
		sinA.propsProfit = 0;
		sinA.floorRent = 0;
		sinA.floorProfit = new Dictionary<int, int>();
		this.gameData.incomeList.Add (sinA);
		// Keeps at most the 10 newest entries. Appending an 11th drops the oldest.
		while (gameData.incomeList.Count > 10) {
			this.gameData.incomeList.RemoveAt(0);//移除头部
		}
	}

	//添加收益极值
	public int AddStoreProfit {
		// The setter assigns rather than adds, so to add profit, callers use AddStoreProfit +=
		// amount. Each set starts the runner.
		get {
			return this.gameData.addTurnoverExp;
		} set {
			this.gameData.addTurnoverExp = value;
			this.playerStateRunner.Start();//触发检测
		}
	}

	//检测升级商业等级
	private void CheckTurnoverLevel() {
		StoreIncomeData sinA = this.GetTodayIncomeData ();
		// Moves pending profit into today's entry, then compares today's turnover, not
		// TotalTurnoverExp, against each level's threshold.
		sinA.propsProfit += this.gameData.addTurnoverExp;
		int todayIncom = sinA.turnover;
		// Rises one level per pass until the next level has no config or its exp is not reached.
		// For example, at level 1 with turnover 500, where level 2 needs 300 and level 3 needs
		// 800, it rises to 2 and stops.
		while (true) {
			GameLevelVO glVO = BaseSingle<ConfigManager>.GetInstance().GetGameLevelVO(GameLevelType.turnover, this.gameData.turnoverLV + 1);
			if (null != glVO) {
				if (todayIncom >= glVO.exp) {
					this.TurnoverLevel = this.gameData.turnoverLV + 1;
					// Read after the level was raised, so this is the config of the level just
					// reached. A buffer event is sent only when its effect is not "-1".
					GameLevelVO glVOPreview = BaseSingle<ConfigManager>.GetInstance().GetGameLevelVO(GameLevelType.turnover, this.gameData.turnoverLV);
					if (glVOPreview.effect != "-1") {
						EventData _eVA = new EventData("ADD_GAME_FUNCTION_BUFFER");
						_eVA.SetParameter("type", GameFunctionBufferType.turnoverLVUP);
						_eVA.SetParameter("glVO", glVOPreview);
						_eVA.Send();
					}
				} else {
					break;
				}
			} else {
				break;
			}
		}
		// Cleared so that the next runner pass does not add the same profit again.
		this.gameData.addTurnoverExp = 0;
	}

	//设置新的交易额等级
	public int TurnoverLevel {
		get {
			return this.gameData.turnoverLV;
		} set {
			this.gameData.turnoverLV = value;
			GameLevelVO glVO = BaseSingle<ConfigManager>.GetInstance().GetGameLevelVO(GameLevelType.turnover, value);
			if (null != glVO) {
				// effect is a comma-separated list of supplier ids. Ids already open are skipped.
				// New ones are opened, get a SupplierData through GetSupplier and trigger a news
				// item.
				string[] effectArr = glVO.effect.Split(',');
				int supID = 0;
				foreach (string str in effectArr) {
					supID = int.Parse(str);
					if (this.gameData.openSupplierList.IndexOf(supID) == -1) {
						this.gameData.openSupplierList.Add(supID);
						this.GetSupplier(supID);
						BaseSingle<NewsManager>.GetInstance().OpenSupplierNews(supID);
					}
				}
			} 
			// Runs even when the level has no config.
			BaseSingle<SceneManager>.GetInstance().CheckGameTurnoverLevelOpenScene();
		}
	}


	/// <summary>
	/// Plain storage. Nothing in this class updates it.
	/// </summary>
	public int TotalTurnoverExp
	{
		get
		{
			return this.gameData.totalTurnoverExp;
		}
		set
		{
			this.gameData.totalTurnoverExp = value;
		}
	}

}
