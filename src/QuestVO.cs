/*
 * Parses a quest: its title, the talk shown before clicking, after clicking and after completion,
 * and a request count.
 */
using LitJson;

public class QuestVO : BaseVO
{   
    /// <summary>  
    /// 名  
    /// </summary>  
    public string title;

    /// <summary>  
    /// 点击前
    /// </summary>  
    public string preTalk;

    /// <summary>  
    /// 点击后
    /// </summary>  
    public string afterTalk;

    /// <summary>  
    /// 点击完成后
    /// </summary>  
    public string afterTalk2;

    /// <summary>
    /// Filled directly from the integer "requestCount" column.
    /// </summary>
    public int requestCount;

    public QuestVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.title = jsonData["title"].ToString();
        this.preTalk = jsonData["preTalk"].ToString();
        this.afterTalk = jsonData["afterTalk"].ToString();
        this.afterTalk2 = jsonData["afterTalk2"].ToString();
        this.requestCount = int.Parse(jsonData["requestCount"].ToString());
    }
}
