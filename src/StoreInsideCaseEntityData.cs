/*
 * Keeps the derived figures of one case placed on a store floor (upkeep, popularity and per-key
 * audience values) and recomputes them when the case is built, removed or affected by what
 * surrounds it. Effects come from two sources: linked cases (the CC fields) and the floor theme
 * (the FC fields). EncodeEffect turns an effect list into numeric keys, the two
 * Refresh…ComboEffect methods store the results, and RefershValue then folds them into Maintain,
 * Pop and Audience. Shelf cases instead pass the effects down to their active boxes and total the
 * boxes' results. BuildingCase and UnSetCase carry each change on to linked cases, the floor and
 * the store manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreInsideCaseEntityData : StoreBaseCaseEntityData
{
    public StoreCaseItemUI itemUI;

    /// <summary>
    /// Created only on first read of OnPropsComboChange. Until some code reads that property,
    /// RefreshPropsToPropsComboEffect has nothing to notify.
    /// </summary>
    private EventDispatcher<EventData> onPropsComboChangeDispatcher;

    /// <summary>
    /// The CC values are written by RefreshCaseToCaseComboEffect and the FC values by
    /// RefreshFloorThemeToCaseComboEffect. Pop is the total that RefreshPop builds from them, or
    /// from the boxes on a shelf.
    /// </summary>
    public int CCPop = 0;
    public int FCPop = 0;
    public int Pop = 0;

    /// <summary>
    /// The Rate fields are fractional multipliers on caseVO.maintain. The int fields are flat
    /// additions. RefreshMaintain combines both kinds into Maintain.
    /// </summary>
    public int CCMaintain = 0;
    float CCMaintainRate = 0;
    public int FCMaintain = 0;
    float FCMaintainRate = 0;
    public int Maintain = 0;

    /// <summary>
    /// CCAudience and FCAudience are keyed 1 to 4, matching the 1001–1004 effect keys. Audience is
    /// rebuilt from scratch by RefreshCaseAud on each refresh.
    /// </summary>
    public Dictionary<int, int> CCAudience;
    public Dictionary<int, int> FCAudience;
    public Dictionary<int, int> Audience;

    /// <summary>
    /// Holds the ids of the combos found among this shelf's boxes. It stays null until
    /// RefreshPropsToPropsComboEffect first runs.
    /// </summary>
    public List<int> propsComboList;

    /// <summary>
    /// Pre-fills keys 1 to 4 with 0 in both bonus dictionaries. This lets RefreshCaseAud read them
    /// with the indexer before any combo refresh has run.
    /// </summary>
    public StoreInsideCaseEntityData()
    {
        Audience = new Dictionary<int, int>();
        CCAudience = new Dictionary<int, int>();
        FCAudience = new Dictionary<int, int>();
        for (int genderID = 1; genderID <= 4; genderID++)
        {
            CCAudience[genderID] = FCAudience[genderID] = 0;
        }
    }

    public override void CleanUp()
    {
        base.CleanUp();

        Audience.Clear();
        Audience = null;
        CCAudience.Clear();
        CCAudience = null;
        propsComboList.Clear();
        propsComboList = null;
        FCAudience.Clear();
        FCAudience = null;
        itemUI = null;

        // Setting these caches to null rather than to the sentinel means the neighbour getters
        // below return null afterwards without asking the manager again.
        _upCaseEtyDA = null;
        _downCaseEtyDA = null;
        _sideCaseEtyDA = null;
    }

    /// <summary>
    /// Lazily creates the dispatcher that is fired whenever the shelf's box combos are recomputed.
    /// </summary>
    public EventDispatcher<EventData> OnPropsComboChange
    {
        get
        {
            if (onPropsComboChangeDispatcher == null)
                onPropsComboChangeDispatcher = new EventDispatcher<EventData>();
            return onPropsComboChangeDispatcher;
        }
    }

    /// <summary>
    /// The sentinel instance marks "not looked up yet". Whatever the manager returns, null
    /// included, is cached, because only the sentinel triggers a lookup.
    /// </summary>
    StoreInsideCaseEntityData _upCaseEtyDA = DefaultStoreCaseEtyData;
    /// <summary>
    /// Looks up the case two indices lower on the same floor. Cases come in pairs per layer (see
    /// GetCaseLayer), so this is the same side one layer lower by number: index 5 gives index 3.
    /// </summary>
    public StoreInsideCaseEntityData upCaseEtyDA
    {
        get
        {
            if (_upCaseEtyDA == DefaultStoreCaseEtyData)
            {
                _upCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(floorIndex, caseIndex - 2);
            }
            return _upCaseEtyDA;
        }
    }

    StoreInsideCaseEntityData _downCaseEtyDA = DefaultStoreCaseEtyData;
    /// <summary>
    /// Looks up the case two indices higher, the same side one layer higher by number: index 5
    /// gives index 7.
    /// </summary>
    public StoreInsideCaseEntityData downCaseEtyDA
    {
        get
        {
            if (_downCaseEtyDA == DefaultStoreCaseEtyData)
            {
                _downCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(floorIndex, caseIndex + 2);
            }
            return _downCaseEtyDA;
        }
    }

    StoreInsideCaseEntityData _sideCaseEtyDA = DefaultStoreCaseEtyData;
    /// <summary>
    /// Looks up the other case in the same pair. An even index pairs with the next index and an odd
    /// index with the previous one, so index 4 gives 5 and index 5 gives 4.
    /// </summary>
    public StoreInsideCaseEntityData sideCaseEtyDA
    {
        get
        {
            if (_sideCaseEtyDA == DefaultStoreCaseEtyData)
            {
                if (caseIndex % 2 == 0)
                    _sideCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(floorIndex, caseIndex + 1);
                else
                    _sideCaseEtyDA = BaseSingle<MyStoreManager>.GetInstance().GetStoreInsideCaseEtyData(floorIndex, caseIndex - 1);
            }
            return _sideCaseEtyDA;
        }
    }

    /// <summary> 货架 </summary>
    public bool IsShelf
    {
        get
        {
            return function != null && function is SCBaseShelfFunctionData;
        }
    }

    public bool IsVisitCase
    {
        get
        {
            return function != null && function is SCBaseVisitCaseFunctionData;
        }
    }
    /// <summary>
    /// Order does not matter between these three calls. Each reads only the CC/FC fields and the
    /// boxes, so the combo effect methods must run first for fresh results.
    /// </summary>
    public void RefershValue()
    {
        RefreshMaintain();
        RefreshPop();
        RefreshCaseAud();
    }

    public void RefreshMaintain()
    {
        Maintain = 0;
        if (IsActivity)
        {
            // The case-to-case and floor-theme bonuses feed the upkeep. For example, base 10 with a rate of
            // 0.25 and a flat bonus of 0 gives Ceil(12.5) = 13.
            Maintain = Mathf.CeilToInt(caseVO.maintain * (1 + CCMaintainRate + FCMaintainRate) + CCMaintain + FCMaintain);
        }
    }

    public void RefreshPop()
    {
        // Resets to 0 first, so an inactive case reports no popularity.
        Pop = 0;
        if (IsActivity)
        {
            // A shelf adds up the Pop of its active boxes. The case-level CCPop and FCPop are not
            // added here, because the boxes receive those effects themselves.
            if (function is SCBaseShelfFunctionData)
            {
                var func = function as SCBaseShelfFunctionData;
                foreach (var item in func.boxList)
                {
                    if (item.IsActivity)
                    {
                        Pop += item.Pop;
                    }
                }
            }
            else
            {
                Pop += caseVO.addPop;

                //道具加成
                Pop += CCPop;
                Pop += FCPop;
            }
        }
    }

    public void RefreshCaseAud()
    {
        // Clearing here means an inactive case ends up with an empty Audience.
        Audience.Clear();
        if (IsActivity)
        {
            // For a shelf, each active box's value is averaged with the value gathered so far for
            // the same key, so later boxes weigh more. With box values 10, 20 and 41 for one key:
            // 10, then Round(15) = 15, then Round(28) = 28.
            if (function is SCBaseShelfFunctionData)
            {
                var func = function as SCBaseShelfFunctionData;

                int aud;
                foreach (var item in func.boxList)
                {
                    if (item.IsActivity)
                    {
                        foreach (var key in item.Audience.Keys)
                        {
                            if (Audience.TryGetValue(key, out aud))
                            {
                                Audience[key] = Mathf.RoundToInt((aud + item.Audience[key]) / 2f);
                            }
                            else
                            {
                                Audience[key] = item.Audience[key];
                            }
                        }
                    }
                }
            }
            else
            {
                // Each key of caseVO.audience is also read from CCAudience and FCAudience, so
                // every such key must be one of 1 to 4.
                foreach (var key in caseVO.audience.Keys)
                {
                    Audience[key] = caseVO.audience[key] + CCAudience[key] + FCAudience[key];
                }
            }
        }
    }

    public void RefreshPropsToPropsComboEffect()
    {
        // A fresh list is made on every call, also for cases that are not shelves, and the change
        // event still fires at the end.
        propsComboList = new List<int>();

        if (function is SCBaseShelfFunctionData)
        {
            ConfigManager configManager = BaseSingle<ConfigManager>.GetInstance();
            var func = function as SCBaseShelfFunctionData;

            var boxList = func.boxList;

            List<int> propsIDList = new List<int>();
            List<PropsComboVO> comboVOList = new List<PropsComboVO>();
            // For each active box, collects a run of prop IDs that starts with that box and
            // extends through the following boxes. After each addition the IDs are sorted, joined
            // with "," and looked up among the combos for the first box's prop. The run stops at
            // the first inactive box or at the end of the list. With active boxes holding props 7,
            // 3 and 5, box 0 tries the keys "3,7" and then "3,5,7".
            foreach (var box in boxList)
            {
                propsIDList.Clear();
                if (box.IsActivity)
                {
                    propsIDList.Add(box.propsID);
                    var dic = configManager.GetPropsComboDicWithPID(box.propsID);
                    for (int j = 1; j < boxList.Count; j++)
                    {
                        if (box.boxIndex + j >= boxList.Count)
                        {
                            break;
                        }
                        // Boxes are addressed by boxIndex plus the offset, so each box's boxIndex
                        // must equal its position in boxList.
                        var box2 = boxList[box.boxIndex + j];
                        if (box2.IsActivity)
                        {
                            propsIDList.Add(box2.propsID);
                            propsIDList.Sort();

                            string str = BaseVO.ListToString<int>(propsIDList, ",");

                            PropsComboVO comboVO;
                            if (dic.TryGetValue(str, out comboVO))
                            {
                                // A combo reached from several starting boxes is recorded only
                                // once.
                                if (!propsComboList.Contains(comboVO.id))
                                {
                                    propsComboList.Add(comboVO.id);
                                    comboVOList.Add(comboVO);
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }

            // The boxes are refreshed only after the whole list of combos is known, so each box
            // sees every combo on the shelf.
            foreach (var item in boxList)
            {
                if (item.IsActivity)
                {
                    item.RefreshPropsToPropsComboEffect(comboVOList);

                    item.RefershValue();
                }
            }
        }

        if (onPropsComboChangeDispatcher != null)
            onPropsComboChangeDispatcher.Dispatcher(null);
    }

    public void RefreshCaseToCaseComboEffect()
    {
        // Fills its own figures from takeEffectList, the effects this case currently receives from
        // linked cases. It does not refresh its own totals; callers follow it with RefershValue.
        Dictionary<int, int> valueDic = new Dictionary<int, int>();
        Dictionary<int, float> rateDic = new Dictionary<int, float>();

        EncodeEffect(takeEffectList, valueDic, rateDic);
        CCPop = 0;
        // Key 5 is popularity and key 9 is upkeep (both value and rate), as written by
        // EncodeEffect. TryGetValue leaves 0 when a key is absent, so a missing effect clears the
        // old bonus.
        valueDic.TryGetValue(5, out CCPop);
        CCMaintain = 0;
        valueDic.TryGetValue(9, out CCMaintain);
        CCMaintainRate = 0;
        rateDic.TryGetValue(9, out CCMaintainRate);

        int temp = 0;
        valueDic.TryGetValue(1001, out temp);
        CCAudience[1] = temp;
        temp = 0;
        valueDic.TryGetValue(1002, out temp);
        CCAudience[2] = temp;
        temp = 0;
        valueDic.TryGetValue(1003, out temp);
        CCAudience[3] = temp;
        temp = 0;
        valueDic.TryGetValue(1004, out temp);
        CCAudience[4] = temp;

        // On a shelf, the same raw effect list is also handed to every active box, and each box
        // recomputes its own values.
        if (function is SCBaseShelfFunctionData)
        {
            var func = function as SCBaseShelfFunctionData;

            var boxList = func.boxList;

            foreach (var item in boxList)
            {
                if (item.IsActivity)
                {
                    item.RefreshCaseToPropsComboEffect(takeEffectList);

                    item.RefershValue();
                }
            }
        }
    }

    /// <summary>
    /// Follows the same steps as RefreshCaseToCaseComboEffect, but takes the floor theme's effect
    /// list and writes the FC fields instead of the CC fields.
    /// </summary>
    public void RefreshFloorThemeToCaseComboEffect(List<BaseEffectData> list)
    {
        Dictionary<int, int> valueDic = new Dictionary<int, int>();
        Dictionary<int, float> rateDic = new Dictionary<int, float>();
        EncodeEffect(list, valueDic, rateDic);

        FCPop = 0;
        valueDic.TryGetValue(5, out FCPop);
        FCMaintain = 0;
        valueDic.TryGetValue(9, out FCMaintain);
        FCMaintainRate = 0;
        rateDic.TryGetValue(9, out FCMaintainRate);

        int temp = 0;
        valueDic.TryGetValue(1001, out temp);
        FCAudience[1] = temp;
        temp = 0;
        valueDic.TryGetValue(1002, out temp);
        FCAudience[2] = temp;
        temp = 0;
        valueDic.TryGetValue(1003, out temp);
        FCAudience[3] = temp;
        temp = 0;
        valueDic.TryGetValue(1004, out temp);
        FCAudience[4] = temp;

        if (function is SCBaseShelfFunctionData)
        {
            var func = function as SCBaseShelfFunctionData;

            var boxList = func.boxList;

            foreach (var item in boxList)
            {
                if (item.IsActivity)
                {
                    item.RefreshFloorThemeToPropsComboEffect(list);

                    item.RefershValue();
                }
            }
        }
    }

    /// <summary>
    /// Sorts effects into numeric keys: popularity goes to 5, upkeep to 9 (the value in valueDic,
    /// the rate in rateDic), and preference to 1000 plus its sub-type. Every other effect type is
    /// ignored.
    /// </summary>
    private void EncodeEffect(List<BaseEffectData> list, Dictionary<int, int> valueDic, Dictionary<int, float> rateDic)
    {
        foreach (var item in list)
        {
            var value = item.effectValue;
            switch (item.type)
            {
                case StoreEffectType.设施人气加成:
                    {
                        StoreUtility.AddComboEffect(valueDic, 5, value.value);
                        break;
                    }
                case StoreEffectType.设施维护费加成:
                    {
                        StoreUtility.AddComboEffect(valueDic, 9, value.value);
                        StoreUtility.AddComboEffect(rateDic, 9, value.rate);
                        break;
                    }
                case StoreEffectType.设施或商品喜爱度加成:
                    {
                        // This effect type is expected to carry a CaseEffectValueData_16. Sub-type
                        // 0 applies the value to all four keys 1001–1004, while sub-type n applies
                        // it only to key 1000 + n.
                        var entV = value as CaseEffectValueData_16;
                        if (entV.type == 0)
                        {
                            StoreUtility.AddComboEffect(valueDic, 1001, entV.value);
                            StoreUtility.AddComboEffect(valueDic, 1002, entV.value);
                            StoreUtility.AddComboEffect(valueDic, 1003, entV.value);
                            StoreUtility.AddComboEffect(valueDic, 1004, entV.value);
                        }
                        else
                        {
                            StoreUtility.AddComboEffect(valueDic, 1000 + entV.type, entV.value);
                        }
                        break;
                    }
            }
        }
    }

    public override void SetCase(int cID)
    {
        base.SetCase(cID);

        // Hands this case to its shelf or visit-case function data once base.SetCase has set up
        // function.
        if (function is SCBaseShelfFunctionData)
        {
            //初始化成员
            (function as SCBaseShelfFunctionData).SetCaseData(this);
        }

        if (function is SCBaseVisitCaseFunctionData)
        {
            //初始化成员
            (function as SCBaseVisitCaseFunctionData).SetCaseData(this);
        }
    }

    public override void UnSetCase()
    {
        // A caseID of -1 marks an empty slot, so nothing is torn down or refreshed.
        if (caseID != -1)
        {
            MyStoreManager manager = BaseSingle<MyStoreManager>.GetInstance();

            //刷新
            List<StoreEffectType> selList = null;
            List<StoreBaseCaseEntityData> bList = null;

            //链接范围加成
            StoreEffectType type = StoreEffectType.unkonw;
            // The range effect's type and its linked cases, plus the keys of the case's own
            // effects, are copied before base.UnSetCase runs. The refresh below then works from
            // the effects the case had while it was placed.
            if (rangeEffect != null)
            {
                type = rangeEffect.type;
                bList = new List<StoreBaseCaseEntityData>(rangeEffect.caseEffLinkCaseEtyList);
            }
            //自身效果
            if (selfEffectDic != null)
            {
                selList = new List<StoreEffectType>(selfEffectDic.Keys);
            }

            base.UnSetCase();

            bool isRefreshAll = false;

            //自身影响
            if (selList != null)
            {
                // A maximum-stock effect of its own, or in its range, changes capacity across the
                // whole store. Only the flag is set here; the store-wide refresh happens last.
                if (selList.Contains(StoreEffectType.最大库存加成))
                {
                    isRefreshAll = true;
                }
            }

            //连接范围影响全局影响
            if (bList != null)
            {
                if (type == StoreEffectType.货架容量加成)
                {
                    // Every linked entry is cast to StoreInsideCaseEntityData by the foreach, so
                    // the list must hold only this type.
                    foreach (StoreInsideCaseEntityData item in bList)
                    {
                        if (item.IsActivity && item.function is SCBaseShelfFunctionData)
                        {
                            (item.function as SCBaseShelfFunctionData).RefreshCapacity();
                        }
                    }
                }
                else if (type == StoreEffectType.最大库存加成)
                {
                    isRefreshAll = true;
                }
                else
                {
                    // Any other range effect changes the linked cases' combo bonuses. Each active
                    // one recomputes its CC fields and then its totals, in that order.
                    foreach (StoreInsideCaseEntityData item in bList)
                    {
                        if (item.IsActivity)
                        {
                            item.RefreshCaseToCaseComboEffect();
                            item.RefershValue();
                        }
                    }
                }
            }

            // The floor is refreshed after the linked cases, so its totals and its theme check see
            // their updated values.
            StoreFloorEntityData floorData = manager.GetStoreFloorEtyData(floorIndex);

            floorData.RefreshValue();

            //刷新楼层主题
            floorData.CompareFloorTheme();

            manager.RefreshFloorCrowd(floorData);
            if (isRefreshAll)
            {
                manager.RefreshStoreCapacity();
            }
        }
    }

    public override bool BuildingCase(float t)
    {
        // Everything below runs only when base.BuildingCase returns true. Otherwise the result is
        // passed straight back.
        bool isBuildin = base.BuildingCase(t);

        if (isBuildin)
        {
            bool isRefreshAll = false;

            //自身影响
            if (selfEffectDic != null)
            {
                if (selfEffectDic.ContainsKey(StoreEffectType.最大库存加成))
                {
                    isRefreshAll = true;
                }
                // A shelf effect on the case itself means its function is a shelf, so its capacity
                // is recomputed.
                if (selfEffectDic.ContainsKey(StoreEffectType.货架))
                {
                    (function as SCBaseShelfFunctionData).RefreshCapacity();
                }
            }

            //连接范围影响全局影响
            if (rangeEffect != null)
            {
                StoreEffectType type = rangeEffect.type;
                var list = rangeEffect.caseEffLinkCaseEtyList;

                if (type == StoreEffectType.货架容量加成)
                {
                    foreach (StoreInsideCaseEntityData item in list)
                    {
                        if (item.IsActivity && item.function is SCBaseShelfFunctionData)
                        {
                            (item.function as SCBaseShelfFunctionData).RefreshCapacity();
                        }
                    }
                }
                else if (type == StoreEffectType.最大库存加成)
                {
                    isRefreshAll = true;
                }
                else
                {
                    foreach (StoreInsideCaseEntityData item in list)
                    {
                        if (item.IsActivity)
                        {
                            item.RefreshCaseToCaseComboEffect();
                            item.RefershValue();
                        }
                    }
                }
            }

            MyStoreManager manager = BaseSingle<MyStoreManager>.GetInstance();
            StoreFloorEntityData floorData = manager.GetStoreFloorEtyData(floorIndex);

            // The new case picks up its own linked-case bonuses and totals before the floor
            // recomputes and the theme is checked.
            RefreshCaseToCaseComboEffect();
            RefershValue();
            floorData.RefreshValue();
            //刷新楼层主题
            floorData.CompareFloorTheme();
            // The floor theme's effects are applied to this case only when the floor has a theme
            // after the comparison.
            if (floorData.HasTheme())
            {
                RefreshFloorThemeToCaseComboEffect(floorData.takeEffectList);
            }

            manager.RefreshFloorCrowd(floorData);

            if (isRefreshAll)
            {
                BaseSingle<MyStoreManager>.GetInstance().RefreshStoreCapacity();
            }
        }
        return isBuildin;
    }

    /// <summary>
    /// Two cases share each layer: indices 0 and 1 give layer 1, and indices 2 and 3 give layer 2.
    /// </summary>
    public int GetCaseLayer()
    {
        return caseIndex / 2 + 1;
    }

    /// <summary>
    /// A shared sentinel that the neighbour caches start from. It is a real instance but never
    /// stands for a placed case.
    /// </summary>
    public static StoreInsideCaseEntityData DefaultStoreCaseEtyData
        = new StoreInsideCaseEntityData();
}
