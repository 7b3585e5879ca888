using System;
using LitJson;

/// <summary>
/// 招聘列表数据
/// </summary>
public class RecruitListVO : BaseVO
{
    /// <summary>  
    /// 企业招聘名  
    /// </summary>  
    public string title;

    /// <summary>  
    /// 耗时时间
    /// </summary>  
    public int time;

    /// <summary>  
    /// 耗费金额
    /// </summary>  
    public int costMoney;

    /// <summary>  
    /// 耗费金币 
    /// </summary>  
    public int costCoin;

    /// <summary>  
    /// 图片
    /// </summary>  
    public string icon;

    /// <summary>  
    /// 描述
    /// </summary>  
    public string desc;

    /// <summary>  
    /// 条件 
    /// </summary>  
    public int condition;

    public RecruitListVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.title = jsonData["title"].ToString();
        this.time = int.Parse(jsonData["time"].ToString());
        this.icon = jsonData["icon"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.condition = int.Parse(jsonData["condition"].ToString());

        // The cost cell has the form money|coin, for example "500|10"; both parts are required.
        string[] cost = jsonData["cost"].ToString().Split('|');
        this.costMoney = int.Parse(cost[0]);
        this.costCoin = int.Parse(cost[1]);
    }
}
