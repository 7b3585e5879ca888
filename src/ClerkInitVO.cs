/*
 * Parses a clerk's starting setup and picks a random level and education by weight. EncodeJson
 * turns "key,weight|key,weight" strings into weight tables and sums each table's weights. The
 * GetRandom methods draw a number below that sum and walk the table, subtracting weights until the
 * number falls inside one entry. The record's id is copied from source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 员工初始化数据
/// </summary>
public class ClerkInitVO : BaseVO
{
    #region 数据
    /// <summary>
    /// 来源
    /// </summary>
    public int source;

    /// <summary>
    /// 等级随机权重
    /// </summary>
    public int maxLevelValue;
    public Dictionary<int, int> levelDic;

    /// <summary>
    /// 学历随机权重
    /// </summary>
    public int maxEduValue;
    public Dictionary<int, int> eduDic;
    #endregion

    public ClerkInitVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.source = int.Parse(jsonData["source"].ToString());

        this.levelDic = new Dictionary<int, int>();
        this.maxLevelValue = 0;
        // The format is "key,weight" pairs joined by '|'. For example, "1,60|2,30|3,10" gives
        // levelDic {1:60, 2:30, 3:10} and maxLevelValue 100. A repeated key throws in Add.
        string[] strs = jsonData["level"].ToString().Split('|');
        foreach (string str in strs)
        {
            string[] subStrs = str.Split(',');
            this.levelDic.Add(int.Parse(subStrs[0]), int.Parse(subStrs[1]));
            this.maxLevelValue += int.Parse(subStrs[1]);
        }

        this.eduDic = new Dictionary<int, int>();
        this.maxEduValue = 0;
        strs = jsonData["edu"].ToString().Split('|');
        foreach (string str in strs)
        {
            string[] subStrs = str.Split(',');
            this.eduDic.Add(int.Parse(subStrs[0]), int.Parse(subStrs[1]));
            this.maxEduValue += int.Parse(subStrs[1]);
        }

        this.id = source;
    }

    /// <summary>
    /// 随机获得等级
    /// </summary>
    /// <returns></returns>
    public int GetRandomLevel()
    {
        // Integer Random.Range excludes its upper bound, so value is 0..maxLevelValue-1. With the
        // table above, value 75 is not below 60, so it drops to 15; 15 is below 30, so level 2 is
        // returned.
        int value = UnityEngine.Random.Range(0, maxLevelValue);
        int validV;
        foreach (int level in this.levelDic.Keys)
        {
            validV = this.levelDic[level];
            if (value < validV)
            {
                return level;
            }
            else
            {
                value -= validV;
            }
        }
        // Reached only if no entry matches, for example when every weight is zero and Range(0, 0)
        // yields 0.
        return 0;
    }

    /// <summary>
    /// 随机获得学历
    /// </summary>
    /// <returns></returns>
    public int GetRandomEdu()
    {
        // This is the same weighted walk as GetRandomLevel, run over eduDic and maxEduValue.
        int value = UnityEngine.Random.Range(0, maxEduValue);
        int validV;
        foreach (int edu in this.eduDic.Keys)
        {
            validV = this.eduDic[edu];
            if (value < validV)
            {
                return edu;
            }
            else
            {
                value -= validV;
            }
        }
        return 0;
    }
}
