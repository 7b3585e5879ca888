/// <summary>
/// 音效名
/// </summary>
public class Constants
{
	/// <summary>
	/// 日报音乐
	/// </summary>
	public const string Audio_DailyReport = "Audio/DailyReport";
}
