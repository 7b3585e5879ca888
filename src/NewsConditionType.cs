/// <summary>
/// 新闻解锁条件类型（news 表 condition 的第一项）
/// </summary>
public enum NewsConditionType
{
	无条件 = -1,
	供应商 = 1,
}
