/*
 * Wraps a clone of the UI/StorePlanClerkUI prefab. GetNewEntity loads and instantiates it and
 * hands it to BaseUI, and no behaviour is added here.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 员工
/// </summary>
public class StorePlanClerkUI : BaseUI
{
    public StorePlanClerkUI(GameObject _assets) : base(_assets) { }

    public static StorePlanClerkUI GetNewEntity()
    {
        GameObject uiAssets = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StorePlanClerkUI"));
        return new StorePlanClerkUI(uiAssets);
    }
}
