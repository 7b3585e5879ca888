using LitJson;

/// <summary>
/// 员工属性数据
/// </summary>
public class ClerkAttribVO : BaseVO
{
    #region 数据
    /// <summary>
    /// 擅长领域
    /// </summary>
    public string major;

    /// <summary>
    /// 雄辩
    /// </summary>
    public float eloq;

    /// <summary>
    /// 收银
    /// </summary>
    public float cashier;

    /// <summary>
    /// 迅速
    /// </summary>
    public float speed;

    /// <summary>
    /// 补货
    /// </summary>
    public float restock;

    /// <summary>
    /// 搬运
    /// </summary>
    public float carry;

    /// <summary>
    /// 理货
    /// </summary>
    public float arrange;

    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    #endregion

    public ClerkAttribVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.major = jsonData["major"].ToString();
        // float.Parse uses the current culture, so a decimal point may fail to parse under
        // cultures that use a comma.
        this.eloq = float.Parse(jsonData["eloq"].ToString());
        this.cashier = float.Parse(jsonData["cashier"].ToString());
        this.speed = float.Parse(jsonData["speed"].ToString());
        this.restock = float.Parse(jsonData["restock"].ToString());
        this.carry = float.Parse(jsonData["carry"].ToString());
        this.arrange = float.Parse(jsonData["arrange"].ToString());
        this.desc = jsonData["desc"].ToString();
    }
}
