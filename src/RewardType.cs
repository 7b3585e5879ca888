/// <summary>
/// 玩家数值奖励类型
/// </summary>
public enum RewardType
{
	pt = 1,		//现金
	ct = 2,		//游戏时间（分钟）
}
