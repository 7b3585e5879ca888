/*
 * Parses a supplier: its names, icon, level text, signing cost, scene location and an optional
 * comma-separated list of related ids.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 供应商基础数据
/// </summary>
public class SupplierVO : BaseVO
{
    /// <summary>  
    /// 供应商名  
    /// </summary>  
    public string name;

    /// <summary>  
    /// 供应商npc名
    /// </summary>  
    public string npcName;

    /// <summary>  
    /// 供应商图片  
    /// </summary>  
    public string icon;

    /// <summary>  
    /// 供应商等级说明  
    /// </summary>  
    public string level;

    /// <summary>  
    /// 签约后谈判增加的成本
    /// </summary>  
    public int signCost;

    /// <summary>  
    /// 关联美食,无关联为空  
    /// </summary>  
    public List<int> relation;

    /// <summary>  
    /// 场景位置  
    /// </summary>  
    public int location;

    public SupplierVO()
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
        // The NPC name is read from the "name_1" column.
        this.npcName = jsonData["name_1"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.level = jsonData["level"].ToString();
        this.signCost = int.Parse(jsonData["signCost"].ToString());
        this.location = int.Parse(jsonData["location"].ToString());

        this.relation = new List<int>();
        string rl = jsonData["relation"].ToString();
        // An empty column means there are no related ids. Without this check, Split would return
        // one empty part and int.Parse would throw. For example, "12,15" gives [12, 15].
        if(rl != string.Empty)
        {
            string[] rlString = rl.Split(',');
            foreach (string subStr in rlString)
            {
                this.relation.Add(int.Parse(subStr));
            }
        }
    }
}
