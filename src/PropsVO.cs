/*
 * Parses one goods record from a LitJson object into public fields and derives the values that are
 * not stored in the record. EncodeJson reads the scalar fields and sets profit from price and
 * cost. It then splits the audience string into a type-to-count map, keeping its total and the
 * type with the largest count, and last averages appearance, quality and profit into total. The
 * read-only properties wrap the name or a tier label in rich-text colour tags chosen by level.
 */
using System.Collections.Generic;

/// <summary>
/// 道具VO对象
/// </summary>
public class PropsVO : BaseVO {

    public string name;

    public string icon;

    public int type;

    public int cost;

    public int price;

    public int profit;
    /// <summary>外观值</summary>
    public int appearance;
    /// <summary>质量值</summary>
    public int quality;
    /// <summary>档次值</summary>
    public int level;
    /// <summary>客群集</summary>
    public Dictionary<int, int> audience;
    /// <summary>最受欢迎人群</summary>
    public int topAudienceType;
    /// <summary>总流量</summary>
    public int totalAudience;
    /// <summary>供应商ID</summary>
    public int supplierID;
    /// <summary>关系值</summary>
    public int relation;
    /// <summary>签约耗费 金币数</summary>
    public int signCost;
    /// <summary>潜力值:传播潜力值</summary>
    public int pop;
    /// <summary>潜力值:口碑潜力值</summary>
    public int like;
    /// <summary>潜力值:复购潜力值</summary>
    public int heat;

    /// <summary>综合评分(默认总值/3)</summary>
    public int total;

    public PropsVO() { }

    public override void EncodeJson(LitJson.JsonData jsonData) {
        // Each field is read as text and passed to int.Parse, which throws FormatException when
        // the text is not an integer, so every numeric key must hold integer text.
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.level = int.Parse(jsonData["level"].ToString());
        this.pop = int.Parse(jsonData["pop"].ToString());
        this.like = int.Parse(jsonData["like"].ToString());
        this.heat = int.Parse(jsonData["heat"].ToString());
        this.cost = int.Parse(jsonData["cost"].ToString());
        this.price = int.Parse(jsonData["price"].ToString());
        this.appearance = int.Parse(jsonData["appearance"].ToString());
        this.quality = int.Parse(jsonData["quality"].ToString());
        this.supplierID = int.Parse(jsonData["supplierID"].ToString());
        this.relation = int.Parse(jsonData["relation"].ToString());
        this.signCost = int.Parse(jsonData["signCost"].ToString());
        // Profit is derived here rather than read. For example, price 150 and cost 100 give 50,
        // and it goes negative when cost exceeds price.
        this.profit = this.price - this.cost;
        this.audience = new Dictionary<int, int>();
        this.totalAudience = 0;
        string[] audienceArray;
        string[] keyValue;
        int temp = 0;
        int count;
        int type;
        // The expected form is "type_count,type_count". The literal "0" means no audience, which
        // leaves the map empty, totalAudience at 0 and topAudienceType unchanged.
        string audienceStr = jsonData["audience"].ToString();
        if ("0" != audienceStr) {
            audienceArray = audienceStr.Split(',');
            foreach (string item in audienceArray) {
                keyValue = item.Split('_');
                type = int.Parse(keyValue[0]);
                count = int.Parse(keyValue[1]);
                // The strict comparison keeps the earlier type on ties, and temp starts at 0, so a
                // count of 0 never becomes top. "1_30,2_50,3_50" gives top type 2 and a total of
                // 130.
                if (count > temp) {
                    this.topAudienceType = type;
                    temp = count;
                }
                // Dictionary.Add throws ArgumentException if the same type appears twice in the
                // string.
                this.audience.Add(type, count);
                this.totalAudience += count;
            }
        }

        // This must run after profit is set. Integer division truncates, so appearance 10, quality
        // 20 and profit 50 give 80 / 3 = 26.
        this.total = (this.appearance + this.quality + this.profit) / 3;
    }

    /// <summary>
    /// Colour is chosen by level; unknown levels fall back to the level-1 colour.
    /// </summary>
    public string ColorName {
        get {
            switch (this.level) {
                case 1:
                    return "<color=#00ff00>" + this.name + "</color>";
                case 2:
                    return "<color=#00deff>" + this.name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + this.name + "</color>";
                default:
                    return "<color=#00ff00>" + this.name + "</color>";
            }
        }
    }

    public string TypeName {
        get {
            // The label is picked by level, not by the type field.
            switch (this.level) {
                case 1:
                    return "普通商品";
                case 2:
                    return "特约商品";
                case 3:
                    return "明星商品";
                default:
                    return "普通商品";
            }
        }
    }

    /// <summary>
    /// Only the label text changes with level; the colour tag is the same for every case.
    /// </summary>
    public string TypeColorName {
        get {
            switch (this.level) {
                case 1:
                    return "<color=#00ff00>普通商品</color>";
                case 2:
                    return "<color=#00ff00>特约商品</color>";
                case 3:
                    return "<color=#00ff00>明星商品</color>";
                default:
                    return "<color=#00ff00>普通商品</color>";
            }
        }
    }
}
