/*
 * Shows one slot item for each visitor and each clerk occupying a case, built from a prefab loaded
 * from Resources. Two dictionaries keyed by the data objects map each occupant to its item, so
 * adding the same data twice is ignored. Removing an occupant hands its item back to
 * StoreCaseVisitorSlotItemUI's recovery. CleanUp recovers all remaining items and nulls both maps,
 * after which the Remove methods return false.
 */
using UnityEngine;
using System.Collections.Generic;


public class StoreCaseVisitorSlotUI : BaseUI
{
    private Dictionary<StoreVisitorEntityData, StoreCaseVisitorSlotItemUI> visitorDic;

    private Dictionary<ClerkData, StoreCaseVisitorSlotItemUI> clerkDic;

    public StoreCaseVisitorSlotUI(GameObject _assets) : base(_assets)
    {
    }

    public static StoreCaseVisitorSlotUI GetNewEntity()
    {
        return new StoreCaseVisitorSlotUI(Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreCaseVisitorSlotUI")));
    }

    /// <summary>
    /// Both maps start empty here, and the Add and Remove methods rely on them existing.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        this.visitorDic = new Dictionary<StoreVisitorEntityData, StoreCaseVisitorSlotItemUI>();
        this.clerkDic = new Dictionary<ClerkData, StoreCaseVisitorSlotItemUI>();
    }

    /// <summary>
    /// Each new item is parented under this slot and shown at once, in the order occupants arrive.
    /// </summary>
    public void AddVisitor(StoreVisitorEntityData etyDA)
    {
        if (!this.visitorDic.ContainsKey(etyDA))
        {
            StoreCaseVisitorSlotItemUI storeCaseVisitorSlotItemUI = StoreCaseVisitorSlotItemUI.GetNewEntity();
            storeCaseVisitorSlotItemUI.SetParent(base.transfrom);
            storeCaseVisitorSlotItemUI.SetData(etyDA);
            storeCaseVisitorSlotItemUI.ShowUI();
            this.visitorDic.Add(etyDA, storeCaseVisitorSlotItemUI);
        }
    }

    public void AddClerk(ClerkData clerkDA)
    {
        if (!this.clerkDic.ContainsKey(clerkDA))
        {
            StoreCaseVisitorSlotItemUI storeCaseVisitorSlotItemUI = StoreCaseVisitorSlotItemUI.GetNewEntity();
            storeCaseVisitorSlotItemUI.SetParent(base.transfrom);
            storeCaseVisitorSlotItemUI.SetData(clerkDA);
            storeCaseVisitorSlotItemUI.ShowUI();
            this.clerkDic.Add(clerkDA, storeCaseVisitorSlotItemUI);
        }
    }

    /// <summary>
    /// The null check lets a removal after CleanUp return false instead of failing.
    /// </summary>
    public bool RemoveVisitor(StoreVisitorEntityData etyDA)
    {
        StoreCaseVisitorSlotItemUI visitorSlotItemUI;
        if (this.visitorDic != null && this.visitorDic.TryGetValue(etyDA, out visitorSlotItemUI))
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(visitorSlotItemUI);
            this.visitorDic.Remove(etyDA);
            return true;
        }
        return false;
    }

    public bool RemoveClerk(ClerkData clerkDA)
    {
        StoreCaseVisitorSlotItemUI visitorSlotItemUI;
        if (this.clerkDic != null && this.clerkDic.TryGetValue(clerkDA, out visitorSlotItemUI))
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(visitorSlotItemUI);
            this.clerkDic.Remove(clerkDA);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Items are recovered before each map is cleared. Nulling the maps afterwards marks the UI as
    /// cleaned up for the Remove methods.
    /// </summary>
    public override void CleanUp()
    {
        foreach (StoreCaseVisitorSlotItemUI visitorSlotItemUI in this.visitorDic.Values)
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(visitorSlotItemUI);
        }
        this.visitorDic.Clear();
        this.visitorDic = null;
        foreach (StoreCaseVisitorSlotItemUI visitorSlotItemUI2 in this.clerkDic.Values)
        {
            StoreCaseVisitorSlotItemUI.RecoveryEntity(visitorSlotItemUI2);
        }
        this.clerkDic.Clear();
        this.clerkDic = null;
        base.CleanUp();
    }
}
