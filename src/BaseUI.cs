/*
 * Wraps one UI GameObject. The constructor caches its RectTransform and active state, fetches the
 * EventManager, then calls InitUI, so a subclass's fields are filled before its own constructor
 * body runs. ShowUI and HideUI toggle the root and keep isShow in step with it, and CleanUp
 * destroys the node.
 */
using UnityEngine;

/// <summary>
/// 界面基类：包一个界面节点，构造时立即初始化
/// </summary>
public class BaseUI {

	private GameObject _gameObject;

	private RectTransform _transfrom;

	private bool _isShow;

	protected EventManager eventMgr;

	public BaseUI(GameObject _assets) {
		this._gameObject = _assets;
		// If the root has no RectTransform, the 'as' cast gives null, and transfrom,
		// GetComponentByChild and SetParent all rely on this field.
		this._transfrom = _assets.transform as RectTransform;
		// isShow starts from activeSelf, so a root that is inactive in the prefab reads as hidden
		// until ShowUI.
		this._isShow = _assets.activeSelf;
		this.eventMgr = BaseSingle<EventManager>.GetInstance();
		// 子类的字段在 InitUI 里取好，new 出来就能用
		this.InitUI();
	}

	/// <summary>
	/// 界面节点
	/// </summary>
	public GameObject gameObject { get { return this._gameObject; } }

	/// <summary>
	/// 界面节点的 RectTransform
	/// </summary>
	public RectTransform transfrom { get { return this._transfrom; } }

	/// <summary>
	/// 是否显示中
	/// </summary>
	public bool isShow { get { return this._isShow; } }

	protected virtual void InitUI() {

	}

	/// <summary>
	/// 只打开本界面的根节点
	/// </summary>
	public virtual void ShowUI() {
		this._gameObject.SetActive(true);
		this._isShow = true;
	}

	/// <summary>
	/// 只关闭本界面的根节点
	/// </summary>
	public virtual void HideUI() {
		this._gameObject.SetActive(false);
		this._isShow = false;
	}

	protected virtual void AddListener() {

	}

	protected virtual void RemoveListener() {

	}

	/// <summary>
	/// 销毁界面节点
	/// </summary>
	public virtual void CleanUp() {
		Object.Destroy(this._gameObject);
	}

	public T GetComponentByChild<T>(string childName) where T : Component {
		return UIUtility.GetComponentByChild<T>(this._transfrom, childName);
	}

	public void SetParent(Transform parent) {
		// Passing false keeps the local position, rotation and scale instead of the world ones.
		this._transfrom.SetParent(parent, false);
	}
}
