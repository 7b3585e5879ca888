/*
 * Shows one avatar, either a visitor's NPC icon or a clerk's head, in a cabinet's visitor slot,
 * with a static pool so slots are reused. GetNewEntity takes the oldest pooled item, or
 * instantiates the prefab when the pool is empty. RecoveryEntity hides an item, moves it under
 * UITools.PoolLayer and appends it to the pool. The pool is shared by every instance and has no
 * size limit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseVisitorSlotItemUI : BaseUI
{
    /// <summary>
    /// 头像
    /// </summary>
    private Image img;
    //图片池管理，不需要预生成
    private static List<StoreCaseVisitorSlotItemUI> poolItemList = new List<StoreCaseVisitorSlotItemUI>();
    public StoreCaseVisitorSlotItemUI(GameObject _assets)
        : base(_assets)
    {
    }

    public static StoreCaseVisitorSlotItemUI GetNewEntity()
    {
        StoreCaseVisitorSlotItemUI item;
        if (poolItemList.Count > 0)
        {
            // A reused item comes back as RecoveryEntity left it, after HideUI and under the pool
            // layer, so the caller must reparent it and set its data.
            item = poolItemList[0];
            poolItemList.RemoveAt(0);
        }
        else
        {
            item = new StoreCaseVisitorSlotItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreCaseVisitorSlotItemUI")));
        }
        return item;
    }

    public static void RecoveryEntity(StoreCaseVisitorSlotItemUI item)
    {
        item.HideUI();
        item.SetParent(UITools.PoolLayer);

        poolItemList.Add(item);
    }

    protected override void InitUI()
    {
        base.InitUI();
        img = GetComponentByChild<Image>("Image");
    }

    public void SetData(StoreVisitorEntityData etyDA)
    {
        img.sprite = Resources.Load<Sprite>("Image/Npc/" + etyDA.sviDA.vVO.icon);
        img.SetNativeSize();
    }

    public void SetData(ClerkData clerkDA)
    {
        img.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
        img.SetNativeSize();
    }

    public override void HideUI()
    {
        base.HideUI();
    }
}
