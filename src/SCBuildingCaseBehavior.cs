/*
 * Clerk behaviour that claims the first case waiting in the store manager's building queue, walks
 * to it and fills its build progress over time. Entering pops the case from the queue, routes the
 * clerk through the backstage when the case sits on another floor or layer, and subscribes to the
 * case's change event. Arriving sets BuildingCase as fun and shows the building animation and two
 * tip icons. Exit undoes all of this and puts a still-unfinished case back on the queue so another
 * clerk can take it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 布置货柜
/// </summary>
public class SCBuildingCaseBehavior : BaseStoreClerkBehavior {

    /// <summary>
    /// 已占用货柜
    /// </summary>
    private StoreCaseItemUI occupyCase;

    /// <summary>
    /// 布置进度
    /// </summary>
    private float buildingSp;

    /// <summary>
    /// 提示图标
    /// </summary>
    private RectTransform tips1;
    private RectTransform tips2;

    /// <summary>
    /// 布置计时
    /// </summary>
    private float buildingT;

    public SCBuildingCaseBehavior() {
        this.type = StoreClerkBehaviorType.buildingCase;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty) {
        base.EnterBehavior(_clerkEty);

        MyStoreManager mgr = BaseSingle<MyStoreManager>.GetInstance();
        // With an empty queue the clerk is freed at once and no case is held.
        if (mgr.buildingCaseList.Count > 0) {
            occupyCase = mgr.buildingCaseList[0];
            // Removing the case from the queue claims it, so no second clerk picks the same case
            // while this one works on it.
            mgr.buildingCaseList.Remove(occupyCase);

            if (clerkEty.layerIndex != occupyCase.caseEtyDA.GetCaseLayer() || clerkEty.floorIndex != occupyCase.caseEtyDA.floorIndex) {
                MoveToBackstage(MoveToCaseLayerCallBack);
            } else {
                MoveToCaseLayerCallBack();
            }

            buildingSp = ClerkFormulaUtility.StoreClerkBuildingSpeed(clerkEty.data);

            // Any change reported by the case frees the clerk instead of letting it keep building.
            occupyCase.caseEtyDA.OnCaseChange.AddListener(OnCaseChangeHandle);
        } else {
            ClerkFree();
        }
    }

    public override void ExitBehavior() {
        if (occupyCase != null) {
            // Only a case that still exists and is still building goes back on the queue; a
            // finished or removed one is dropped.
            if (occupyCase.caseEtyDA.HasCase() && occupyCase.caseEtyDA.IsBuilding) {
                BaseSingle<MyStoreManager>.GetInstance().buildingCaseList.Add(occupyCase);
            }
            occupyCase.ani_building.SetActive(false);
            occupyCase.caseEtyDA.OnCaseChange.RemoveListener(OnCaseChangeHandle);
            occupyCase = null;
        }
        if (tips1 != null) {
            UnityEngine.Object.Destroy(tips1.gameObject);
            tips1 = null;
        }
        if (tips2 != null) {
            UnityEngine.Object.Destroy(tips2.gameObject);
            tips2 = null;
        }
        base.ExitBehavior();
    }

    private void OnCaseChangeHandle(EventData e) {
        ClerkFree();
    }

    /// <summary>
    /// 移动至布置层回调
    /// </summary>
    private void MoveToCaseLayerCallBack() {
        clerkEty.ChangeLayer(occupyCase.caseEtyDA.floorIndex, occupyCase.caseEtyDA.GetCaseLayer());
        float toX = clerkEty.GetCasePosX(occupyCase.caseEtyDA.caseIndex);
        this.MoveToPos(toX, MoveToCaseCallBack);
    }

    /// <summary>
    /// 移动至货柜回调
    /// </summary>
    private void MoveToCaseCallBack() {
        this.fun = BuildingCase;
        occupyCase.ani_building.SetActive(true);

        GameEntityTalkUtility.ShowClerk_Shelf_Carry_Building_Talk(clerkEty);

        tips1 = StoreEntityTipsUI.GetTipEntity("TipsFix");
        tips1.SetParent(occupyCase.transfrom);
        // Each icon is first parented to the case so that the offset is measured from the case. It
        // is then reparented to the floor container with its world position kept, so it stays in
        // place on screen but lives under the floor.
        tips1.anchoredPosition = new UnityEngine.Vector2(-136, -40);
        tips1.localScale = UnityEngine.Vector3.one;
        tips1.SetParent(clerkEty.mgr.storeUI.floorDic[clerkEty.floorIndex], true);
        tips2 = StoreEntityTipsUI.GetTipEntity("TipsFix");
        tips2.SetParent(occupyCase.transfrom);
        tips2.anchoredPosition = new UnityEngine.Vector2(50, -30);
        tips2.localScale = UnityEngine.Vector3.one;
        tips2.GetComponent<Animator>().speed = 0.5f;
        tips2.SetParent(clerkEty.mgr.storeUI.floorDic[clerkEty.floorIndex], true);

        buildingT = 0f;
    }

    /// <summary>
    /// 布置
    /// </summary>
    private void BuildingCase() {
        // Progress grows by frame time times the clerk's speed; at speed 5 and a 0.02 s frame, one
        // call adds 0.1. A true result means the case is done: the clerk gains experience, loses
        // HP only if not already tired, and is freed.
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
        // Every 5 seconds of building, the clerk checks whether visitors wait to pay and a counter
        // is free, and if both hold it is freed from the case.
        if (buildingT > 5f) {
            buildingT = 0f;
            MyStoreManager mgr = BaseSingle<MyStoreManager>.GetInstance();
            if (mgr.waitToPaymentVisitorList.Count > 0 && mgr.freeCounterList.Count > 0) {
                ClerkFree();
            }
        }
    }
}
