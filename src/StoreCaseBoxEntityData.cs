/*
 * Holds one box slot on a shelf: which goods it carries, an unboxing timer, and the goods' stats
 * derived from those goods. SetProps and ReSetProps look up the goods info, stamp its shelf
 * position, recompute stats and restart the timer. OpenBox counts the timer down and, at zero,
 * asks MyStoreManager to stock the shelf and refresh the combo layers.
 * RefreshPropsToPropsComboEffect fills the PC fields, RefreshCaseToPropsComboEffect the CC fields
 * and RefreshFloorThemeToPropsComboEffect the FC fields. Each of them flattens its effects into
 * numbered keys through EncodeEffect. RefershValue combines those bonuses with the PropsVO base
 * values into the public stats.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreCaseBoxEntityData : BaseVO
{
    /// <summary>
    /// -1 means empty; HasProps, UnSetProps and ReSetProps all test against it.
    /// </summary>
    public int propsID;
    public StorePropsInfoData spiDA;

    public int floorIndex;
    public int caseIndex;
    public int boxIndex;

    /// <summary>
    /// Unboxing time left; IsInBox is true while it is above zero, and OpenBox subtracts elapsed
    /// time from it.
    /// </summary>
    public float openTime;

    public SCBaseShelfFunctionData shelfFDA;

    public StoreCaseBoxItemUI itemUI;
    private EventDispatcher<EventData> onPropsChangeDispatcher;

    /// <summary>
    /// UnSetProps clears this again.
    /// </summary>
    public bool isClerkCatch = false;//店员是否已经拿过这个商品
    //各项属性
    private int PCHeat;
    private int CCHeat;
    private int FCHeat;
    /// <summary>
    /// The sum of the base heat, the supplier heat from NewsManager and the PC, CC and FC bonuses,
    /// clamped to 0..100.
    /// </summary>
    public int Heat;

    private int PCPop;
    /// <summary>
    /// The rate fields scale the base pop, while the value fields add to it.
    /// </summary>
    private float PCPopRate;
    private int CCPop;
    private float CCPopRate;
    private int FCPop;
    private float FCPopRate;
    public int Pop;

    private int PCAppearance;
    private int CCAppearance;
    public int Appearance;

    private int PCQuality;
    private int CCQuality;
    public int Quality;

    public int Price;

    private int PCProfit;
    private int CCProfit;
    private int FCProfit;
    public int Profit;

    public int Total;

    /// <summary>
    /// The number of combos in the last list passed to RefreshPropsToPropsComboEffect that contain
    /// propsID.
    /// </summary>
    public int PropsComboLV;
    /// <summary>
    /// These two rates scale the PC bonuses in RefershValue.
    /// </summary>
    public float CCPropsComboRate;
    public float FCPropsComboRate;

    //受众
    public int TotalAudience;
    /// <summary>
    /// Set by RefreshAudience to the type from 1 to 4 with the largest audience.
    /// </summary>
    public int TopAudienceType;
    public Dictionary<int, int> PCAudience;
    public Dictionary<int, int> CCAudience;
    public Dictionary<int, int> FCAudience;
    public Dictionary<int, int> Audience;
    //购物广告
    public Dictionary<int, int> CCFeedBack;
    /// <summary>
    /// True when the case effects contain a 购物时不会产生差评 entry, which EncodeEffect stores as key 11.
    /// </summary>
    public bool CCHasFeedBackSafe;

    public StoreCaseBoxEntityData() : base()
    {
        Audience = new Dictionary<int, int>();
        PCAudience = new Dictionary<int, int>();
        CCAudience = new Dictionary<int, int>();
        FCAudience = new Dictionary<int, int>();
        CCFeedBack = new Dictionary<int, int>();
        // Filling keys 1 to 4 with 0 up front lets RefreshAudience read them by index before any
        // combo refresh has run.
        for (int i = 1; i <= 4; i++)
        {
            PCAudience[i] = CCAudience[i] = FCAudience[i] = CCFeedBack[i] = 0;
        }
    }

    /// <summary>
    /// The dispatcher is created on first access. Set, unset and reset check the backing field, so
    /// with no listeners nothing is built just to dispatch.
    /// </summary>
    public EventDispatcher<EventData> OnPropsChange
    {
        get
        {
            if (null == onPropsChangeDispatcher)
            {
                onPropsChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onPropsChangeDispatcher;
        }
    }
    /// <summary>
    /// 填充商品
    /// </summary>
    /// <param name="pID"></param>
    public void SetProps(int pID)
    {
        propsID = pID;
        // Calling it with -1 only records the slot as empty; spiDA stays as it was and no listener
        // is notified.
        if (pID != -1)
        {
            spiDA = GameManager.GetInstance().GetStorePropsInfoData(pID);
            // The position has the form "floor,case,box"; for example, floor 1, case 3, box 0
            // gives "1,3,0".
            spiDA.caseBoxPos = floorIndex + "," + caseIndex + "," + boxIndex;
            RefershValue();
            // The unboxing timer restarts each time new goods are placed.
            openTime = ClerkFormulaUtility.StoreOpenBoxTime();
            if (null != onPropsChangeDispatcher)
            {
                onPropsChangeDispatcher.Dispatcher(null);
            }
        }
    }
    /// <summary>
    /// 取消商品
    /// </summary>
    public void UnSetProps()
    {
        if (propsID != -1)
        {
            propsID = -1;
            // OffShelf runs before spiDA is dropped, while the goods info is still reachable.
            spiDA.OffShelf();
            spiDA = null;

            MyStoreManager um = MyStoreManager.GetInstance();
            // This removes the slot's UI entry from the manager's emptyCaseBoxList.
            um.emptyCaseBoxList.Remove(itemUI);

            isClerkCatch = false;
            if (null != onPropsChangeDispatcher)
            {
                onPropsChangeDispatcher.Dispatcher(null);
            }
        }
    }
    public void ReSetProps(int pID)
    {
        // The old goods are released the same way as in UnSetProps, then pID is put in. Unlike
        // SetProps, listeners are notified even when pID is -1.
        if (propsID != -1)
        {
            propsID = -1;
            spiDA.OffShelf();
            spiDA = null;

            MyStoreManager um = MyStoreManager.GetInstance();
            um.emptyCaseBoxList.Remove(itemUI);
        }
        propsID = pID;
        if (pID != -1)
        {
            spiDA = GameManager.GetInstance().GetStorePropsInfoData(pID);
            spiDA.caseBoxPos = floorIndex + "," + caseIndex + "," + boxIndex;
            openTime = ClerkFormulaUtility.StoreOpenBoxTime();
            RefershValue();
        }
        if (null != onPropsChangeDispatcher)
        {
            onPropsChangeDispatcher.Dispatcher(null);
        }
    }
    /// <summary>
    /// 对店员开箱：true->已开箱
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public bool OpenBox(float t)
    {
        // With openTime 2.0 and t 0.5, the first three calls return false and the fourth reaches 0
        // and returns true.
        openTime -= t;
        if (openTime <= 0)
        {
            // Clamping to 0 makes IsInBox false, so IsActivity turns true.
            openTime = 0;
            MyStoreManager um = MyStoreManager.GetInstance();
            int n = spiDA.storeCount;
            //优先放满货柜，不然会出现放的太多，店员不找活干的情况
            n = Mathf.Min(n, GetCapacity());
            um.OnShelvesStoreProps(propsID, n);
            // The layers refresh in this order: floor theme, then case, then goods-to-goods for
            // this floor and case.
            um.RefreshFloorThemeToPropsComboEffect(this);
            um.RefreshCaseToPropsComboEffect(this);
            um.RefreshPropsToPropsComboEffect(floorIndex, caseIndex);
            return true;
        }
        return false;
    }

    public bool HasStock()
    {
        // Requires goods in the slot, since it reads spiDA. With capacity 10, caseCount 4 and
        // storeCount 6, the result is true; once caseCount reaches 6 it is false.
        return spiDA.caseCount < GetCapacity() && spiDA.storeCount > spiDA.caseCount;
    }
    public bool IsInBox { get { return openTime > 0; } }

    public bool HasProps()
    {
        return propsID == -1 ? false : true;
    }
    /// <summary>
    /// 是否填充了商品，并不处于开箱状态
    /// </summary>
    public bool IsActivity { get { return HasProps() && !IsInBox; } }

    public int GetCapacity()
    {
        // The value comes from the owning shelf, so this fails after that reference is cleared by
        // CleanUp.
        return shelfFDA.capacity;
    }

    public int GetCaseLayer()
    {
        // Integer division pairs the cases: caseIndex 0 or 1 gives layer 1, and 2 or 3 gives layer
        // 2.
        return caseIndex / 2 + 1;
    }

    public void RefershValue()
    {
        PropsVO pVO = spiDA.pVO;

        Heat = pVO.heat + NewsManager.GetInstance().Get供应商流行热度(pVO.supplierID) + PCHeat + CCHeat + FCHeat;
        // For example, base 90 plus supplier 5 plus PCHeat 10 gives 105, which clamps to 100.
        Heat = Mathf.Clamp(Heat, 0, 100);

        // Example: base pop 100 with pop rates adding up to 0.2 gives 120. PCPop 10 with combo
        // rates adding up to 0.5 gives 15. Adding CCPop 3 gives 138, truncated to an int.
        Pop = (int)(pVO.pop * (1 + PCPopRate + CCPopRate + FCPopRate)
                        + PCPop * (1 + CCPropsComboRate + FCPropsComboRate)
                        + CCPop + FCPop);

        Appearance = (int)(pVO.appearance + PCAppearance * (1 + CCPropsComboRate) + CCAppearance);
        Quality = (int)(pVO.quality + PCQuality * (1 + CCPropsComboRate) + CCQuality);
        // The PC bonus is scaled only by CCPropsComboRate here, not by FCPropsComboRate.
        Profit = (int)(pVO.profit + PCProfit * (1 + CCPropsComboRate) + CCProfit + FCProfit);
        //为了根据数据库来算，才采用profit的值
        Price = (int)(pVO.price + PCProfit * (1 + CCPropsComboRate) + CCProfit + FCProfit);
        // Integer division truncates; for example, 10, 10 and 11 give 31 / 3 = 10.
        Total = (Appearance + Quality + Profit) / 3;
        //计算受众
        RefreshAudience();
    }

    private void RefreshAudience()
    {
        PropsVO pVO = spiDA.pVO;
        //受众
        TotalAudience = 0;
        int temp = 0;
        for (int i = 1; i <= 4; i++)
        {
            int audience = pVO.audience[i] + PCAudience[i] + CCAudience[i] + FCAudience[i];
            // The strict comparison keeps the lower type on a tie. If no type is above 0,
            // TopAudienceType keeps its previous value.
            if (audience > temp)
            {
                TopAudienceType = i;
                temp = audience;
            }
            // Each entry adds the base audience to the PC, CC and FC bonuses for that type.
            Audience[i] = audience;
            TotalAudience += audience;
        }
    }

    /// <summary>
    /// 刷新商品组合效果，来自“商品组合效果，这里只对本商品有影响的表现”
    /// 与CC，FC，RC，RF不同的地方在于特定商品组合$WallFifth，$WallCola
    /// </summary>
    /// <param name="comboList">特定组合列表</param>
    public void RefreshPropsToPropsComboEffect(List<PropsComboVO> comboList)
    {
        // The level counts how many given combos include this goods ID, and only those combos'
        // effects are encoded.
        PropsComboLV = 0;

        Dictionary<int, int> valueDic = new Dictionary<int, int>();
        Dictionary<int, float> rateDic = new Dictionary<int, float>();
        List<BaseEffectData> effectList = new List<BaseEffectData>();

        foreach (var comboVO in comboList)
        {
            if (comboVO.comboIDList.Contains(propsID))
            {
                PropsComboLV++;
                effectList.Add(comboVO.effect);
            }
        }

        EncodeEffect(effectList, valueDic, rateDic);

        // The keys follow EncodeEffect: 1 is heat, 5 pop, 6 pop rate, 4 profit, and 1001 to 1004
        // the four audience types.
        PCHeat = 0;
        valueDic.TryGetValue(1, out PCHeat);

        PCPop = 0;
        valueDic.TryGetValue(5, out PCPop);
        PCPopRate = 0;
        rateDic.TryGetValue(6, out PCPopRate);

        PCProfit = 0;
        valueDic.TryGetValue(4, out PCProfit);

        int value = 0;
        valueDic.TryGetValue(1001, out value);
        PCAudience[1] = value;

        value = 0;
        valueDic.TryGetValue(1002, out value);
        PCAudience[2] = value;

        value = 0;
        valueDic.TryGetValue(1003, out value);
        PCAudience[3] = value;

        value = 0;
        valueDic.TryGetValue(1004, out value);
        PCAudience[4] = value;
    }

    /// <summary>
    /// 刷新箱子组合效果，来自“那些懂不能放在一起的箱子，一被放到一起，价格就颓然倒塌”
    /// RC
    /// </summary>
    /// <param name="list"></param>
    public void RefreshCaseToPropsComboEffect(List<BaseEffectData> list)
    {
        Dictionary<int, int> valueDic = new Dictionary<int, int>();
        Dictionary<int, float> rateDic = new Dictionary<int, float>();

        // The list holds the case's effects; the CC fields read from it also carry the combo rate
        // (key 7) and the feedback values (keys 2001 to 2004).
        EncodeEffect(list, valueDic, rateDic);

        CCHeat = 0;
        valueDic.TryGetValue(1, out CCHeat);

        CCPop = 0;
        valueDic.TryGetValue(5, out CCPop);

        CCAppearance = 0;
        valueDic.TryGetValue(2, out CCAppearance);

        CCQuality = 0;
        valueDic.TryGetValue(3, out CCQuality);

        CCProfit = 0;
        valueDic.TryGetValue(4, out CCProfit);

        CCPopRate = 0;
        rateDic.TryGetValue(6, out CCPopRate);

        CCPropsComboRate = 0;
        rateDic.TryGetValue(7, out CCPropsComboRate);

        // Only the presence of key 11 matters, not its value.
        CCHasFeedBackSafe = valueDic.ContainsKey(11);

        int value = 0;
        valueDic.TryGetValue(2001, out value);
        CCFeedBack[1] = value;

        value = 0;
        valueDic.TryGetValue(2002, out value);
        CCFeedBack[2] = value;

        value = 0;
        valueDic.TryGetValue(2003, out value);
        CCFeedBack[3] = value;

        value = 0;
        valueDic.TryGetValue(2004, out value);
        CCFeedBack[4] = value;

        value = 0;
        valueDic.TryGetValue(1001, out value);
        CCAudience[1] = value;

        value = 0;
        valueDic.TryGetValue(1002, out value);
        CCAudience[2] = value;

        value = 0;
        valueDic.TryGetValue(1003, out value);
        CCAudience[3] = value;

        value = 0;
        valueDic.TryGetValue(1004, out value);
        CCAudience[4] = value;
    }

    /// <summary>
    /// 刷新主题与箱子的组合效果：美丽的花朵深深插入地狱的裂口，带来堕落与欢愉
    /// FC
    /// </summary>
    /// <param name="list"></param>
    public void RefreshFloorThemeToPropsComboEffect(List<BaseEffectData> list)
    {
        Dictionary<int, int> valueDic = new Dictionary<int, int>();
        Dictionary<int, float> rateDic = new Dictionary<int, float>();

        // Unlike the CC refresh, only heat, pop, profit, the two rates and the audience are taken;
        // there is no appearance, quality or feedback.
        EncodeEffect(list, valueDic, rateDic);
        FCHeat = 0;
        valueDic.TryGetValue(1, out FCHeat);

        FCPop = 0;
        valueDic.TryGetValue(5, out FCPop);

        FCProfit = 0;
        valueDic.TryGetValue(4, out FCProfit);

        FCPopRate = 0;
        rateDic.TryGetValue(6, out FCPopRate);

        FCPropsComboRate = 0;
        rateDic.TryGetValue(7, out FCPropsComboRate);

        int value = 0;
        valueDic.TryGetValue(1001, out value);
        FCAudience[1] = value;

        value = 0;
        valueDic.TryGetValue(1002, out value);
        FCAudience[2] = value;

        value = 0;
        valueDic.TryGetValue(1003, out value);
        FCAudience[3] = value;

        value = 0;
        valueDic.TryGetValue(1004, out value);
        FCAudience[4] = value;
    }

    /// <summary>
    /// 统一数值，以倍计算的采用rate，6PropsPop，4PropsProfit应该采用统一规格
    /// </summary>
    private void EncodeEffect(List<BaseEffectData> list
                                , Dictionary<int, int> valueDic
                                    , Dictionary<int, float> rateDic)
    {
        EffectValueData effValueDA;
        CaseEffectValueData_16 effCaseDA;

        // Effect types without a case here are skipped. Each matched effect is merged into the
        // dictionaries through StoreUtility.AddComboEffect.
        foreach (var effectDA in list)
        {
            effValueDA = effectDA.effectValue;
            switch (effectDA.type)
            {
                case StoreEffectType.商品人气加成:
                    StoreUtility.AddComboEffect(valueDic, 5, effValueDA.value);
                    StoreUtility.AddComboEffect(rateDic, 6, effValueDA.rate);
                    break;
                case StoreEffectType.商品的热度加成:
                    StoreUtility.AddComboEffect(valueDic, 1, effValueDA.value);
                    break;
                case StoreEffectType.商品售价加成:
                    StoreUtility.AddComboEffect(valueDic, 4, effValueDA.value);
                    break;
                case StoreEffectType.商品组合效果翻倍:
                    StoreUtility.AddComboEffect(rateDic, 7, effValueDA.rate);
                    break;
                case StoreEffectType.设施或商品喜爱度加成:
                    effCaseDA = effValueDA as CaseEffectValueData_16;
                    // Type 0 applies the value to all four audience keys; otherwise the key is
                    // 1000 plus the type, so type 3 gives 1003.
                    if (effCaseDA.type == 0)
                    {
                        StoreUtility.AddComboEffect(valueDic, 1001, effCaseDA.value);
                        StoreUtility.AddComboEffect(valueDic, 1002, effCaseDA.value);
                        StoreUtility.AddComboEffect(valueDic, 1003, effCaseDA.value);
                        StoreUtility.AddComboEffect(valueDic, 1004, effCaseDA.value);
                    }
                    else
                    {
                        StoreUtility.AddComboEffect(valueDic, 1000 + effCaseDA.type, effCaseDA.value);
                    }
                    break;
                case StoreEffectType.购物时增加评价:
                    effCaseDA = effValueDA as CaseEffectValueData_16;
                    // Same pattern for feedback: type 0 fills keys 2001 to 2004, and type 2 alone
                    // gives 2002.
                    if (effCaseDA.type == 0)
                    {
                        StoreUtility.AddComboEffect(valueDic, 2001, effCaseDA.value);
                        StoreUtility.AddComboEffect(valueDic, 2002, effCaseDA.value);
                        StoreUtility.AddComboEffect(valueDic, 2003, effCaseDA.value);
                        StoreUtility.AddComboEffect(valueDic, 2004, effCaseDA.value);
                    }
                    else
                    {
                        StoreUtility.AddComboEffect(valueDic, 2000 + effCaseDA.type, effCaseDA.value);
                    }
                    break;
                case StoreEffectType.购物时不会产生差评:
                    StoreUtility.AddComboEffect(valueDic, 11, 1);
                    break;
            }
        }
    }

    public override void CleanUp()
    {
        // propsID is set straight to -1, so OffShelf is not called here;
        // SCBaseShelfFunctionData.CleanCaseBox calls UnSetProps before this.
        base.CleanUp();
        propsID = -1;
        itemUI = null;
        shelfFDA = null;
        Audience.Clear();
        Audience = null;
        PCAudience.Clear();
        PCAudience = null;
        CCAudience.Clear();
        CCAudience = null;
        FCAudience.Clear();
        FCAudience = null;
    }
}
