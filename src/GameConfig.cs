using System;

using UnityEngine;

/// <summary>
/// 属性表
/// </summary>
public enum AttributeType
{
    /// <summary>
    /// The values serve as ids. -1 and 18–19 are not sequential, so do not renumber.
    /// </summary>
    debt = -1,              // 负债
    money = 0,     //金钱
    hp = 1,        //体力
    fag = 2,        //疲劳
    eloq = 3,        //口才
    charm = 4,        //魅力
    phy = 5,         //体力
    mor = 6,         //道德
    luck = 7,        //运气

    moveSpeed = 8,          //速度
    bagCapacity = 9,          //背包
    shelfCapacity = 10,          //货架
    maxHp = 11,          //最大体力

    sleepValue = 12,                  //睡眠效果值
    purchaseCountVlaue = 13,                  //选货数量
    salesTargetCountValue = 14,                  //营销数量
    salesTargetPriceValue = 15,                  //营销价格
    partTimeFagValue = 16,                  //打工疲劳
    partTimeMoneyValue = 17,                  //打工薪水

    gameTime = 20,      // 游戏时间
    fame = 21,          //名声
}

/// <summary>
/// 天空时间段类型
/// </summary>
public enum DayTimeType
{
    /// <summary>
    /// The implicit values are 0 to 3 in declared order, and inserting a member shifts the later
    /// values.
    /// </summary>
    dawn,        // 黎明
    dayTime,         // 白天
    dusk,        // 黄昏
    night,       // 晚上


}

/// <summary>
/// 名声，美誉度，人气
/// </summary>
public enum GameLevelType
{
    turnover = 1, //名声            
    praise = 2,   //美誉度         
    fame = 3,     // 人气
}

/// <summary>
/// 活动类型
/// </summary>
public enum ActivityFunctionType
{
    ExhibitionBooth = 1,    //活动展台
    ExhibitionFair = 2,     //活动装柜
}

/// <summary>
/// 商品类型
/// </summary>
public enum PropsType
{

    drink = 1,         //饮料
    commodity = 2,         //日用品
    medicine = 3,         //药品
    makeup = 4,         //化妆品
    drug = 5,         //毒品
    digi = 6,         //数码
    books = 7,         //书本
    ban = 8,         //鸡肋
}

/// <summary>
/// 场景NPC类型
/// </summary>
public enum SceneNpcType
{

    收破烂 = 1,
    大耳窿 = 2,
    小马哥 = 3,

}

/// <summary>
/// 场景类型
/// </summary>
public enum SceneType
{

    /// <summary>
    /// The implicit values follow store = 1: clerk 2, market 3, expo 4, station 5, park 6.
    /// </summary>
    store = 1,
    clerk,
    market,
    expo,
    station,
    park,

}

/// <summary>
/// 随机用途枚举
/// </summary>
public enum GameEventConditionType
{
    Weight = 1,     //随机列表
    Random = 2,     //随机池

}


/// <summary>
/// 商店形象影响因素
/// </summary>
public enum StoreEffectValueType
{
	/// <summary>
	/// The implicit values are heat 1 to propsCombo_rate 7. Then 8 is skipped (maintain = 9), and
	/// isCaseAud and feedbackSafe become 10 and 11.
	/// </summary>
	heat = 1,		//热度
	appearance, //形象
	quality,	//品质
	profit,		//经贸效应

	pop,		//人气
    pop_rate,   //人流量
    propsCombo_rate,   //商品组合效果
    maintain = 9,   //维修费

    isCaseAud,   //选进设施是否会吸引观众 已废弃
    feedbackSafe,   //道德反馈偷窃概率修正

    /// <summary>
    /// Audience tiers 1–4 are stored at 1000 plus the tier.
    /// </summary>
    audT1 = 1001,   //初级观众人数
    audT2 = 1002,   //白领人数
    audT3 = 1003,   //高级观众人数
    audT4 = 1004,   //无产或富豪人数

    /// <summary>
    /// Each feedback value is its tier's count value plus 1000. For example, audT3Feedback 2003 =
    /// audT3 1003 + 1000.
    /// </summary>
    audT1Feedback = 2001,   //初级观众反馈
    audT2Feedback = 2002,   //白领反馈
    audT3Feedback = 2003,   //高级观众反馈
    audT4Feedback = 2004,   //无产或富豪反馈
}

/// <summary>
/// 员工反馈类型
/// </summary>
public enum FeedBackType
{
    /// <summary>
    /// Both negative and positive values are in use, and 0 matches no member.
    /// </summary>
    排队结账 = -1,
    购物数量 = -2,
    商品种类 = -3,
    商品满意 = 1,
    设施加成 = 2,
    员工疲劳 = 3,
    员工欠薪 = 4,
    楼层主题 = 5,
    赌博 = 6,
}

