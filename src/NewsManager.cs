/*
 * Runs at most one news event at a time. CheckGameNews, called repeatedly, either starts a random
 * unlocked news with a 50% chance or ends the current one once game time reaches its end. Starting
 * and ending queue UI steps through an "ADD_GAME_FUNCTION_BUFFER" event, and the resulting news
 * effect is held here. The Get methods report that effect only after game time reaches its
 * effectTime and only for the matching effect type; otherwise they return a neutral value.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsManager : BaseSingle<NewsManager> {
	private GameManager gameMgr;
	private ConfigManager configMgr;
	private NewsEffectData effectData;
	
	/// <summary>
	/// The managers are fetched once, so the GameManager and ConfigManager singletons must be
	/// obtainable before this one is built.
	/// </summary>
	public NewsManager()
	{
		gameMgr = BaseSingle<GameManager>.GetInstance();
		configMgr = BaseSingle<ConfigManager>.GetInstance();
	}
	
	/// <summary>
	/// 初始化新闻条件(供应商解锁新闻解锁)
	/// </summary>
	public void InitGameNews()
	{
		// The news effect of an earlier game ends with it.
		effectData = null;
		//初始解锁无条件新闻
		List<int> nList = gameMgr.GetOpenNewsList();
		List<NewsVO> nVOList = configMgr.GetNewsListWithCondition((int)NewsConditionType.无条件);
		if(nVOList != null)
		{
			foreach(NewsVO nVO in nVOList)
			{
				nList.Add(nVO.id);
			}
		}
	}
	
	//更新供应商新闻解锁条件，解锁新闻
	public void OpenSupplierNews(int sID)
	{
		List<int> nList = gameMgr.GetOpenNewsList();
		List<NewsVO> nVOList = configMgr.GetNewsListWithCondition((int)NewsConditionType.供应商);
		if(nVOList != null)
		{
			foreach(NewsVO nVO in nVOList)
			{
				if(nVO.conditionValue == sID)//该新闻会被该供应商解锁
				{
					// Only ids not already open are added, so calling again for the same supplier
					// adds nothing.
					if(nList.IndexOf(nVO.id) == -1)
					{
						nList.Add(nVO.id);
					}
				}
			}
		}
	}
	
	//检测当前新闻周期
	public void CheckGameNews()
	{
		NewsData nData = gameMgr.CurrNewsData;
		if(nData == null)//检测生成新响应
		{
			CreateNews();
		}else{
			if(gameMgr.GameTime >= nData.endTime)//检测结束新新闻
			{
				CleanNews();
			}
		}
	}
	
	private void CreateNews()
	{
		// Range(0,2) with ints gives 0 or 1, so half the checks made with no current news produce
		// none.
		if(UnityEngine.Random.Range(0,2) == 0)
		{
			return;
		}
		//生成新闻
		NewsVO nVO = GetRandomNews();
		if(nVO == null)
		{
			return;
		}
		NewsData nData = new NewsData();
		nData.id = nVO.id;
		nData.endTime = gameMgr.GameTime + UnityEngine.Random.Range(nVO.time1,nVO.time2)*GameConst.OneDaySec;
		gameMgr.CurrNewsData = nData;
		//开始消息
		EventData e = new EventData("ADD_GAME_FUNCTION_BUFFER");
		e.SetParameter("type",GameFunctionBufferType.bufferFun);
		// Each buffered function receives a continuation, fun, and calls it when its UI closes.
		// The news panel is queued before the start dialog.
		e.SetParameter("fun",new GameFunctionBufferExecuteDelegate((System.Action fun) => {
			NewsUI.ShowNewsUI(nVO);
			NewsUI.OnHide.AddListener(delegate (EventData obj) {
				fun();
			});
		}));
		e.Send();
		
		e = new EventData("ADD_GAME_FUNCTION_BUFFER");
		e.SetParameter("type",GameFunctionBufferType.bufferFun);
		e.SetParameter("fun",new GameFunctionBufferExecuteDelegate((System.Action fun) => {
			DialogUI.ShowDialog("新闻",nVO.beginTips,delegate (DialogUIResult obj) {
				fun();
			});
		}));
		e.Send();
		
		//生成新闻效果实例
		effectData = NewsEffectData.GetNewsEffect(nVO.effect);
		// The effect starts delay days after the news begins, and the getters ignore it until
		// then.
		effectData.effectTime = gameMgr.GameTime+nVO.delay*GameConst.OneDaySec;
	}
	
	//生成随机新闻
	private NewsVO GetRandomNews()
	{
		// Weighted pick example: weights 3 and 1 give a roll of 0–3, where 0–2 selects the first
		// news and 3 the second. With no open news or all weights 0, the roll is 0, nothing
		// matches and null is returned.
		Dictionary<int,NewsVO> nDic = configMgr.newsDic;
		List<int> nIDList = gameMgr.GetOpenNewsList();
		List<NewsVO> nVOList = new List<NewsVO>();
		int totalWeight = 0;
		NewsVO nVO;
		foreach(int b in nIDList)
		{
			nVO = nDic[b];
			nVOList.Add(nVO);
			totalWeight += nVO.weight;
		}
		int rWeight = UnityEngine.Random.Range(0,totalWeight);
		foreach(NewsVO a in nVOList)
		{
			if(rWeight < a.weight)
			{
				return a;
			}else{
				rWeight -= a.weight;
			}
		}
		return null;
	}
	
	private void CleanNews()
	{
		// Read before CleanUp and clearing, so the end dialog can still show endTips.
		NewsVO nVO = gameMgr.CurrNewsData.nVO;//从消息中拿到新闻VO
		gameMgr.CurrNewsData.CleanUp();
		gameMgr.CurrNewsData = null;
		
		//结束消息
		EventData e = new EventData("ADD_GAME_FUNCTION_BUFFER");
		e.SetParameter("type",GameFunctionBufferType.bufferFun);
		e.SetParameter("fun",new GameFunctionBufferExecuteDelegate((System.Action fun) => {
			DialogUI.ShowDialog("新闻",nVO.endTips,delegate (DialogUIResult obj) {
				fun();
			});
		}));
		e.Send();
		
		effectData.CleanUp();
		effectData = null;
	}
	
	public NewsEffectData GetEffectData()
	{
		return effectData;
	}
	
	/// <summary>
	/// 新闻影响，停止供货健康供应商
	/// </summary>
	/// <returns>供应商ID,如果没有-1</returns>
	public int Get停供供应商()
	{
		int id = -1;
		if(effectData != null)
		{
			if(gameMgr.GameTime >= effectData.effectTime)
			{
				if(effectData.type == NewsEffectType.供应商停供)
				{
					id = effectData.value;
				}
			}
		}
		return id;
	}
	/// <summary>
	/// 新闻影响，流行供应商
	/// </summary>
	/// <returns>供应商ID,如果没有-1</returns>
	public int Get流行供应商()
	{
		int id = -1;
		if(effectData != null)
		{
			if(gameMgr.GameTime >= effectData.effectTime)
			{
				if(effectData.type == NewsEffectType.供应商流行)
				{
					id = (effectData as NewsEffect供应商流行Data).supplierId;
				}
			}
		}
		return id;
	}
	/// <summary>
	/// 新闻影响，流行供应商的热度
	/// </summary>
	/// <returns>热度提升值,没有提升返回0</returns>
	public int Get供应商流行热度(int sID)
	{
		int val = 0;
		if(effectData != null)
		{
			if(gameMgr.GameTime >= effectData.effectTime)
			{
				if(effectData.type == NewsEffectType.供应商流行)
				{
					//如果有流行的供应商，只有该供应商会是商品热度提升
					NewsEffect供应商流行Data pEffect = (effectData as NewsEffect供应商流行Data);
					if(pEffect.supplierId == sID)
					{
						val = effectData.value;
					}
				}
			}
		}
		return val;
	}
	/// <summary>
	/// 新闻影响，某受众类型比例改变
	/// </summary>
	/// <returns>比例浮动值,没有变化返回0</returns>
	public float Get顾客比例浮动(int vType)
	{
		// The target type gains three times the value and each other type loses it, in hundredths.
		// Example: value 5 gives +0.15 and -0.05 each, which cancel across the four types before
		// clamping. val is an int, so the multiplication happens before the division by 100.
		int val = 0;
		if(effectData != null)
		{
			if(gameMgr.GameTime >= effectData.effectTime)
			{
				if(effectData.type == NewsEffectType.顾客比例上升)
				{
					//其余三种客户同步下降，目标客户上升3倍
					NewsEffect顾客比例上升Data pEffect = (effectData as NewsEffect顾客比例上升Data);
					if(pEffect.visitorType == vType)
					{
						val = effectData.value*3;
					}else{
						val = -effectData.value;
					}
				}
			}
		}
		return val/100f;
	}
	/// <summary>
	/// 新闻影响，家具城打折
	/// </summary>
	/// <returns>返回折扣，对原价进行次数计算获得折后价</returns>
	public float Get家具城折扣()
	{
		// Returns 1 + value/100 as a price multiplier, so value -20 gives 0.8. Returns 1 when no
		// such effect is active.
		float val = 1.0f;
		if(effectData != null)
		{
			if(gameMgr.GameTime >= effectData.effectTime)
			{
				if(effectData.type == NewsEffectType.家具城打折)
				{
					val += effectData.value*0.01f;
				}
			}
		}
		return val;
	}
}
