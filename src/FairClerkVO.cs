/*
 * Parses a clerk record whose ability and skills columns are '|'-separated integers stored in flat
 * lists.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class FairClerkVO : BaseVO
{
    /// <summary>  
    /// 员工名  
    /// </summary>  
    public string name;

    /// <summary>  
    /// 员工图片
    /// </summary>  
    public string image;

    /// <summary>  
    /// 效果  //type|value
    /// </summary>  
    public List<int> ability;

    /// <summary>  
    /// 技能  //级|类型
    /// </summary>  
    public List<int> skills;

    public FairClerkVO()
    {
    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id     = int.Parse(jsonData["id"].ToString());
        this.name   = jsonData["name"].ToString();
        this.image  = jsonData["image"].ToString();

        this.ability    = new List<int>();
        // Each '|' part becomes one list entry in order, so a "type|value" column such as "3|20"
        // gives [3, 20]. A non-numeric part makes int.Parse throw.
        string[] ability  = jsonData["ability"].ToString().Split('|');
        foreach (string str in ability)
        {
            this.ability.Add(int.Parse(str));
        }

        // Skills use the same flat format, so "level|type" pairs sit in consecutive entries.
        this.skills     = new List<int>();
        string[] skills  = jsonData["skills"].ToString().Split('|');
        foreach (string str in skills)
        {
            this.skills.Add(int.Parse(str));
        }

    }
}