/// <summary>
/// 商店效果类型
/// </summary>
public enum StoreEffectType
{

    /// <summary>
    /// default(StoreEffectType) is unkonw. Values 5–7, 9, 11, 12 and 17 are unused.
    /// </summary>
    unkonw = 0,
    货架 = 1,
    购物时增加评价 = 2,
    设施人气加成 = 3,
    使用设施时增加铜钱 = 4,
    商品的热度加成 = 8,
    商品售价加成 = 10,
    商品人气加成 = 13,
    商品组合效果翻倍 = 14,
    最大库存加成 = 15,
    设施或商品喜爱度加成 = 16,
    货架容量加成 = 18,
    有机率将商品利润转化为铜钱 = 19,
    延长排队产生差评的时间 = 20,
    附近收银设施有几率获得额外收入 = 21,
    购物时不会产生差评 = 22,
    赌博设施 = 23,
    设施维护费加成 = 24,
    楼层基础人气加成 = 25,
    设施喜爱度会吸引顾客进店 = 26,

}

/// <summary>
/// 反馈item类型
/// </summary>
public enum FeedbackItemType
{
    /// <summary>
    /// good is 0 and is therefore the default.
    /// </summary>
    good,
    bad,
}

/// <summary>
///  商店货车行为类型
/// </summary> 
public enum StoreTruckBehaviorType
{
    wait = 0,         //等待
    come,            //进入
    leave,           //离开
    stocking,       //搬货
}

/// <summary>
///  商店顾客行为类型
/// </summary> 
public enum StoreVisitorBehaviorType
{
    wait = 0,         //等待
    payment,          //结账
    shopping,         //购物
    leave,            //离开
    passStore,        //浏览
    visitCase,        //参观设施
    findNeed,        //寻找心仪的商品
    quest,            //前往消费
}

/// <summary>
///  商店店员行为类型
/// </summary> 
public enum StoreClerkBehaviorType
{
    wait = 0,          //等待
    payment = 1,           //收银
    /// <summary>
    /// The values are explicit and not in declared order, so moving members changes nothing. The
    /// value 2 is unused, and the next free value after 16 is 17.
    /// </summary>
    shelves = 3,           //摆货
    dischargeCargo = 4,    //放下货物
    buildingCase = 5,      //建造设施
    buildingFrontCase = 11,     //建造设施前往
    newGay = 6,            //新人
    fire = 7,              //开除

    startWork = 8,          //开始工作
    stopWork = 9,          //停止工作
    mission = 10,            //外出

    startFair = 12,          //开展会	
    stopFair = 13,          //结束展会	
    tired = 14,             //很累，互动症发作
    rest = 15,               //休息
    smoke = 16,              //抽烟
}

/// <summary>
/// 商店设施功能类型
/// </summary>
public enum StoreCaseFunctionType
{

    /// <summary>
    /// default(StoreCaseFunctionType) is unkonw. The values are explicit and out of declared order,
    /// and 2 and 4–7 are unused.
    /// </summary>
    unkonw = 0,//未知
    shelf = 1,//货架
    autoShelf = 17,//店内PC
    toilets = 3,//休闲支出(厕所)

    counter = 8,//收银台
    autoCounter = 9,//自动收银台
    wxCounter = 11,//微信收银台//废弃

    visitCase = 10,//参观设施

    normalCase = 99,//普通设施

    clerkLounge = 12,//员工休息室
    desireRoom = 13,
    arbitraryGate = 14,//任意门
    entertainmentCase = 15,//娱乐设施
    gamblingCase = 16,//赌博设施
    smokingCase = 18,//吸烟设施
    }

public enum FairStoreBehaviorType
{
    wait = 0,           //等待营业
    activity,           //进行营业
}

public enum FairVisitorBehaviorType
{
    wait = 0,           //等待
    payment,            //结账
    shopping,           //购物
    leave,              //离开
    getDown,            //下车
}

public enum FairClerkBehaviorType
{
    wait = 0,           //等待
    payment,            //收银
    shelves,            //摆货
    fixBox,             //修理柜台
    destructionBox,     //破坏柜台
    defenseBox,         //防止破坏柜台
    dizzy,              //眩晕
    robGuest,           //抢客
    defenseRobGuest,    //防止抢客
}

public enum FairVisitorBusBehaviorType
{
    visitorBus = 0,           //顾客车
}

/// <summary>
/// 员工列表模式
/// </summary>
public enum ClerkListMode
{
    normal = 0,         //普通
    mission = 1,        //外派
    visitorTask = 2,    //顾客任务
    fair = 3,           //展会
}

/// <summary>
/// 家具类型
/// </summary>
public enum FurnitureType
{
    StoreScale = 8,
    StoreSlot = 9,
    StoreCapacity = 10,
}

