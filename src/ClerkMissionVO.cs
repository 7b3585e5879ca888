/*
 * Fills a mission record from one JSON object by reading each field as a string and parsing
 * numbers with int.Parse, so a missing key or non-numeric text throws instead of leaving a
 * default. Cost and award come packed in delimited strings and are split apart here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/**
* @Description: ClerkMissionVO
*/
public class ClerkMissionVO : BaseVO
{

    public string title;
    public int type;
    public int time;
    public int costMoney;
    public int costCoin;
    public string icon;
    public string desc;
    public int condition;
    public Dictionary<int,int> award;
    public string ability;
    

	public ClerkMissionVO()
	{
	}
	
	/**
	 * @Parm: JsonData
	 * @Des: 自动反序列化
	 */
	public override void EncodeJson(JsonData jsonData)
	{

        this.id = int.Parse(jsonData["id"].ToString());
        this.title = jsonData["title"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.time = int.Parse(jsonData["time"].ToString());
        this.icon = jsonData["icon"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.condition = int.Parse(jsonData["condition"].ToString());
        // cost holds money and coin as "money|coin", so "100|5" gives costMoney 100 and costCoin
        // 5; fewer than two parts throws on costArr[1].
        string [] costArr = jsonData["cost"].ToString().Split('|');

        this.costMoney = int.Parse(costArr[0]);
        this.costCoin = int.Parse(costArr[1]);

        this.award = new Dictionary<int, int>();
        string[] awardArr = jsonData["award"].ToString().Split('|');
        // Award entries are "id,count" joined by "|". A field with no "," such as "0" or an empty
        // one leaves award empty.
        if (awardArr.Length > 1 || awardArr[0].Contains(","))
        {
            foreach (string itemId in awardArr)
            {
                string[] itemArr = itemId.Split(',');
                // Dictionary.Add throws if an item id appears twice in the award string.
                this.award.Add(int.Parse(itemArr[0]), int.Parse(itemArr[1]));

            } 
        }   
        this.ability = jsonData["ability"].ToString();
        

	}
	
}
