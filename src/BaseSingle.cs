/// <summary>
/// 单例基类：每个 T 一个实例，第一次 GetInstance 时创建
/// </summary>
public class BaseSingle<T> where T : class, new()
{
	private static T instance;

	public static T GetInstance()
	{
		if (instance == null)
		{
			instance = new T();
		}
		return instance;
	}
}
