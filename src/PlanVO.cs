/*
 * Fills a plan record from a LitJson object by reading each field as a string and converting the
 * numeric ones with int.Parse, so non-numeric text throws. The "cost" and "condition" entries are
 * packed strings that are split into two integers each.
 */
using System;
using LitJson;

public class PlanVO : BaseVO
{
    public string name;
    public int type;
    public int value;
    public int time;
    public int costMoney;
    public int costCoin;
    public int conditionType;
    public int conditionValue;
    public string desc;
    /// <summary>
    /// 构造函数
    /// </summary>
    public PlanVO()
    {
    }
    /// <summary>
    /// 解析json数据
    /// </summary>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.value = int.Parse(jsonData["value"].ToString());
        this.time = int.Parse(jsonData["time"].ToString());
        this.desc = jsonData["desc"].ToString();
        string[] strArr;
        string costStr = jsonData["cost"].ToString();
        // A cost of exactly "0" means no cost. Any other value must hold two '|'-separated
        // integers, money first. For example, "100|5" gives costMoney 100 and costCoin 5. A value
        // with only one part throws on strArr[1].
        if( costStr != "0")
        {
            strArr = costStr.Split('|');
            this.costMoney = int.Parse( strArr[0]);
            this.costCoin = int.Parse( strArr[1]);
        }
        else
        {
            this.costCoin = 0;
            this.costMoney = 0;
        }
        string condtionStr = jsonData["condition"].ToString();
        strArr = condtionStr.Split(',');
        // Any part count other than two sets only conditionType from the first part. For example,
        // "3" gives type 3 and leaves conditionValue unchanged, which is 0 on a new instance.
        if (strArr.Length == 2)
        {
            this.conditionType = int.Parse(strArr[0]);
            this.conditionValue = int.Parse(strArr[1]);
        }
        else
        {
            this.conditionType = int.Parse(strArr[0]);	
        }
    }
}
