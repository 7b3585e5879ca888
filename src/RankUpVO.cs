/*
 * Parses a rank-up step: the rank, cash and coin values, and the ids of cases unlocked at that
 * rank.
 */
using System;
using LitJson;
using System.Collections.Generic;

public class RankUpVO : BaseVO
{
    /// <summary>  
    /// 等级
    /// </summary>  
    public int rank;

    /// <summary>  
    /// 现金开启
    /// </summary>  
    public int cash;

    /// <summary>  
    /// 商城金币开启
    /// </summary>  
    public int coin;

    /// <summary>
    /// 升级开启货架列表
    /// </summary>
    public List<int> caseUnlock;

    public RankUpVO()
    {
    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.rank = int.Parse(jsonData["rank"].ToString());
        this.cash = int.Parse(jsonData["cash"].ToString());
        this.coin = int.Parse(jsonData["coin"].ToString());

        this.caseUnlock = new List<int>();
        string unlock = jsonData["caseUnlock"].ToString();
        // "0" means nothing unlocks and leaves caseUnlock empty. Otherwise the column holds
        // comma-separated ids; for example, "4,7" gives [4, 7].
        if (unlock != "0")
        {
            string[] unlockS = unlock.Split(',');
            foreach (string str in unlockS)
            {
                this.caseUnlock.Add(int.Parse(str));
            }
        }
    }
}
