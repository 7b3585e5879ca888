using LitJson;

/// <summary>
/// 角色数据
/// </summary>
public class RoleVO : BaseVO
{
    /// <summary>
    /// 角色名
    /// </summary>
    public string name;

    /// <summary>
    /// 图片id
    /// </summary>
    public int icon;

    /// <summary>
    /// 生命力
    /// </summary>
    public int hp;

    /// <summary>
    /// 雄辩
    /// </summary>
    public int eloq;

    /// <summary>
    /// 魅力
    /// </summary>
    public int charm;

    /// <summary>
    /// 体力
    /// </summary>
    public int phy;

    /// <summary>
    /// 道德
    /// </summary>
    public int mor;

    /// <summary>
    /// 幸运
    /// </summary>
    public int luck;

    /// <summary>
    /// 拥有的天赋表
    /// </summary>
    public int pluginID;

    public RoleVO()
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
        // Unlike the other records, the icon here is an integer id and not a resource name.
        this.icon = int.Parse(jsonData["icon"].ToString());
        this.hp = int.Parse(jsonData["hp"].ToString());
        this.eloq = int.Parse(jsonData["eloq"].ToString());
        this.charm = int.Parse(jsonData["charm"].ToString());
        this.phy = int.Parse(jsonData["phy"].ToString());
        this.mor = int.Parse(jsonData["mor"].ToString());
        this.luck = int.Parse(jsonData["luck"].ToString());
        this.pluginID = int.Parse(jsonData["pluginID"].ToString());
    }
}
