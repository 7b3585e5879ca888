/*
 * Parses a feedback tier with a min,max range, an effect stored as a fraction, and a level.
 */
using System;
using LitJson;
using UnityEngine;
using System.Globalization;

public class FeedbackVO : BaseVO
{
    /// <summary>  
    /// 好感最小范围 
    /// </summary>  
    public int minRange;

    /// <summary>  
    /// 好感最大范围 
    /// </summary>  
    public int maxRange;

    /// <summary>  
    /// 好感次数 
    /// </summary>  
    public float effect;

    /// <summary>  
    /// 知名度等级
    /// </summary>  
    public int level;

    public FeedbackVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());

        // The "value" column holds "min,max", for example "10,50".
        string[] valueRange = jsonData["value"].ToString().Split(',');
        this.minRange = int.Parse(valueRange[0]);
        this.maxRange = int.Parse(valueRange[1]);

        // The column is a percentage scaled to a fraction, so 15 is stored as 0.15.
        this.effect = float.Parse(jsonData["effect"].ToString(), CultureInfo.InvariantCulture) * 0.01f;

        this.level = int.Parse(jsonData["level"].ToString());
    }
}
