/// <summary>
/// Names events as string constants that are passed to EventManager's AddListener, RemoveListener
/// and Send and to the EventData constructor. A sender and a listener are linked only by the string
/// value they share. Most values repeat their constant name exactly. The G_-prefixed constants drop
/// that prefix from their value, so G_STORE_RANK_CHANGE carries "STORE_RANK_CHANGE", and code
/// sending the bare string reaches the same listeners. The class has no behaviour, only these
/// constants.
/// </summary>
public class EventConst 
{
    /// <summary>
    /// LoginSC listens for this only between its EnterScene and ExitScene calls. On receipt it
    /// switches off the train animator and starts the departure coroutine, so sending it outside
    /// the login scene does nothing there.
    /// </summary>
    public const string LOGIN_NEW_GAME = "LOGIN_NEW_GAME";
    /// <summary>
    /// LoginSC sends this once the fade to black after the departing train passes x = 15 completes.
    /// It is the last step of the login sequence.
    /// </summary>
    public const string START_NEW_GAME = "START_NEW_GAME";
    public const string PAUSE_GAME = "PAUSE_GAME";
    public const string PLAY_GAME = "PLAY_GAME";
    public const string ENTER_SCENE = "ENTER_SCENE";
    public const string ENTER_BUILDING = "ENTER_BUILDING";
    public const string REMOVE_NPC = "REMOVE_NPC";
    /// <summary>
    /// StoreSC sends this with a "type" parameter of GameFunctionBufferType.bufferFun and a "fun"
    /// GameFunctionBufferExecuteDelegate. That delegate is handed a System.Action continuation, and
    /// StoreSC's version invokes it after doing its own work.
    /// </summary>
    public const string ADD_GAME_FUNCTION_BUFFER = "ADD_GAME_FUNCTION_BUFFER";

    /**出售柜货物物品变化*/
    public const string STORE_CASE_PROPS_CHANGE = "STORE_CASE_PROPS_CHANGE";
    /**货架变化*/
    public const string STORE_CASE_CHANGE = "STORE_CASE_CHANGE";
    /**第四步点击提货按钮*/
    public const string PLACE_AN_ORDER = "PLACE_AN_ORDER";
    /**卸货完成*/
    public const string DISCHARGE_CARGO_COMPLETE = "DISCHARGE_CARGO_COMPLETE";

    /**货车来了*/
    public const string TRUCK_ARRIVE = "TRUCK_ARRIVE";
    /**店铺物品点击*/
    public const string STORE_OBJECT_CLICK = "STORE_OBJECT_CLICK";
    /**店铺经理工作完成了*/
    public const string STORE_CLERK_STOP_WORK = "STORE_CLERK_STOP_WORK";
    /**没有顾客付款*/
    public const string NO_VISITOR_PAYMENT = "NO_VISITOR_PAYMENT";
    /**有顾客付款了*/
    public const string HAS_VISITOR_PAYMENT = "HAS_VISITOR_PAYMENT";
    /**收银柜现在是否有正在工作的*/
    public const string HAS_WORK_COUNTER = "HAS_WORK_COUNTER";
    /**收银柜现在是否有空余的*/
    public const string HAS_FREE_COUNTER = "HAS_FREE_COUNTER";

    public const string RESET_PAYMENT_VISITOR_POS = "RESET_PAYMENT_VISITOR_POS";

    public const string REFRESH_GAME_FUNCTION = "REFRESH_GAME_FUNCTION";

    /**店铺物品显示活动点*/
    public const string STORE_OBJECT_SHOW_ACTIVE = "STORE_OBJECT_SHOW_ACTIVE";
    /**店铺物品隐藏活动点*/
    public const string STORE_OBJECT_HIDE_ACTIVE = "STORE_OBJECT_HIDE_ACTIVE";

    public const string GET_NEW_CLERK = "GET_NEW_CLERK";

    public const string FIRE_CLERK = "FIRE_CLERK";

    public const string UPGRADE_CLERK = "UPGRADE_CLERK";

    public const string MISSION_CLERK = "MISSION_CLERK";

    public const string RAISES_CLERK = "RAISES_CLERK";

