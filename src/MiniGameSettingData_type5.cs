/*
 * Settings for the type5 mini-game kept in EventData parameters: the icon set type, a countdown, a
 * preview time, and an int min/max pair stored under the roundRange keys.
 */
using UnityEngine;

public class MiniGameSettingData_type5 : EventData
{
    /// <summary>
    /// 游戏类型：1，npc；2，道具
    /// </summary>
    public int gameType
    {
        get { return base.GetParameter<int>("gameType"); }
        set { base.SetParameter("gameType", value); }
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
    /// 预览时间
    /// </summary>
    public float preTime
    {
        // Preview duration, stored as a float separately from limitTime.
        get { return base.GetParameter<float>("preTime"); }
        set { base.SetParameter("preTime", value); }
    }
    /// <summary>
    /// 怪物克星的数量最大值
    /// </summary>
    public int roundRangeMax
    {
        // The key is "roundRangeMax", the same key string that type3 uses, so code that reads the
        // raw parameters must use this name.
        get { return base.GetParameter<int>("roundRangeMax"); }
        set { base.SetParameter("roundRangeMax", value); }
    }
    /// <summary>
    /// 怪物克星的数量最小值
    /// </summary>
    public int roundRangeMin
    {
        get { return base.GetParameter<int>("roundRangeMin"); }
        set { base.SetParameter("roundRangeMin", value); }
    }
}