public delegate void GameFunctionBufferExecuteDelegate(Action callbackFun);

public enum GameFunctionBufferType
{
    /// <summary>
    /// The values are explicit and out of order. 2 is the only gap in 1–17.
    /// </summary>
    bufferFun = 1,                          //弹框系统监听类型      
    newPlan = 11,                           //监控启动企划系统（主要为了快速启动新手流程）      
    openBuild = 3,                          //监控启动外部建造系统（主要为了快速启动新手流程）
    weekly = 4,                             //监控启动其他活动系统（主要为了快速启动新手流程）
    newScene = 17,                          //监控打开商店界面活动系统（主要为了快速启动新手流程）      


    fameLVUP = 5,                           //关注度等级提升
    praiseLVUP = 6,                         //美誉度等级提升
    turnoverLVUP = 7,                       //人气等级提升
    supplierRelationLVUP = 8,               //供应商关系等级提升

    newCase = 9,                            //获得新设施
    clerkLVUP = 10,                         //员工等级提升
    clerkMissionSuccess = 12,               //员工外派成功
    clerkMissionFail = 13,                  //员工外派失败
    newClerk = 14,                          //进入新员工
    newProps = 15,                          //上架新商品
    newVisitor = 16,                        //解锁新顾客

}

public enum GameFunctionType
{
    企划 = 1,
    店铺路线 = 2,
    外出 = 3,
    /// <summary>
    /// The value 99 sits far outside the 1–3 run.
    /// </summary>
    新_火车站 = 99,

}

/// <summary>
/// 引导系统内容
/// </summary>
public enum GuideContentType
{
    /// <summary>
    /// Values 4 and 10 are unused.
    /// </summary>
    上架商品 = 1,
    设置货架 = 2,
    签约商品 = 3,
    雇佣员工 = 5,
    购买设施 = 6,
    设置设施 = 7,
    排名 = 8,
    设置商品数量 = 9,
    人气 = 11,
    制定经营路线 = 12,
    员工外派 = 13,
}

/// <summary>
/// 条件比较类型
/// </summary>
public enum ConditionCompareType
{
    等于 = 1,
    小于等于 = 2,
    大于等于 = 3,
    不等于 = 4,
}

/// <summary>
/// 事件条件类型
/// </summary>
public enum ConditionType
{

    顾客比例 = 1,     //顾客类型比例（实时数据）
    指定设施 = 2,     //指定设施
    指定类型的设施 = 3,     //指定类型的设施（数量）
    已上架的等级的商品 = 4, //已上架的等级的商品
    楼层人气 = 5,     //楼层人气（实时数据）
    商品售价 = 6,    //商品售价
    签约的供应商 = 7, //签约的供应商

}

/// <summary>
/// 企划条件类型
/// </summary>
public enum PlanConditionType
{

    /// <summary>
    /// 0 makes 默认开 the value of an unset field.
    /// </summary>
    默认开 = 0,              //默认开
    排名 = 1,              //排名
    满意度等级 = 2,              //满意度
    根据楼层开放 = 3,              //根据楼层开放

}

/// <summary>
/// 任务奖励类型
/// </summary>
public enum TaskRewardType
{
    现金 = 1,         //现金
    铜钱 = 2,         //铜钱
    设施 = 3,         //设施
    升级购买力 = 4,      //升级购买力--废弃
    获得图鉴 = 5,       //获得图鉴

}

/// <summary>
/// 企划类型
/// </summary>
public enum PlanType
{

    招聘员工 = 1,        //招聘类型

    加筑 = 10,       //加筑
    购置设备 = 11,       //购置
    员工外派 = 12,       //员工外派
    招聘相关 = 13,       //招聘相关
    增加店员 = 14,        //增加店员
}

/// <summary>
/// 周天对象的结构类型
/// </summary>
public enum WeekDayType
{
    /// <summary>
    /// Unlike System.DayOfWeek, Sunday is 7 rather than 0. A direct cast matches for Monday to
    /// Saturday only.
    /// </summary>
    Monday = 1,         //周一
    Tuesday = 2,         //周二
    Wednesday = 3,         //周三
    Thursday = 4,         //周四
    Friday = 5,         //周五
    Saturday = 6,         //周六
    Sunday = 7,         //周天

}

/// <summary>
/// 临时_新闻要发生的特殊效果类型
/// </summary>
public enum NewsEffectType
{
    供应商停供 = 1,    //供应商停供
    供应商流行 = 2,    //供应商流行
    顾客比例上升 = 3,  //顾客比例上升
    家具城打折 = 4,    //家具城打折
}

/// <summary>
/// 小游戏might系统类型
/// </summary>
public enum MiniGameType
{
    左右浮标 = 1,
    上下浮标 = 2,
    打架 = 3,
    打地鼠 = 4,
    翻牌 = 5,

}
