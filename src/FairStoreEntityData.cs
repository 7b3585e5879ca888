/*
 * Holds one fair store's state: its boxes, clerks, products, visitor and work queues, and the
 * derived audience mix. sellCount, storeHeat, sellRank and heatRank notify listeners only when
 * their value actually changes. Changing storeHeat also makes the FairManager singleton rebuild
 * this store's crowd, so boxList and scDA must exist before heat is set.
 * RefreshPropsToPropsComboEffect, RefreshValue and RefreshFloorProportion derive combo and
 * audience values from the active boxes. CleanUp releases everything and leaves the object
 * unusable.
 */
using UnityEngine;
using System.Collections.Generic;

public class FairStoreEntityData:BaseVO {

	public string name;
	private int _sellRank;
	private int _heatRank;
	
	public int storeIndex;
	
	public List<FairStoreBoxEntityData> boxList;
	public List<ClerkData> clerkList;
	public List<FairPropsInfoData> propsList;
	
	public string logo;
	public Color logoColor;
	private int _sellCount;
	private int _storeHeat;
	
	public ClerkData CounterClerk;
	public bool hasWorkCounter;
	
	/// <summary>
	/// Seeds Audience and AudProDic with audience types 1–4 at zero, so RefreshFloorProportion can
	/// read all four before any box is active.
	/// </summary>
	public FairStoreEntityData()
	{
		Audience = new Dictionary<int, int>();
		AudProDic = new Dictionary<int, float>();
		for(int i = 1;i<=4;i++)
		{
			Audience[i] = 0;
			AudProDic[i] = 0.0f;
		}
	}

	public List<int> readyVisitorList = new List<int>();
	public List<FVPaymentBehavior> waitToPaymentVisitorList = new List<FVPaymentBehavior>();
	public List<FairPropsInfoData> emptyCasePropsList = new List<FairPropsInfoData>();
	
	public List<FairStoreBoxEntityData> waitToFixBoxList = new List<FairStoreBoxEntityData>();
	public List<FairStoreBoxEntityData> waitToDestructionBoxList = new List<FairStoreBoxEntityData>();
	public List<FairStoreBoxEntityData> waitToDefenseBoxList = new List<FairStoreBoxEntityData>();
	
	public bool isRobGuest;
	public List<FairStoreEntityData> waitToRobGuestList = new List<FairStoreEntityData>();
	public List<FairStoreEntityData> waitToDefenseRobGuestList = new List<FairStoreEntityData>();
	
	public StoreCrowdData scDA;
	public FairStoreLaneUI assets;
	
