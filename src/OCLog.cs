using System.Collections.Generic;

/// <summary>
/// 日志缓存，OCLogUI 显示其中的每一行
/// </summary>
public class OCLog
{
	public static List<string> mLines = new List<string>();
}
