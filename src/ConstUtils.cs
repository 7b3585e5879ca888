/// <summary>
/// 时间常量（秒），一个月固定 30 天，一季 3 个月
/// </summary>
public class ConstUtils
{
	public const int DAY_SEC = 24 * 3600;
	public const int WEEK_DAY = 7;
	public const int MONTH_DAY = 30;
	public const int MONTH_SEC = MONTH_DAY * DAY_SEC;
	public const int YEAR_MONTH = 12;
	public const int YEAR_SEASON = 4;
	/// <summary>
	/// Multiplying first, 2,592,000 × 12 = 31,104,000 fits in an int; dividing by 4 then gives
	/// 7,776,000 s, which is 90 days.
	/// </summary>
	public const int SEASON_SEC = MONTH_SEC * YEAR_MONTH / YEAR_SEASON;
}