	private EventDispatcher<EventData> onSellCountChangeDispatcher;
	/// <summary>
	/// Dispatchers are created on first access. Setters fire only dispatchers that already exist,
	/// so changing a value never allocates one.
	/// </summary>
	public EventDispatcher<EventData> OnSellCountChange
	{
		get{
			if(onSellCountChangeDispatcher == null)
			{
				onSellCountChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onSellCountChangeDispatcher;
		}
	}
	
	public int sellCount{
		get{
			return _sellCount;
		}
		set{
			if(_sellCount != value)
			{
				_sellCount = value;
				if(onSellCountChangeDispatcher != null)
				{
					onSellCountChangeDispatcher.Dispatcher(null);
				}
			}
		}
	}
	
	private EventDispatcher<EventData> onStoreHeatChangeDispatcher;
	public EventDispatcher<EventData> OnStoreHeatChange
	{
		get{
			if(onStoreHeatChangeDispatcher == null)
			{
				onStoreHeatChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onStoreHeatChangeDispatcher;
		}
	}
	
	public int storeHeat{
		get{
			return _storeHeat;
		}
		set{
			// The value is clamped before the comparison, so setting 150 on a store already at 100
			// fires nothing and doesn't refresh the crowd.
			int newHeat = Mathf.Clamp(value,0,100);
			if(_storeHeat != newHeat)
			{
				_storeHeat = newHeat;
				if(onStoreHeatChangeDispatcher != null)
				{
					onStoreHeatChangeDispatcher.Dispatcher(null);
				}
				//更新客流
				BaseSingle<FairManager>.GetInstance().RefreshStoreCrowd(this);
			}
		}
	}
	
	private EventDispatcher<EventData> onSellRankChangeDispatcher;
	public EventDispatcher<EventData> OnSellRankChange
	{
		get{
			if(onSellRankChangeDispatcher == null)
			{
				onSellRankChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onSellRankChangeDispatcher;
		}
	}
	
	public int sellRank{
		get{
			return _sellRank;
		}
		set{
			if(_sellRank != value)
			{
				_sellRank = value;
				if(onSellRankChangeDispatcher != null)
				{
					onSellRankChangeDispatcher.Dispatcher(null);
				}
			}
		}
	}
	
	private EventDispatcher<EventData> onHeatRankChangeDispatcher;
	public EventDispatcher<EventData> OnHeatRankChange
	{
		get{
			if(onHeatRankChangeDispatcher == null)
			{
				onHeatRankChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onHeatRankChangeDispatcher;
		}
	}
	
	public int heatRank{
		get{
			return _heatRank;
		}
		set{
			if(_heatRank != value)
			{
				_heatRank = value;
				if(onHeatRankChangeDispatcher != null)
				{
					onHeatRankChangeDispatcher.Dispatcher(null);
				}
			}
		}
	}
	
	private EventDispatcher<EventData> onPropsComboChangeDispatcher;
	public EventDispatcher<EventData> OnPropsComboChange
	{
		get{
			if(onPropsComboChangeDispatcher == null)
			{
				onPropsComboChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onPropsComboChangeDispatcher;
		}
	}

	public Dictionary<int,int> Audience;
	public Dictionary<int,float> AudProDic;
	public List<int> propsComboList;

	/// <summary>
	/// Linear search by product id. Returns null when propsList has no match.
	/// </summary>
	public FairPropsInfoData GetFairPropsInfoData(int id)
	{
		foreach(FairPropsInfoData p in propsList)
		{
			if(p.id == id)
			{
				return p;
			}
		}
		return null;
	}
	
	public void RefreshValue()
	{
		// Clear drops the 1..4 keys seeded in the constructor; a type no active box has is put back
		// at 0 after the loop, so RefreshFloorProportion finds all four.
		Audience.Clear();
		int c;
		// The running pairwise mean over active boxes weights later boxes more. Example: values
		// 10, 20 and 40 give (10+20)/2 = 15, then round((15+40)/2) = round(27.5) = 28, not the
		// plain mean of 23.
		foreach(FairStoreBoxEntityData b in boxList)
		{
			if(b.IsActivity)
			{
				foreach(int t in b.Audience.Keys)
				{
					if(Audience.TryGetValue(t,out c))
					{
						Audience[t] = Mathf.RoundToInt((c + b.Audience[t])*0.5f);
					}else{
						Audience[t] = b.Audience[t];
					}
				}
			}
		}
		for(int i = 1;i<=4;i++)
		{
			if(!Audience.ContainsKey(i)) Audience[i] = 0;
		}
		RefreshFloorProportion();
	}
	
	/// <summary>
	/// Each type's share of the summed Audience is shifted by the current news effect and clamped
	/// to 0–1 without renormalising. Example: shares of .25 each with news value 10 for type 1
	/// become .55, .15, .15 and .15. When all counts are 0, every proportion stays 0 and no news
	/// shift is applied.
	/// </summary>
	public void RefreshFloorProportion()
	{
		NewsManager newsMgr = BaseSingle<NewsManager>.GetInstance();
		
		int v1 = Audience[1];
		int v2 = Audience[2];
		int v3 = Audience[3];
		int v4 = Audience[4];
		int sum = v1+v2+v3+v4;
		
		float val1 = 0.0f;
		float val2 = 0.0f;
		float val3 = 0.0f;
		float val4 = 0.0f;
		
		if(sum != 0)
		{
			val1 = (float)v1/(float)sum;
			val1 += newsMgr.Get顾客比例浮动(1);
			val1 = Mathf.Clamp01(val1);//0-1
			val2 = (float)v2/(float)sum;
			val2 += newsMgr.Get顾客比例浮动(2);
			val2 = Mathf.Clamp01(val2);
			val3 = (float)v3/(float)sum;
			val3 += newsMgr.Get顾客比例浮动(3);
			val3 = Mathf.Clamp01(val3);
			val4 = (float)v4/(float)sum;
			val4 += newsMgr.Get顾客比例浮动(4);
			val4 = Mathf.Clamp01(val4);
		}
		
		AudProDic[1] = val1;
		AudProDic[2] = val2;
		AudProDic[3] = val3;
		AudProDic[4] = val4;
	}
	
	/// <summary>
	/// For each active box, the ids of the following consecutive active boxes are added one at a
	/// time, stopping at the first inactive box or the end. After each addition, the sorted ids
	/// joined by commas are looked up among that box's combos. With three active boxes, box 0 tries
	/// {p0,p1} and {p0,p1,p2}, and box 1 tries {p1,p2}. Each combo is kept once and then applied to
	/// every active box.
	/// </summary>
	public void RefreshPropsToPropsComboEffect()
	{
		propsComboList = new List<int>();
		ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance();
		List<PropsComboVO> comboVOList = new List<PropsComboVO>();
		
		foreach(FairStoreBoxEntityData b in boxList)
		{
			List<int> idList = new List<int>();
			if(b.IsActivity)
			{
				idList.Add(b.propsID);
				
				//************查表 两位数商品组合库
				Dictionary<string,PropsComboVO> pDic = configMgr.GetPropsComboDicWithPID(b.propsID);
				//******************三位数商品
				for(int i = 1;i<boxList.Count;i++)
				{
					if(b.boxIndex + i >= boxList.Count)
					{
						break;
					}
					// Indexing by boxIndex assumes it equals the box's list position, which
					// InitFairStoreData ensures.
					FairStoreBoxEntityData b2 = boxList[b.boxIndex+i];
					if(b2.IsActivity)
					{
						idList.Add(b2.propsID);
						idList.Sort();
						string pidsStr = ListToString<int>(idList,",");
						PropsComboVO cVO;
						//************查表 三位数商品组合库
						if(pDic.TryGetValue(pidsStr,out cVO))
						{
							if(!propsComboList.Contains(cVO.id))
							{
								propsComboList.Add(cVO.id);
								comboVOList.Add(cVO);
							}
						}
					}else{
						break;
					}
				}
			}
		}
		
		//更新商品组合
		foreach(FairStoreBoxEntityData b in boxList)
		{
			if(b.IsActivity)
			{
				b.RefreshPropsToPropsComboEffect(comboVOList);
				b.RefershValue();
			}
		}
		
		if(onPropsComboChangeDispatcher != null)
		{
			onPropsComboChangeDispatcher.Dispatcher(null);
		}
	}

	/// <summary>
	/// Anything that needs propsList, such as FairManager returning stock, must read it before this
	/// call, because it is nulled here.
	/// </summary>
	public override void CleanUp()
	{
		base.CleanUp();
		
		foreach(FairStoreBoxEntityData b in boxList)
		{
			b.CleanUp();
		}
		boxList.Clear();
		boxList = null;
		foreach(ClerkData c in clerkList)
		{
			c.CleanUp();
		}
		clerkList.Clear();
		clerkList = null;
		foreach(FairPropsInfoData p in propsList)
		{
			p.CleanUp();
		}
		propsList.Clear();
		propsList = null;
		
		scDA.CleanUp();
		scDA = null;
		
		emptyCasePropsList.Clear();
		emptyCasePropsList = null;
		
		waitToPaymentVisitorList.Clear();
		waitToPaymentVisitorList = null;

		waitToFixBoxList.Clear();
		waitToFixBoxList = null;
		waitToDestructionBoxList.Clear();
		waitToDestructionBoxList = null;
		waitToDefenseBoxList.Clear();
		waitToDefenseBoxList = null;
		
		waitToRobGuestList.Clear();
		waitToRobGuestList = null;
		readyVisitorList.Clear();
		readyVisitorList = null;
		
		assets = null;
		if(onSellCountChangeDispatcher != null)
		{
			onSellCountChangeDispatcher.CleanUp();
			onSellCountChangeDispatcher = null;
		}
		if(onStoreHeatChangeDispatcher != null)
		{
			onStoreHeatChangeDispatcher.CleanUp();
			onStoreHeatChangeDispatcher = null;
		}
		if(onSellRankChangeDispatcher != null)
		{
			onSellRankChangeDispatcher.CleanUp();
			onSellRankChangeDispatcher = null;
		}
		if(onHeatRankChangeDispatcher != null)
		{
			onHeatRankChangeDispatcher.CleanUp();
			onHeatRankChangeDispatcher = null;
		}
		if(onPropsComboChangeDispatcher != null)
		{
			onPropsComboChangeDispatcher.CleanUp();
			onPropsComboChangeDispatcher = null;
		}
		
		Audience.Clear();
		Audience = null;
	}
}
