/*
 * Parses a store record: its name, its icon, the id of the next store, two clerk ids, three
 * product ids and a tag colour built from 0–255 RGB columns.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class FairStoreVO : BaseVO
{
    /// <summary>  
    /// 店名  
    /// </summary>  
    public string name;

    /// <summary>  
    /// 图片Icon
    /// </summary>  
    public string icon;

    /// <summary>  
    /// 标记颜色
    /// </summary>  
    public Color color;

    /// <summary>  
    /// 下一家店  
    /// </summary>  
    public int nextId;

    /// <summary>  
    /// 店员  
    /// </summary>  
    public List<int> clerkList;

    /// <summary>  
    /// 商品列表  
    /// </summary>  
    public List<int> propsList;

    public FairStoreVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id      = int.Parse(jsonData["id"].ToString());
        this.name    = jsonData["name"].ToString();
        this.icon    = jsonData["icon"].ToString();
        this.nextId  = int.Parse(jsonData["next"].ToString());;

        this.clerkList      = new List<int>();
        // These columns are fixed in number, so clerkList always holds two ids and propsList
        // always holds three.
        this.clerkList.Add(int.Parse(jsonData["clerk1"].ToString()));
        this.clerkList.Add(int.Parse(jsonData["clerk2"].ToString()));


        this.propsList     = new List<int>();
        this.propsList.Add(int.Parse(jsonData["prop1"].ToString()));
        this.propsList.Add(int.Parse(jsonData["prop2"].ToString()));
        this.propsList.Add(int.Parse(jsonData["prop3"].ToString()));
        
        // Dividing by 255f maps each channel to Unity's 0–1 range; for example, R=255, G=128, B=0
        // gives about (1, 0.502, 0). The three-argument Color constructor sets alpha to 1.
        this.color = new Color(int.Parse(jsonData["R"].ToString()) / 255.0f, 
                                int.Parse(jsonData["G"].ToString()) / 255.0f, 
                                int.Parse(jsonData["B"].ToString()) / 255.0f);
    }
}
