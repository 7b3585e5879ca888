/*
 * Tracks which plans the store can run and carries each one from unlock to completion. Unlocked
 * plans live in GameManager's store plan dictionary. StartPlanning moves one of them into
 * CurrPlanData, and FinishPlan applies its result once GameTime reaches the deadline; of all
 * plans, only the recruit plan (id 1) goes back into the dictionary. New plans are unlocked by
 * CheckNewPlanWithPraiseLV for praise levels and by the new-floor flow for floor counts. Both go
 * through AddNewStorePlan and announce plans through buffered events or chained popups.
 */
using System;
using System.Collections.Generic;

public class PlanManager : BaseSingle<PlanManager> {

    /**对外的游戏业务核心指挥官*/
    private GameManager gameMgr;

    /// <summary>
    /// The GameManager reference is taken once here, so GameManager must be available before this
    /// singleton is first created.
    /// </summary>
    public PlanManager() {
        this.gameMgr = GameManager.GetInstance();
    }

    /**用案件Id获取PlanVO*/
    public PlanVO GetPlanVOWithCaseId(int caseID) {
        Dictionary<int, PlanVO> planDic = ConfigManager.GetInstance().planDic;
        foreach (PlanVO planVO in planDic.Values) {
            // Type 11 is the kind FinishPlan treats as a new case, with value holding the case id.
            // The first match in dictionary order is returned, or null if there is none.
            if (planVO.type == 11 && planVO.value == caseID) {
                return planVO;
            }
        }
        return null;
    }

    /**初始化store企划*/
    public void InitStorePlan() {
        Dictionary<int, PlanData> storePlanDic = gameMgr.GetStorePlanDic();

        // Add throws if id 1 is already present, so this must run only once, on a dictionary
        // without that key. Setting isNew to false keeps the starting recruit plan from being
        // flagged as newly unlocked.
        PlanData planData = new PlanData();
        planData.id = 1;//招聘
        planData.isNew = false;
        storePlanDic.Add(planData.id, planData);
    }

    /**检查所有可开启的企划（按prasie等级）*/
    public void CheckNewPlanWithPraiseLV(int lv) {
        Dictionary<int, PlanData> storePlanDic = GameManager.GetInstance().GetStorePlanDic();
        List<PlanVO> planList = new List<PlanVO>(ConfigManager.GetInstance().planDic.Values);
        //用倒序计算
        for (int i = planList.Count - 1; i >= 0; i--) {
            PlanVO planVO = planList[i];
            if (!storePlanDic.ContainsKey(planVO.id)) {
                int lvConditon = -1;
                // Plans already in the dictionary are skipped, conditionType 2 gates on praise
                // level, and a conditionValue of -1 means no level is set.
                if (planVO.conditionType == 2) {
                    lvConditon = planVO.conditionValue;
                    if (lvConditon != -1 && lvConditon <= lv) {
                        // A floor plan unlocks only for the very next floor. With 2 floors built,
                        // a plan with value 3 passes while one with value 4 waits.
                        if (planVO.type == 10 && BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count != planVO.value - 1) {//如果是新楼层，此楼层之前楼层要先开启
                            continue;
                        }

                        EventData eD = new EventData("ADD_GAME_FUNCTION_BUFFER");
                        eD.SetParameter("type", GameFunctionBufferType.newPlan);
                        eD.SetParameter("planVO", planVO);
                        eD.Send();
                        BaseSingle<PlanManager>.GetInstance().AddNewStorePlan(planVO.id);
                    }
                }
            }
        }
    }

    /**开启一个新的计划*/
    public void AddNewStorePlan(int id) {
        Dictionary<int, PlanData> storePlanDic = this.gameMgr.GetStorePlanDic();
        // Both checks prevent duplicates. StartPlanning removes the running plan from the
        // dictionary, so without the CurrPlanData check that plan could be unlocked again while it
        // is still in progress.
        if (storePlanDic.ContainsKey(id)) {
            return;
        }

        PlanData currPlanData = this.gameMgr.CurrPlanData;
        if (currPlanData!=null && currPlanData.id == id){
            return;
        }
        
        PlanData planData = new PlanData();
        planData.id = id;
        planData.isNew = true;
        storePlanDic.Add(planData.id, planData);
    }

    /**获取一个计划*/
    public PlanData GetStorePlanData(int id) {
        Dictionary<int, PlanData> storePlanDic = this.gameMgr.GetStorePlanDic();
        PlanData planData = null;
        storePlanDic.TryGetValue(id, out planData);
        return planData;
    }

	/**开始一个研究*/
    public PlanData StartPlanning(int id) {
        // Only one plan can run at a time.
        if (gameMgr.CurrPlanData != null) {
            TipsUI.ShowTips("已经有计划执行中");
            return null;
        }

        Dictionary<int, PlanData> storePlanDic = this.gameMgr.GetStorePlanDic();
        PlanData currPlanData = null;
        if (storePlanDic.TryGetValue(id, out currPlanData)) {
            storePlanDic.Remove(id);
            this.gameMgr.CurrPlanData = currPlanData;
            PlanVO planVO = ConfigManager.GetInstance().GetPlanVO(currPlanData.id);
            currPlanData.startTime = this.gameMgr.GameTime;
            // The configured time is multiplied by 60, so a time of 5 gives a planTime of 300
            // GameTime units. FinishPlan later compares GameTime against startTime plus this
            // value.
            currPlanData.planTime = planVO.time * 60;
            return currPlanData;
        }
        return null;
    }

