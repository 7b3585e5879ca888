/*
 * Parses a peddle record: the NPC, the product, a rate, and success and failure effect tables made
 * of "key,value" pairs.
 */
using System;
using LitJson;
using System.Collections.Generic;

public class PeddleVO : BaseVO
{
    /// <summary>  
    /// NPCID  
    /// </summary>  
    public int npcID;

    /// <summary>  
    /// 商品ID  
    /// </summary>  
    public int propsID;

    /// <summary>  
    /// 达到概率  
    /// </summary>  
    public int rate;

    /// <summary>  
    /// 成功效果  
    /// </summary>  
    public Dictionary<int, int> successEff;

    /// <summary>  
    /// 失败效果  
    /// </summary>  
    public Dictionary<int, int> failEff;

    public PeddleVO()
    {
    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.npcID = int.Parse(jsonData["npcID"].ToString());
        this.propsID = int.Parse(jsonData["props"].ToString());
        this.rate = int.Parse(jsonData["rate"].ToString());

        this.successEff = new Dictionary<int, int>();
        string seInfo = jsonData["successEff"].ToString();
        // "0" means no effects and leaves the dictionary empty. Otherwise, for example, "1,5|3,-2"
        // gives {1:5, 3:-2}. A duplicate key throws in Add.
        if (seInfo != "0")
        {
            string[] effects = seInfo.Split('|');
            foreach (string str in effects)
            {
                string[] subStrs = str.Split(',');
                this.successEff.Add(int.Parse(subStrs[0]), int.Parse(subStrs[1]));
            }
        }

        this.failEff = new Dictionary<int, int>();
        // failEff uses the same pair format and the same "0" rule.
        seInfo = jsonData["failEff"].ToString();
        if (seInfo != "0")
        {
            string[] effects = seInfo.Split('|');
            foreach (string str in effects)
            {
                string[] subStrs = str.Split(',');
                this.failEff.Add(int.Parse(subStrs[0]), int.Parse(subStrs[1]));
            }
        }
    }
}
