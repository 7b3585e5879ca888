/*
 * Typed wrapper over EventData parameters for the type3 mini-game. It holds NPC data, a countdown,
 * and int min/max pairs for the number of rounds and the target score.
 */
using UnityEngine;

public class MiniGameSettingData_type3 : EventData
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
        get { return base.GetParameter<float>("limitTime"); }
        set { base.SetParameter("limitTime", value); }
    }
    /// <summary>
    /// 循环轮数的最大值
    /// </summary>
    public int roundRangeMax
    {
        // The round and target bounds are read with GetParameter<int>, unlike the float ranges in
        // the other settings types, so the values stored under these keys are expected to be ints.
        get { return base.GetParameter<int>("roundRangeMax"); }
        set { base.SetParameter("roundRangeMax", value); }
    }
    /// <summary>
    /// 循环轮数的最小值
    /// </summary>
    public int roundRangeMin
    {
        get { return base.GetParameter<int>("roundRangeMin"); }
        set { base.SetParameter("roundRangeMin", value); }
    }
    /// <summary>
    /// 评分目标的最大值
    /// </summary>
    public int targetRangeMax
    {
        get { return base.GetParameter<int>("targetRangeMax"); }
        set { base.SetParameter("targetRangeMax", value); }
    }
    /// <summary>
    /// 评分目标的最小值
    /// </summary>
    public int targetRangeMin
    {
        get { return base.GetParameter<int>("targetRangeMin"); }
        set { base.SetParameter("targetRangeMin", value); }
    }

}
