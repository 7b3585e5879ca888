/*
 * Carries an event name and a string-keyed parameter table. Send hands it to the EventManager
 * singleton, and CleanUp empties the parameters so the object can be refilled.
 */
using System.Collections.Generic;

/// <summary>
/// 事件数据：事件名加按名字存放的参数
/// </summary>
public class EventData
{
	public string eventName;

	private Dictionary<string, object> parameterDic = new Dictionary<string, object>();

	public EventData()
	{
	}

	public EventData(string eventName)
	{
		this.eventName = eventName;
	}

	/// <summary>
	/// 设置参数，同名参数被覆盖
	/// </summary>
	public void SetParameter(string key, object value)
	{
		this.parameterDic[key] = value;
	}

	/// <summary>
	/// 获取参数，没有该参数时返回默认值
	/// </summary>
	public T GetParameter<T>(string key)
	{
		object value;
		if (this.parameterDic.TryGetValue(key, out value))
		{
			// The cast throws InvalidCastException when the stored type is not T; for example, a
			// boxed int read as long fails.
			return (T)value;
		}
		return default(T);
	}

	public bool TryGetParameter<T>(string key, out T value)
	{
		object obj;
		if (this.parameterDic.TryGetValue(key, out obj))
		{
			value = (T)obj;
			return true;
		}
		value = default(T);
		return false;
	}

	/// <summary>
	/// 立即通过事件管理器同步派发
	/// </summary>
	public void Send()
	{
		BaseSingle<EventManager>.GetInstance().Send(this);
	}

	/// <summary>
	/// 清空参数
	/// </summary>
	public void CleanUp()
	{
		this.parameterDic.Clear();
	}
}
