using UnityEngine;

/// <summary>
/// 界面工具
/// </summary>
public static class UIUtility {

	/// <summary>
	/// 取直接子节点 childName 上的组件
	/// </summary>
	public static T GetComponentByChild<T>(this Transform parent, string childName) where T : Component {
		return parent.Find(childName).GetComponent<T>();
	}
}
