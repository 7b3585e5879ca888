/*
 * Creates UI layers under a root and caches one BaseUI per name. The first ShowUI for a name
 * instantiates a prefab from Resources/UI and wraps it, by reflection, in the class of the same
 * name; later calls reuse it. Init must run before any ShowUI without a parent, because uiLayer is
 * set there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面管理：按名字加载、显示、隐藏界面
/// </summary>
public class UIManager : BaseSingle<UIManager> {

	/// <summary>
	/// 弹出层
	/// </summary>
	public RectTransform PopLayer;

	public CanvasScaler canvasScaler;

	/// <summary>
	/// 默认层
	/// </summary>
	private RectTransform uiLayer;

	/// <summary>
	/// 已创建的界面 (隐藏的也在)
	/// </summary>
	private Dictionary<string, BaseUI> uiDic;

	public UIManager() {
		this.uiDic = new Dictionary<string, BaseUI>();
	}

	/// <summary>
	/// 在 UI 根节点下按顺序建好各层
	/// </summary>
	public void Init(RectTransform uiRoot) {
		this.canvasScaler = uiRoot.GetComponent<CanvasScaler>();
		this.uiLayer = CreateLayer(uiRoot, "UILayer");
		// Layers are created in order, so each later layer is a later sibling and draws above the
		// earlier ones.
		this.PopLayer = CreateLayer(uiRoot, "PopLayer");
		UITools.PopLayer = this.PopLayer;
		UITools.BlackScreenLayer = CreateLayer(uiRoot, "BlackScreenLayer");
		UITools.TipsLayer = CreateLayer(uiRoot, "TipsLayer");
		UITools.PoolLayer = CreateLayer(uiRoot, "PoolLayer");
		// The pool layer is inactive, so anything parented to it is hidden.
		UITools.PoolLayer.gameObject.SetActive(false);
	}

	private RectTransform CreateLayer(RectTransform uiRoot, string layerName) {
		GameObject go = new GameObject(layerName);
		RectTransform layer = go.transform as RectTransform;
		layer.SetParent(uiRoot, false);
		// 铺满根节点
		layer.anchorMin = Vector2.zero;
		layer.anchorMax = Vector2.one;
		// Anchors from zero to one with a zero sizeDelta stretch the layer over the root's full
		// rect.
		layer.sizeDelta = Vector2.zero;
		return layer;
	}

	public void ShowUI(string uiName) {
		this.ShowUI(uiName, null);
	}

	/// <summary>
	/// 第一次显示时加载 UI/uiName 并创建同名界面类；之后给了 parent 就换到 parent 下
	/// </summary>
	public void ShowUI(string uiName, Transform parent) {
		BaseUI ui;
		if (!this.uiDic.TryGetValue(uiName, out ui)) {
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + uiName));
			go.name = uiName;
			go.transform.SetParent(parent != null ? parent : this.uiLayer, false);
			// 界面类与界面同名，内部类也可以
			Type type = Type.GetType(uiName);
			// The flags let the constructor that takes the GameObject be public or non-public.
			ui = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { go }, null) as BaseUI;
			this.uiDic[uiName] = ui;
		} else if (parent != null) {
			// Only a reused UI is reparented; a new one was already placed under parent or
			// uiLayer.
			ui.SetParent(parent);
		}
		ui.ShowUI();
	}

	/// <summary>
	/// 隐藏界面，未创建过的不处理
	/// </summary>
	public void HideUI(string uiName) {
		BaseUI ui;
		if (this.uiDic.TryGetValue(uiName, out ui)) {
			ui.HideUI();
		}
	}

	/// <summary>
	/// 按名字取界面，隐藏的也返回；未创建过返回 null
	/// </summary>
	public BaseUI GetUIByName(string uiName) {
		BaseUI ui;
		this.uiDic.TryGetValue(uiName, out ui);
		return ui;
	}
}
