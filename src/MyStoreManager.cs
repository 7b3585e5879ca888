/*
 * Holds the live state of the player's store: floors of inside case slots, a front row of case
 * slots, prop stock, visitor spawning, and the daily rent and salary totals. Persistent records
 * live in GameManager; this singleton reads and changes them and keeps only runtime queues and
 * computed values of its own. At game start InitStoreProps, InitStoreCase and InitStoreInfo build
 * the opening layout, and InitStoreInfoInNewDay resets crowd timers and daily sales. Repeated
 * AddStoreCrowdPassTime calls turn elapsed seconds into visitors in readyVisitorList.
 * StoreBaseCaseEntityData models one slot: SetCase fills it, BuildingCase counts down its build
 * timer and then attaches its effects, and UnSetCase detaches them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 我的商店管理器，不保存到本地，每次开始游戏读取关卡配置数据进行初始化。
/// </summary>
public class MyStoreManager : BaseSingle<MyStoreManager>
{
    /// <summary>
    /// 商店容量
    /// </summary>
    public int StoreCapacity;
    /// <summary>
    /// 选中的商店楼层
    /// </summary>
    public int CurrFloorIndex;
    /// <summary>
    /// Set by RefreshPaymentFeedbackTime as a formula base plus the values of queue-time effects on
    /// active front cases.
    /// </summary>
    public float PaymentFeedbackTime;

    /// <summary>
    /// Cached once in the constructor; floors, props, suppliers, money and clerks are all read
    /// through it.
    /// </summary>
    GameManager gameMgr;

    public StoreUI storeUI;

    /// <summary>
    /// 准备就绪的被安排的游客就
    /// </summary>
    public List<StoreVisitorEntityData> readyVisitorList = new List<StoreVisitorEntityData>();
    /// <summary>
    /// Like the other runtime lists here, this class only empties it, in InitStoreInfo.
    /// </summary>
    public List<SCManualCounterFunctionData> freeCounterList = new List<SCManualCounterFunctionData>();
    /// <summary>
    /// 空货箱列表
    /// </summary>
    public List<StoreCaseBoxItemUI> emptyCaseBoxList = new List<StoreCaseBoxItemUI>();
    /// <summary>
    /// 收款队列
    /// </summary>
    public List<SVPaymentBehavior> waitToPaymentVisitorList = new List<SVPaymentBehavior>();
    /// <summary>
    /// 存在于商店的游客。
    /// </summary>
    public List<StoreVisitorEntityData> existenceVisitor = new List<StoreVisitorEntityData>();

    /// <summary>
    /// The lists from here down are also only emptied by InitStoreInfo in this class and start each
    /// game empty.
    /// </summary>
    public List<StorePropsInfoData> needPlaceAnOrderProps = new List<StorePropsInfoData>();

    /// <summary>
    /// Trucks on the road and trucks that have arrived are kept in separate lists.
    /// </summary>
    public List<StoreTruckEntityData> existenceTruckList = new List<StoreTruckEntityData>();
    public List<StoreTruckEntityData> arriveTruckList = new List<StoreTruckEntityData>();

    /// <summary>
    /// UI items for inside cases and front cases under construction, kept as two lists.
    /// </summary>
    public List<StoreCaseItemUI> buildingCaseList = new List<StoreCaseItemUI>();
    public List<StoreFrontCaseItemUI> buildingFrontCaseList = new List<StoreFrontCaseItemUI>();

    public List<SCClerkLoungeFunctionData> clerkLoungeList = new List<SCClerkLoungeFunctionData>();

    public List<SCSmokingCaseFunctionData> smokingCaseList = new List<SCSmokingCaseFunctionData>();

    /// <summary>
    /// GameManager's instance is fetched here, so it must be obtainable before this manager is
    /// first created.
    /// </summary>
    public MyStoreManager()
    {
        gameMgr = GameManager.GetInstance();
    }

    /// <summary>
    /// relation holds the sales needed for each successive level, consumed in turn. Example:
    /// relation [10, 20], stored sellCount 8, count 5: the first loop stops at level 0 with 8 left;
    /// 8 + 5 = 13 passes 10, leaving 3 at level 1, which is under 20, so the level goes from 0 to 1
    /// and the event is sent. An sID of 0 or below is ignored.
    /// </summary>
    public void AddSupplierSellCount(int sID, int count)
    {
        if (sID > 0)
        {
            SupplierData supplierDA = gameMgr.GetSupplier(sID);
            SupplierVO supplierVO = ConfigManager.GetInstance().GetSupplierVO(sID);
            int preLV = 0, currLV = 0;
            int sellCount = supplierDA.sellCount;
            // Replays the stored total against the thresholds to find the level before this sale;
            // what remains in sellCount is progress into that level.
            while (preLV < supplierVO.relation.Count && sellCount >= supplierVO.relation[preLV])
            {
                sellCount -= supplierVO.relation[preLV];
                preLV++;
            }
            currLV = preLV;
            // The new sales are added to that remainder and the walk resumes from preLV, so one
            // call can cross several levels; it stops at relation.Count, the top level.
            sellCount += count;
            while (currLV < supplierVO.relation.Count && sellCount >= supplierVO.relation[currLV])
            {
                sellCount -= supplierVO.relation[currLV];
                currLV++;
            }
            // The stored total always grows by count; the local sellCount was only a working copy
            // for the level walk.
            supplierDA.sellCount += count;
            // The event is sent only when the level changed and carries both the old and the new
            // level.
            if (preLV != currLV)
            {
                //发送供应商关系升级的事件
                EventData _ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
                _ed.SetParameter("type", GameFunctionBufferType.supplierRelationLVUP);
                _ed.SetParameter("preLV", preLV);
                _ed.SetParameter("currLV", currLV);
                _ed.SetParameter("sID", sID);
                _ed.Send();
            }
        }
    }

    /// <summary>
    /// storeCount is the total stock of the prop; SubStoreProps below is the same change with the
    /// opposite sign.
    /// </summary>
    public void AddStoreProps(int pID, int count)
    {
        StorePropsInfoData propsDA = gameMgr.GetStorePropsInfoData(pID);
        propsDA.storeCount += count;
    }

    public void SubStoreProps(int pID, int count)
    {
        StorePropsInfoData propsDA = gameMgr.GetStorePropsInfoData(pID);
        propsDA.storeCount -= count;
    }

    /// <summary>
    /// caseCount becomes the old caseCount plus count, but only when total stock covers the new
    /// figure. Example: storeCount 10, caseCount 6: count 4 gives caseCount 10, while count 5 would
    /// need 11 and leaves caseCount at 6.
    /// </summary>
    public void OnShelvesStoreProps(int pID, int count)
    {
        StorePropsInfoData propsInfo = gameMgr.GetStorePropsInfoData(pID);
        count += propsInfo.caseCount;
        if (propsInfo.storeCount >= count)
        {
            propsInfo.caseCount = count;
        }
    }

    /// <summary>
    /// Returns total stock, not the amount placed on shelves.
    /// </summary>
    public int GetStorePropsCount(int pID)
    {
        return gameMgr.GetStorePropsInfoData(pID).storeCount;
    }

    /// <summary>
    /// Counts slots holding caseID; floorIndex -1 means the front row, any other value a floor, and
    /// a floor index out of range gives 0.
    /// </summary>
    public int GetStoreCaseCountInFloor(int floorIndex, int caseID)
    {
        int count = 0;
        if (floorIndex == -1)
        {
            List<StoreFrontCaseEntityData> frontCaseEntitys = gameMgr.GetStoreFrontCaseEtyList();
            foreach (StoreFrontCaseEntityData sfcEnty in frontCaseEntitys)
            {
                if (sfcEnty.caseID == caseID)
                {
                    count++;
                }
            }
        }
        else
        {
            List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
            if (floorIndex < floors.Count && floorIndex >= 0)
            {
                List<StoreInsideCaseEntityData> caseEtys = floors[floorIndex].caseEtyList;
                foreach (StoreInsideCaseEntityData sfcEnty in caseEtys)
                {
                    if (sfcEnty.caseID == caseID)
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Returns null for an index outside the floor list; the lookups below follow the same rule for
    /// their indices.
    /// </summary>
    public StoreFloorEntityData GetStoreFloorEtyData(int floorIndex)
    {
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        if (floorIndex >= floors.Count || floorIndex < 0)
        {
            return null;
        }
        return floors[floorIndex];
    }

    public StoreFrontCaseEntityData GetStoreFrontCaseEtyData(int caseIndex)
    {
        StoreFrontCaseEntityData frontCaseEtyDA;
        List<StoreFrontCaseEntityData> frontCaseEntitys = gameMgr.GetStoreFrontCaseEtyList();
        if (caseIndex >= frontCaseEntitys.Count || caseIndex < 0)
        {
            return null;
        }
        frontCaseEtyDA = frontCaseEntitys[caseIndex];
        return frontCaseEtyDA;
    }

    public StoreInsideCaseEntityData GetStoreInsideCaseEtyData(int floorIndex, int caseIndex)
    {
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        if (floorIndex >= floors.Count || floorIndex < 0)
        {
            return null;
        }
        List<StoreInsideCaseEntityData> caseEtys = floors[floorIndex].caseEtyList;
        if (caseIndex >= caseEtys.Count || caseIndex < 0)
        {
            return null;
        }
        StoreInsideCaseEntityData caseEty = caseEtys[caseIndex];
        return caseEty;
    }

    /// <summary>
    /// pos is "floor,case,box". An empty string, a floor or case index past the end, a slot that is
    /// not a shelf, or a box index past the end gives null; int.Parse throws on a part that is not
    /// a number.
    /// </summary>
    public StoreCaseBoxEntityData GetStoreCaseBoxEtyData(string pos)
    {
        if (pos == string.Empty)
        {
            return null;
        }
        string[] poss = pos.Split(',');
        int floorIndex = int.Parse(poss[0]);
        int caseIndex = int.Parse(poss[1]);
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        if (floorIndex >= floors.Count)
        {
            return null;
        }
        List<StoreInsideCaseEntityData> caseEtys = floors[floorIndex].caseEtyList;
        if (caseIndex >= caseEtys.Count)
        {
            return null;
        }
        StoreInsideCaseEntityData caseEty = caseEtys[caseIndex];
        if (!caseEty.IsShelf)
        {
            return null;
        }
        // The box part is parsed only once the slot is known to be a shelf, whose function holds
        // the box list.
        int boxIndex = int.Parse(poss[2]);
        SCBaseShelfFunctionData shelfData = caseEty.function as SCBaseShelfFunctionData;
        if (boxIndex >= shelfData.boxList.Count)
        {
            return null;
        }
        return shelfData.boxList[boxIndex];
    }

    /// <summary>
    /// Marks supplier 1 as a partner. Its props with relation -1 are signed and get 5 units of
    /// stock, props with relation 0 go into its new list, and other relation values are left alone.
    /// </summary>
    public void InitStoreProps()
    {
        SupplierData supplierData = gameMgr.GetSupplier(1);
        supplierData.isCorp = true;
        List<PropsVO> props1 = ConfigManager.GetInstance().GetPropsWithSupplier(supplierData.id);
        // The loop runs from the end of the config list, so newList receives ids in reverse config
        // order.
        for (int i = props1.Count - 1; i >= 0; i--)
        {
            PropsVO propsVO = props1[i];
            if (propsVO.relation == -1)
            {
                StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(propsVO.id);
                spiDA.isSign = true;
                AddStoreProps(propsVO.id, 5);
            }
            else if (propsVO.relation == 0)
            {
                supplierData.newList.Add(propsVO.id);
            }
        }
        gameMgr.GetStorePropsInfoData(3).isNew = true;
        gameMgr.GetStorePropsInfoData(4).isNew = true;
        gameMgr.GetStorePropsInfoData(5).isNew = true;
    }

    /// <summary>
    /// Opens supplier 1 as a case supplier, puts one unit of cases 1 and 10 in stock and records
    /// cases 1 and 102 as newly bought.
    /// </summary>
    public void InitStoreCase()
    {
        gameMgr.GetOpenCaseSupplierList().Add(1);
        StoreCaseInfoData scData = gameMgr.GetStoreCaseInfoData(1);
        scData.storeCount = 1;
        scData = gameMgr.GetStoreCaseInfoData(10);
        scData.storeCount = 1;

        List<int> newCaseLsit = gameMgr.GetNewBuyCaseList();
        newCaseLsit.Add(1);
        newCaseLsit.Add(102);
    }

    /// <summary>
    /// Builds the opening layout: floor 0 with case 1 in slot 0, two stocked boxes on it, and five
    /// front slots with case 10 in slot 2, all finished at once. Afterwards every runtime list is
    /// emptied.
    /// </summary>
    public void InitStoreInfo()
    {
        AddNewStoreFloor();
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        StoreInsideCaseEntityData caseEty = floors[0].caseEtyList[0];
        caseEty.SetCase(1);
        // SetCase set a build timer; zeroing it makes BuildingCase(0f) see buildTime <= 0, finish
        // at once and attach the case's effects.
        caseEty.buildTime = 0f;
        caseEty.BuildingCase(0f);
        SCBaseShelfFunctionData scbsFuncDA = caseEty.function as SCBaseShelfFunctionData;
        // The first two boxes get props 1 and 2; zero open time with OpenBox(0f) opens them
        // straight away, so the shelf needs at least two boxes.
        scbsFuncDA.boxList[0].SetProps(1);
        scbsFuncDA.boxList[0].openTime = 0f;
        scbsFuncDA.boxList[0].OpenBox(0f);
        scbsFuncDA.boxList[1].SetProps(2);
        scbsFuncDA.boxList[1].openTime = 0f;
        scbsFuncDA.boxList[1].OpenBox(0f);
        caseEty.RefershValue();
      
        List<StoreFrontCaseEntityData> frontCaseEtys = gameMgr.GetStoreFrontCaseEtyList();
        StoreFrontCaseEntityData frontCaseEty;
        // Front slots use floorIndex -1, the same marker GetStoreCaseCountInFloor uses for the
        // front row, and caseIndex 0 to 4.
        for (int i = 0; i < 5; i++)
        {
            frontCaseEty = new StoreFrontCaseEntityData();
            frontCaseEty.floorIndex = -1;
            frontCaseEty.caseID = -1;
            frontCaseEty.caseIndex = i;
            frontCaseEty.buildTime = 0f;
            frontCaseEtys.Add(frontCaseEty);
        }
        // The same instant build as on the floor: zero the timer that SetCase set, then complete
        // it.
        frontCaseEty = frontCaseEtys[2];
        frontCaseEty.SetCase(10);
        frontCaseEty.buildTime = 0f;
        frontCaseEty.BuildingCase(0f);
      
        readyVisitorList.Clear();
        freeCounterList.Clear();
        emptyCaseBoxList.Clear();
        waitToPaymentVisitorList.Clear();
        existenceVisitor.Clear();
        needPlaceAnOrderProps.Clear();
        existenceTruckList.Clear();
        arriveTruckList.Clear();
        buildingCaseList.Clear();
        buildingFrontCaseList.Clear();
        clerkLoungeList.Clear();
        smokingCaseList.Clear();
    }

    /// <summary>
    /// RefreshStoreCrowdAllNew already resets the spawn timers, and InitStoreCrowdPassTime resets
    /// them again; then every prop's daily sale count and profit go back to 0.
    /// </summary>
    public void InitStoreInfoInNewDay()
    {
        RefreshStoreCrowdAllNew();
        InitStoreCrowdPassTime();
        Dictionary<int, StorePropsInfoData> propsInfos = gameMgr.GetStorePropsInfoDic();
        foreach (StorePropsInfoData spiDA in propsInfos.Values)
        {
            spiDA.saleCount = spiDA.saleProfit = 0;
        }
    }

    /// <summary>
    /// Appends a floor whose index equals the current floor count, so indices stay 0 to Count-1,
    /// with ten empty slots whose id equals their caseIndex.
    /// </summary>
    public void AddNewStoreFloor()
    {
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        StoreFloorEntityData floorData = new StoreFloorEntityData();
        // Theme -1 and Pop 0 are the starting values until the refreshes at the end of this
        // method.
        floorData.floorIndex = floors.Count;
        floorData.themeID = -1;
        List<StoreInsideCaseEntityData> caseEtys = new List<StoreInsideCaseEntityData>();
        StoreInsideCaseEntityData caseEtyDA;
        for (int i = 0; i < 10; i++)
        {
            caseEtyDA = new StoreInsideCaseEntityData();
            caseEtyDA.floorIndex = floorData.floorIndex;
            caseEtyDA.caseIndex = i;
            caseEtyDA.caseID = -1;
            caseEtyDA.id = i;
            caseEtys.Add(caseEtyDA);
        }
        floorData.caseEtyList = caseEtys;
        floorData.Pop = 0;
        floorData.floorSCDA = new StoreCrowdData();
        floors.Add(floorData);

        // The floor is already in the list when the event goes out, but listeners see it before
        // RefreshValue and the crowd refresh have run.
        EventData ed = new EventData("ADD_NEW_FLOOR");
        ed.SetParameter("sfiDA", floorData);
        ed.Send();
        ed.CleanUp();

        // Values first, then crowd frequency from them, then zeroed timers for visitor types 1 to
        // 4.
        floorData.RefreshValue();
        RefreshFloorCrowd(floorData);
        InitFloorCrowdPassTime(floorData);
    }

    /// <summary>
    /// For each active box on each active shelf of the visitor's floor, a roll decides whether the
    /// visitor wants that box's prop; the result maps box to prop id. The visitor's floorIndex must
    /// be a valid floor.
    /// </summary>
    public Dictionary<StoreCaseBoxEntityData, int> CheckStoreCrowdBuyProps(StoreVisitorEntityData sveDA)
    {
        StoreFloorEntityData sfiDA = GetStoreFloorEtyData(sveDA.floorIndex);
        Dictionary<StoreCaseBoxEntityData, int> result = new Dictionary<StoreCaseBoxEntityData, int>();
        int audType = sveDA.sviDA.vVO.type;
        List<StoreInsideCaseEntityData> caseEtyList = sfiDA.caseEtyList;
        SCBaseShelfFunctionData shelfFunData;
        foreach (StoreInsideCaseEntityData sBasesference in caseEtyList)
        {
            if (sBasesference.IsActivity == false) continue;
            if (sBasesference.IsShelf)
            {
                shelfFunData = sBasesference.function as SCBaseShelfFunctionData;
                foreach (StoreCaseBoxEntityData sBBasexEtyDA in shelfFunData.boxList)
                {
                    if (sBBasexEtyDA.IsActivity)
                    {
                        // Integer Random.Range excludes its maximum, so with TotalAudience 100 and
                        // Audience 30 the rolls 0 to 30 pass: 31 chances in 100.
                        if (Random.Range(0, sBBasexEtyDA.TotalAudience) <= sBBasexEtyDA.Audience[audType])
                        {
                            result.Add(sBBasexEtyDA, sBBasexEtyDA.propsID);
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the active visit cases this visitor decides to visit, each mapped to its caseID.
    /// </summary>
    public Dictionary<StoreInsideCaseEntityData, int> CheckStoreCrowdVisitCase(StoreVisitorEntityData sveDA)
    {
        StoreFloorEntityData sfiDA = GetStoreFloorEtyData(sveDA.floorIndex);
        Dictionary<StoreInsideCaseEntityData, int> result = new Dictionary<StoreInsideCaseEntityData, int>();
        List<StoreInsideCaseEntityData> caseEtyList = sfiDA.caseEtyList;
        VisitorVO vvo = sveDA.sviDA.vVO;
        foreach (StoreInsideCaseEntityData sBasesference in caseEtyList)
        {
            if (sBasesference.IsActivity == false) continue;
            int audProp;
            // One visit per kind of case: values are caseIDs. Types absent from
            // Audience are skipped without a roll.
            if (sBasesference.IsVisitCase && !result.ContainsValue(sBasesference.caseID) && sBasesference.Audience.TryGetValue(vvo.type, out audProp))
            {
                // The audience value acts as a percent: 25 passes on rolls 0 to 24 of 0 to 99.
                if (Random.Range(0, 100) < audProp)
                {
                    result.Add(sBasesference, sBasesference.caseID);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// StoreCapacity is the base capacity plus every stock-bonus effect value in the
    /// received-effect lists of active inside cases that own such an effect themselves. Example:
    /// base 100 and one such case holding a +20 effect gives 120; front cases add nothing.
    /// </summary>
    public void RefreshStoreCapacity()
    {
        int currCapacity = gameMgr.StoreBaseCapacity;
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData fEtyData in floors)
        {
            foreach (StoreInsideCaseEntityData csEtyData in fEtyData.caseEtyList)
            {
                if (csEtyData.IsActivity && csEtyData.HaseSelfEffect(StoreEffectType.最大库存加成))
                {
                    foreach (BaseEffectData baseEffeted in csEtyData.takeEffectList)
                    {
                        if (baseEffeted.type == StoreEffectType.最大库存加成)
                        {
                            currCapacity += baseEffeted.effectValue.value;
                        }
                    }
                }
            }
        }
        StoreCapacity = currCapacity;
    }

    public void RefreshStoreCrowdAllNew()
    {
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        StoreCrowdData storeCrowdData;
        foreach (StoreFloorEntityData fEtyData in floors)
        {
            List<StoreInsideCaseEntityData> caseEntitys = fEtyData.caseEtyList;
            foreach (StoreInsideCaseEntityData csEtyData in caseEntitys)
            {
                if (csEtyData.IsActivity)
                {
                    csEtyData.RefreshPop();
                }
            }
            fEtyData.RefreshValue();
            fEtyData.CompareFloorTheme();
            RefreshFloorCrowd(fEtyData);
            storeCrowdData = fEtyData.floorSCDA;
            storeCrowdData.crowdPassTime = new Dictionary<int, int>();
            storeCrowdData.crowdPassTime[1] = 0;
            storeCrowdData.crowdPassTime[2] = 0;
            storeCrowdData.crowdPassTime[3] = 0;
            storeCrowdData.crowdPassTime[4] = 0;
        }
    }

    public void RefreshStoreCrowd()
    {
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData fEtyData in floors)
        {
            fEtyData.RefreshValue();
            fEtyData.CompareFloorTheme();
            RefreshFloorCrowd(fEtyData);
        }
    }

    /// <summary>
    /// Floor popularity is raised by the feedback factor before conversion, e.g. pop 200 with
    /// factor 0.1 gives 220; the int cast drops any fraction of the bonus.
    /// </summary>
    public void RefreshFloorCrowd(StoreFloorEntityData sfiDA)
    {
        int pop = sfiDA.Pop;
        // The resulting crowdFrequency, keyed by visitor types 1 to 4, is the interval
        // AddStoreCrowdPassTime counts toward.
        pop += (int)(pop * FeedbackManager.GetInstance().GetFeedbackEffect());
        StoreCrowdData scDA = sfiDA.floorSCDA;
        scDA.crowdFrequency = GameFormulaUtility.OneDayStoreCrowd(pop, sfiDA.AudProDic);
    }

    /// <summary>
    /// Example: a formula base of 30 and two active front cases each holding a 5-point queue effect
    /// give 40.
    /// </summary>
    public void RefreshPaymentFeedbackTime()
    {
        PaymentFeedbackTime = GameFormulaUtility.VisitorWaitToPaymentFeedbackTime();
        List<StoreFrontCaseEntityData> frontCaseEtyDAs = gameMgr.GetStoreFrontCaseEtyList();
        foreach (StoreFrontCaseEntityData sfcsEty in frontCaseEtyDAs)
        {
            if (sfcsEty.IsActivity)
            {
                foreach (BaseEffectData baseEff in sfcsEty.takeEffectList)
                {
                    if (baseEff.type == StoreEffectType.延长排队产生差评的时间)
                    {
                        PaymentFeedbackTime += baseEff.effectValue.value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A fresh dictionary replaces the old one on every floor, so timers for types 1 to 4 restart
    /// at 0.
    /// </summary>
    void InitStoreCrowdPassTime()
    {
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        StoreCrowdData storeCrowdData;
        foreach (StoreFloorEntityData fEtyData in floors)
        {
            storeCrowdData = fEtyData.floorSCDA;
            storeCrowdData.crowdPassTime = new Dictionary<int, int>();
            storeCrowdData.crowdPassTime[1] = 0;
            storeCrowdData.crowdPassTime[2] = 0;
            storeCrowdData.crowdPassTime[3] = 0;
            storeCrowdData.crowdPassTime[4] = 0;
        }
    }

    /// <summary>
    /// The single-floor version of the reset above, used when a floor is added.
    /// </summary>
    void InitFloorCrowdPassTime(StoreFloorEntityData sfiDA)
    {
        StoreCrowdData storeCrowdData;
        storeCrowdData = sfiDA.floorSCDA;
        storeCrowdData.crowdPassTime = new Dictionary<int, int>();
        storeCrowdData.crowdPassTime[1] = 0;
        storeCrowdData.crowdPassTime[2] = 0;
        storeCrowdData.crowdPassTime[3] = 0;
        storeCrowdData.crowdPassTime[4] = 0;
    }

    /// <summary>
    /// Adds sec to each floor's timer for visitor types 1 to 4 and spawns one visitor per full
    /// interval. Example: frequency 30, timer 20, sec 45 gives 65, so two visitors, leaving 5. A
    /// frequency of 0 or less spawns nothing and leaves the timer as it was.
    /// </summary>
    public void AddStoreCrowdPassTime(int sec)
    {
        VisitorManager visMgr = VisitorManager.GetInstance();
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        StoreCrowdData storeCrowdData;
        StoreVisitorEntityData svetyDA;
        int passtime;
        int frequency;
        foreach (StoreFloorEntityData fEtyData in floors)
        {
            storeCrowdData = fEtyData.floorSCDA;
            // crowdFrequency and crowdPassTime must both hold keys 1 to 4 or the lookups throw.
            for (int j = 1; j <= 4; j++)
            {
                frequency = storeCrowdData.crowdFrequency[j];
                if (frequency > 0)
                {
                    passtime = storeCrowdData.crowdPassTime[j];
                    passtime += sec;
                    // A loop rather than one check, so a long sec can release several visitors at
                    // once without losing the remainder.
                    while (passtime >= frequency)
                    {
                        svetyDA = new StoreVisitorEntityData();
                        svetyDA.sviDA = visMgr.GetRandomVisitorWithType(j);
                        svetyDA.floorIndex = fEtyData.floorIndex;
                        svetyDA.feedback = 0;
                        readyVisitorList.Add(svetyDA);
                        passtime -= frequency;
                    }
                    storeCrowdData.crowdPassTime[j] = passtime;
                }
            }
        }
    }

    /// <summary>
    /// Money goes down and the day's caseRent is recorded as a negative amount;
    /// CostStoreClerkSalary does the same for salaries.
    /// </summary>
    public void CostStoreCaseRent(int rent)
    {
        gameMgr.Money -= rent;
        gameMgr.GetTodayIncomeData().caseRent -= rent;
    }

    /// <summary>
    /// Sums maintenance of active inside cases and active front cases; empty slots and cases still
    /// being built add nothing.
    /// </summary>
    public int GetStoreCaseRent()
    {
        int result = 0;
        List<StoreFloorEntityData> floors = gameMgr.GetStoreFloorEtyList();
        foreach (StoreFloorEntityData fEtyData in floors)
        {
            List<StoreInsideCaseEntityData> caseEtys = fEtyData.caseEtyList;
            foreach (StoreInsideCaseEntityData sicEtyData in caseEtys)
            {
                if (sicEtyData.IsActivity)
                {
                    result += sicEtyData.Maintain;
                }
            }
        }
        List<StoreFrontCaseEntityData> frontCaseEntitys = gameMgr.GetStoreFrontCaseEtyList();
        foreach (StoreFrontCaseEntityData sfcData in frontCaseEntitys)
        {
            if (sfcData.IsActivity)
            {
                result += sfcData.caseVO.maintain;
            }
        }
        // The scale is truncated: 155 with proportion 0.5 gives 77.
        result = (int)(result * gameMgr.CaseMaintainProportion);
        return result;
    }

    public void CostStoreClerkSalary(int salary)
    {
        gameMgr.Money -= salary;
        gameMgr.GetTodayIncomeData().clerkSalary -= salary;
    }

    /// <summary>
    /// Adds the salary of every clerk in GameManager's clerk dictionary.
    /// </summary>
    public int GetStoreClerkSalary()
    {
        List<ClerkData> clerkData = new List<ClerkData>(gameMgr.GetClerkDic().Values);
        int result = 0;
        foreach (ClerkData cData in clerkData)
        {
            result += cData.salary;
        }
        return result;
    }

    /// <summary>
    /// Recomputes the slot's combo effects and values, then its floor's values, theme and crowd, in
    /// that order; a slot that cannot be found does nothing.
    /// </summary>
    public void RefreshPropsToPropsComboEffect(int floorIndex, int caseIndex)
    {
        StoreInsideCaseEntityData caseEtyData = GetStoreInsideCaseEtyData(floorIndex, caseIndex);
        if (caseEtyData != null)
        {
            caseEtyData.RefreshPropsToPropsComboEffect();
            caseEtyData.RefershValue();

            // The floor is refreshed after the case, so its values and crowd frequency are rebuilt
            // once the case has changed.
            StoreFloorEntityData floorEtyData = GetStoreFloorEtyData(floorIndex);
            floorEtyData.RefreshValue();
            floorEtyData.CompareFloorTheme();
            RefreshFloorCrowd(floorEtyData);

            if (caseEtyData.propsComboList.Count > 0)
            {
                NoviceManager.GetInstance().ShowNoviceConv(129);
            }
        }
    }

    /// <summary>
    /// Applies the host case's received effects to the box, only when the box and its case are both
    /// active and the case is a shelf.
    /// </summary>
    public void RefreshCaseToPropsComboEffect(StoreCaseBoxEntityData boxEtyDA)
    {
        if (boxEtyDA.IsActivity == false) { return; }
        StoreInsideCaseEntityData caseEtyData = GetStoreInsideCaseEtyData(boxEtyDA.floorIndex, boxEtyDA.caseIndex);
        if (caseEtyData != null && caseEtyData.IsActivity && caseEtyData.IsShelf)
        {
            boxEtyDA.RefreshCaseToPropsComboEffect(caseEtyData.takeEffectList);
            boxEtyDA.RefershValue();
        }
    }

    /// <summary>
    /// Applies floor theme effects only when the floor exists and has a theme; otherwise the box is
    /// left as it is.
    /// </summary>
    public void RefreshFloorThemeToPropsComboEffect(StoreCaseBoxEntityData boxEtyDA)
    {
        if (boxEtyDA.IsActivity == false) { return; }
        StoreFloorEntityData floorData = GetStoreFloorEtyData(boxEtyDA.floorIndex);
        if (floorData != null && floorData.HasTheme())
        {
            boxEtyDA.RefreshFloorThemeToPropsComboEffect(floorData.takeEffectList);
            boxEtyDA.RefershValue();
        }
    }

    /// <summary>
    /// A slot that is not a counter can always be removed. A counter is kept while it is taking
    /// payment, or when it is the last counter.
    /// </summary>
    public bool CheckCanRemoveFrontCase(StoreFrontCaseEntityData sfcEtyDA)
    {
        if (sfcEtyDA.IsCounter)
        {
            SCBaseCounterFunctionData counFun = sfcEtyDA.function as SCBaseCounterFunctionData;
            if (counFun.isPaymenting)
            {
                return false;
            }
            int counterCount = 0;
            List<StoreFrontCaseEntityData> frontCaseEtyDAs = gameMgr.GetStoreFrontCaseEtyList();
            foreach (StoreFrontCaseEntityData sfcEtyData in frontCaseEtyDAs)
            {
                if (sfcEtyData.IsCounter)
                {
                    counterCount++;
                }
            }
            // The count includes the counter being checked, so 1 or fewer means no other counter
            // would remain.
            if (counterCount <= 1)
            {
                return false;
            }
        }

        return true;
    }
}

/// <summary>
/// One slot on a floor or in the front row; caseID -1 means the slot is empty.
/// </summary>
public class StoreBaseCaseEntityData : BaseVO
{
    /// <summary>
    /// 货架ID或收银台ID或其他功能ID，参考casedef表。
    /// </summary>
    public int caseID;
    /// <summary>
    /// Config for the installed case, set by SetCase and set back to null by UnSetCase and CleanUp.
    /// </summary>
    public CaseVO caseVO;
    /// <summary>
    /// 在商店内的层数
    /// </summary>
    public int floorIndex;
    /// <summary>
    /// 在当前层的位置。
    /// </summary>
    public int caseIndex;
    /// <summary>
    /// 货架剩余的搭建时间，如果不为零表示正在搭建中，搭建完成后生效。秒
    /// </summary>
    public float buildTime;
    /// <summary>
    /// 收到影响的效果列表。
    /// </summary>
    public List<BaseEffectData> takeEffectList = new List<BaseEffectData>();
    /// <summary>
    /// 货架功能，每个类型的功能不一样。
    /// </summary>
    public BaseStoreCaseFunctionData function;
    /// <summary>
    /// 货架自身的效果，如柜台能产生自动结账效果等
    /// </summary>
    public Dictionary<StoreEffectType, BaseEffectData> selfEffectDic;
    /// <summary>
    /// 不为空则表示当前位置是另外一个靠墙货架的范围格，改货架产生的影射效果。
    /// </summary>
    public CaseRangeEffectData rangeEffect;

    public StoreBaseCaseEntityData()
    {
    }

    /// <summary>
    /// Releases the function, range effect and self effects, then sets takeEffectList to null, so
    /// the object is not usable afterwards.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        if (function != null)
        {
            function.CleanUp();
            function = null;
        }
        if (rangeEffect != null)
        {
            rangeEffect.CleanUp();
            rangeEffect = null;
        }
        if (selfEffectDic != null)
        {
            foreach (BaseEffectData bed in selfEffectDic.Values)
            {
                bed.CleanUp();
            }
            selfEffectDic.Clear();
            selfEffectDic = null;
        }
        // Only this slot's own list is emptied here; linked slots are not touched.
        takeEffectList.Clear();
        takeEffectList = null;
        caseVO = null;
    }

    /// <summary>
    /// The dispatcher is created on first access to OnCaseChange; SetCase and UnSetCase dispatch
    /// only once it exists.
    /// </summary>
    EventDispatcher<EventData> onCaseChangeDispatcher;
    public EventDispatcher<EventData> OnCaseChange
    {
        get
        {
            if (onCaseChangeDispatcher == null)
            {
                onCaseChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onCaseChangeDispatcher;
        }
    }

    /// <summary>
    /// 是否有货架。
    /// </summary>
    /// <returns></returns>
    public bool HasCase()
    {
        // -1 is the empty marker used by every slot in this file.
        return caseID == -1 ? false : true;
    }

    /// <summary>
    /// 安置货架。
    /// </summary>
    /// <param name="cID"></param>
    public virtual void SetCase(int cID)
    {
        // With cID -1 only caseID is overwritten; nothing else changes.
        caseID = cID;
        if (cID != -1)
        {
            StoreCaseInfoData caseInfo = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(cID);
            // Registers the slot's "floor,case" position with the case record, and UnSetCase
            // removes the same string, so floorIndex and caseIndex must be set before this call.
            caseInfo.SetCase(floorIndex + "," + caseIndex);
            caseVO = caseInfo.cVO;
            string effRangestr = caseVO.rangeEff;
            string[] efs;
            // The config string "0" means no range effect.
            if (effRangestr != "0")
            {
                rangeEffect = new CaseRangeEffectData(effRangestr);
                rangeEffect.EncodeRange(this);
            }
            effRangestr = caseVO.effect;
            // Self effects are '|'-separated, one parsed effect per part, keyed by type;
            // Dictionary.Add throws if two parts share a type.
            if (effRangestr != "0")
            {
                selfEffectDic = new Dictionary<StoreEffectType, BaseEffectData>();
                efs = effRangestr.Split('|');
                BaseEffectData bed;
                foreach (string str in efs)
                {
                    bed = new BaseEffectData(str);
                    selfEffectDic.Add(bed.type, bed);
                }
            }
            function = BaseStoreCaseFunctionData.GetStoreCaseFunction(caseVO.type);
            // The slot stays inactive until BuildingCase runs this timer down to 0, which is also
            // when its effects are attached.
            buildTime = ClerkFormulaUtility.StoreCaseBuildingTime();
            if (onCaseChangeDispatcher != null)
            {
                onCaseChangeDispatcher.Dispatcher(null);
            }
        }
    }

    /// <summary>
    /// 拆除货架。
    /// </summary>
    public virtual void UnSetCase()
    {
        // An empty slot does nothing. Otherwise the slot's range effect is removed from every
        // linked slot and its self effects from its own list; effects it received from other cases
        // stay.
        if (caseID != -1)
        {
            StoreCaseInfoData caseInfo = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(caseID);
            caseInfo.UnSetCase(floorIndex + "," + caseIndex);
            caseID = -1;
            caseVO = null;
            if (function != null)
            {
                function.CleanUp();
                function = null;
            }
            // The linked slots were found by EncodeRange in SetCase; removing the shared
            // rangeEffect object undoes what BuildingCase added.
            if (rangeEffect != null)
            {
                List<StoreBaseCaseEntityData> linkCaseList = rangeEffect.caseEffLinkCaseEtyList;
                foreach (StoreBaseCaseEntityData bceData in linkCaseList)
                {
                    bceData.takeEffectList.Remove(rangeEffect);
                }
                rangeEffect.CleanUp();
                rangeEffect = null;
            }
            // Self effects were added to this slot's own takeEffectList by BuildingCase and are
            // removed from it here.
            if (selfEffectDic != null)
            {
                foreach (BaseEffectData bed in selfEffectDic.Values)
                {
                    takeEffectList.Remove(bed);
                    bed.CleanUp();
                }
                selfEffectDic.Clear();
                selfEffectDic = null;
            }
            if (onCaseChangeDispatcher != null)
            {
                onCaseChangeDispatcher.Dispatcher(null);
            }
        }
    }

    /// <summary>
    /// Subtracts t and returns true once the timer reaches 0. Example: buildTime 5 with t 2 leaves
    /// 3 and returns false; t 4 would give -1, clamped to 0, and returns true.
    /// </summary>
    public virtual bool BuildingCase(float t)
    {
        buildTime -= t;
        if (buildTime <= 0f)
        {
            buildTime = 0f;
            // On completion the range effect joins each linked slot's received list and the self
            // effects join this slot's own list.
            if (rangeEffect != null)
            {
                List<StoreBaseCaseEntityData> linkCaseList = rangeEffect.caseEffLinkCaseEtyList;
                foreach (StoreBaseCaseEntityData bceData in linkCaseList)
                {
                    bceData.takeEffectList.Add(rangeEffect);
                }
            }
            // Self effects are attached only on completion, so a case under construction gives
            // none.
            if (selfEffectDic != null)
            {
                foreach (BaseEffectData bed in selfEffectDic.Values)
                {
                    takeEffectList.Add(bed);
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Empty slots have no function and report unkonw; GetRangeEffectType below does the same for a
    /// slot without a range effect.
    /// </summary>
    public StoreCaseFunctionType GetCaseFunctionType()
    {
        if (function != null)
        {
            return function.SCType;
        }
        return StoreCaseFunctionType.unkonw;
    }

    public StoreEffectType GetRangeEffectType()
    {
        if (rangeEffect != null)
        {
            return rangeEffect.type;
        }
        return StoreEffectType.unkonw;
    }

    public bool HaseSelfEffect(StoreEffectType type)
    {
        if (selfEffectDic != null)
        {
            return selfEffectDic.ContainsKey(type);
        }
        return false;
    }

    public bool TryGetSelfEffectData(StoreEffectType type, out BaseEffectData effect)
    {
        effect = null;
        if (selfEffectDic != null)
        {
            return selfEffectDic.TryGetValue(type, out effect);
        }
        return false;
    }

    /// <summary>
    /// Returns the first matching effect in list order, whether it came from this case or from a
    /// linked case.
    /// </summary>
    public bool TryGetTakeEffectData(StoreEffectType type, out BaseEffectData effect)
    {
        effect = null;
        foreach (BaseEffectData bed in takeEffectList)
        {
            if (bed.type == type)
            {
                effect = bed;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Any positive remaining time means the case is still being built.
    /// </summary>
    public bool IsBuilding
    {
        get { return buildTime > 0 ? true : false; }
    }

    /// <summary>
    /// True only with a case installed and building finished; most loops in this file skip slots
    /// where it is false.
    /// </summary>
    public bool IsActivity
    {
        get { return HasCase() && (!IsBuilding); }
    }
}

/// <summary>
/// Per-type behaviour data for a case, chosen by the factory below from the config type.
/// </summary>
public class BaseStoreCaseFunctionData : BaseVO
{
    public StoreCaseFunctionType SCType;

    public BaseStoreCaseFunctionData(StoreCaseFunctionType type)
    {
        SCType = type;
    }

    /// <summary>
    /// Maps caseVO.type to a function class: 1 and 17 both make a shelf that keeps its type, 8 and
    /// 11 both make a manual counter, and 10 makes a visit case.
    /// </summary>
    public static BaseStoreCaseFunctionData GetStoreCaseFunction(int type)
    {
        switch (type)
        {
            case 1:
            case 17:
                return new SCBaseShelfFunctionData((StoreCaseFunctionType)type);
            case 9:
                return new SCAutoCounterFunctionData();
            case 8:
            case 11:
                return new SCManualCounterFunctionData();
            case 12:
                return new SCClerkLoungeFunctionData();
            case 10:
                return new SCBaseVisitCaseFunctionData((StoreCaseFunctionType)type);
            case 14:
                return new SCArbitraryGateFunctionData();
            case 15:
                return new SCEntertainmentCaseFunctionData();
            case 16:
                return new SCGamblingCaseFunctionData();
            case 18:
                return new SCSmokingCaseFunctionData();
        }
        // Types not listed above get the plain base class carrying the cast type.
        return new BaseStoreCaseFunctionData((StoreCaseFunctionType)type);
    }

    public override void CleanUp()
    {
        base.CleanUp();
    }
}

/// <summary>
/// A range effect parsed from the config string, together with the slots it applies to.
/// </summary>
public class CaseRangeEffectData : BaseEffectData
{
    /// <summary>
    /// 收到影响的货架列表
    /// </summary>
    public List<StoreBaseCaseEntityData> caseEffLinkCaseEtyList = new List<StoreBaseCaseEntityData>();

    public CaseRangeEffectData(string str)
        : base(str)
    { }

    /// <summary>
    /// Inside slots are resolved with the inside-case lookup; any other host is treated as a front
    /// slot. The list is replaced, not merged.
    /// </summary>
    public void EncodeRange(StoreBaseCaseEntityData _host)
    {
        if (_host is StoreInsideCaseEntityData)
        {
            caseEffLinkCaseEtyList = StoreUtility.GetEffectLinkCaseEty(_host as StoreInsideCaseEntityData, _host.caseVO.effRange);
        }
        else
        {
            caseEffLinkCaseEtyList = StoreUtility.GetEffectLinkFrontCaseEty(_host as StoreFrontCaseEntityData, _host.caseVO.effRange);
        }
    }

    /// <summary>
    /// Empties the linked slot list, then sets it to null.
    /// </summary>
    public override void CleanUp()
    {
        base.CleanUp();
        caseEffLinkCaseEtyList.Clear();
        caseEffLinkCaseEtyList = null;
    }
}
