/*
 * Settings for the type4 mini-game kept in EventData parameters: which icon set to use, the
 * target, a countdown, a penalty time after being hit, and a target score.
 */
using UnityEngine;

public class MiniGameSettingData_type4 : EventData
{
    /// <summary>
    /// 游戏类型：1，npc；2，道具
    /// </summary>
    public int gameType
    {
        // The code in this document treats 1 as the NPC image folder and any other value as the
        // Props folder.
        get { return base.GetParameter<int>("gameType"); }
        set { base.SetParameter("gameType", value); }
    }
    /// <summary>
    /// 目标的ID
    /// </summary>
    public int targetID
    {
        // Stored as an int. Where this document uses a target ID as an image name, it converts the
        // ID with string conversion.
        get { return base.GetParameter<int>("targetID"); }
        set { base.SetParameter("targetID", value); }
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
    /// 被打后的惩罚时间
    /// </summary>
    public float failTime
    {
        get { return base.GetParameter<float>("failTime"); }
        set { base.SetParameter("failTime", value); }
    }
    /// <summary>
    /// 目标分数
    /// </summary>
    public int targetScore
    {
        get { return base.GetParameter<int>("targetScore"); }
        set { base.SetParameter("targetScore", value); }
    }
}
