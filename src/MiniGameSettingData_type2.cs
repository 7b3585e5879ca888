/*
 * Typed wrapper over EventData's string-keyed parameters for the type2 mini-game settings. It
 * holds NPC data, a countdown, and three float min/max pairs: speed, frequency and response range.
 * Each property is a get/set pair on one key.
 */
using UnityEngine;

public class MiniGameSettingData_type2 : EventData
{
    public BaseVO npcDA
    {
        get { return base.GetParameter<BaseVO>("npcDA"); }
        set { base.SetParameter("npcDA", value); }
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    public float limitTime
    {
        // A float countdown stored under its own key, apart from the ranges.
        get { return base.GetParameter<float>("limitTime"); }
        set { base.SetParameter("limitTime", value); }
    }
    /// <summary>
    /// 浮动速度的最大值
    /// </summary>
    public float speedRangeMax
    {
        // Each Max uses its own key, distinct from the matching Min, so writing one bound never
        // changes the other. Code that reads or writes the raw parameters must use exactly these
        // key strings.
        get { return base.GetParameter<float>("speedRangeMax"); }
        set { base.SetParameter("speedRangeMax", value); }
    }
    /// <summary>
    /// 浮动速度的最小值
    /// </summary>
    public float speedRangeMin
    {
        get { return base.GetParameter<float>("speedRangeMin"); }
        set { base.SetParameter("speedRangeMin", value); }
    }
    /// <summary>
    /// 浮动频率的最大值
    /// </summary>
    public float frequencyRangeMax
    {
        get { return base.GetParameter<float>("frequencyRangeMax"); }
        set { base.SetParameter("frequencyRangeMax", value); }
    }
    /// <summary>
    /// 浮动频率的最小值
    /// </summary>
    public float frequencyRangeMin
    {
        get { return base.GetParameter<float>("frequencyRangeMin"); }
        set { base.SetParameter("frequencyRangeMin", value); }
    }
    /// <summary>
    /// 范围的最大值
    /// </summary>
    public float respondRangeMax
    {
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
