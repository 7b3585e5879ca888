/* 道具组合
 * 
 *
 *
 *
 */

using System;
using System.Collections.Generic;
using LitJson;
using System.Globalization;

/// <summary>
/// Defines a prop combo: the prop IDs that must all be present and the effect they grant.
/// </summary>
public class PropsComboVO:BaseVO
{
	public string comboFlag;							//组合标记
	public List<int> comboIDList;						//组合道具ID
	public BaseEffectData effect;						//组合体

	public PropsComboVO():base(){}
	
	public override void EncodeJson (JsonData jsonData)
	{
		id=int.Parse(jsonData["id"].ToString());
		comboFlag=jsonData["combo"].ToString();
		string str=jsonData["effect"].ToString();
		effect=new BaseEffectData(str);
		
		comboIDList=new List<int>();
		// The combo field lists IDs separated by commas; they are sorted and the flag is rebuilt,
		// so "5,2,9" and "9,5,2" both give "2,5,9".
		string[] ids=comboFlag.Split(',');
		foreach (string sid in ids) 
		{
			comboIDList.Add(int.Parse(sid));
		}
		comboIDList.Sort();
		comboFlag=ListToString(comboIDList,",");
	}
	
	/// <summary>
	/// True only when every combo ID appears in idList; extra IDs do not matter, and an empty combo
	/// always matches.
	/// </summary>
	public bool CheckMatching(List<int> idList)
	{
		foreach (int id in comboIDList) {
			if(idList.IndexOf(id)==-1)
			{
				return false;
			}
		}
		return true;
	}



}

/* ------道具组合效果------
 * 
 * 道具组合效果数值
 */
public class BaseEffectData:BaseVO
{
	public EffectValueData effectValue;					//效果参数值
	public StoreEffectType type;						//效果类型
	
	public BaseEffectData(string str):base()
	{
		// Text is the type code, then an optional value after a comma; with no value, effectValue
		// stays null.
		string[] strArr=str.Split(',');
		type=(StoreEffectType)int.Parse(strArr[0]);
		if(strArr.Length>=2)
		{
			EncodeEffectValue(strArr[1]);
		}
	}
	
	/// <summary>
	/// type must already be set, since it selects the value subclass; the constructor does this
	/// first.
	/// </summary>
	public void EncodeEffectValue(string str)
	{
		switch(type)
		{
		case StoreEffectType.货架:
			effectValue=new CaseEffectValueData_1();
			break;
		case StoreEffectType.使用设施时增加铜钱:
			effectValue=new CaseEffectValueData_4();
			break;
		case StoreEffectType.设施或商品喜爱度加成:
			effectValue=new CaseEffectValueData_16();
			break;
		case StoreEffectType.购物时增加评价:
			effectValue=new CaseEffectValueData_16();
			break;
		case StoreEffectType.有机率将商品利润转化为铜钱:
			effectValue=new CaseEffectValueData_19();
			break;
		case StoreEffectType.附近收银设施有几率获得额外收入:
			effectValue=new CaseEffectValueData_21();
			break;
		
		case StoreEffectType.赌博设施:
			effectValue=new CaseEffectValueData_23();
			break;
			
		default:
			effectValue=new EffectValueData();
			break;
		}
		// Each subclass parses the value text in its own format.
		effectValue.EncodeString(str);
	}
	
	public override void CleanUp()
	{
		base.CleanUp ();
		if(effectValue!=null)
		{
			effectValue.CleanUp();
			effectValue=null;
		}
	}
}


/* ------特效参数值------
 * 
 * 特效参数值包含值和比率
 */
public class EffectValueData:BaseVO
{
	public int value;										//具体数值
	public float rate;										//比例值


	public EffectValueData():base(){}

	public override void EncodeString (string str)
	{
		// A value with "%" is stored as a fraction in rate, so "15%" gives 0.15; otherwise it is a
		// whole number in value.
		int i=str.IndexOf('%');
		if(i!=-1)
		{//百分比的
			str=str.Remove(i,1);
			rate=float.Parse(str, CultureInfo.InvariantCulture)*0.01f;
		}else{//具体数值
			value=int.Parse(str);
		}
	}


}

public class CaseEffectValueData_16:EffectValueData
{
	public int type;
	public CaseEffectValueData_16():base(){}
	
	public override void EncodeString (string str)
	{
		// Format is "type^value", so "2^10" gives type 2 and value 10.
		string[] arr=str.Split('^');
		type=int.Parse(arr[0]);
		value=int.Parse(arr[1]);
	}
}
