/*
 * Keeps a goods item's market heat, a pending offset and a short history of settled heat values.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class PropsMarketInfoData : BaseVO {

    // 趋势数据.
    public List<float> trendList;
    // 行为热度.
    public float heat;
    // 行为热度偏移值.
    public float addHeat;
    // 刷新时间. 13:00 .
    public int refreshTime;

    public PropsMarketInfoData() { }

    // 结算.
    public void ApplyHeat() {
        // step1. 热度结算.
        this.heat += this.addHeat;
        // Heat stays within 0 to 100, so 95 plus an offset of 10 settles at 100.
        this.heat = Mathf.Clamp(this.heat, 0f, 100f);
        // step2. 热度走势结算.
        if (this.trendList.Count >= 4) {
            this.trendList.RemoveAt(0);
        }
        this.trendList.Add(this.heat);
        // step3. 重置偏移量.
        this.addHeat = 0;
    }
}
