/*
 * Wraps a clone of the UI/StorePlanSaleUI prefab, made by GetNewEntity and passed to BaseUI, with
 * no behaviour added.
 */
using UnityEngine;

/// <summary>
/// 特卖
/// </summary>
public class StorePlanSaleUI : BaseUI
{
    public StorePlanSaleUI(GameObject _assets) : base(_assets) { }

    public static StorePlanSaleUI GetNewEntity()
    {
        GameObject uiAssets = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StorePlanSaleUI"));
        return new StorePlanSaleUI(uiAssets);
    }
}
