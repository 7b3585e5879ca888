/*
 * Holds one clerk's state. The base skill values sit next to add* bonuses that
 * RefresStateAbliltyPlus derives from mood and tiredness, and the capitalised properties return
 * base plus bonus. MinusHp changes stamina and recomputes the bonuses once hp reaches 0.
 * RefreshMoodTendency is meant to be called repeatedly: it either rolls a new mood drift when its
 * deadline has passed or applies the current drift to mood.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 员工数据
/// </summary>
public class ClerkData : BaseVO
{
    public string name;
    /// <summary>
    /// 头像
    /// </summary>
    public string headAssets;
    /// <summary>
    /// 模型
    /// </summary>
    public string bodyAssets;
    /// <summary>
    /// 等级
    /// </summary>
    public int lv;
    /// <summary>
    /// 基础等级 用于重新计算属性
    /// </summary>
    public int baseLV;
    /// <summary>
    /// 经验
    /// </summary>
    public int exp;
    /// <summary>
    /// 差值经验  升级后维持一段时间实力衰减
    /// </summary>
    public int subExp;
    /// <summary>
    /// 学历等级
    /// </summary>
    public int eduLV;
    /// <summary>
    /// 学历类型
    /// </summary>
    public int eduType;
    /// <summary>
    /// 默认工资
    /// </summary>
    public int defaultSalary;
    /// <summary>
    /// 工资
    /// </summary>
    public int salary;

    /// <summary>
    /// 体力
    /// </summary>
    public int hp;
    /// <summary>
    /// 状态心情
    /// </summary>
    public int mood;

    /// <summary>
    /// 心情转变 60分钟转变一次
    /// </summary>
    public int moodTendency;
    /// <summary>
    /// 60渐变时间
    /// </summary>
    public int moodTendencyDuration;
    /// <summary>
    /// 工资差带来的心情反馈
    /// </summary>
    public int salaryFeedback;
    /// <summary>
    /// 疲劳值带来的心情反馈
    /// </summary>
    public int tiredFeedback;
    /// <summary>
    /// 口才
    /// </summary>
    public int eloq;
    /// <summary>
    /// 收银
    /// </summary>
    public int cashier;
    /// <summary>
    /// 速度
    /// </summary>
    public int speed;
    /// <summary>
    /// 整理
    /// </summary>
    public int arrange;
    /// <summary>
    /// 运送
    /// </summary>
    public int carry;
    /// <summary>
    /// 补货
    /// </summary>
    public int restock;

    //获取一个技能的概率是一定的，固定次数衰减
    public int getSkillRate;
    //最多拥有技能数量
    public int skillMaxCount;
    /// <summary>
    /// 技能列表
    /// </summary>
    public List<int> skills;
    /// <summary>
    /// 技能屏蔽列表
    /// </summary>
    public List<int> cantSkills;


    /// <summary>
    /// 定向任务剩余分钟
    /// </summary>
    public int missionTime;

    /// <summary>
    /// 定向任务Id
    /// </summary>
    public int missionId;

    public bool isFire;

    public bool isNew;

    /// <summary>
    /// 所有最终值  世界地图
    /// </summary>
    public int addEloq;
    /// <summary>
    /// These are written only by RefresStateAbliltyPlus, as a fraction of the matching base stat,
    /// so they stay stale until that method runs again.
    /// </summary>
    public int addCashier;

    public int addSpeed;

    public int addArrange;

    public int addCarry;

    public int addRestock;


    public override void CleanUp()
    {
        // Both lists are set to null after clearing, so any code that uses the record afterwards
        // must create them again.
        base.CleanUp();

        if (skills != null)
        {
            skills.Clear(); skills = null;
        }
        if (cantSkills != null)
        {
            cantSkills.Clear();
            cantSkills = null;
        }
    }

    public int Eloq
    {
        // For example, eloq 50 with addEloq -10 reads as 40.
        get {return eloq + addEloq; }
    }

    public int Cashier
    {
        get { return cashier + addCashier; }
    }

    public int Speed
    {
        get { return speed + addSpeed; }
    }

    public int Arrange
    {
        get { return arrange + addArrange; }
    }

    public int Carry
    {
        get { return carry + addCarry; }
    }
    public int Restock
    {
        get { return restock + addRestock; }
    }
    public bool IsTired
    {
        get { return hp == 0; }
    }
    public void MinusHp(int value)
    {
        // The value is added, so callers pass a negative amount to drain stamina. The result is
        // floored at 0.
        this.hp += value;
        this.hp = Mathf.Max(0, hp);
        // Bonuses are recomputed only when hp lands on 0. For example, hp 5 with MinusHp(-8)
        // becomes 0 and triggers a refresh; raising hp through this method never recomputes them.
        if(hp == 0)RefresStateAbliltyPlus();
    }
    /// <summary>
    /// 刷新员工心情转变
    /// </summary>
    public void RefreshMoodTendency()
    {
        // moodTendencyDuration is an absolute GameTime deadline, not a length of time.
        int t = BaseSingle<GameManager>.GetInstance().GameTime;
        if (t >= moodTendencyDuration)
        {
            // The integer Random.Range excludes its maximum, so aval is 20 to 59. The chance of
            // the drift being negative equals mood as a percentage, so a happy clerk tends to
            // drift down.
            int aval = Random.Range(20,60);
            if (Random.Range(0, 100) < mood)
            {
                aval = -aval;
            }
            int bval = Random.Range(1, 5);
            // bval is 1 to 4 and the division is integer. For example, aval -45 with bval 4 gives
            // a drift of -11 per call.
            moodTendency = aval / bval;
            
            // The next roll comes bval*86400 GameTime units later, so a larger divisor gives a
            // smaller drift that lasts longer.
            moodTendencyDuration = t + bval*1440*60;
        }
        else
        {
            mood += moodTendency;
            this.mood = Mathf.Clamp(mood, 0, 100);
        }
    }

    /// <summary>
    /// 刷新状态对能力的影响
    /// </summary>
    public void RefresStateAbliltyPlus()
    {
        int baseval = this.mood;
        // An underpaid clerk's mood is capped at 20 before the tiredness adjustment is applied.
        if (salary < defaultSalary) baseval = Mathf.Min(20, baseval);
        if (IsTired)
        {
            baseval += ClerkFormulaUtility.Get员工疲劳状态加成();
        }
        baseval = Mathf.Clamp(baseval, 0, 100);
        // The adjusted value is written back into mood, so the salary cap and tiredness adjustment
        // change mood itself and not just the bonus.
        this.mood = baseval;
        float p = 0;
        p += ClerkFormulaUtility.Get员工状态数值加成(baseval);
        if (IsTired)
        {
            p += ClerkFormulaUtility.Get员工疲劳数值加成();
        }
        // p is a multiplier applied to each base stat and truncated toward zero. For example, eloq
        // 50 with p -0.2 gives addEloq -10.
        addEloq = (int)(eloq * p);
        addCashier = (int)(cashier * p);
        addSpeed = (int)(speed * p);
        addRestock = (int)(restock * p);
        addCarry = (int)(carry * p);
        addArrange = (int)(arrange * p);
    }

    public bool HasMission()
    {
        // Only -1 means no mission; any other id, including 0, counts as having one.
        return missionId== -1 ? false :true;
    }

    public string ColorName
    {
        get
        {
            // Education level picks the color with the same 1 to 3 mapping and fallback used for
            // facility names.
            switch (eduLV)
            {
                case 1:
                    return "<color=#00ff00>" + name + "</color>";
                case 2:
                    return "<color=#00deff>" + name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + name + "</color>";
                default:
                    return "<color=#00ff00>" + name + "</color>";
            }
        }
    }
}