    /**完成一个研究*/
    public bool FinishPlan() {
        PlanData currPlanData = this.gameMgr.CurrPlanData;
        if (currPlanData == null) {
            return false;
        }
        // A plan finishes only once GameTime reaches startTime plus planTime. For example, a start
        // of 1000 with a planTime of 300 completes at 1300 or later.
        if (this.gameMgr.GameTime < currPlanData.startTime + currPlanData.planTime) {
            return false;
        }
        PlanVO planVO = ConfigManager.GetInstance().GetPlanVO(currPlanData.id);
        if (currPlanData.id == 1) {//招聘
            // content must hold an integer string here, or Int32.Parse throws. Recruitment is then
            // put back into the dictionary so it can run again, while other plans are not
            // returned.
            List<ClerkData> recruitClerkDataList = ClerkFormulaUtility.CreateClerkDataList(Int32.Parse(currPlanData.content));
            RecruitInterviewUI.ShowRecruitInterviewUI(recruitClerkDataList);
            Dictionary<int, PlanData> storePlanDic = this.gameMgr.GetStorePlanDic();
            storePlanDic.Add(currPlanData.id, currPlanData);

        } else {
            if (planVO.type == 11) {//新案件
                AddNewCase(planVO.value);
            } else if (planVO.type == 10) {//新楼层
                AddNewStoreFloor();
            } else if (planVO.type == 14) {//增加店员人数上限
                // This assigns the clerk cap rather than adding to it.
                this.gameMgr.MaxClerkCount = planVO.value;
            }
        }
        // Clearing CurrPlanData lets StartPlanning accept the next plan.
        this.gameMgr.CurrPlanData = null;
        //显示tips
        EventData tipsEd = new EventData("ADD_STORE_TIPS");
        tipsEd.SetParameter("tips", "研究<color=#ff0000> "+ planVO.name + " </color>完成!");
        tipsEd.Send();
        tipsEd.CleanUp();
        return true;
    }

    /**增加新案件*/
    private void AddNewCase(int cID) {
        CaseVO caseVO = ConfigManager.GetInstance().GetCaseVO(cID);
        EventData addNewCase = new EventData("ADD_GAME_FUNCTION_BUFFER");
        addNewCase.SetParameter("type", GameFunctionBufferType.newCase);
        addNewCase.SetParameter("caseVO", caseVO);
        addNewCase.Send();
    }

    /**增加新楼层*/
    private void AddNewStoreFloor() {
        ConvContentVO convContentVO = ConfigManager.GetInstance().GetConvContentVO(119);
        List<string> convContentList = convContentVO.GetRandomConvContent();
        // The list is copied before the placeholder is replaced, so the strings held by the
        // configuration stay untouched.
        convContentList = new List<string>(convContentList);//隔断随机值
        for (int i = 0; i < convContentList.Count; i++) {
            // The floor is not added yet, so count + 1 is the number of the floor about to be
            // built.
            convContentList[i] = convContentList[i].Replace("[newFloor]", (GameManager.GetInstance().GetStoreFloorEtyList().Count + 1) + "");
        }
        ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, convContentList);
        ConversationUI.OnComplete.AddListener((EventData e) => {
			BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
			// Clearing the listeners keeps later conversations from re-running this handler.
			ConversationUI.OnComplete.RemoveAllListener();

            // The floor is added before the scan, so nowFloorNum already counts it. A plan with
            // conditionValue 3 therefore unlocks once the third floor exists.
            BaseSingle<MyStoreManager>.GetInstance().AddNewStoreFloor();
            
            List<PlanVO> newPlanList = new List<PlanVO>();
            Dictionary<int, PlanData> storePlanDic = GameManager.GetInstance().GetStorePlanDic();
            List<PlanVO> planList = new List<PlanVO>(ConfigManager.GetInstance().planDic.Values);
            int nowFloorNum = GameManager.GetInstance().GetStoreFloorEtyList().Count;
            //用倒序计算
            for (int i = planList.Count - 1; i >= 0; i--) {
                PlanVO planVO = planList[i];
                if (!storePlanDic.ContainsKey(planVO.id)) {
                    int lvConditon = -1;
                    if (planVO.conditionType == 3) {
                        lvConditon = planVO.conditionValue;
                        if (lvConditon != -1 && nowFloorNum >= lvConditon) {
                            newPlanList.Add(planVO);
                            BaseSingle<PlanManager>.GetInstance().AddNewStorePlan(planVO.id);
                        }
                    }
                }
            }
            PopNewPlan(newPlanList);
        });
    }

    //根据列表弹出新开启的企划
    private void PopNewPlan(List<PlanVO> newPlanList) {
        // Plans are shown one at a time, and each popup's completion clears its listener and shows
        // the next. The passed list is consumed, and the chain ends when it is empty.
        if (newPlanList.Count > 0) {
            PlanVO planVO = newPlanList[0];
            newPlanList.RemoveAt(0);
            ShowNewPlanUI.ShowShowNewPlanUI(planVO);
            ShowNewPlanUI.OnComplete.AddListener((EventData e) => {
                BaseSingle<UIManager>.GetInstance().HideUI("ShowNewPlanUI");
                ShowNewPlanUI.OnComplete.RemoveAllListener();

                PopNewPlan(newPlanList);
            });
        }
    }
}
