/// <summary>
/// 事件派发器。派发开始时登记的监听都会被调用一次；派发中增删监听从下一次派发起生效
/// </summary>
public class EventDispatcher<T> where T : class
{
	public delegate void EventDispatcherDelegate(T data);

	private EventDispatcherDelegate listeners;

	public EventDispatcher()
	{
	}

	/// <summary>
	/// 同一个监听只登记一次
	/// </summary>
	public void AddListener(EventDispatcherDelegate fun)
	{
		// Removing a delegate that is not registered does nothing, so the first add simply
		// appends.
		this.listeners -= fun;
		this.listeners += fun;
	}

	public void RemoveListener(EventDispatcherDelegate fun)
	{
		this.listeners -= fun;
	}

	public void RemoveAllListener()
	{
		this.listeners = null;
	}

	/// <summary>
	/// data may stay null because T is a class. A listener that throws stops the remaining
	/// listeners of this dispatch.
	/// </summary>
	public void Dispatcher(T data = null)
	{
		// 委托不可变，取出后监听里再增删都不影响本次派发
		EventDispatcherDelegate fun = this.listeners;
		if (fun != null)
		{
			fun(data);
		}
	}

	public void CleanUp()
	{
		this.listeners = null;
	}
}
