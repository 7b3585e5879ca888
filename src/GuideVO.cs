/*
 * Parses one guide step from a JSON row, turning pipe- and comma-packed strings into the content,
 * condition, reward and preTalk collections.
 */
using System;
using LitJson;
using System.Collections.Generic;

public class GuideVO : BaseVO {

    // 任务说明
    public Dictionary<int, string> content;
    // 条件
    public Dictionary<int, int> condition;
    // 奖励内容
    public List<string> reward;
    // 开始对话列表
    public List<string> preTalk;
    // 教程提示角色
    public string guidePic;
    public string guidePicText;

    public GuideVO() { }

    public override void EncodeJson(JsonData jsonData) {
        this.id = int.Parse(jsonData["id"].ToString());

        this.content = new Dictionary<int, string>();
        this.condition = new Dictionary<int, int>();

        string[] dataStr;

        string str = jsonData["content"].ToString();
        // Each content entry is key,text,condition, so "1,Hire,3|2,Sell,5" gives content {1:Hire,
        // 2:Sell} and condition {1:3, 2:5}. A repeated key makes Add throw, and the text cannot
        // contain a comma.
        dataStr = str.Split('|');
        foreach (string v in dataStr) {
            string[] ssss = v.Split(',');
            this.content.Add(int.Parse(ssss[0]), ssss[1]);
            this.condition.Add(int.Parse(ssss[0]), int.Parse(ssss[2]));
        }

        this.reward = new List<string>();
        str = jsonData["reward"].ToString();
        dataStr = str.Split('|');
        foreach (string v in dataStr) {
            this.reward.Add(v);
        }

        this.preTalk = new List<string>();
        string preStr = jsonData["preTalk"].ToString();
        // "-1" marks a step with no opening talk and leaves preTalk empty, while reward has no
        // such marker.
        if (preStr != "-1") {
            dataStr = preStr.Split('|');
            foreach (string v in dataStr) {
                this.preTalk.Add(v);
            }
        }

        this.guidePic = jsonData["guidePic"].ToString();
        this.guidePicText = jsonData["guidePicText"].ToString();
    }
}
