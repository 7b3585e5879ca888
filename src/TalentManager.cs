/*
 * Holds the store's talent tree and finishes the talent that is currently running. The tree is
 * GameManager's talent dictionary, keyed by position strings. FinishStoreTalent marks the current
 * talent active, opens its related positions and queues a buffered function. That function shows a
 * completion screen and only afterwards applies the talent's effect string. TakeTalentEffect
 * parses the effect string into stat changes, and its codes 1 and 2 queue buffered steps of their
 * own.
 */
using System;
using System.Collections.Generic;

public class TalentManager : BaseSingle<TalentManager> {
    

    public TalentManager() {
    }

    /**初始化store天赋*/
    public void InitStorePlanTalent() {
        // Entries are keyed by each TalentVO's pos, not its id. Add throws on a repeated pos, or
        // if this runs twice on the same dictionary.
        Dictionary<string, TalentData> storeTalentDic = BaseSingle<GameManager>.GetInstance().GetStoreTalentDic();
        Dictionary<int, TalentVO> talentDicVO = ConfigManager.GetInstance().talentDic;
        foreach (int id in talentDicVO.Keys) {
            TalentData talentData= new TalentData();
            talentData.id = id;
            talentData.isActivity = false;
            talentData.isOpen = false;
            talentData.completeTime = 0;
            storeTalentDic.Add(talentDicVO[id].pos, talentData);
        }
        // Only the "1d" position starts open, and the indexer throws if no talent has that pos.
        storeTalentDic["1d"].isOpen = true;
    }

