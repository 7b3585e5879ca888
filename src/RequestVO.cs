using System;
using LitJson;
using UnityEngine;

public class RequestVO : BaseVO
{
    /// <summary>  
    /// 标题
    /// </summary>  
    public string title;

    /// <summary>  
    /// 请求类型
    /// </summary>  
    public int type;

    /// <summary>  
    /// 请求属性类型
    /// </summary>  
    public int attType;

    /// <summary>  
    /// 需求数   
    /// </summary>  
    public int value;

    /// <summary>  
    /// 需求数  小值  
    /// </summary>  
    public int value1;

    /// <summary>  
    /// 需求数  大值  
    /// </summary>  
    public int value2;

    public RequestVO()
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
        this.type = int.Parse(jsonData["type"].ToString());
        this.attType = int.Parse(jsonData["attType"].ToString());

        string[] strV = jsonData["value"].ToString().Split(',');
        this.value1 = int.Parse(strV[0]);
        // A single value is treated as a range with equal bounds.
        if (strV.Length > 1)
        {
            this.value2 = int.Parse(strV[1]);
        }
        else
        {
            this.value2 = int.Parse(strV[0]);
        }
        // The integer form of Range excludes the upper bound, so value falls in [value1, value2),
        // and equals value1 when the bounds are equal. It is rolled once, during parsing.
        this.value = UnityEngine.Random.Range(this.value1, this.value2);
    }
}
