/*
 * Represents one case at the store front, adding lazily found left and right neighbours and
 * counter checks. It also refreshes the payment feedback time whenever a case with the queue-wait
 * effect is unset or finishes building.
 */
using LitJson;
using System.Collections.Generic;

public class StoreFrontCaseEntityData : StoreBaseCaseEntityData{

    public StoreFrontCaseItemUI itemUI;

    /// <summary>
    /// This shared sentinel means a neighbour has not been looked up yet, and a null lookup result
    /// is cached rather than retried. While the sentinel itself is built this field is still null,
    /// so its own neighbour fields start null.
    /// </summary>
    public static StoreFrontCaseEntityData DefaultStoreFrontCaseEtyData = new StoreFrontCaseEntityData();

    public StoreFrontCaseEntityData() {}

    public override void CleanUp() {
        base.CleanUp();
        this.itemUI = null;
        // After CleanUp the neighbour getters return null without a lookup.
        _leftCaseEtyDA = null;
        _rightCaseEtyDA = null;
    }

    // 左箱子数据.
    private StoreFrontCaseEntityData _leftCaseEtyDA = DefaultStoreFrontCaseEtyData;
    public StoreFrontCaseEntityData leftCaseEtyDA {
        get {
            if (_leftCaseEtyDA == DefaultStoreFrontCaseEtyData) {
                _leftCaseEtyDA = MyStoreManager.GetInstance().GetStoreFrontCaseEtyData(this.caseIndex - 1);
            }
            return _leftCaseEtyDA;
        }
    }
    // 右箱子数据.
    private StoreFrontCaseEntityData _rightCaseEtyDA = DefaultStoreFrontCaseEtyData;
    public StoreFrontCaseEntityData rightCaseEtyDA {
        get {
            if (_rightCaseEtyDA == DefaultStoreFrontCaseEtyData) {
                _rightCaseEtyDA = MyStoreManager.GetInstance().GetStoreFrontCaseEtyData(this.caseIndex + 1);
            }
            return _rightCaseEtyDA;
        }
    }

    // 是否是柜台.有柜台功能.
    public bool IsCounter {
        get {
            if (this.function != null) {
                if (this.function is SCBaseCounterFunctionData) {
                    return true;
                }
            }
            return false;
        }
    }

    // 是否是手动柜台.
    public bool IsManualCounter {
        get {
            if (this.function != null) {
                if (this.function is SCManualCounterFunctionData) {
                    return true;
                }
            }
            return false;
        }
    }

    public override void SetCase(int cID) {
        base.SetCase(cID);

        // Links a counter function back to this front case after base.SetCase has run.
        if (function is SCBaseCounterFunctionData) {
            (function as SCBaseCounterFunctionData).sfcEtyDA = this;
        }
    }

    public override void UnSetCase() {
        if (this.caseID != -1) {
            MyStoreManager myMana = MyStoreManager.GetInstance();

            // Effect keys are copied before base.UnSetCase so the check below uses the effects
            // this case had while set.
            List<StoreEffectType> ety = (this.selfEffectDic == null) ? null : new List<StoreEffectType>(this.selfEffectDic.Keys);

            base.UnSetCase();

            if (ety != null && ety.Contains(StoreEffectType.延长排队产生差评的时间)) {
                myMana.RefreshPaymentFeedbackTime();
            }
        }
    }

    public override bool BuildingCase(float t) {
        bool value = base.BuildingCase(t);

        // The refresh runs only when building reports true and the case carries the queue-wait
        // effect. The base result is returned unchanged.
        if (value && this.selfEffectDic != null && this.selfEffectDic.ContainsKey(StoreEffectType.延长排队产生差评的时间)) {
            MyStoreManager.GetInstance().RefreshPaymentFeedbackTime();
        }
        
        return value;
    }

}
