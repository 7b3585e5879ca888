/*
 * Runs a four-store fair made of the player's store and three opponents. InitFairStoreData builds
 * each store with three boxes and moves the player's signed stock out of GameManager into the
 * fair. During play, GetFairBusVisitorList, AddStoreCrowdPassTime and CheckFairCrowdBuyProps turn
 * box audience values and store heat into visitors and purchases, and RefreshStoreRank orders
 * stores by sales and heat. ConfirmFairReward unlocks opponents' products and pays rewards, and
 * CleanFairStoreData returns unsold stock and tears everything down. attendClerkList must be
 * filled before InitFairStoreData, because the player's clerks are copied from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FairManager:BaseSingle<FairManager> {

	public List<ClerkData> attendClerkList = new List<ClerkData>();
	public List<FairStoreEntityData> storeList;
	
	public int rewardMoney;		//营业额奖励
	public int addTurnoverExp;	//营业额经验奖
	public int rewardFame;		//声望奖
	public int rewardCoin;		//金币奖
	
	public void InitFairStoreData()
	{
		storeList = new List<FairStoreEntityData>();
		FairStoreEntityData fsDA;
		FairStoreBoxEntityData boxDA;
		// Index 0 is the player's store and 1 to 3 are the opponents, matched by the switch below.
		// Other methods look stores up by storeIndex, not by list position.
		for(int i = 0;i<4;i++)
		{
			fsDA = new FairStoreEntityData();
			fsDA.storeIndex = i;
			
			fsDA.scDA = new StoreCrowdData();
			fsDA.scDA.crowdFrequency = new Dictionary<int, int>();
			fsDA.scDA.crowdPassTime = new Dictionary<int, int>();
			//客流停顿时间
			fsDA.scDA.crowdPassTime[1] = 0;
			fsDA.scDA.crowdPassTime[2] = 0;
			fsDA.scDA.crowdPassTime[3] = 0;
			fsDA.scDA.crowdPassTime[4] = 0;
			
			// The boxes and scDA are built before the Init calls below. Setting storeHeat, as
			// InitMyFairStoreData does, runs RefreshStoreCrowd, which reads boxList and writes
			// scDA.crowdFrequency.
			fsDA.boxList = new List<FairStoreBoxEntityData>();
			for(int j = 0;j<3;j++)
			{
				boxDA = new FairStoreBoxEntityData();
				boxDA.propsID = -1;
				boxDA.storeIndex = i;
				// boxIndex equals the box's position in boxList. RefreshPropsToPropsComboEffect
				// relies on this when it indexes boxList by boxIndex.
				boxDA.boxIndex = j;
				boxDA.openTime = 0.0f;
				boxDA.isInComplete = true;
				boxDA.isFix = false;
				boxDA.isDestroy = false;
				fsDA.boxList.Add(boxDA);
			}
			int rank = BaseSingle<GameManager>.GetInstance().StoreRank;
			switch(i)
			{
			case 0:
				InitMyFairStoreData(fsDA,rank);
				break;
			case 1:
				FairFormulaUtility.InitOpp1FairStoreData(fsDA,rank);
				break;
			case 2:
				FairFormulaUtility.InitOpp2FairStoreData(fsDA,rank);
				break;
			case 3:
				FairFormulaUtility.InitOpp3FairStoreData(fsDA,rank);
				break;
			}
			fsDA.CounterClerk = null;
			fsDA.hasWorkCounter = false;
			storeList.Add(fsDA);
		}
		rewardMoney = 0;
		rewardCoin = 0;
		rewardFame = 0;
	}
	
	public void CleanFairStoreData()
	{
		attendClerkList.Clear();
		foreach(FairStoreEntityData d in storeList)
		{
			// Store 0 is recovered before CleanUp because CleanUp nulls propsList, which
			// RecoveryMyStoreData reads to hand stock back.
			if(d.storeIndex == 0)
			{
				RecoveryMyStoreData(d);
			}
			d.CleanUp();
		}
		storeList.Clear();
		// Until InitFairStoreData runs again, any method that walks storeList throws
		// NullReferenceException.
		storeList = null;
	}
	
	public void ConfirmFairReward()
	{
		GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
		
		List<Dictionary<string,string>> dataList = new List<Dictionary<string, string>>();
		
		Dictionary<string,string> kvc;
		List<int> hasUnLockPropsList = gameMgr.GetFairUnlockPropsList();
		List<FairPropsInfoData> pList;
		FairPropsInfoData fpDA;
		StorePropsInfoData newSPDA;
		int bestRank = 0;
		//获取玩家的销售排名
		foreach(FairStoreEntityData fsDA in storeList)
		{
			if(fsDA.storeIndex == 0)
			{
				bestRank = fsDA.sellRank;
				break;
			}
		}
		foreach(FairStoreEntityData fsDA in storeList)
		{
			// An opponent qualifies when its sellRank is equal to or above the player's number,
			// meaning it ranked no better. Each qualifying opponent yields at most one product,
			// drawn at random from a copy so its own propsList is untouched, and already-unlocked
			// ids are skipped. Example: with the player at rank 2 and opponents at 1, 3 and 4,
			// only the last two are tried.
			if(fsDA.storeIndex != 0 && bestRank <= fsDA.sellRank)
			{
				//副本拷贝一份
				pList = new List<FairPropsInfoData>(fsDA.propsList);
				while(pList.Count > 0)
				{
					fpDA = pList[Random.Range(0,pList.Count)];
					pList.Remove(fpDA);
					if(hasUnLockPropsList.IndexOf(fpDA.id) == -1)
					{
						kvc = new Dictionary<string, string>();
						kvc["name"] = fsDA.name;
						kvc["pID"] = fpDA.id+"";
						dataList.Add(kvc);
						// Appending to the unlock list also stops a later opponent from offering
						// the same id in this pass.
						hasUnLockPropsList.Add(fpDA.id);
						
						newSPDA = gameMgr.GetStorePropsInfoData(fpDA.id);
						newSPDA.isNew = true;
						break;
					}
				}
			}
		}
		
		// When something was unlocked, rewards wait until the conversation and every unlock popup
		// have closed, and ShowNewUnLockProps pays them. Otherwise they are paid at once.
		if(dataList.Count > 0)
		{
			ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA,127);
			ConversationUI.OnComplete.AddListener(delegate(EventData e){
				BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
				// Listeners are removed before the popup chain starts, so this handler runs once.
				ConversationUI.OnComplete.RemoveAllListener();
				ShowNewUnLockProps(dataList);
			});
			return;
		}else{
			gameMgr.Money += rewardMoney;
			gameMgr.AddStoreProfit = addTurnoverExp;
			gameMgr.Coin += rewardCoin;
		}
	}
	
	/// <summary>
	/// Each call shows the first entry and removes it, and the popup's completion handler calls
	/// back in with the shortened list. The call that finds the list empty pays rewardMoney,
	/// addTurnoverExp and rewardCoin, so three unlocks mean four calls.
	/// </summary>
	private void ShowNewUnLockProps(List<Dictionary<string,string>> dataList)
	{
		if(dataList.Count > 0)
		{
			//这里使用重复弹出显示解锁弹窗实现
			ShowUnlockSpecPropsUI.ShowShowUnlockSpecPropsUI(dataList[0]);
			dataList.RemoveAt(0);
			
			ShowUnlockSpecPropsUI.OnComplete.AddListener(delegate(EventData e){
				// Clearing listeners before recursing leaves only the next popup's handler
				// attached, so one close advances the chain by exactly one step.
				ShowUnlockSpecPropsUI.OnComplete.RemoveAllListener();
				BaseSingle<UIManager>.GetInstance().HideUI("ShowUnlockSpecPropsUI");
				ShowNewUnLockProps(dataList);
			});
		}else{
			//处理数据
			GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
			gameMgr.Money += rewardMoney;
			gameMgr.AddStoreProfit = addTurnoverExp;
			gameMgr.Coin += rewardCoin;
		}
	}
	
	//将我的小店中的数据回收
	private void RecoveryMyStoreData(FairStoreEntityData fsDA)
	{
		GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
		StorePropsInfoData spiDA;
		foreach(FairPropsInfoData fpiDA in fsDA.propsList)
		{
			// Each leftover count is added back to the matching GameManager entry, reversing the
			// zeroing done in InitMyFairStoreData. Sold-out entries need nothing.
			if(fpiDA.storeCount > 0)
			{
				//归还
				spiDA = gameMgr.GetStorePropsInfoData(fpiDA.id);
				spiDA.storeCount += fpiDA.storeCount;
			}
		}
	}
	
	private void InitMyFairStoreData(FairStoreEntityData fsDA,int rank)
	{
		fsDA.name = "怪奇小店";
		fsDA.logo = "lg0";
		fsDA.logoColor = Color.white;
		
		fsDA.clerkList = new List<ClerkData>();
		ClerkData cDA;
		foreach(ClerkData b in attendClerkList)
		{
			// Each attending clerk is copied into a new ClerkData with hp 1000 and a new skills
			// list.
			cDA = new ClerkData();
			cDA.name = b.name;
			cDA.headAssets = b.headAssets;
			cDA.bodyAssets = b.bodyAssets;
			cDA.lv = b.lv;
			cDA.eloq = b.eloq;
			cDA.cashier = b.cashier;
			cDA.speed = b.speed;
			cDA.arrange = b.arrange;
			cDA.carry = b.carry;
			cDA.restock = b.restock;
			cDA.hp = 1000;
			cDA.skills = new List<int>(b.skills);
			fsDA.clerkList.Add(cDA);
		}
		
		fsDA.propsList = new List<FairPropsInfoData>();
		Dictionary<int,StorePropsInfoData> storePropsInfoDic = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
		foreach(StorePropsInfoData spiDA in storePropsInfoDic.Values)
		{
			// Only isSign entries go to the fair. Their whole storeCount moves over, with maxCount
			// recording the starting amount, and GameManager's count drops to 0 until
			// RecoveryMyStoreData returns the leftovers.
			if(spiDA.isSign)
			{
				FairPropsInfoData fpiDA = new FairPropsInfoData();
				fpiDA.id = spiDA.id;
				fpiDA.storeCount = spiDA.storeCount;
				fpiDA.maxCount = spiDA.storeCount;
				fpiDA.caseBoxPos = string.Empty;
				//扣除库存
				spiDA.storeCount = 0;
				fsDA.propsList.Add(fpiDA);
			}
		}
		//店热度
		fsDA.storeHeat = FairFormulaUtility.GetFairMyStoreHeat(rank);
	}

	/// <summary>
	/// Flattens per-store visitor counts into one entry per visitor, each written as
	/// "storeIndex,audienceType". Example: store 2 with counts {1:2, 3:1} adds "2,1", "2,1" and
	/// "2,3".
	/// </summary>
	public List<string> GetFairBusVisitorList()
	{
		List<string> localityList = new List<string>();
		Dictionary<int,int> cValDic;
		string headStr;
		int num;
		foreach(FairStoreEntityData fsDA in storeList)
		{
			cValDic = GetGetFairBusVisitorCount(fsDA);
			foreach(int v in cValDic.Keys)
			{
				num = cValDic[v];
				headStr = fsDA.storeIndex+","+v;
				for(;num>0;num--)
				{
					localityList.Add(headStr);
				}
			}
		}
		return localityList;
	}
	
	/// <summary>
	/// The visitor budget is ceil(storeHeat/4). It is split by each type's share of the active
	/// boxes' product audience values, rounding up per type, so the total can exceed the budget.
	/// Example: heat 50 gives 13, and sums 2,1,1,0 give counts 7,4,4,0, which is 15. With no active
	/// box every count is 0. Audience keys outside 1–4 throw KeyNotFoundException.
	/// </summary>
	private Dictionary<int,int> GetGetFairBusVisitorCount(FairStoreEntityData fsDA)
	{
		int localCount = Mathf.CeilToInt(fsDA.storeHeat*0.25f);
		Dictionary<int,int> localDic = new Dictionary<int, int>();
		localDic[1] = 0;
		localDic[2] = 0;
		localDic[3] = 0;
		localDic[4] = 0;
		FairPropsInfoData fairPIF;
		PropsVO pVO;
		foreach(FairStoreBoxEntityData fsbDA in fsDA.boxList)
		{
			if(fsbDA.IsActivity)
			{
				fairPIF = fsDA.GetFairPropsInfoData(fsbDA.propsID);
				pVO = fairPIF.pVO;
				foreach(int t in pVO.audience.Keys)
				{
					localDic[t] += pVO.audience[t];
				}
			}
		}
		int totalVal = localDic[1] + localDic[2] + localDic[3] + localDic[4];
		float val1 = 0.0f;
		float val2 = 0.0f;
		float val3 = 0.0f;
		float val4 = 0.0f;
		if(totalVal != 0)
		{
			val1 = (float)localDic[1]/(float)totalVal;
			val2 = (float)localDic[2]/(float)totalVal;
			val3 = (float)localDic[3]/(float)totalVal;
			val4 = (float)localDic[4]/(float)totalVal;
		}
		int num1 = Mathf.CeilToInt(localCount*val1);
		int num2 = Mathf.CeilToInt(localCount*val2);
		int num3 = Mathf.CeilToInt(localCount*val3);
		int num4 = Mathf.CeilToInt(localCount*val4);
		Dictionary<int,int> rDic = new Dictionary<int, int>();
		rDic.Add(1,num1);
		rDic.Add(2,num2);
		rDic.Add(3,num3);
		rDic.Add(4,num4);
		return rDic;
	}

	/// <summary>
	/// Linear search by storeIndex. Returns null when no store matches.
	/// </summary>
	public FairStoreEntityData GetFairStoreData(int storeIndex)
	{
		foreach(FairStoreEntityData d in storeList)
		{
			if(d.storeIndex == storeIndex)
			{
				return d;
			}
		}
		return null;
	}
	
	/// <summary>
	/// pos has the form "storeIndex,boxIndex". An empty string, an unknown store or a box index
	/// past the end returns null. Text that isn't two comma-separated integers makes int.Parse
	/// throw.
	/// </summary>
	public FairStoreBoxEntityData GetFairCaseBoxData(string pos)
	{
		if(pos == string.Empty)
		{
			return null;
		}
		string[] poss = pos.Split(new char[]{','});
		int sIndex = int.Parse(poss[0]);
		int boxIndex = int.Parse(poss[1]);
		FairStoreEntityData fsDA = GetFairStoreData(sIndex);
		if(fsDA == null)
		{
			return null;
		}
		if(boxIndex >= fsDA.boxList.Count)
		{
			return null;
		}
		return fsDA.boxList[boxIndex];
	}
	
	/// <summary>
	/// Both passes reuse one copy of the list, sorted by the comparers below. Because storeHeat is
	/// clamped to 0–100, every store exceeds -1 in the heat pass and gets ranks 1, 2, 3, 4 in order
	/// of descending heat.
	/// </summary>
	public void RefreshStoreRank()
	{
		List<FairStoreEntityData> l = new List<FairStoreEntityData>(storeList);
		int val = -1;
		int rank = 0;
		l.Sort(CompareStoreRankWithSell);
		foreach(FairStoreEntityData a in l)
		{
			if(a.sellRank > val)//更低分数的排名向后推移
			{
				rank ++;
			}
			a.sellRank = rank;
		}
		val = -1;//重置
		rank = 0;
		l.Sort(CompareStoreRankWithHeat);
		foreach(FairStoreEntityData a in l)
		{
			if(a.storeHeat > val)//更低分数的排名向后推移
			{
				rank ++;
			}
			a.heatRank = rank;
		}
	}
	
	/// <summary>
	/// Higher sellCount sorts first, and equal scores fall back to ascending id so the order stays
	/// fixed. Null entries sort before all others.
	/// </summary>
	private static int CompareStoreRankWithSell(FairStoreEntityData x,FairStoreEntityData y)
	{
		if(x == null)
		{
			if(y == null)
			{
				return 0;
			}else{
				return -1;
			}
		}else{
			if(y == null)
			{
				return 1;
			}else{
				float rScoreX = x.sellCount;
				float rScoreY = y.sellCount;
				if(rScoreX == rScoreY)
				{
					return x.id.CompareTo(y.id);
				}else{
					return rScoreY.CompareTo(rScoreX);
				}
			}
		}
	}
	
	private static int CompareStoreRankWithHeat(FairStoreEntityData x,FairStoreEntityData y)
	{
		if(x == null)
		{
			if(y == null)
			{
				return 0;
			}else{
				return -1;
			}
		}else{
			if(y == null)
			{
				return 1;
			}else{
				float rScoreX = x.storeHeat;
				float rScoreY = y.storeHeat;
				if(rScoreX == rScoreY)
				{
					return x.id.CompareTo(y.id);
				}else{
					return rScoreY.CompareTo(rScoreX);
				}
			}
		}
	}
	
	/// <summary>
	/// Sums the product audience values of active boxes per type and turns the sums into shares, so
	/// 3,1,0,0 becomes .75,.25,0,0, and all shares are 0 when no box is active. scDA.crowdFrequency
	/// is then replaced with OneDayStoreCrowd's result for the current heat.
	/// </summary>
	public void RefreshStoreCrowd(FairStoreEntityData fsDA)
	{
		Dictionary<int,int> audDic = new Dictionary<int, int>();
		audDic[1] = 0;
		audDic[2] = 0;
		audDic[3] = 0;
		audDic[4] = 0;
		FairPropsInfoData fairPIF;
		PropsVO pVO;
		foreach(FairStoreBoxEntityData fsbDA in fsDA.boxList)
		{
			if(fsbDA.IsActivity)
			{
				fairPIF = fsDA.GetFairPropsInfoData(fsbDA.propsID);
				pVO = fairPIF.pVO;
				foreach(int t in pVO.audience.Keys)
				{
					audDic[t] += pVO.audience[t];
				}
			}
		}
		Dictionary<int,float> audPDic = new Dictionary<int, float>();
		int val1 = audDic[1];
		int val2 = audDic[2];
		int val3 = audDic[3];
		int val4 = audDic[4];
		int totalVal = val1 + val2 + val3 + val4;
		float d1 = 0.0f;
		float d2 = 0.0f;
		float d3 = 0.0f;
		float d4 = 0.0f;
		if(totalVal != 0)
		{
			d1 = (float)val1/(float)totalVal;
			d1 = Mathf.Clamp01(d1);
			d2 = (float)val2/(float)totalVal;
			d2 = Mathf.Clamp01(d2);
			d3 = (float)val3/(float)totalVal;
			d3 = Mathf.Clamp01(d3);
			d4 = (float)val4/(float)totalVal;
			d4 = Mathf.Clamp01(d4);
		}
		audPDic[1] = d1;
		audPDic[2] = d2;
		audPDic[3] = d3;
		audPDic[4] = d4;
		StoreCrowdData cDA = fsDA.scDA;
		cDA.crowdFrequency = GameFormulaUtility.OneDayStoreCrowd(fsDA.storeHeat,audPDic);
	}
	
	/// <summary>
	/// For each type the visitor interval is twice crowdFrequency. Seconds accumulate, and each
	/// whole interval queues one visitor of that type while the remainder is kept. Example:
	/// frequency 5 gives interval 10, and a stored 7 plus 25 seconds is 32, which queues three
	/// visitors and leaves 2. A type with frequency 0 neither queues visitors nor accumulates time.
	/// </summary>
	public void AddStoreCrowdPassTime(int sec)
	{
		StoreCrowdData cDA;
		foreach(FairStoreEntityData fsDA in storeList)
		{
			cDA = fsDA.scDA;
			for(int i=1;i<=4;i++)
			{
				int cFreq = cDA.crowdFrequency[i];
				cFreq *= 2;
				if(cFreq > 0)//客人数量为0时，不计时间
				{
					int pTime = cDA.crowdPassTime[i];
					pTime += sec;
					//如果客流停顿时间大于间隔
					for(;pTime >= cFreq;pTime -= cFreq)
					{
						fsDA.readyVisitorList.Add(i);
					}
					cDA.crowdPassTime[i] = pTime;
				}
			}
		}
	}
	
	public Dictionary<FairStoreBoxEntityData,int> CheckFairCrowdBuyProps(int type,FairStoreEntityData fsDA)
	{
		Dictionary<FairStoreBoxEntityData,int> boxDic = new Dictionary<FairStoreBoxEntityData, int>();
		int val;
		foreach(FairStoreBoxEntityData fsbDA in fsDA.boxList)
		{
			if(fsbDA.IsActivity)
			{
				// Random.Range(0,100) yields 0–99 and the test uses <=, so the chance is (val+1)%,
				// becoming certain at val 99. Example: heat 60 and audience 40 give val 50 and a
				// 51% chance. Each active box is tried independently.
				val = (int)(fsbDA.Heat*0.5f+fsbDA.Audience[type]*0.5f);
				if(Random.Range(0,100) <= val)
				{
					boxDic.Add(fsbDA,fsbDA.propsID);
				}
			}
		}
		return boxDic;
	}
	
	/// <summary>
	/// Combos are recomputed on the boxes first. RefreshValue then re-averages the store's
	/// Audience, and RefreshStoreCrowd rebuilds the visitor frequency.
	/// </summary>
	public void RefreshPropsToPropsCombo(int storeIndex)
	{
		FairStoreEntityData fsDA = GetFairStoreData(storeIndex);
		fsDA.RefreshPropsToPropsComboEffect();
		fsDA.RefreshValue();
		this.RefreshStoreCrowd(fsDA);
	}
}
