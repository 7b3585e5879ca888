using LitJson;

/// <summary>
/// 供应商基础数据
/// </summary>
public class CaseSupplierVO : BaseVO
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
    /// 场景位置  
    /// </summary>  
    public int location;

    public CaseSupplierVO()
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
        // The NPC name is read from the name_1 column, not from a column called npcName.
        this.npcName = jsonData["name_1"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.location = int.Parse(jsonData["location"].ToString());
    }
}
