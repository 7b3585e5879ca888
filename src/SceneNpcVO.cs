using LitJson;

/// <summary>
/// Npc基础数据
/// </summary>
public class SceneNpcVO : BaseVO
{
    /// <summary>  
    /// npc名  
    /// </summary>  
    public string name;

    /// <summary>  
    /// npc称呼
    /// </summary>  
    public string npcName;

    /// <summary>  
    /// Npc类型  
    /// </summary>  
    public SceneNpcType type;

    /// <summary>  
    /// 场景位置  
    /// </summary>  
    public int location;

    /// <summary>  
    /// 头像图片ICON名  
    /// </summary>  
    public string icon;

    public SceneNpcVO()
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
        this.npcName = jsonData["name_1"].ToString();
        this.icon = jsonData["icon"].ToString();
        // The type is cast to SceneNpcType without validation.
        this.type = (SceneNpcType)int.Parse(jsonData["type"].ToString());
        this.location = int.Parse(jsonData["location"].ToString());
    }
}
