/*
 * Parses a floor theme's name, asset, effects and trigger conditions, and tests a floor against
 * all of those conditions. EncodeJson splits the "effect" and "condition" columns on '|' and
 * builds one BaseEffectData or BaseFloorConditionData from each part. CompareCondition then asks
 * each condition about the given floor data. The file also defines StoreTruckEntityData, a prop
 * list with a special-sale flag whose clean-up empties and drops the list.
 */
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 楼层基础数据
/// </summary>
public class FloorThemeVO : BaseVO
{
    /// <summary>
    /// 楼层名
    /// </summary>
    public string name;

    /// <summary>
    /// 资源名
    /// </summary>
    public string assets;

    /// <summary>
    /// 可触发的效果
    /// </summary>
    public List<BaseEffectData> effectList;

    /// <summary>
    /// 倍率描述
    /// </summary>
    public string effText;

    /// <summary>
    /// 楼层触发条件
    /// </summary>
    public List<BaseFloorConditionData> condList;
    
    public FloorThemeVO()
    {

    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="jsonData"></param>
    public override void EncodeJson(JsonData jsonData)
    {
        this.id       = int.Parse(jsonData["id"].ToString());
        this.name     = jsonData["name"].ToString();
        this.assets   = jsonData["assets"].ToString();
        this.effText  = jsonData["effText"].ToString();

        // 特效
        this.effectList = new List<BaseEffectData>();
        // One BaseEffectData is built from each '|' part, and the list keeps the column order.
        string[] strEffectList = jsonData["effect"].ToString().Split('|');
        BaseEffectData effData;
        foreach (string str in strEffectList)
        {
            effData = new BaseEffectData(str);
            this.effectList.Add(effData);
        }

        // 楼层条件
        this.condList = new List<BaseFloorConditionData>();
        strEffectList = jsonData["condition"].ToString().Split('|');
        BaseFloorConditionData floorData;
        foreach (string str in strEffectList)
        {
            floorData = new BaseFloorConditionData(str);
            this.condList.Add(floorData);
        }
    }

    /// <summary>
    /// 比较条件
    /// </summary>
    /// <param name="fDA"></param>
    /// <returns></returns>
    public bool CompareCondition(StoreFloorEntityData fDA)
    {
        // Every condition must pass. The first failure returns false, and an empty condList
        // passes.
        foreach (var cond in condList)
        {
            if (!cond.Compare(fDA))
                return false;
        }
        return true;
    }
}

/// <summary>  
/// 仓库卡车列表数据
/// </summary>  
public class StoreTruckEntityData : BaseVO
{
    /// <summary>  
    /// 道具列表
    /// </summary>  
    public List<PropsData> props;

    /// <summary>
    /// 是否特售
    /// </summary>
    public bool isDC;

    public StoreTruckEntityData()
    {

    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();

        // Clear throws if props was never assigned.
        props.Clear();
        props = null;
    }

}
