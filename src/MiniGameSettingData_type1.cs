/*
 * Typed wrapper over EventData's parameter store for the type1 mini-game settings. Each property
 * reads and writes one string-keyed parameter, so the key name is what any code using the raw
 * parameters must match.
 */
using UnityEngine;

public class MiniGameSettingData_type1 : EventData {

    public BaseVO npcDA
    {
        get { return base.GetParameter<BaseVO>("npcDA"); }
        set { base.SetParameter("npcDA", value); }
    }

    /// <summary>
    /// 指针移动速度
    /// </summary>
    public float speed
    {
        get { return base.GetParameter<float>("speed"); }
        set { base.SetParameter("speed", value); }
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    public float limitTime
    {
        get { return base.GetParameter<float>("limitTime"); }
        set { base.SetParameter("limitTime", value); }
    }
    /// <summary>
    /// 范围的最大值
    /// </summary>
    public float respondRangeMax
    {
        // Upper bound that pairs with respondRangeMin. The two bounds are separate keys, so
        // setting one leaves the other unchanged.
        get { return base.GetParameter<float>("respondRangeMax"); }
        set { base.SetParameter("respondRangeMax", value); }
    }
    /// <summary>
    /// 范围的最小值
    /// </summary>
    public float respondRangeMin
    {
        get { return base.GetParameter<float>("respondRangeMin"); }
        set { base.SetParameter("respondRangeMin", value); }
    }

}
