/*
 * Shows a speech bubble over a store clerk or store visitor, one random line for each situation.
 * Every public method hands its own fixed pair of lines to GetRandomTalk and passes the pick to
 * the entity's ShowTalk. Callers choose the situation by choosing the method; nothing here keeps
 * state between calls.
 */
using UnityEngine;

/// <summary>
/// 店员和顾客头上的对话气泡，每种情形随机一句
/// </summary>
public class GameEntityTalkUtility {

	#region 店员

	/// <summary>
	/// The clerk methods take StoreClerkEntity, so a FairClerkEntity can't be passed to them.
	/// </summary>
	private static string[] clerkShelfCarryBuildingTalks = { "嘿咻嘿咻！", "马上就好！" };

	private static string[] clerkShelfBuildingCompleteTalks = { "搞定！", "摆好啦！" };

	private static string[] clerkStartWorkTalks = { "开工啦！", "今天也要加油！" };

	private static string[] clerkStopWorkTalks = { "下班咯！", "今天辛苦了！" };

	private static string[] clerkStartFarewellTalks = { "一路顺风！", "早点回来哦！" };

	private static string[] clerkPaymentTalks = { "谢谢惠顾！", "欢迎再来！" };

	/// <summary>
	/// 搬运、布置中
	/// </summary>
	public static void ShowClerk_Shelf_Carry_Building_Talk(StoreClerkEntity clerkEty) {
		// Said over and over while the clerk is still carrying or placing, so a random pick keeps
		// the repeats varied.
		clerkEty.ShowTalk(GetRandomTalk(clerkShelfCarryBuildingTalks));
	}

	/// <summary>
	/// 上架、布置完成
	/// </summary>
	public static void ShowClerk_Shelf_Building_Complete_Talk(StoreClerkEntity clerkEty) {
		clerkEty.ShowTalk(GetRandomTalk(clerkShelfBuildingCompleteTalks));
	}

	/// <summary>
	/// 开始工作
	/// </summary>
	public static void ShowClerk_Start_Work_Talk(StoreClerkEntity clerkEty) {
		clerkEty.ShowTalk(GetRandomTalk(clerkStartWorkTalks));
	}

	/// <summary>
	/// 停止工作
	/// </summary>
	public static void ShowClerk_Stop_Work_Talk(StoreClerkEntity clerkEty) {
		clerkEty.ShowTalk(GetRandomTalk(clerkStopWorkTalks));
	}

	/// <summary>
	/// 送别去集市的同事
	/// </summary>
	public static void ShowClerk_Start_Farewell_Talk(StoreClerkEntity clerkEty) {
		clerkEty.ShowTalk(GetRandomTalk(clerkStartFarewellTalks));
	}

	/// <summary>
	/// 收银
	/// </summary>
	public static void ShowClerk_Payment_Talk(StoreClerkEntity clerkEty) {
		clerkEty.ShowTalk(GetRandomTalk(clerkPaymentTalks));
	}

	#endregion

	#region 顾客

	/// <summary>
	/// The visitor methods take StoreVisitorEntity.
	/// </summary>
	private static string[] visitorPaymentTalks = { "结账！", "买到了！" };

	private static string[] visitorWaitPaymentTalks = { "怎么还没轮到我？", "排队好久啊…" };

	private static string[] visitorWalkShoppingTalks = { "逛逛看~", "有什么好东西？" };

	/// <summary>
	/// Used when the purchase adds fame; visitorShoppingNoFameTalks is its counterpart, so the
	/// bubble shows which outcome happened.
	/// </summary>
	private static string[] visitorShoppingAddFameTalks = { "就是这个！", "太喜欢了！" };

	private static string[] visitorShoppingNoFameTalks = { "还行吧。", "先买了再说。" };

	private static string[] visitorNoPropsTalks = { "卖完了？", "不够买啊…" };

	/// <summary>
	/// Case6 and Case8 each have their own pair, so these two facilities can be told apart by what
	/// the visitor says.
	/// </summary>
	private static string[] visitorVisitCase6Talks = { "真好玩！", "再来一次！" };

	private static string[] visitorVisitCase8Talks = { "太开心了！", "值了值了！" };

	/// <summary>
	/// 付款
	/// </summary>
	public static void ShowVisitor_Payment_Talk(StoreVisitorEntity visitorEty) {
		visitorEty.ShowTalk(GetRandomTalk(visitorPaymentTalks));
	}

	/// <summary>
	/// 等待付款
	/// </summary>
	public static void ShowVisitor_Wait_Payment_Talk(StoreVisitorEntity visitorEty) {
		visitorEty.ShowTalk(GetRandomTalk(visitorWaitPaymentTalks));
	}

	/// <summary>
	/// 走去购物
	/// </summary>
	public static void ShowVisitor_Walk_Shopping_Talk(StoreVisitorEntity visitorEty) {
		visitorEty.ShowTalk(GetRandomTalk(visitorWalkShoppingTalks));
	}

	/// <summary>
	/// 买到自己喜欢的商品
	/// </summary>
	public static void ShowVisitor_Shopping_AddFame_Talk(StoreVisitorEntity visitorEty) {
		visitorEty.ShowTalk(GetRandomTalk(visitorShoppingAddFameTalks));
	}

	/// <summary>
	/// 买到一般的商品
	/// </summary>
	public static void ShowVisitor_Shopping_NoFame_Talk(StoreVisitorEntity visitorEty) {
		visitorEty.ShowTalk(GetRandomTalk(visitorShoppingNoFameTalks));
	}

	/// <summary>
	/// 商品不够
	/// </summary>
	public static void ShowVisitor_NoProps_Talk(StoreVisitorEntity visitorEty) {
		visitorEty.ShowTalk(GetRandomTalk(visitorNoPropsTalks));
	}

	/// <summary>
	/// 玩过设施 6
	/// </summary>
	public static void ShowVisitor_VisitCase6_Talk(StoreVisitorEntity visitorEty) {
		visitorEty.ShowTalk(GetRandomTalk(visitorVisitCase6Talks));
	}

	/// <summary>
	/// 玩过设施 8
	/// </summary>
	public static void ShowVisitor_VisitCase8_Talk(StoreVisitorEntity visitorEty) {
		visitorEty.ShowTalk(GetRandomTalk(visitorVisitCase8Talks));
	}

	#endregion

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
	/// Length - 1. For these two-line arrays that gives 0 or 1 with equal chance. talks must hold
	/// at least one line.
	/// </summary>
	private static string GetRandomTalk(string[] talks) {
		return talks[Random.Range(0, talks.Length)];
	}
}
