/*
 * Static helpers for store effects. They add combo effect amounts per type and resolve which
 * neighbouring cases an effect range reaches. They also choose tip names by effect type, count
 * prop combos whose props are all signed, and turn single digits into Chinese numerals. Range
 * strings are comma-separated: the first field picks the shape and the second gives the count for
 * X shapes. Inside cases link through up, down and side neighbours, and front cases through left
 * and right.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreUtility
{
	private static Dictionary<string,int> gz;

	/// <summary>
	/// A missing type starts at 0: adding 2 to type 3 in {3:5} gives 7, and to an absent type 4
	/// gives 2.
	/// </summary>
	public static void AddComboEffect(Dictionary<int,int> dic,int type,int addValue)
	{
		int v=0;
		dic.TryGetValue(type,out v);
		v+=addValue;
		dic[type]=v;
	}
	public static void AddComboEffect(Dictionary<int,float> dic,int type,float addRate)
	{
		float v=0;
		dic.TryGetValue(type,out v);
		v+=addRate;
		dic[type]=v;
	}



	
	/// <summary>
	/// Front cases only handle shape "2" (left and right neighbours); every other shape reaches
	/// nothing.
	/// </summary>
	public static List<StoreBaseCaseEntityData> GetEffectLinkFrontCaseEty(StoreFrontCaseEntityData caseEty,string effRange)
	{
		List<StoreBaseCaseEntityData> lkList;
		string[] ds=effRange.Split(',');
		switch (ds[0]) {
			case "2":
				lkList=Get前台横排EffectLinkCaseEty(caseEty);
			break;
			default:
			lkList=new List<StoreBaseCaseEntityData>();
			break;
		}
		return lkList;
	}
	private static List<StoreBaseCaseEntityData> Get前台横排EffectLinkCaseEty(StoreFrontCaseEntityData caseEty)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		if(caseEty.leftCaseEtyDA!=null)
		{
			lkList.Add(caseEty.leftCaseEtyDA);
		}
		if(caseEty.rightCaseEtyDA!=null)
		{
			lkList.Add(caseEty.rightCaseEtyDA);
		}
		return lkList;
	}



	
	/// <summary>
	/// For example, "4,2" reaches up to two cases above and two below; X shapes read the count from
	/// the second field.
	/// </summary>
	public static List<StoreBaseCaseEntityData> GetEffectLinkCaseEty(StoreInsideCaseEntityData caseEty,string effRange)
	{
		List<StoreBaseCaseEntityData> lkList;
		string[] ds=effRange.Split(',');
		switch (ds[0]) {
		case "1"://十字
			lkList=Get十字形EffectLinkCaseEty(caseEty);
			break;
		case "2"://横排
			lkList=Get横排EffectLinkCaseEty(caseEty);
			break;
		case "3"://竖排
			lkList=Get竖排EffectLinkCaseEty(caseEty);
			break;
		case "4"://上下X
			lkList=Get上下XEffectLinkCaseEty(caseEty,int.Parse(ds[1]));
			break;
		case "5"://上X
			lkList=Get上XEffectLinkCaseEty(caseEty,int.Parse(ds[1]));
			break;
		case "6"://下X
			lkList=Get下XEffectLinkCaseEty(caseEty,int.Parse(ds[1]));
			break;
		case "7"://全层
			lkList=Get全层EffectLinkCaseEty(caseEty);
			break;
		case "8"://左X
			lkList=Get左XEffectLinkCaseEty(caseEty,int.Parse(ds[1]));
			break;
		case "9"://右X
			lkList=Get右XEffectLinkCaseEty(caseEty,int.Parse(ds[1]));
			break;
		default:
			lkList=new List<StoreBaseCaseEntityData>();
			break;
		}
		return lkList;

	}
	/// <summary>
	/// Reaches only the direct up, down and side neighbours, at most three cases.
	/// </summary>
	private static List<StoreBaseCaseEntityData> Get十字形EffectLinkCaseEty(StoreInsideCaseEntityData caseEty)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		if(caseEty.upCaseEtyDA!=null)
		{
			lkList.Add(caseEty.upCaseEtyDA);
		}
		if(caseEty.downCaseEtyDA!=null)
		{
			lkList.Add(caseEty.downCaseEtyDA);
		}
		if(caseEty.sideCaseEtyDA!=null)
		{
			lkList.Add(caseEty.sideCaseEtyDA);
		}
		return lkList;
	}
	private static List<StoreBaseCaseEntityData> Get横排EffectLinkCaseEty(StoreInsideCaseEntityData caseEty)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		if(caseEty.sideCaseEtyDA!=null)
		{
			lkList.Add(caseEty.sideCaseEtyDA);
		}
		return lkList;
	}
	/// <summary>
	/// Follows the up chain and then the down chain to their ends, so the whole column except this
	/// case.
	/// </summary>
	private static List<StoreBaseCaseEntityData> Get竖排EffectLinkCaseEty(StoreInsideCaseEntityData caseEty)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		StoreInsideCaseEntityData sety=caseEty.upCaseEtyDA;
		while(sety!=null)
		{
			lkList.Add(sety);
			sety=sety.upCaseEtyDA;
		}
		
		sety=caseEty.downCaseEtyDA;
		while(sety!=null)
		{
			lkList.Add(sety);
			sety=sety.downCaseEtyDA;
		}
		return lkList;
	}
	/// <summary>
	/// The count applies to each direction separately; since it is checked after adding, a count of
	/// 0 or less still takes one case each way.
	/// </summary>
	private static List<StoreBaseCaseEntityData> Get上下XEffectLinkCaseEty(StoreInsideCaseEntityData caseEty,int count)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		int c=count;
		StoreInsideCaseEntityData sety=caseEty.upCaseEtyDA;
		while(sety!=null)
		{
			lkList.Add(sety);
			sety=sety.upCaseEtyDA;
			c--;
			if(c<=0)
			{break;}
		}
		
		c=count;
		sety=caseEty.downCaseEtyDA;
		while(sety!=null)
		{
			lkList.Add(sety);
			sety=sety.downCaseEtyDA;
			c--;
			if(c<=0)
			{break;}
		}
		return lkList;
	}
	private static List<StoreBaseCaseEntityData> Get上XEffectLinkCaseEty(StoreInsideCaseEntityData caseEty,int count)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		int c=count;
		StoreInsideCaseEntityData sety=caseEty.upCaseEtyDA;
		while(sety!=null)
		{
			lkList.Add(sety);
			sety=sety.upCaseEtyDA;
			c--;
			if(c<=0)
			{break;}
		}
		return lkList;
	}
	private static List<StoreBaseCaseEntityData> Get下XEffectLinkCaseEty(StoreInsideCaseEntityData caseEty,int count)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		int c=count;
		StoreInsideCaseEntityData sety=caseEty.downCaseEtyDA;
		while(sety!=null)
		{
			lkList.Add(sety);
			sety=sety.downCaseEtyDA;
			c--;
			if(c<=0)
			{break;}
		}
		return lkList;
	}
	/// <summary>
	/// Every case on the same floor, read from MyStoreManager, except the case itself.
	/// </summary>
	private static List<StoreBaseCaseEntityData> Get全层EffectLinkCaseEty(StoreInsideCaseEntityData caseEty)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		StoreFloorEntityData flEty=BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(caseEty.floorIndex);
		foreach(StoreInsideCaseEntityData eta in flEty.caseEtyList)
		{
			if(eta!=caseEty)
			{
				lkList.Add(eta);
			}
		}
		return lkList;
	}
	/// <summary>
	/// Walks side links only while they lead to lower caseIndex values, stopping at the first case
	/// not to the left or after count steps.
	/// </summary>
	private static List<StoreBaseCaseEntityData> Get左XEffectLinkCaseEty(StoreInsideCaseEntityData caseEty,int count)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		int c=count;
		StoreInsideCaseEntityData sety=caseEty.sideCaseEtyDA;
		while(sety!=null && sety.caseIndex<caseEty.caseIndex)
		{
			lkList.Add(sety);
			sety=sety.sideCaseEtyDA;
			c--;
			if(c<=0)
			{break;}
		}
		return lkList;
	}
	private static List<StoreBaseCaseEntityData> Get右XEffectLinkCaseEty(StoreInsideCaseEntityData caseEty,int count)
	{
		List<StoreBaseCaseEntityData> lkList=new List<StoreBaseCaseEntityData>();
		
		int c=count;
		StoreInsideCaseEntityData sety=caseEty.sideCaseEtyDA;
		while(sety!=null && sety.caseIndex>caseEty.caseIndex)
		{
			lkList.Add(sety);
			sety=sety.sideCaseEtyDA;
			c--;
			if(c<=0)
			{break;}
		}
		return lkList;
	}
	
	
	
	/// <summary>
	/// Returns an empty string for types without a tip, including an unmatched sub-type.
	/// </summary>
	public static string GetStoreEffectTipURL(BaseEffectData effect)
	{
		string str=string.Empty;
		
		switch(effect.type)
		{
		case StoreEffectType.商品售价加成:
			str="tips_profitUp";
			break;
		case StoreEffectType.商品的热度加成:
			str="tips_heatUp";
			break;
		case StoreEffectType.商品组合效果翻倍:
			str="tips_comboUp";
			break;
		case StoreEffectType.商品人气加成:
			str="tips_popUp";
			break;
		case StoreEffectType.附近收银设施有几率获得额外收入:
			str="tips_extraIncome";
			break;
		case StoreEffectType.购物时增加评价:
			str="tips_feedbackUp";
			break;
		case StoreEffectType.货架容量加成:
			str="tips_maxUp";
			break;
		case StoreEffectType.最大库存加成:
			str="tips_storageUp";
			break;
		case StoreEffectType.设施或商品喜爱度加成:
			{
				// Relies on EncodeEffectValue creating CaseEffectValueData_16 for this effect
				// type; its type selects the visitor group tip.
				CaseEffectValueData_16 caseEffValue=effect.effectValue as CaseEffectValueData_16;
				switch(caseEffValue.type)
				{
				case 1:
					str="tips_likeUpChild";
					break;
				case 2:
					str="tips_likeUpOld";
					break;
				case 3:
					str="tips_likeUpFemale";
					break;
				case 4:
					str="tips_likeUpMale";
					break;
				}
			}
			break;
		}
		
		return str;
	}

	
	/// <summary>
	/// Counts the configured combos for pID whose IDs are all signed store props; returns 0 when
	/// the config has none.
	/// </summary>
	public static int GetTakePropsComboCount(int pID)
	{
		int count=0;
		List<int> signed=new List<int>();
		Dictionary<int,StorePropsInfoData> propsDic=BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
		foreach(StorePropsInfoData ety in propsDic.Values)
		{
			if(ety.isSign==true)
			{
				signed.Add(ety.id);
			}
		}
		
		Dictionary<string,PropsComboVO> comboVODic=BaseSingle<ConfigManager>.GetInstance().GetPropsComboDicWithPID(pID);
		if(comboVODic!=null)
		{
			foreach(PropsComboVO combo in comboVODic.Values)
			{
				bool matched=true;
				foreach(int id in combo.comboIDList)
				{
					if(!signed.Contains(id))
					{
						matched=false;
						break;
					}
				}
				if(matched)
				{
					count++;
				}
			}
		}
		return count;
	}
	
	
	/// <summary>
	/// Maps 0 to 9 to Chinese numerals; any other value is returned as decimal text, so 12 gives
	/// "12".
	/// </summary>
	public static string GetCH_Num(int i)
	{
		switch(i)
		{
		case 0:
			return "零";
		case 1:
			return "一";
		case 2:
			return "二";
		case 3:
			return "三";
		case 4:
			return "四";
		case 5:
			return "五";
		case 6:
			return "六";
		case 7:
			return "七";
		case 8:
			return "八";
		case 9:
			return "九";
		default:
			return i+"";
		}
	}
}