    /**增加tips*/
    public const string ADD_STORE_TIPS = "ADD_STORE_TIPS";
    /**开始门店筹备*/
    public const string START_STPRE_PLANNING = "START_STPRE_PLANNING";
    /**添加店铺摊位*/
    public const string ADD_NEW_FLOOR = "ADD_NEW_FLOOR";
    /**刷新反馈效果*/
    public const string FEEDBACK_EFFECT_UPDATE = "FEEDBACK_EFFECT_UPDATE";
    /**刷新市场营销提示*/
    public const string REFRESH_MARKET_TIPS = "REFRESH_MARKET_TIPS";
    /**切换摊位主题贴图*/
    public const string STORE_FLOOR_THEME_CHANGE = "STORE_FLOOR_THEME_CHANGE";

    /**摊位物品点击*/
    public const string FAIR_OBJECT_CLICK = "FAIR_OBJECT_CLICK";
    /**摊位物品显示活动点*/
    public const string FAIR_OBJECT_SHOW_ACTIVE = "FAIR_OBJECT_SHOW_ACTIVE";
    /**摊位物品隐藏活动点*/
    public const string FAIR_OBJECT_HIDE_ACTIVE = "FAIR_OBJECT_HIDE_ACTIVE";
    /**摊位出售柜物品变化*/
    public const string FAIR_CASE_PROPS_CHANGE = "FAIR_CASE_PROPS_CHANGE";
    /**被破坏*/
    public const string FAIR_DESTRUCTION_BOX = "FAIR_DESTRUCTION_BOX";
    /**被修复*/
    public const string FAIR_FIX_BOX = "FAIR_FIX_BOX";
    /**被防御*/
    public const string FAIR_DEFENSE_BOX = "FAIR_DEFENSE_BOX";
    /**被反击*/
    public const string FAIR_COUNTERATTACK_BOX = "FAIR_COUNTERATTACK_BOX";
    /**被防御 结果*/
    public const string FAIR_DEFENSE_BOX_RESULT = "FAIR_DEFENSE_BOX_RESULT";
    /**被修复 结果*/
    public const string FAIR_FIX_BOX_RESULT = "FAIR_FIX_BOX_RESULT";
    /**有人来抢摊位了*/
    public const string FAIR_ROBGUEST = "FAIR_ROBGUEST";
    /**迎击抢摊位的人*/
    public const string FAIR_DEFENSE_ROBGUEST = "FAIR_DEFENSE_ROBGUEST";
    /**反击抢摊位的人*/
    public const string FAIR_COUNTERATTACK_ROBGUEST = "FAIR_COUNTERATTACK_ROBGUEST";
    /**迎击抢摊位的人 结果*/
    public const string FAIR_DEFENSE_ROBGUEST_RESULT = "FAIR_DEFENSE_ROBGUEST_RESULT"; 
    /**摊位物品全部卖光了*/
    public const string FAIR_BOX_SELL_OUT = "FAIR_BOX_SELL_OUT";

    /**物品放入新手引导对应货柜*/
    public const string G_STORE_CASE_PROPS_SETUP = "STORE_CASE_PROPS_SETUP";

    /**货柜安装*/
    public const string G_STORE_CASE_SETUP = "STORE_CASE_SETUP";

    /**活动发现新物品*/
    public const string G_SIGN_NEW_PROPS = "SIGN_NEW_PROPS";

    /**发现新员工*/
    public const string G_SIGN_NEW_CLERK = "SIGN_NEW_CLERK";

    /**购买货柜引导完成*/
    public const string G_BUY_GUIDE_CASE = "BUY_GUIDE_CASE";

    /**安装货柜引导*/
    public const string G_SETUP_GUIDE_CASE = "SETUP_GUIDE_CASE";
    /**门店升级*/
    public const string G_STORE_RANK_CHANGE = "STORE_RANK_CHANGE";
    /**门店天赋引导*/
    public const string G_STORE_TALENT = "STORE_TALENT";

    /**完成店员任务*/
    public const string G_CLERK_MISSION_COMPLETE = "CLERK_MISSION_COMPLETE";

    /**刷新新手引导视图*/
    public const string UPDATE_GUIDE_VIEW = "UPDATE_GUIDE_VIEW";

    /**新手引导完成*/
    public const string GUIDE_COMPLETE = "GUIDE_COMPLETE";
}
