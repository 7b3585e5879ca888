/*
 * Holds one facility configuration record, filled from a LitJson object by EncodeJson. Most fields
 * are copied from keys of the same name, though boxAssets is read from "box". The audience text is
 * split into two lookup tables keyed by audience id. ColorName and LevelName turn level into
 * rich-text labels for display.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaseVO : BaseVO
{
    public string name;

    public string desc;

    public int level;
    //1注册类 2延长类 3放宽类
    public int type;
    //内容物类型 0无影响 1酒 2食品 3化妆品 4书 5保健品 6服装
    public int subtype;

    public string assets;

    public string boxAssets;

    public Dictionary<int, int> audience;

    public int limit;

    public int addPop;

    public string effect;

    public string rangeEff;

    public string effRange;

    public int maintain;
    //0啥都不影响
    //1光照 2墙壁 3地面 4地毯  5展送装饰 6天花板
    //7消毒即杀菌 8小广告 9公告牌
    public int condition;

    public string size;

    public int maxCount;

    public int price;

    public int caseSupplierID;

    public string feedbackText;

    public Dictionary<int, int> audFeedback;

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        // Each value is read through ToString and int.Parse, so a numeric field holding
        // non-integer text throws and leaves the record partly filled.
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.subtype = int.Parse(jsonData["subtype"].ToString());
        this.assets = jsonData["assets"].ToString();
        this.boxAssets = jsonData["box"].ToString();
        this.condition = int.Parse(jsonData["condition"].ToString());
        this.maintain = int.Parse(jsonData["maintain"].ToString());
        this.size = jsonData["size"].ToString();
        this.maxCount = int.Parse(jsonData["maxCount"].ToString());
        this.effect = jsonData["effect"].ToString();
        this.price = int.Parse(jsonData["price"].ToString());
        this.caseSupplierID = int.Parse(jsonData["caseSupplierID"].ToString());
        this.level = int.Parse(jsonData["level"].ToString());
        this.feedbackText = jsonData["feedbackText"].ToString();
        this.addPop = int.Parse(jsonData["addPop"].ToString());
        this.limit = int.Parse(jsonData["limit"].ToString());
        this.effRange = jsonData["effRange"].ToString();
        this.rangeEff = jsonData["rangeEff"].ToString();
        // Both tables are recreated on every call, so a second EncodeJson replaces the earlier
        // audience data instead of merging with it.
        this.audience = new Dictionary<int, int>();
        this.audFeedback = new Dictionary<int, int>();
        string[] t1;
        int tempAudID, tempAudVal;
        // "-1" means no audience; otherwise entries are comma-separated as id_value_feedback. For
        // example, "3_10_5,4_0_2" gives audience {3:10} and audFeedback {3:5, 4:2}, because zero
        // values are left out of each table.
        string t4 = jsonData["audience"].ToString();
        if (t4 != "-1")
        {
            t1 = t4.Split(',');
            foreach (var s in t1)
            {
                // An entry with fewer than three parts throws IndexOutOfRangeException. An id that
                // repeats with a nonzero value throws from Dictionary.Add.
                var s2 = s.Split('_');
                tempAudID = int.Parse(s2[0]);
                tempAudVal = int.Parse(s2[1]);
                if (tempAudVal != 0)
                {
                    audience.Add(tempAudID, tempAudVal);
                }
                tempAudVal = int.Parse(s2[2]);
                if (tempAudVal != 0)
                {
                    audFeedback.Add(tempAudID, tempAudVal);
                }
            }
        }

    }

    public string ColorName
    {
        get
        {
            // Levels 1 to 3 each pick a color tag, and any other level falls back to the level 1
            // color.
            switch (level)
            {
                case 1:
                    return "<color=#00ff00>" + name + "</color>";
                case 2:
                    return "<color=#00deff>" + name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + name + "</color>";
                default:
                    return "<color=#00ff00>" + name + "</color>";
            }
        }
    }

    public string LevelName
    {
        get
        {
            // Uses the same level-to-color mapping as ColorName but shows a fixed grade label
            // instead of the name.
            switch (level)
            {
                case 1:
                    return "<color=#00ff00>普通设施</color>";
                case 2:
                    return "<color=#00deff>中级设施</color>";
                case 3:
                    return "<color=#ffcc00>高级设施</color>";
                default:
                    return "<color=#00ff00>普通设施</color>";
            }
        }
    }


}
