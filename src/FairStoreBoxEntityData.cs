/*
 * Holds the state of one box slot in a fair store: which props it shelves, the countdown before
 * those props are unboxed, and the stats built from the props' base values plus combo bonuses.
 * SetProps, ReSetProps and UnSetProps attach or detach a FairPropsInfoData looked up through
 * FairManager for this slot's storeIndex, then notify OnPropsChange listeners.
 * RefreshPropsToPropsComboEffect turns a combo list into the private PC bonus fields and
 * PCAudience. Those bonuses reach Heat, Pop, Audience and the other stats only when RefershValue
 * runs afterwards. OpenBox is ticked with elapsed time until the countdown ends, and the paired
 * FairStoreBoxItemUI is reached through itemUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class FairStoreBoxEntityData : BaseVO
{
    // 品牌ID
    public int propsID;
    /// <summary>
    /// Info for the shelved props, fetched from the store data; null after UnSetProps, ReSetProps
    /// with -1, or CleanUp.
    /// </summary>
    public FairPropsInfoData fpiDA;

    /// <summary>
    /// Countdown restarted from ClerkFormulaUtility.StoreOpenBoxTime whenever props are placed, and
    /// reduced by OpenBox.
    /// </summary>
    public float openTime;

    public int storeIndex;

    public int boxIndex;

    /// <summary>
    /// Read by FairStoreBoxItemUI: false draws the box tilted as broken (set by DestructionBox),
    /// and FixBox sets it back to true.
    /// </summary>
    public bool isInComplete;

    public bool isFix;

    public bool isDestroy;

    public FairStoreBoxItemUI itemUI;

    public FairStoreBoxEntityData()
    {
        // Both maps use keys 1 to 4. PCAudience is pre-filled with zeros so RefreshAudience can
        // index every key before any combo effect has been applied.
        Audience = new Dictionary<int, int>();
        PCAudience = new Dictionary<int, int>();
        for (int i = 1; i <= 4; i++)
        {
            PCAudience[i] = 0;
        }
    }

    private EventDispatcher<EventData> onPropsChangeDispatcher;
    public EventDispatcher<EventData> OnPropsChange
    {
        get
        {
            // Created lazily. The Set/Unset methods test the backing field instead, so they skip
            // dispatching, and allocate nothing, until someone has read this property.
            if (onPropsChangeDispatcher == null)
            {
                onPropsChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onPropsChangeDispatcher;
        }
    }

    /// <summary>
    /// 设置品牌货柜
    /// </summary>
    /// <param name="pID"></param>
    public void SetProps(int pID)
    {
        propsID = pID;
        // Only a real id triggers the lookup, the stat refresh, the countdown and the
        // notification.
        if (pID != -1)
        {
            FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(this.storeIndex);

            fpiDA = fairStoreDA.GetFairPropsInfoData(pID);
            // Records the slot on the props info as "storeIndex,boxIndex"; for example, store 0,
            // box 3 gives "0,3".
            fpiDA.caseBoxPos = string.Concat(this.storeIndex, ",", this.boxIndex);

            // Stats use whatever PC combo bonuses are currently stored. The countdown is restarted
            // afterwards, so new props always start boxed.
            RefershValue();

            openTime = ClerkFormulaUtility.StoreOpenBoxTime();

            if (onPropsChangeDispatcher != null)
                onPropsChangeDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// 取消设置货柜
    /// </summary>
    public void UnSetProps()
    {
        // Acts only when props are present, so a repeated call neither calls OffShelf twice nor
        // re-notifies listeners.
        if (propsID != -1)
        {
            propsID = -1;
            fpiDA.OffShelf();
            fpiDA = null;
            if (onPropsChangeDispatcher != null)
                onPropsChangeDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// 替换货柜
    /// </summary>
    /// <param name="pID"></param>
    public void ReSetProps(int pID)
    {
        // Takes the old props off the shelf first, then follows the SetProps steps; unlike
        // SetProps, it notifies listeners even when pID is -1.
        if (propsID != -1)
        {
            propsID = -1;
            fpiDA.OffShelf();
            fpiDA = null;
        }
        propsID = pID;
        if (pID != -1)
        {
            FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(this.storeIndex);
            fpiDA = fairStoreDA.GetFairPropsInfoData(pID);
            fpiDA.caseBoxPos = string.Concat(this.storeIndex, ",", this.boxIndex);

            openTime = ClerkFormulaUtility.StoreOpenBoxTime();

            RefershValue();
        }

        if (onPropsChangeDispatcher != null)
            onPropsChangeDispatcher.Dispatcher(null);
    }

    public bool OpenBox(float t)
    {
        // Example: openTime 1.0 ticked with t = 0.4 returns true on the third call and is clamped
        // to 0. Once at 0, every later call returns true again and repeats the combo refresh for
        // this store.
        openTime -= t;
        if (openTime <= 0)
        {
            openTime = 0;
            FairManager fairManager = BaseSingle<FairManager>.GetInstance();
            fairManager.RefreshPropsToPropsCombo(this.storeIndex);
            return true;
        }
        return false;
    }

    public bool IsInBox
    {
        get
        {
            return openTime > 0 ? true : false;
        }
    }

    public bool HasProps()
    {
        return propsID == -1 ? false : true;
    }

    public bool IsActivity
    {
        get
        {
            // True when props are shelved and already unboxed. FairStoreBoxItemUI checks this on
            // the next box when deciding the combo mark.
            return HasProps() && !IsInBox;
        }
    }

    /// <summary>
    /// 计算数值
    /// </summary>
    public void RefershValue()
    {
        PropsVO pVO = fpiDA.pVO;
        // Example: base heat 80, plus 15 from NewsManager for the supplier, plus a combo bonus of
        // 10, gives 105, which is clamped to 100.
        Heat = pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(pVO.supplierID) + this.PCHeat;
        Heat = Mathf.Clamp(Heat, 0, 100);
        // Example: base 50 with rate 0.2 and flat 3 gives (int)(60 + 3) = 63; the cast drops any
        // fraction.
        Pop = (int)(pVO.pop * (1f + this.PCPopRate) + this.PCPop);
        Appearance = pVO.appearance + this.PCAppearance;
        Quality = pVO.quality + this.PCQuality;
        Profit = pVO.profit + this.PCProfit;
        Price = pVO.price + this.PCProfit;
        // Integer division truncates: 7, 8 and 10 give 25 / 3 = 8.
        Total = (Appearance + Quality + Profit) / 3;
        RefreshAudience();
    }

    private void RefreshAudience()
    {
        PropsVO pVO = fpiDA.pVO;
        TotalAudience = 0;
        int MaxValue = 0;
        // Requires pVO.audience to be indexable by 1 to 4. The strict comparison keeps the first
        // of equal maxima: 3, 5, 5, 2 give TopAudienceType 2 and TotalAudience 15. If every value
        // is 0 or less, TopAudienceType keeps its previous value.
        for (int i = 1; i <= 4; i++)
        {
            int value = pVO.audience[i] + PCAudience[i];
            if (value > MaxValue)
            {
                TopAudienceType = i;
                MaxValue = value;
            }
            Audience[i] = value;
            TotalAudience += value;
        }
    }

    private int PCHeat;

    public int Heat;

    private int PCPop;

    private float PCPopRate;

    public int Pop;

    private int PCAppearance;

    public int Appearance;

    private int PCQuality;

    public int Quality;

    //商品价格
    public int Price;

    private int PCProfit;

    public int Profit;

    // 购物评价
    public int Total;

    // 记录商品连携等级
    public int PropsComboLV;

    // 顾客喜好饼图中以什么顾客为最大,用于颜色控制
    public int TotalAudience;
    public int TopAudienceType;
    // 临时的 随货柜切换会消失
    public Dictionary<int, int> PCAudience;
    // 实际的
    public Dictionary<int, int> Audience;

    /// <summary>
    /// PropsComboLV counts each combo whose id list contains this props id, and those combos'
    /// effects are gathered. Only the bonus fields change here; RefershValue must run afterwards
    /// for the stats to reflect them.
    /// </summary>
    public void RefreshPropsToPropsComboEffect(List<PropsComboVO> comboList)
    {
        PropsComboLV = 0;
        Dictionary<int, int> map1 = new Dictionary<int, int>();
        Dictionary<int, float> map2 = new Dictionary<int, float>();
        List<BaseEffectData> list = new List<BaseEffectData>();
        foreach (PropsComboVO vo in comboList)
        {
            if (vo.comboIDList.Contains(this.propsID))
            {
                this.PropsComboLV++;
                list.Add(vo.effect);
            }
        }
        this.EncodeEffect(list, map1, map2);
        // TryGetValue writes the default when a key is missing, so bonuses from an earlier combo
        // set drop to 0. Key 1 feeds PCHeat, 5 PCPop, 6 PCPopRate, 4 PCProfit, and 1001 to 1004
        // feed PCAudience[1] to [4].
        this.PCHeat = 0;
        map1.TryGetValue(1, out this.PCHeat);
        this.PCPop = 0;
        map1.TryGetValue(5, out this.PCPop);
        this.PCPopRate = 0f;
        map2.TryGetValue(6, out this.PCPopRate);
        this.PCProfit = 0;
        map1.TryGetValue(4, out this.PCProfit);
        int value = 0;
        map1.TryGetValue(1001, out value);
        PCAudience[1] = value;
        value = 0;
        map1.TryGetValue(1002, out value);
        PCAudience[2] = value;
        value = 0;
        map1.TryGetValue(1003, out value);
        PCAudience[3] = value;
        value = 0;
        map1.TryGetValue(1004, out value);
        PCAudience[4] = value;
    }

    /// <summary>
    /// Passes each effect's numbers to StoreUtility.AddComboEffect under fixed keys: integer values
    /// into valueDic and rates into rateDic.
    /// </summary>
    private void EncodeEffect(List<BaseEffectData> list, Dictionary<int, int> valueDic, Dictionary<int, float> rateDic)
    {
        foreach (BaseEffectData effectData in list)
        {
            EffectValueData effectValue = effectData.effectValue;
            switch (effectData.type)
            {
                case StoreEffectType.商品人气加成:
                    StoreUtility.AddComboEffect(valueDic, 5, effectValue.value);
                    StoreUtility.AddComboEffect(rateDic, 6, effectValue.rate);
                    break;
                case StoreEffectType.商品的热度加成:
                    StoreUtility.AddComboEffect(valueDic, 1, effectValue.value);
                    break;
                case StoreEffectType.商品售价加成:
                    StoreUtility.AddComboEffect(valueDic, 4, effectValue.value);
                    break;
                case StoreEffectType.商品组合效果翻倍:
                    StoreUtility.AddComboEffect(rateDic, 7, effectValue.rate);
                    break;
                case StoreEffectType.设施或商品喜爱度加成:
                    {
                        // The effect value must be a CaseEffectValueData_16; otherwise the as cast
                        // yields null and reading type throws. Type 0 applies to all four audience
                        // keys, while any other type t uses key 1000 + t. For example, 3 gives
                        // 1003, which is read back as PCAudience[3].
                        CaseEffectValueData_16 CaseEffectValue = effectValue as CaseEffectValueData_16;
                        if (CaseEffectValue.type == 0)
                        {
                            StoreUtility.AddComboEffect(valueDic, 1001, CaseEffectValue.value);
                            StoreUtility.AddComboEffect(valueDic, 1002, CaseEffectValue.value);
                            StoreUtility.AddComboEffect(valueDic, 1003, CaseEffectValue.value);
                            StoreUtility.AddComboEffect(valueDic, 1004, CaseEffectValue.value);
                        }
                        else
                        {
                            StoreUtility.AddComboEffect(valueDic, 1000 + CaseEffectValue.type, CaseEffectValue.value);
                        }

                        break;
                    }
                case StoreEffectType.购物时增加评价:
                    {
                        // Same spread on the 2000 range: type 0 fills keys 2001 to 2004, and type
                        // t fills 2000 + t.
                        CaseEffectValueData_16 CaseEffectValue = effectValue as CaseEffectValueData_16;
                        if (CaseEffectValue.type == 0)
                        {
                            StoreUtility.AddComboEffect(valueDic, 2001, CaseEffectValue.value);
                            StoreUtility.AddComboEffect(valueDic, 2002, CaseEffectValue.value);
                            StoreUtility.AddComboEffect(valueDic, 2003, CaseEffectValue.value);
                            StoreUtility.AddComboEffect(valueDic, 2004, CaseEffectValue.value);
                        }
                        else
                        {
                            StoreUtility.AddComboEffect(valueDic, 2000 + CaseEffectValue.type, CaseEffectValue.value);
                        }

                        break;
                    }
                case StoreEffectType.购物时不会产生差评:
                    {
                        StoreUtility.AddComboEffect(valueDic, 11, 1);
                        break;
                    }
            }
        }
    }

    public override void CleanUp()
    {
        base.CleanUp();

        // After CleanUp both audience maps are null, so RefershValue or
        // RefreshPropsToPropsComboEffect on this instance would throw.
        propsID = -1;
        itemUI = null;
        fpiDA = null;
        Audience.Clear();
        Audience = null;
        PCAudience.Clear();
        PCAudience = null;
    }
}
