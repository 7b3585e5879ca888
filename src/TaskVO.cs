/*
 * Parses a task: its text, difficulty and reward, '|'-separated success and failure talk lines,
 * and a "game" column whose first comma part selects the mini-game type.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class TaskVO : BaseVO
{
    /// <summary>  
    /// 任务游戏类型
    /// </summary>  
    public MiniGameType gameType;

    /// <summary>
    /// 游戏参数
    /// </summary>
    public string gameSetting;

    /// <summary>  
    /// 任务描述  
    /// </summary>  
    public string text;

    /// <summary>  
    /// 任务难度 
    /// </summary>  
    public string diffcult;

    /// <summary>  
    /// 成功口白
    /// </summary>
    public List<string> successTalk;

    /// <summary>  
    /// 失败口白
    /// </summary>
    public List<string> failTalk;

    /// <summary>  
    /// 任务奖励  
    /// </summary>  
    public string reward;

    public TaskVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
            this.id         = int.Parse(jsonData["id"].ToString());
            this.text       = jsonData["text"].ToString();
            this.diffcult   = jsonData["diffcult"].ToString();
            this.reward     = jsonData["reward"].ToString();

            // Each '|' part is one line of talk, so "a|b" gives two entries.
            string[] successTalkStr = jsonData["successTalk"].ToString().Split('|');
            this.successTalk = new List<string>();
            foreach (string talk in successTalkStr)
                this.successTalk.Add(talk);

            string[] failTalkStr = jsonData["failTalk"].ToString().Split('|');
            this.failTalk = new List<string>();
            foreach (string talk in failTalkStr)
                this.failTalk.Add(talk);

            // The whole "game" string is kept as gameSetting, but only its first comma part is
            // parsed here. For example, "2,30,5" gives game type 2, and the other parts stay only
            // inside gameSetting.
            this.gameSetting    = jsonData["game"].ToString();
            string[] setting    = gameSetting.Split(',');
            this.gameType       = (MiniGameType)int.Parse(setting[0]);
    }
}
