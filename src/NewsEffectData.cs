/*
 * Builds news effect objects from comma-separated strings. GetNewsEffect reads the type from the
 * first field and picks the matching subclass, and that object's EncodeString reads the remaining
 * fields.
 */
using LitJson;
using System;
using UnityEngine;

public class NewsEffectData : BaseVO{

    public NewsEffectType type;
    // 生效时间,单位天
    public int effectTime;
    // 效果值
    public int value;

    public NewsEffectData(NewsEffectType _type) {
        this.type = _type;
    }

    public static NewsEffectData GetNewsEffect(string str) {
        string[] dataStr = str.Split(',');
        int _type = int.Parse(dataStr[0]);
        NewsEffectData _effectData;
        // Types 2 and 3 get subclasses. Any other number is cast to NewsEffectType without a range
        // check, so "5,20" gives type 5 with value 20.
        switch(_type)
        {
            case 2:
                _effectData = new NewsEffect供应商流行Data();
                break;
            case 3:
                _effectData = new NewsEffect顾客比例上升Data();
                break;
            default:
                _effectData = new NewsEffectData((NewsEffectType)_type);
                break;
        }
        _effectData.EncodeString(dataStr);
        return _effectData;
    }

    /// <summary>
    /// None of the EncodeString methods fill effectTime.
    /// </summary>
    public virtual void EncodeString(string[] arr) { 
        this.value = int.Parse(arr[1]);
    }
}

public class NewsEffect供应商流行Data : NewsEffectData {

    //value:增加的销售概率
    //supplierId:供应商ID

    public int supplierId;

    public NewsEffect供应商流行Data() : base(NewsEffectType.供应商流行) { }

    public override void EncodeString(string[] arr) {
        this.supplierId = int.Parse(arr[1]);
        this.value = int.Parse(arr[2]);
    }
}

public class NewsEffect顾客比例上升Data : NewsEffectData {

    //value:比例浮动
    //visitorType:顾客类型

    public int visitorType;

    public NewsEffect顾客比例上升Data() : base(NewsEffectType.顾客比例上升) { }

    /// <summary>
    /// "3,2,10" yields visitorType 2 and value 10, with the leading type field skipped.
    /// </summary>
    public override void EncodeString(string[] arr) {
        this.visitorType = int.Parse(arr[1]);
        this.value = int.Parse(arr[2]);
    }
}
