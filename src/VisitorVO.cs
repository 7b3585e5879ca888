/*
 * Parses one visitor record from a LitJson object into public fields. EncodeJson reads the scalar
 * fields, then reads up to three task entries of the form "score,taskId" into taskDic keyed by
 * task ID. While doing so it keeps the highest required score as topFeedback. ColorName wraps the
 * name in a rich-text colour chosen by level, using the same colours as PropsVO.
 */
using System.Collections.Generic;

/// <summary>
/// 访客VO对象
/// </summary>
public class VisitorVO : BaseVO{

    public int type;

    public string name;

    public string icon;

    /// <summary>
    /// 0:当日累计 1:任意累计
    /// </summary>
    public int condition;

    /// <summary>
    /// 等级
    /// </summary>
    public int level;

    /// <summary>
    /// 描述
    /// </summary>
    public string desc;

    /// <summary>
    /// 反馈任务的集合(任务ID，需要的评分)
    /// </summary>
    public Dictionary<int, int> taskDic;

    /// <summary>
    /// 顶级反馈任务
    /// </summary>
    public int topFeedback;

    /// <summary>
    /// 客户的购买需求点
    /// </summary>
    public int purchase;

    public VisitorVO() : base() { }

    public override void EncodeJson(LitJson.JsonData jsonData) {
        this.id = int.Parse(jsonData["id"].ToString());
        this.purchase = int.Parse(jsonData["purchase"].ToString());
        this.name = jsonData["name"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.icon = jsonData["icon"].ToString();
        this.condition = int.Parse(jsonData["condition"].ToString());
        this.level = int.Parse(jsonData["level"].ToString());
        this.desc = jsonData["desc"].ToString();
        // Reset before the loop so the maximum reflects only this record's tasks.
        this.topFeedback = 0;
        this.taskDic = new Dictionary<int, int>();
        string taskStr;
        string[] taskArray;
        int score;
        // The task keys are read as task1, task2 and task3, and each must exist; the literal "0"
        // marks an unused slot.
        for (int i = 1; i <= 3; i++) {
            taskStr = jsonData["task" + i].ToString();
            if ("0" != taskStr) {
                taskArray = taskStr.Split(',');
                // The first part is the score and the second is the task ID, so "80,1001" stores
                // taskDic[1001] = 80.
                score = int.Parse(taskArray[0]);
                // Dictionary.Add throws ArgumentException if two slots name the same task ID.
                this.taskDic.Add(int.Parse(taskArray[1]), score);
                // Because topFeedback starts at 0, it stays 0 when every slot is "0" or every
                // score is 0 or negative.
                if (score > this.topFeedback) {
                    this.topFeedback = score;
                }
            }
        }
    }

    public string ColorName {
        get {
            // Levels 1 and unknown share the green tag, level 2 is cyan and level 3 is gold.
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
}
