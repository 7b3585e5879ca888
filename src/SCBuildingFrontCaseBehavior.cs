/*
 * Follows the same flow as case building, but for the front counters. It claims the first entry of
 * the front-case building queue, walks the clerk to floor 0 layer 0 and fills the counter's build
 * progress over time. Exit puts a counter that still exists and is still building back on the
 * queue, and destroys the single tip icon. Unlike case building, it subscribes to no change event
 * on the counter, so only completion or the 5-second payment check frees the clerk.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 布置门口柜台
/// </summary>
public class SCBuildingFrontCaseBehavior : BaseStoreClerkBehavior {

    /// <summary>
    /// 已占用货柜
    /// </summary>
    private StoreFrontCaseItemUI occupyCase;

    /// <summary>
    /// 布置进度
    /// </summary>
    private float buildingSp;

    /// <summary>
    /// 提示图标
    /// </summary>
    private RectTransform tips1;

    /// <summary>
    /// 布置计时
    /// </summary>
    private float buildingT;

    public SCBuildingFrontCaseBehavior() {
        this.type = StoreClerkBehaviorType.buildingFrontCase;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);

        MyStoreManager mgr = BaseSingle<MyStoreManager>.GetInstance();
        if (mgr.buildingFrontCaseList.Count > 0) {
            occupyCase = mgr.buildingFrontCaseList[0];
            mgr.buildingFrontCaseList.Remove(occupyCase);

            // Only the layer is compared, since every front counter is reached on floor 0 layer 0,
            // set in MoveToCaseLayerCallBack.
            if (clerkEty.layerIndex != 0) {
                MoveToBackstage(MoveToCaseLayerCallBack);
            } else {
                MoveToCaseLayerCallBack();
            }

            buildingSp = ClerkFormulaUtility.StoreClerkBuildingSpeed(clerkEty.data);
        } else {
            ClerkFree();
        }
    }

    public override void ExitBehavior() {
        if (occupyCase != null) {
            if (occupyCase.sfcEtyDA.HasCase() && occupyCase.sfcEtyDA.IsBuilding) {
                BaseSingle<MyStoreManager>.GetInstance().buildingFrontCaseList.Add(occupyCase);
            }
            occupyCase = null;
        }
        if (tips1 != null) {
            UnityEngine.Object.Destroy(tips1.gameObject);
            tips1 = null;
        }
        base.ExitBehavior();
    }

    /// <summary>
    /// 移动至布置层回调
    /// </summary>
    private void MoveToCaseLayerCallBack() {
        // 初始化营业员层
        clerkEty.ChangeLayer(0, 0);

        // The clerk stops 20 units right of the counter's anchored x; with the counter at -166 the
        // target is -146.
        float toX = occupyCase.sfcEtyDA.itemUI.transfrom.anchoredPosition.x + 20f;
        this.MoveToPos(toX, MoveToCaseCallBack);
    }

    /// <summary>
    /// 移动至货柜回调
    /// </summary>
    private void MoveToCaseCallBack() {
        this.fun = BuildingCase;

        GameEntityTalkUtility.ShowClerk_Shelf_Carry_Building_Talk(clerkEty);

        tips1 = StoreEntityTipsUI.GetTipEntity("TipsFix");
        tips1.SetParent(occupyCase.transfrom);
        tips1.anchoredPosition = new UnityEngine.Vector2(-64, -17);
        tips1.localScale = UnityEngine.Vector3.one;
        // Reparented to the store layer with its world position kept, so the icon stays over the
        // counter on screen.
        tips1.SetParent(clerkEty.mgr.storeUI.storeLayer, true);

        buildingT = 0f;
    }

    /// <summary>
    /// 布置
    /// </summary>
    private void BuildingCase() {
        // Progress per call is frame time times building speed. Completion gives experience, costs
        // HP unless the clerk is tired, and frees the clerk.
        if (occupyCase.BuildingCase(Time.deltaTime * buildingSp)) {
            clerkEty.AddSubExp(ClerkFormulaUtility.ClerkBuildingCaseAddExp());

            if (!clerkEty.data.IsTired) {
                clerkEty.MinusHp(ClerkFormulaUtility.Get布置减少体力(clerkEty.data));
            }

            GameEntityTalkUtility.ShowClerk_Shelf_Building_Complete_Talk(clerkEty);

            ClerkFree();
            return;
        }

        buildingT += Time.deltaTime;
        // Every 5 seconds, waiting payers plus a free counter pull the clerk away, leaving the
        // counter unfinished.
        if (buildingT > 5f) {
            buildingT = 0f;
            MyStoreManager mgr = BaseSingle<MyStoreManager>.GetInstance();
            if (mgr.waitToPaymentVisitorList.Count > 0 && mgr.freeCounterList.Count > 0) {
                ClerkFree();
            }
        }
    }
}
