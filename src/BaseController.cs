/// <summary>
/// 控制器基类：单例，构造时由子类登记事件监听
/// </summary>
public class BaseController<T> : BaseSingle<T> where T : class, new()
{
	protected EventManager eventMgr;

	public BaseController()
	{
		// Takes the shared EventManager singleton, so subclasses register their listeners through
		// eventMgr.
		this.eventMgr = BaseSingle<EventManager>.GetInstance();
	}

	/// <summary>
	/// Empty here, and this base constructor does not call it.
	/// </summary>
	protected virtual void AddListener()
	{
	}
}
