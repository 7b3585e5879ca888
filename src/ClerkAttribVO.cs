using LitJson;
using System.Globalization;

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
        // float.Parse uses the invariant culture, so a decimal point parses the same under
        // every culture.
        this.eloq = float.Parse(jsonData["eloq"].ToString(), CultureInfo.InvariantCulture);
        this.cashier = float.Parse(jsonData["cashier"].ToString(), CultureInfo.InvariantCulture);
        this.speed = float.Parse(jsonData["speed"].ToString(), CultureInfo.InvariantCulture);
        this.restock = float.Parse(jsonData["restock"].ToString(), CultureInfo.InvariantCulture);
        this.carry = float.Parse(jsonData["carry"].ToString(), CultureInfo.InvariantCulture);
        this.arrange = float.Parse(jsonData["arrange"].ToString(), CultureInfo.InvariantCulture);
        this.desc = jsonData["desc"].ToString();
    }
}
