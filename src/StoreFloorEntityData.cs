/*
 * Keeps one store floor's state: inside cases, theme, collected effects, popularity and customer
 * mix. Theme changes edit takeEffectList, then RefreshFloorThemeToFloorComboEffect derives FCPop
 * and IsCaseAud and updates every inside case. After that, RefreshValue sums popularity and merges
 * audiences, and RefreshFloorProportion turns them into news-adjusted ratios. caseEtyList must be
 * assigned before any of these run.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreFloorEntityData : BaseVO {

    // 楼层编号.
    public int floorIndex;
    // 内部箱子数据列表.
    public List<StoreInsideCaseEntityData> caseEtyList;
    // 主题id.
    public int themeID;
    // 主题string表数据.
    public FloorThemeVO themeVO;

    // 整理獲取到的主題效果.
    public List<BaseEffectData> takeEffectList = new List<BaseEffectData>();

    private EventDispatcher<EventData> onFloorPopChangeDispatcher;

    public StoreFloorEntityData() { 
        this.Audience = new Dictionary<int, int>();
        this.AudProDic = new Dictionary<int, float>();
    }

    public EventDispatcher<EventData> onFloorPopChange {
        get {
            // The dispatcher is created on first access, so RefreshValue only dispatches once some
            // code has asked for it.
            if (onFloorPopChangeDispatcher == null) {
                this.onFloorPopChangeDispatcher = new EventDispatcher<EventData>();
            }
            return this.onFloorPopChangeDispatcher;
        }
    }

    // 楼层维护费 = 总维护费*占地比
    public int Maintain {
        get {
            int _total = 0;
            foreach (StoreInsideCaseEntityData inCaseDA in this.caseEtyList) {
                if (inCaseDA.IsActivity) {
                    _total += inCaseDA.Maintain;
                }
            }

            // Only active cases count, and the scaled sum is truncated: 120 + 80 = 200 at a
            // proportion of 0.35 gives 70.
            _total = (int)(_total * GameManager.GetInstance().CaseMaintainProportion);
            return _total;
        }
    }

    // 楼层人气值.
    public int Pop;
    // 楼层特殊人气值.
    public int FCPop;

    // 水族馆效果变化.
    public bool IsCaseAud;

    // 楼层顾客类型.
    public Dictionary<int, int> Audience;
    // 楼层不同类型顾客比例.
    public Dictionary<int, float> AudProDic;

    // 楼层内顾客数据.
    public StoreCrowdData floorSCDA;

    // 刷新数据.
    public void RefreshValue() {
        GameManager gameMana = GameManager.GetInstance();
        // Pop is rebuilt on each call from base popularity plus FCPop, the first-floor bonus on
        // floor 0, and every active case's Pop. FCPop must already be current.
        Pop = gameMana.StoreBasePop + FCPop;

        if (floorIndex == 0) {
            Pop += gameMana.StoreFirstFloorAddPop;
        }

        Audience.Clear();
        int tempValue;

        bool shelfVisitor = this.HasTakeEffectData(StoreEffectType.设施喜爱度会吸引顾客进店);

        for (int i = 0; i < caseEtyList.Count; i++) {
            if (caseEtyList[i].IsActivity) {

                Pop += caseEtyList[i].Pop;
                // Shelves always add to the visitor mix; with the facility-appeal effect the other
                // facilities add theirs too.
                if (caseEtyList[i].IsShelf || shelfVisitor) {
                    foreach (int key in caseEtyList[i].Audience.Keys) {
                        if (this.Audience.TryGetValue(key, out tempValue)) {
                            // A type already present is averaged with the case's value and
                            // rounded, so later cases weigh more. Cases with 10, 20 and 30 give
                            // 15, then 22.5, which RoundToInt rounds to even as 22.
                            Audience[key] = Mathf.RoundToInt((tempValue + caseEtyList[i].Audience[key]) / 2.0f);
                        } else {
                            Audience[key] = caseEtyList[i].Audience[key];
                        }
                    }
                }
            }
        }

        // 补充没有的顾客类型.
        for (int i = 1; i < 5; i++) {
            if (!Audience.ContainsKey(i)) {
                Audience[i] = 0;
            }
        }
        this.RefreshFloorProportion();

        if (this.onFloorPopChangeDispatcher != null) {
            this.onFloorPopChangeDispatcher.Dispatcher(null);
        }
    }

    // 刷新楼层人群比例.
    public void RefreshFloorProportion() {

        NewsManager newMana = NewsManager.GetInstance();

        // 获得顾客的总和.
        int v1 = Audience[1];
        int v2 = Audience[2];
        int v3 = Audience[3];
        int v4 = Audience[4];

        int sumVisitor = v1 + v2 + v3 + v4;

        float pv1 = 0;
        float pv2 = 0;
        float pv3 = 0;
        float pv4 = 0;

        // With no visitors all four ratios are 0 and the news offsets are skipped. Otherwise each
        // share gets its offset and is clamped to 0 to 1, so the four need not sum to 1; for
        // example, 30, 10, 0, 10 give 0.6, 0.2, 0, 0.2 before offsets.
        if (sumVisitor != 0) {
            pv1 = (float)v1 / (float)sumVisitor;
            pv1 += newMana.Get顾客比例浮动(1);
            pv1 = Mathf.Clamp01(pv1);

            pv2 = (float)v2 / (float)sumVisitor;
            pv2 += newMana.Get顾客比例浮动(2);
            pv2 = Mathf.Clamp01(pv2);

            pv3 = (float)v3 / (float)sumVisitor;
            pv3 += newMana.Get顾客比例浮动(3);
            pv3 = Mathf.Clamp01(pv3);

            pv4 = (float)v4 / (float)sumVisitor;
            pv4 += newMana.Get顾客比例浮动(4);
            pv4 = Mathf.Clamp01(pv4);
        }

        AudProDic[1] = pv1;
        AudProDic[2] = pv2;
        AudProDic[3] = pv3;
        AudProDic[4] = pv4;
    }

    // 是否有主題.
    public bool HasTheme() {
        return this.themeID == -1 ? false : true;
    }

    // 比較主題是否滿足條件.
    public void CompareFloorTheme() {
        if (this.HasTheme() && !themeVO.CompareCondition(this)) {
            // 不满足觸發條件,則移除
            this.UnSetFloorTheme();
        }
    }

    // 設置楼层主题.
    public void SetFloorTheme(int ftID) {
        // Passing -1 changes only themeID, with no effects, refresh or event following.
        this.themeID = ftID;

        if (this.themeID != -1) {
            this.themeVO = ConfigManager.GetInstance().GetFloorThemeVO(themeID);
            // Effects are appended, so any already in takeEffectList, including an earlier theme's
            // effects not removed by UnSetFloorTheme, stay in force.
            this.takeEffectList.AddRange(themeVO.effectList);

            // Combo effects run first so FCPop, IsCaseAud and each case's values are current
            // before RefreshValue reads them.
            this.RefreshFloorThemeToFloorComboEffect();

            this.RefreshValue();
            this.RefreshFloorProportion();

            // 刷新人物.
            MyStoreManager.GetInstance().RefreshFloorCrowd(this);

            // 更新ui.
            EventManager.GetInstance().Send("STORE_FLOOR_THEME_CHANGE");
        }
    }

    // 清除楼层主题.
    public void UnSetFloorTheme() {
        if (this.themeID != -1) {
            // 清除效果.
            foreach (BaseEffectData effect in themeVO.effectList) {
                // Each theme effect is removed by reference, one occurrence per entry. themeVO is
                // still needed for this loop, so it is cleared only at the end.
                this.takeEffectList.Remove(effect);
            }

            this.RefreshFloorThemeToFloorComboEffect();

            this.RefreshValue();
            this.RefreshFloorProportion();

            // 刷新人物.
            MyStoreManager.GetInstance().RefreshFloorCrowd(this);

            // The refreshes and crowd update above run while themeID still holds the old theme.
            this.themeID = -1;
            this.themeVO = null;

            // 更新ui.
            EventManager.GetInstance().Send("STORE_FLOOR_THEME_CHANGE");
        }
    }

    // 刷新楼层主题组合效果.
    public void RefreshFloorThemeToFloorComboEffect() {
        Dictionary<int, int> valueDic = new Dictionary<int, int>();
        Dictionary<int, float> rateDic = new Dictionary<int, float>();
        this.EncodeEffect(this.takeEffectList, valueDic, rateDic);

        FCPop = 0;
        // TryGetValue sets FCPop to 0 when no popularity effect exists. Key 10 is present only if
        // the facility-appeal effect was found.
        valueDic.TryGetValue(5, out FCPop);
        this.IsCaseAud = valueDic.ContainsKey(10);

        foreach (StoreInsideCaseEntityData inCaseDA in caseEtyList) {
            inCaseDA.RefreshFloorThemeToCaseComboEffect(this.takeEffectList);
            inCaseDA.RefershValue();
        }
    }

    // 根據效果列表,叠加屬性加成
    private void EncodeEffect(List<BaseEffectData> list, Dictionary<int, int> valueDic, Dictionary<int, float> rateDic) {
        EffectValueData value;
        foreach (BaseEffectData effect in list) {
            StoreEffectType type = effect.type;
            value = effect.effectValue;

            switch (type) {
                // Only these two effect types feed the floor dictionaries, and all others are
                // skipped.
                case StoreEffectType.楼层基础人气加成:
                    // 人氣
                    StoreUtility.AddComboEffect(valueDic, 5, value.value);
                    break;
                case StoreEffectType.设施喜爱度会吸引顾客进店:
                    valueDic[10] = 1;
                    break;
            }
        }
    }

    public bool HasTakeEffectData(StoreEffectType type) {
        foreach (BaseEffectData effect in this.takeEffectList) {
            if (effect.type == type) {
                return true;
            }
        }
        return false;
    }

    public override void CleanUp() {
        base.CleanUp();

        if (this.onFloorPopChangeDispatcher != null) {
            this.onFloorPopChangeDispatcher.CleanUp();
            this.onFloorPopChangeDispatcher = null;
        }

        // floorSCDA and caseEtyList must be non-null here. After CleanUp the collections are null
        // and the floor cannot be refreshed again.
        floorSCDA.CleanUp();
        floorSCDA = null;

        foreach (StoreInsideCaseEntityData caseDA in caseEtyList) {
            caseDA.CleanUp();
        }

        caseEtyList.Clear();
        caseEtyList = null;

        takeEffectList.Clear();
        takeEffectList = null;

        this.Audience.Clear();
        this.Audience = null;

        this.AudProDic.Clear();
        this.AudProDic = null;
    }

}
