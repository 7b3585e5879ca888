using UnityEngine;

/// <summary>
/// UI 根节点下的各层，由 UIManager.Init 设置
/// </summary>
public class UITools {

	/// <summary>
	/// 弹出层
	/// </summary>
	public static RectTransform PopLayer;

	/// <summary>
	/// 黑幕层
	/// </summary>
	public static RectTransform BlackScreenLayer;

	/// <summary>
	/// 飘字层
	/// </summary>
	public static RectTransform TipsLayer;

	/// <summary>
	/// 回收层 (不显示)
	/// </summary>
	public static RectTransform PoolLayer;
}
