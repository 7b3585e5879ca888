/*
 * Holds the saved game state as public fields with no logic of its own. It covers clock values,
 * turnover level and experience, coin and money totals, and the store layout with its goods and
 * cases. It also keeps clerks, suppliers, plans, visitors, feedback, the unlock lists, and the
 * current guide, talent and news records. Other code reads and writes these fields directly.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// No constructor is declared, so every list, dictionary and object field starts as null until
/// other code assigns it, and the numeric fields start at zero.
/// </summary>
public class GameData {
    // 游戏时间.
    public int time;
    // 十分钟偏移量.
    public int addTime;          
    // 营业额等级.
    public int turnoverLV;          
    // 增加到的经验数值.
    public int addTurnoverExp;   
    // 已经获得到的经验总值.
    public int totalTurnoverExp;
    // 收益列表
    public List<StoreIncomeData> incomeList;
    // 店铺等级.  
    public int storeRank;
    // 商店基础人气.
    public int storeBasePop;
    // 店铺第一层额外增加人气值
    public int storeFirstFloorAddPop;
    // 店铺基本容量.
    public int storeBaseCapacity;
    // 箱子占位比例.
    public float caseMaintainProportion;
    // 玩家金币数量.
    public int coin;
    // 玩家钻石数量.
    public int money;
    // 开放的功能.
    public List<int> openFunction;
    // 商店内拥有的商品数据字典.
    public Dictionary<int, StorePropsInfoData> storePropsDic;
    // 商店内的箱子数据字典.
    public Dictionary<int, StoreCaseInfoData> storeCaseDic;
    // 店铺楼层数据数组
    public List<StoreFloorEntityData> storeFloorEtyList;
    // 商店门口箱子数据数组.
    public List<StoreFrontCaseEntityData> storeFrontCaseEtyList;
    // 店内普通民众好评数据字典.
    public Dictionary<int, int> massesPraiseDic;
    // 员工字典 
    public Dictionary<int, ClerkData> storeClerkDic;
    // 离职的员工数据列表 
    public List<ClerkData> outClerkList;
    // 员工自增ID 
    public int clerkIdNumber;
    // 员工初始数量.
    public int clerkInitSoure;
    // 员工刷新游戏时间.
    public int clerkRefreshTime;
    // 员工刷新的间隔时间.
    public int clerkRefreshInterval;
    // 供应商数据字典.
    public Dictionary<int, SupplierData> supplierDic;
    // 开放的供应商列表.
    public List<int> openSupplierList;
    // 商战中已经可以进购的商品列表
    public List<int> fairUnlockPropsList;
    // 最大员工数.
    public int maxClerkCount;
    // 新手教程数据.
    public List<int> noviceList;
    // 计划数据字典
    public Dictionary<int, PlanData> storePlanDic;
    // 当前开启计划
    public PlanData currPlan;
    // 顾客数据
    public Dictionary<int, StoreVisitorInfoData> storeVisitorDic;
    // 前一日反馈数据列表
    public List<FeedbackData> yesterdayFeedbackList;
    // 当日反馈数据列表
    public List<FeedbackData> todayFeedbackList;
    // 开放场景容器
    public List<int> openSceneList;
    // 开放供应商商店
    public List<int> openCaseSupplierList;
    // 开放采购箱子
    public List<int> openBuyCaseList;
    // 新开放的箱子列表
    public List<int> newBuyCaseList;
    // 新手引导数据
    public GuideData currGuide;
    // 店长才艺数据
    public Dictionary<string, TalentData> storeTalentDic;
    // 当前才艺数据
    public TalentData currTalent;
    // 当前新闻
    public NewsData currNews;
    // 已经开启的新闻id列表
    public List<int> openNewsList;
    // 游戏所有的prefs对象的key列表
    public List<string> gamePrefs;
}
