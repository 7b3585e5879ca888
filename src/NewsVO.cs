/*
 * Parses one news entry from a JSON row, splitting content on '|' and the time and condition
 * fields on ','.
 */
using LitJson;
using System.Collections.Generic;
using System;

public class NewsVO : BaseVO {

    public string title;
    public List<string> contentList;
    public string effect;

    public string beginTips;
    public string endTips;

    public int time1;
    public int time2;

    public int weight;

    public int conditionType;
    public int conditionValue;

    public int delay;

    public NewsVO() { }

    public override void EncodeJson(JsonData jsonData) {
        this.id = int.Parse(jsonData["id"].ToString());
        this.title = jsonData["title"].ToString();
        this.effect = jsonData["effect"].ToString();

        this.beginTips = jsonData["beginTips"].ToString();
        this.endTips = jsonData["endTips"].ToString();

        // weight and delay must hold plain integers, or int.Parse throws.
        this.weight = int.Parse(jsonData["weight"].ToString());
        this.delay = int.Parse(jsonData["delay"].ToString());

        this.contentList = new List<string>();
        string[] dataStr;

        string str = jsonData["content"].ToString();
        dataStr = str.Split('|');
        foreach (string v in dataStr) {
            this.contentList.Add(v);
        }

        str = jsonData["time"].ToString();
        // The time field needs at least two comma-separated ints, so "8,20" gives time1 8 and
        // time2 20.
        dataStr = str.Split(',');
        this.time1 = int.Parse(dataStr[0]);
        this.time2 = int.Parse(dataStr[1]);

        string conditionStr = jsonData["condition"].ToString();
        // "-1" means no condition, setting conditionType to -1 while conditionValue keeps its
        // default 0. Otherwise "2,500" gives type 2 and value 500.
        if (conditionStr != "-1") {
            dataStr = conditionStr.Split(',');
            this.conditionType = int.Parse(dataStr[0]);
            this.conditionValue = int.Parse(dataStr[1]);
        } else {
            this.conditionType = -1;
        }
    }
}
