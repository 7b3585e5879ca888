using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏公式：人流、费用、税、顾客与小游戏用的文字和图标
/// </summary>
public class GameFormulaUtility
{
	/// <summary>
	/// 小游戏用的顾客头像（Image/Npc/）
	/// </summary>
	public static List<string> NPCIconList = new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };

	/// <summary>
	/// 小游戏用的商品图标（Image/Props/）
	/// </summary>
	public static List<string> PropsIconList = new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12" };

	private static List<string> talkList = new List<string> { "便宜点吧！", "老板，再少一点嘛", "看我的！", "快点快点！", "就差一点了！", "哼，不服输！" };

	/// <summary>
	/// 0-500 分制的等级颜色：按 160 分制换算后用 ClerkFormulaUtility.AddClerkScoreRankColor 的分段与颜色
	/// </summary>
	public static string AddScore500RankColor(int score, string str)
	{
		return ClerkFormulaUtility.AddClerkScoreRankColor(score * 160 / 500, str);
	}

	/// <summary>
	/// 顾客类型名（1 儿童 2 老人 3 女性 4 男性）
	/// </summary>
	public static string VisitorTypeString(int type)
	{
		switch (type) {
		case 1:
			return "儿童";
		case 2:
			return "老人";
		case 3:
			return "女性";
		case 4:
			return "男性";
		default:
			break;
		}
		return string.Empty;
	}

	/// <summary>
	/// 顾客购买力（等级）文字
	/// </summary>
	public static string VisitorPurchaseString(int level)
	{
		switch (level) {
		case 1:
			return "普通";
		case 2:
			return "富裕";
		case 3:
			return "土豪";
		default:
			break;
		}
		return "普通";
	}

	/// <summary>
	/// 按权重随机一个键，例如 {0:70, 1:25, 2:5} 有 70% 得 0。权重和为 0 时返回 0
	/// </summary>
	public static int GetRandomDicKey(Dictionary<int, int> rateDic)
	{
		int max = 0;
		foreach (int rate in rateDic.Values) {
			max += rate;
		}
		int value = Random.Range(0, max);
		foreach (int key in rateDic.Keys) {
			if (value < rateDic[key]) {
				return key;
			}
			value -= rateDic[key];
		}
		return 0;
	}

	/// <summary>
	/// 小游戏里 NPC 随机说的话
	/// </summary>
	public static string GetTalkString()
	{
		return talkList[Random.Range(0, talkList.Count)];
	}

	/// <summary>
	/// 顾客行走速度，在默认的 200 上下随机
	/// </summary>
	public static float StoreVisitorMoveSpeed()
	{
		return Random.Range(150f, 250f);
	}

	/// <summary>
	/// 印花（铜钱）价格
	/// </summary>
	public static int StampLevel1Cost()
	{
		return 10;
	}

	public static int StampLevel2Cost()
	{
		return 20;
	}

	public static int StampLevel3Cost()
	{
		return 50;
	}

	/// <summary>
	/// 一天的人流：每类顾客的到店间隔（游戏秒）。一天来 pop 个顾客，按比例分到四类，
	/// 在 6 点开门到 22 点停止进客的 16 小时内平均到达；某类人数为 0 时间隔为 0（不来）。
	/// 例如 pop 50、比例 0.25 得 12.5 人，间隔 57600 / 12.5 = 4608
	/// </summary>
	public static Dictionary<int, int> OneDayStoreCrowd(int pop, Dictionary<int, float> audienceRatio)
	{
		int dayTime = 16 * GameConst.OneHourSec;
		Dictionary<int, int> crowdDic = new Dictionary<int, int>();
		for (int i = 1; i <= 4; i++) {
			float count = pop * audienceRatio[i];
			crowdDic[i] = count > 0 ? (int)(dayTime / count) : 0;
		}
		return crowdDic;
	}

	/// <summary>
	/// 研究一个天赋的费用
	/// </summary>
	public static int GetTalentCost()
	{
		return 1000;
	}

	/// <summary>
	/// 设施倒卖折扣：按原价的 35% 卖出
	/// </summary>
	public static float Get设施倒卖折扣()
	{
		return 0.35f;
	}

	/// <summary>
	/// 顾客排队多少秒没结账就给差评
	/// </summary>
	public static float VisitorWaitToPaymentFeedbackTime()
	{
		return 10f;
	}

	/// <summary>
	/// 开店税：商品收入的 1%（取整）
	/// </summary>
	public static int GetProfitTax(int profit)
	{
		return (int)(profit * 0.01f);
	}

	/// <summary>
	/// 娱乐设施每 600 游戏秒的产出，下标为设施内顾客数 - 1：每多一人多产出 5
	/// </summary>
	public static List<int> Get娱乐设施产出()
	{
		return new List<int> { 10, 25, 45, 70, 100, 135, 175, 220 };
	}
}
