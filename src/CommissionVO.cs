using System;
using LitJson;
using System.Globalization;

/// <summary>
/// 委托基础数据
/// </summary>
public class CommissionVO : BaseVO
{
    /// <summary>
    /// 委托名
    /// </summary>
    public string name;

    /// <summary>
    /// 图片
    /// </summary>
    public string icon;

    /// <summary>
    /// 描述
    /// </summary>
    public string desc;

    /// <summary>
    /// 效果最小值
    /// </summary>
    public float effMinValue;

    /// <summary>
    /// 效果最大值
    /// </summary>
    public float effMaxValue;

    public CommissionVO()
    {
        
    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.desc = jsonData["desc"].ToString();
        string effect = jsonData["effect"].ToString();
        // Requires a "min,max" pair, for example "0.1,0.5"; a single value throws an
        // IndexOutOfRangeException.
        string[] effectS = effect.Split(',');
        this.effMinValue = float.Parse(effectS[0], CultureInfo.InvariantCulture);
        this.effMaxValue = float.Parse(effectS[1], CultureInfo.InvariantCulture);
    }
}
