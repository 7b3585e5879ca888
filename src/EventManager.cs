/*
 * Keeps one multicast delegate per event name. AddListener and RemoveListener rebuild the stored
 * delegate, and Send invokes the delegate stored for data.eventName on the caller's thread.
 */
using System.Collections.Generic;

public delegate void EventDelegate(EventData e);

/// <summary>
/// 全局事件管理：按事件名登记监听，同步派发
/// </summary>
public class EventManager : BaseSingle<EventManager>
{
	private Dictionary<string, EventDelegate> listenerDic;

	public EventManager()
	{
		this.listenerDic = new Dictionary<string, EventDelegate>();
	}

	/// <summary>
	/// 同一事件的同一个监听只登记一次
	/// </summary>
	public void AddListener(string eventName, EventDelegate fun)
	{
		EventDelegate funs;
		// For a new name TryGetValue leaves funs null, and subtracting from or adding to null is
		// allowed, so the first listener creates the entry.
		this.listenerDic.TryGetValue(eventName, out funs);
		funs -= fun;
		funs += fun;
		this.listenerDic[eventName] = funs;
	}

	public void RemoveListener(string eventName, EventDelegate fun)
	{
		EventDelegate funs;
		if (this.listenerDic.TryGetValue(eventName, out funs))
		{
			// Removing the last listener stores null instead of deleting the key, and Send's null
			// check covers that case.
			this.listenerDic[eventName] = funs - fun;
		}
	}

	public void Send(string eventName)
	{
		this.Send(new EventData(eventName));
	}

	/// <summary>
	/// 派发开始时登记的监听都会被调用；派发中增删监听从下一次起生效
	/// </summary>
	public void Send(EventData data)
	{
		EventDelegate funs;
		if (this.listenerDic.TryGetValue(data.eventName, out funs) && funs != null)
		{
			funs(data);
		}
	}
}
