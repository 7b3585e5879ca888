/*
 * Wraps a clone of the UI/StorePlanEventUI prefab, made by GetNewEntity and passed to BaseUI, with
 * no behaviour added.
 */
using UnityEngine;

/// <summary>
/// 活动
/// </summary>
public class StorePlanEventUI : BaseUI
{
    public StorePlanEventUI(GameObject _assets) : base(_assets) { }

    public static StorePlanEventUI GetNewEntity()
    {
        GameObject uiAssets = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StorePlanEventUI"));
        return new StorePlanEventUI(uiAssets);
    }
}