	/**完成一个研究*/
	public bool FinishStoreTalent() {
        GameManager gameMgr = GameManager.GetInstance();
		TalentData currTalentData = gameMgr.CurrTalentData;
		if (currTalentData == null) {
			return false;
		}
        // An active talent has already been finished, so repeated calls return false.
        if (currTalentData.isActivity) {
            return false;
        }
		if (gameMgr.GameTime < currTalentData.completeTime) {
            return false;
        }

        currTalentData.isActivity = true;
        // talentVO and effectStr are read before currTalentData is reused as the lookup target
        // below. Related positions that are missing from the dictionary are skipped.
        TalentVO talentVO = currTalentData.tVO;
        string effectStr = talentVO.effect;
		gameMgr.CurrTalentData = null;

		//开启相关项
		Dictionary<string, TalentData> storeTalentDic = gameMgr.GetStoreTalentDic();
		List<string> talentRelate = talentVO.relate;
		foreach (string pos in talentRelate) {
			if (storeTalentDic.TryGetValue(pos, out currTalentData)) {
                currTalentData.isOpen = true;
			}
		}

        EventData eD = new EventData("ADD_GAME_FUNCTION_BUFFER");
        eD.SetParameter("type", GameFunctionBufferType.bufferFun);
        // The buffer passes this delegate a fun, which is called only after the completion screen
        // closes. The tip, the STORE_TALENT event and the stat changes therefore all happen then,
        // not when this method returns true.
        eD.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (Action fun) {
            //显示完成
            ShowTalentDoneUI.ShowShowTalentDoneUI(talentVO);
            ShowTalentDoneUI.OnComplete.AddListener((EventData e) => {
                ShowTalentDoneUI.OnComplete.RemoveAllListener();
                //通知前台企划完成，同时应用效果
                eD = new EventData("ADD_STORE_TIPS");
                eD.SetParameter("tips", "经营计划<color=#ff0000> " + talentVO.name + " </color>完成!");
                eD.Send();
                eD.CleanUp();
                BaseSingle<EventManager>.GetInstance().Send("STORE_TALENT");
                //采用数值修饰效果
                TakeTalentEffect(effectStr);
                fun();
            });
        });
        eD.Send();
        return true;
    }

    //使用天赋效果
    private void TakeTalentEffect(string str) {
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        MyStoreManager myStoreMgr = BaseSingle<MyStoreManager>.GetInstance();
        // The format is entries separated by '|', each written as "code,value", and "-1" means no
        // effect. For example, "51,2|52,10" raises MaxClerkCount by 2, then raises StoreBasePop by
        // 10 and refreshes the crowd. Codes that read ss[1] throw if it is missing or not an
        // integer, and unknown codes are ignored.
        if (str != "-1") {
            string[] strs = str.Split('|');
            foreach (string s in strs) {
                string[] ss = s.Split(',');
                if (ss[0] == "1") {//开启新功能
                    gameMgr.AddGameFunction(GameFunctionType.企划);
                    ShowPlanFunction();
                } else if (ss[0] == "2") {//新增楼层
                    AddNewFloor();
                } else if (ss[0] == "3") {//开启场景
                    gameMgr.GetOpenSceneList().Add(Int32.Parse(ss[1]));
                } else if (ss[0] == "4") {//开启案件供应商
                    gameMgr.GetOpenCaseSupplierList().Add(Int32.Parse(ss[1]));
                } else if (ss[0] == "5") {//增加店员初定数量
                    // Code 5 ignores any value and always adds one.
                    gameMgr.ClerkInitSoure+=1;
                } else if (ss[0] == "51") {//增加店员可管理上限
                    gameMgr.MaxClerkCount += Int32.Parse(ss[1]);
                } else if (ss[0] == "52") {//增加店铺的基础人气值
                    gameMgr.StoreBasePop += Int32.Parse(ss[1]);
                    myStoreMgr.RefreshStoreCrowd();
                } else if (ss[0] == "53") {//维护案件品质下降速度%
                    // The value is a percent, so 20 lowers the proportion by 0.2.
                    gameMgr.CaseMaintainProportion -= Int32.Parse(ss[1]) * 0.01f;
                } else if (ss[0] == "54") {//第一层人气加成
                    gameMgr.StoreFirstFloorAddPop += Int32.Parse(ss[1]);
                    // Code 54 works on the floor at index 0. It recomputes that floor's values,
                    // then its theme match, then its crowd.
                    StoreFloorEntityData storeFloorEty = myStoreMgr.GetStoreFloorEtyData(0);
                    storeFloorEty.RefreshValue();
                    storeFloorEty.CompareFloorTheme();
                    myStoreMgr.RefreshFloorCrowd(storeFloorEty);
                } else if (ss[0] == "55") {//增加基础容量
                    gameMgr.StoreBaseCapacity += Int32.Parse(ss[1]);
                    myStoreMgr.RefreshStoreCapacity();
                } else if (ss[0] == "56") {//店员恢复间隔缩短
                    // The value counts days, so 2 shortens the interval by 2 × DAY_SEC.
                    gameMgr.ClerkRefreshInterval -= Int32.Parse(ss[1])*ConstUtils.DAY_SEC;
                }
            }
        }
    }

    private void ShowPlanFunction() {
        EventData eD = new EventData("ADD_GAME_FUNCTION_BUFFER");
        eD.SetParameter("type", GameFunctionBufferType.bufferFun);
        // The refresh is queued instead of sent at once, and calling fun lets the next buffered
        // step start.
        eD.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (Action fun) {
            BaseSingle<EventManager>.GetInstance().Send("REFRESH_GAME_FUNCTION");
            fun();
        });
        eD.Send();
    }

    private void AddNewFloor() {
        EventData eD = new EventData("ADD_GAME_FUNCTION_BUFFER");
        eD.SetParameter("type", GameFunctionBufferType.bufferFun);
        eD.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (Action fun) {
            ShowNewFloorTipsUI.ShowShowNewFloorTipsUI();
            // The floor is added only when the tips screen hides, and only then does fun release
            // the next buffered step.
            ShowNewFloorTipsUI.OnHide.AddListener((EventData e) => {
                BaseSingle<MyStoreManager>.GetInstance().AddNewStoreFloor();

                fun();
            });
        });
        eD.Send();
    }
}
