using System.Collections.Generic;
using LitJson;

public class TalentVO : BaseVO {

    /// <summary>
    /// 角色属性描述名
    /// </summary>
    public string pos;

    /// <summary>
    /// 技能名称
    /// </summary>
    public string name;

    /// <summary>  
    /// 技能类型 0正面 1负面  
    /// </summary>  
    public int type;

    /// <summary>  
    /// 属性说明.  
    /// </summary>  
    public List<string> desc;

    /// <summary>
    /// 效果增益 (回合数|属性类型|作用范围|百分比)
    /// </summary>
    public string effect;

    /// <summary>
    /// 关联属性 (角色属性，不存在为0)
    /// </summary>
    public List<string> relate;

    /// <summary>
    /// 时间
    /// </summary>
    public int time;

    /// <summary>
    /// 图标名称
    /// </summary>
    public string icon;

	public TalentVO () {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id         = int.Parse(jsonData["id"].ToString());
        this.pos        = jsonData["pos"].ToString();
        this.name       = jsonData["name"].ToString();
        this.type       = int.Parse(jsonData["type"].ToString());
        this.effect     = jsonData["effect"].ToString();
        // The table gives the time in minutes and it is stored in seconds, for example 5 becomes
        // 300.
        this.time       = int.Parse(jsonData["time"].ToString()) * 60;
        this.icon       = jsonData["icon"].ToString();

        // 关联属性
        this.relate     = new List<string>();
        // An empty relate cell still adds one empty string, because Split always returns at least
        // one element.
        string[] strRelate = jsonData["relate"].ToString().Split(',');
        foreach (var str in strRelate)
        {
            this.relate.Add(str);
        }

        // 属性说明
        this.desc = new List<string>();
        // Each segment between '|' becomes one description line, and empty segments are kept.
        string[] strDesc = jsonData["desc"].ToString().Split('|');
        foreach (var str in strDesc)
        {
            this.desc.Add(str);
        }
    }
}
