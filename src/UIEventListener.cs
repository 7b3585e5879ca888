/*
 * Forwards pointer down and up on its GameObject to assignable delegates. Get reuses the existing
 * component, so all callers share one listener per object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 按下与抬起的监听，挂在界面节点上
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public delegate void UIEventDelegate(UIEventData e);

	/// <summary>
	/// Public delegate fields; assigning with = replaces a handler that another caller set.
	/// </summary>
	public UIEventDelegate onDownHandler;

	public UIEventDelegate onUpHandler;

	/// <summary>
	/// 取节点上的监听，没有就加一个
	/// </summary>
	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) {
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	public void OnPointerDown(PointerEventData eventData) {
		if (onDownHandler != null) {
			onDownHandler(new UIEventData());
		}
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (onUpHandler != null) {
			onUpHandler(new UIEventData());
		}
	}
}
