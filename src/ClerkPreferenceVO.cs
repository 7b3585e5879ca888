using System;
using System.Collections.Generic;
using LitJson;

/// <summary>  
/// 员工爱好数据结构  
/// </summary>  
public class ClerkPreferenceVO : BaseVO
{
    /// <summary>  
    /// 爱好名子  
    /// </summary>  
    public string name;

    /// <summary>  
    /// 爱好描述  
    /// </summary>  
    public string desc;

    /// <summary>  
    /// 爱好品级  
    /// </summary>  
    public int prefer;

    /// <summary>
    /// 互斥爱好列表
    /// </summary>
    public List<int> mutex;
    

    public ClerkPreferenceVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.prefer = int.Parse(jsonData["prefer"].ToString());

        this.mutex = new List<int>();
        // An empty mutex cell makes int.Parse throw, so each row must have at least one id, such
        // as 0.
        string[] strs = jsonData["mutex"].ToString().Split(',');
        foreach (string str in strs)
        {
            this.mutex.Add(int.Parse(str));
        }
    }
}
