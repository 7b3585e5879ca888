/*
 * Loads the game's tables from text assets under Resources/Config into in-memory dictionaries and
 * serves them through lookup methods. LoadConfig must run before any getter or static property,
 * because within this class the tables are assigned only by LoadConfig and its helpers. Most
 * tables are parsed by BaseVO.EncodeJsonToDic. LoadConfig then groups the records into secondary
 * indexes keyed by a field such as type, supplier, level or location, so callers can fetch a group
 * without scanning. Single-record getters return null for an unknown key, except GetPropsVO, which
 * throws.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.IO;

public class ConfigManager : BaseSingle<ConfigManager>
{
	public Dictionary<int ,RoleVO> roleDic = null;

	/// <summary>
	/// Nested by record type and then by level, so GetGameLevelVO needs two lookups.
	/// </summary>
	public Dictionary<int, Dictionary<int, GameLevelVO>> gameLevelDic;

    public Dictionary<int, SceneVO> sceneDic;

	public Dictionary<int, PropsVO> propsDic;
	/// <summary>
	/// propsTypeDic holds every prop grouped by type. propsSupplierDic holds only props with a
	/// positive supplierID. propsNoSupplierWithLevelDic holds only props with a negative
	/// supplierID, grouped by level.
	/// </summary>
	public Dictionary<int, List<PropsVO>> propsTypeDic;
	public Dictionary<int, List<PropsVO>> propsSupplierDic;
	public Dictionary<int, List<PropsVO>> propsNoSupplierWithLevelDic;
	
	/// <summary>
	/// Integer settings that GetConfig parses from the key=value text asset Config/Config; the
	/// static properties at the end read from it.
	/// </summary>
	public Dictionary<string, int> configDic;

	public Dictionary<int, PeddleVO> peddlelDic;
	/// <summary>
	/// Peddle entries grouped by npcID and then by propsID, so an NPC and prop pair resolves with
	/// two lookups.
	/// </summary>
	public Dictionary<int,Dictionary<int, PeddleVO>> npcPeddlelPropsDic;

	//提成激活参数表
	public Dictionary<int, CommissionVO> commissionDic;

	public List<string> nameList1;
	public List<string> nameList2;
	public List<string> nameList3;
	public List<string> eduList;

	public Dictionary<int, CaseVO> caseDic;
	public Dictionary<int, List<CaseVO>> caseWithSupplierDic;
	public Dictionary<int, List<CaseVO>> caseWithLevelDic;

	public Dictionary<int, PropsComboVO> propsComboDic;
	public Dictionary<string, PropsComboVO> propsComboWithFlagDic;
	/// <summary>
	/// propsComboWithFlagDic finds a combo by its flag. For each prop ID, propsComboWithPIDDic
	/// holds every combo that lists that prop, keyed by flag.
	/// </summary>
	public Dictionary<int, Dictionary<string, PropsComboVO>> propsComboWithPIDDic;

	public Dictionary<int, SupplierVO> supplierDic;
	public Dictionary<int, List<SupplierVO>> supplierWithLocationDic;

	public Dictionary<int, CaseSupplierVO> caseSupplierDic;

	public Dictionary<int, ClerkPreferenceVO> clerkPreferenceDic;

	public Dictionary<int, QuestVO> questDic;
	public Dictionary<int, RequestVO> requestDic;
	public Dictionary<int, List<RequestVO>> requestWithTypeDic;

	public Dictionary<int, ConvContentVO> convContentDic;

	public Dictionary<int, ClerkMissionVO> clerkMissionDic;
	public Dictionary<int, ClerkAttribVO> clerkAttribDic;
	public Dictionary<int, ClerkInitVO> clerkInitDic;

	public Dictionary<int, RecruitListVO> recruitListDic;

	public Dictionary<int, PlanVO> planDic;
	public Dictionary<int, VisitorVO> visitorDic;
	public Dictionary<int, List<VisitorVO>> visitorWithConditionDic;

	public Dictionary<int, TaskVO> taskDic;

	public Dictionary<int, FairStoreVO> fairStoreDic;
	public Dictionary<int, FairClerkVO> fairClerkDic;

	public Dictionary<int, GuideVO> guideDic;

	public Dictionary<int, RankUpVO> rankUpDic;

	public Dictionary<int, TalentVO> talentDic;
	public Dictionary<string, TalentVO> talentWithPosDic;

	public Dictionary<int, FeedbackVO> feedbackDic;

	public Dictionary<int, NewsVO> newsDic;
	public Dictionary<int, List<NewsVO>> newsWithConditionDic;

	public Dictionary<int, FloorThemeVO> floorThemeDic;

	public Dictionary<int, SceneNpcVO> sceneNpcDic;
	public Dictionary<int, List<SceneNpcVO>> sceneNpcWithSceneDic;

	public void LoadConfig()
    {
		// Resources.Load returns null for a missing asset, so the .text access throws and loading
		// stops partway, leaving every later table null.
		string text = Resources.Load<TextAsset>("Config/scene").text;
		sceneDic = BaseVO.EncodeJsonToDic<SceneVO>(text);
		
		text = Resources.Load<TextAsset>("Config/role").text;
		roleDic = BaseVO.EncodeJsonToDic<RoleVO>(text);

		text = Resources.Load<TextAsset>("Config/props").text;
		propsDic = BaseVO.EncodeJsonToDic<PropsVO>(text);
		propsTypeDic = new Dictionary<int, List<PropsVO>>();
		propsSupplierDic = new Dictionary<int, List<PropsVO>>();
		propsNoSupplierWithLevelDic = new Dictionary<int, List<PropsVO>>();
		// Example: a prop with type 2 and supplierID 7 goes into propsTypeDic[2] and
		// propsSupplierDic[7]. One with supplierID -1 and level 3 goes into propsTypeDic[2] and
		// propsNoSupplierWithLevelDic[3]. A prop with supplierID 0 reaches only the type index.
		foreach(PropsVO vo in propsDic.Values)
		{
			List<PropsVO> pVOList;
			// The group list is created the first time a key is seen; pVOList is reused as the out
			// variable for all three indexes.
			if (!propsTypeDic.TryGetValue(vo.type, out pVOList))
			{
				pVOList = new List<PropsVO>();
				propsTypeDic.Add(vo.type, pVOList);
			}
			pVOList.Add(vo);
			
			if (vo.supplierID > 0)
			{
				if (!propsSupplierDic.TryGetValue(vo.supplierID, out pVOList))
				{
					pVOList = new List<PropsVO>();
					propsSupplierDic.Add(vo.supplierID, pVOList);
				}
				pVOList.Add(vo);
			}
			else if (vo.supplierID < 0)
			{
				if (!propsNoSupplierWithLevelDic.TryGetValue(vo.level, out pVOList))
				{
					pVOList = new List<PropsVO>();
					propsNoSupplierWithLevelDic.Add(vo.level, pVOList);
				}
				pVOList.Add(vo);
			}
		}
		
		
		// GetConfig loads the Config/Config asset itself, so text is not used for this table.
		configDic = GetConfig("Config");

		text = Resources.Load<TextAsset>("Config/peddle").text;
		peddlelDic = BaseVO.EncodeJsonToDic<PeddleVO>(text);
		npcPeddlelPropsDic = new Dictionary<int,Dictionary<int, PeddleVO>>();
		foreach (PeddleVO vo in peddlelDic.Values)
		{
			Dictionary<int, PeddleVO> voDic;
			if (!npcPeddlelPropsDic.TryGetValue(vo.npcID, out voDic))
			{
				voDic = new Dictionary<int, PeddleVO>();
				npcPeddlelPropsDic.Add(vo.npcID, voDic);
			}
			// Dictionary.Add throws ArgumentException if two rows share both npcID and propsID,
			// which aborts the rest of LoadConfig.
			voDic.Add(vo.propsID, vo);
		}

		text = Resources.Load<TextAsset>("Config/commission").text;
		commissionDic = BaseVO.EncodeJsonToDic<CommissionVO>(text);
		
		text = Resources.Load<TextAsset>("Config/recruitdata").text;
		EncodeRecruitdata(text);

		text = Resources.Load<TextAsset>("Config/gameLevel").text;
		gameLevelDic = new Dictionary<int, Dictionary<int, GameLevelVO>>();
		// The flat dictionary stays local and only the type-then-level nesting is kept; a repeated
		// type and level pair throws on Add.
		Dictionary<int, GameLevelVO> levelVODic = BaseVO.EncodeJsonToDic<GameLevelVO>(text);
		foreach(GameLevelVO vo in levelVODic.Values)
		{
			Dictionary<int, GameLevelVO> voDic;
			if (!gameLevelDic.TryGetValue(vo.type, out voDic))
			{
				voDic = new Dictionary<int, GameLevelVO>();
				gameLevelDic.Add(vo.type, voDic);
			}
			voDic.Add(vo.level, vo);
		}
		
		text = Resources.Load<TextAsset>("Config/case").text;
		caseDic = BaseVO.EncodeJsonToDic<CaseVO>(text);
		caseWithSupplierDic = new Dictionary<int, List<CaseVO>>();
		caseWithLevelDic = new Dictionary<int, List<CaseVO>>();
		foreach (CaseVO vo in caseDic.Values)
		{
			List<CaseVO> voList;
			// Each case goes into both indexes, by caseSupplierID and by level, without filtering,
			// so a case with caseSupplierID 0 is still grouped under key 0.
			if (!caseWithSupplierDic.TryGetValue(vo.caseSupplierID, out voList))
			{
				voList = new List<CaseVO>();
				caseWithSupplierDic.Add(vo.caseSupplierID, voList);
			}
			voList.Add(vo);
			
			if (!caseWithLevelDic.TryGetValue(vo.level, out voList))
			{
				voList = new List<CaseVO>();
				caseWithLevelDic.Add(vo.level, voList);
			}
			voList.Add(vo);
		}

		text = Resources.Load<TextAsset>("Config/propsCombo").text;
		propsComboDic =  BaseVO.EncodeJsonToDic<PropsComboVO>(text);
		// Must follow the assignment above, because EncodePropsComboDic reads propsComboDic to
		// build the flag and prop-ID indexes.
		EncodePropsComboDic();

		text = Resources.Load<TextAsset>("Config/supplier").text;
		supplierDic = BaseVO.EncodeJsonToDic<SupplierVO>(text);
		supplierWithLocationDic = new Dictionary<int, List<SupplierVO>>();
		foreach (SupplierVO vo in supplierDic.Values)
		{
			List<SupplierVO> sVOList;
			if(!supplierWithLocationDic.TryGetValue(vo.location, out sVOList))
			{
				sVOList = new List<SupplierVO>();
				supplierWithLocationDic.Add(vo.location, sVOList);
			}
			sVOList.Add(vo);
		}

		text = Resources.Load<TextAsset>("Config/clerkPreference").text;
		clerkPreferenceDic = BaseVO.EncodeJsonToDic<ClerkPreferenceVO>(text);

		text = Resources.Load<TextAsset>("Config/quest").text;
		questDic = BaseVO.EncodeJsonToDic<QuestVO>(text);

		text = Resources.Load<TextAsset>("Config/request").text;
		requestDic = BaseVO.EncodeJsonToDic<RequestVO>(text);
		requestWithTypeDic = new Dictionary<int, List<RequestVO>>();
		foreach (RequestVO vo in requestDic.Values)
		{
			List<RequestVO> reqList;
			if (!requestWithTypeDic.TryGetValue(vo.type, out reqList))
			{
				reqList = new List<RequestVO>();
				requestWithTypeDic.Add(vo.type, reqList);
			}
			reqList.Add(vo);
		}

		text = Resources.Load<TextAsset>("Config/convContent").text;
		convContentDic = BaseVO.EncodeJsonToDic<ConvContentVO>(text);

		text = Resources.Load<TextAsset>("Config/clerkMission").text;
		clerkMissionDic = BaseVO.EncodeJsonToDic<ClerkMissionVO>(text);

		text = Resources.Load<TextAsset>("Config/clerkAttrib").text;
		clerkAttribDic = BaseVO.EncodeJsonToDic<ClerkAttribVO>(text);
		
		text = Resources.Load<TextAsset>("Config/clerkInit").text;
		clerkInitDic = BaseVO.EncodeJsonToDic<ClerkInitVO>(text);

		text = Resources.Load<TextAsset>("Config/recruitList").text;
		recruitListDic = BaseVO.EncodeJsonToDic<RecruitListVO>(text);

		text = Resources.Load<TextAsset>("Config/plan").text;
		planDic = BaseVO.EncodeJsonToDic<PlanVO>(text);

		text = Resources.Load<TextAsset>("Config/visitor").text;
		visitorDic = BaseVO.EncodeJsonToDic<VisitorVO>(text);
		visitorWithConditionDic = new Dictionary<int, List<VisitorVO>>();
		foreach (VisitorVO vo in visitorDic.Values)
		{
			List<VisitorVO> visitors;
			if (!visitorWithConditionDic.TryGetValue(vo.condition, out visitors))
			{
				visitors = new List<VisitorVO>();
				visitorWithConditionDic.Add(vo.condition, visitors);
			}
			visitors.Add(vo);
		}

		text = Resources.Load<TextAsset>("Config/task").text;
		taskDic = BaseVO.EncodeJsonToDic<TaskVO>(text);
		
		text = Resources.Load<TextAsset>("Config/fairClerk").text;
		fairClerkDic = BaseVO.EncodeJsonToDic<FairClerkVO>(text);
		
		text = Resources.Load<TextAsset>("Config/fairStore").text;
		fairStoreDic = BaseVO.EncodeJsonToDic<FairStoreVO>(text);

		text = Resources.Load<TextAsset>("Config/caseSupplier").text;
		caseSupplierDic = BaseVO.EncodeJsonToDic<CaseSupplierVO>(text);

		text = Resources.Load<TextAsset>("Config/guide").text;
		guideDic = BaseVO.EncodeJsonToDic<GuideVO>(text);

		text = Resources.Load<TextAsset>("Config/rankUp").text;
		rankUpDic = BaseVO.EncodeJsonToDic<RankUpVO>(text);

        text = Resources.Load<TextAsset>("Config/talent").text;
        talentDic = BaseVO.EncodeJsonToDic<TalentVO>(text);
		talentWithPosDic = new Dictionary<string, TalentVO>();
		foreach(TalentVO vo in talentDic.Values)
		{
			// pos must be unique and non-null across talents, since Dictionary.Add throws on a
			// repeated key and on a null string key.
			talentWithPosDic.Add(vo.pos, vo);
		}

		text = Resources.Load<TextAsset>("Config/feedback").text;
		feedbackDic = BaseVO.EncodeJsonToDic<FeedbackVO>(text);
		
		text = Resources.Load<TextAsset>("Config/news").text;
		newsDic = BaseVO.EncodeJsonToDic<NewsVO>(text);
		newsWithConditionDic = new Dictionary<int, List<NewsVO>>();
		foreach(NewsVO vo in newsDic.Values)
		{
			List<NewsVO> newsList;
			if (!newsWithConditionDic.TryGetValue(vo.conditionType, out newsList))
			{
				newsList = new List<NewsVO>();
				newsWithConditionDic.Add(vo.conditionType, newsList);
			}
			newsList.Add(vo);
		}

		text = Resources.Load<TextAsset>("Config/floorTheme").text;
		floorThemeDic = BaseVO.EncodeJsonToDic<FloorThemeVO>(text);
		
		text = Resources.Load<TextAsset>("Config/sceneNPC").text;
		sceneNpcDic = BaseVO.EncodeJsonToDic<SceneNpcVO>(text);
		sceneNpcWithSceneDic = new Dictionary<int, List<SceneNpcVO>>();
		foreach(SceneNpcVO vo in sceneNpcDic.Values)
		{
			List<SceneNpcVO> sceneNPCList;
			// NPCs are grouped by their location field; GetSceneNpcWithScene looks this index up
			// with the ID it is given.
			if (!sceneNpcWithSceneDic.TryGetValue(vo.location, out sceneNPCList))
			{
				sceneNPCList = new List<SceneNpcVO>();
				sceneNpcWithSceneDic.Add(vo.location, sceneNPCList);
			}
			sceneNPCList.Add(vo);
		}
    }
	
	/// <summary>
	/// Suppose a combo's comboIDList is {3, 5}. It is stored in propsComboWithFlagDic under its
	/// comboFlag, and in both propsComboWithPIDDic[3] and propsComboWithPIDDic[5] under that same
	/// flag. A repeated comboFlag, or a prop ID listed twice in one combo, throws on Add.
	/// </summary>
	private void EncodePropsComboDic()
	{
		propsComboWithFlagDic = new Dictionary<string, PropsComboVO>();
		propsComboWithPIDDic = new Dictionary<int, Dictionary<string, PropsComboVO>>();
		foreach(PropsComboVO vo in propsComboDic.Values)
		{
			propsComboWithFlagDic.Add(vo.comboFlag, vo);
			
			Dictionary<string, PropsComboVO> comboVODic;
			foreach (int i in vo.comboIDList)
			{
				if (!propsComboWithPIDDic.TryGetValue(i, out comboVODic))
				{
					comboVODic = new Dictionary<string, PropsComboVO>();
					propsComboWithPIDDic.Add(i, comboVODic);
				}
				comboVODic.Add(vo.comboFlag, vo);
			}
		}
	}

	/// <summary>
	/// Fills the three name pools and the education list from the recruitdata JSON. The JSON needs
	/// name1, name2, name3 and edu entries, each with a content string.
	/// </summary>
	private void EncodeRecruitdata(string jStr)
	{
		nameList1 = new List<string>();
		nameList2 = new List<string>();
		nameList3 = new List<string>();	
		eduList = new List<string>();	

		JsonData data = JsonMapper.ToObject(jStr);

		string name1Str = data["name1"]["content"].ToString();
		// Each name string is split into single UTF-16 characters, so content "abc" yields "a",
		// "b" and "c". GetRandomClrekName later picks one entry from each pool.
		for (int i=0; i< name1Str.Length; i++)
		{
			nameList1.Add(name1Str.Substring(i,1));
		}
		string name2Str = data["name2"]["content"].ToString();
		for (int i=0; i< name2Str.Length; i++)
		{
			nameList2.Add(name2Str.Substring(i,1));
		}
		string name3Str = data["name3"]["content"].ToString();
		for (int i=0; i< name3Str.Length; i++)
		{
			nameList3.Add(name3Str.Substring(i,1));
		}
		string eduStr = data["edu"]["content"].ToString();
		// Split keeps empty entries, so "a,,b" yields "a", "" and "b", and a trailing comma adds
		// an empty string to the pool.
		string[] eduInfo = eduStr.Split(new char[]{','});
		foreach(string str in eduInfo)
		{
			eduList.Add(str);
		}
	}
	
	/// <summary>
	/// Returns the stored list itself, or null when nothing is grouped under sID; changes made by
	/// the caller alter the cached index.
	/// </summary>
	public List<SceneNpcVO> GetSceneNpcWithScene(int sID)
	{
		List<SceneNpcVO> npcVOList;
		sceneNpcWithSceneDic.TryGetValue(sID, out npcVOList);
		return npcVOList;
	}

	/// <summary>
	/// Like the other single-record getters, this returns null rather than throwing when the id is
	/// absent.
	/// </summary>
	public SceneNpcVO GetSceneNpcVO(int id)
	{
		SceneNpcVO vo;
		sceneNpcDic.TryGetValue(id, out vo);
		return vo;
	}

	public FloorThemeVO GetFloorThemeVO(int id)
	{
		FloorThemeVO vo;
		floorThemeDic.TryGetValue(id, out vo);
		return vo;
	}

	/// <summary>
	/// Keyed by each news record's conditionType. Returns the cached list or null.
	/// </summary>
	public List<NewsVO> GetNewsListWithCondition(int type)
	{
		List<NewsVO> vo;
		newsWithConditionDic.TryGetValue(type, out vo);
		return vo;
	}

	public NewsVO GetNewsVO(int id)
	{
		NewsVO vo;
		newsDic.TryGetValue(id, out vo);
		return vo;
	}

	public FeedbackVO GetFeedbackVO(int id)
	{
		FeedbackVO vo;
		feedbackDic.TryGetValue(id, out vo);
		return vo;
	}

	public TalentVO GetTalentVOWhitPos(string pos)
	{
		TalentVO vo;
		talentWithPosDic.TryGetValue(pos, out vo);
		return vo;
	}
	
	public TalentVO GetTalentVO(int id)
	{
		TalentVO vo;
		talentDic.TryGetValue(id, out vo);
		return vo;
	}

	public RankUpVO GetRankUpVO(int id)
	{
		RankUpVO vo;
		rankUpDic.TryGetValue(id, out vo);
		return vo;
	}

	public GuideVO GetGuideVO(int id)
	{
		GuideVO vo;
		guideDic.TryGetValue(id, out vo);
		return vo;
	}

	public CaseSupplierVO GetCaseSupplierVO(int id)
	{
		CaseSupplierVO vo;
		caseSupplierDic.TryGetValue(id, out vo);
		return vo;
	}

    public SceneVO GetSceneVO(int id)
    {
        SceneVO vo;
        sceneDic.TryGetValue(id, out vo);
        return vo;
    }

	public FairClerkVO GetFairClerkVO(int id)
	{
		FairClerkVO vo;
		fairClerkDic.TryGetValue(id, out vo);
		return vo;
	}

	public FairStoreVO GetFairStoreVO(int id)
	{
		FairStoreVO vo;
		fairStoreDic.TryGetValue(id, out vo);
		return vo;
	}


	public TaskVO GetTaskVO(int id)
	{
		TaskVO vo;
		taskDic.TryGetValue(id, out vo);
		return vo;
	}

	public VisitorVO GetVisitorVO(int id)
	{
		VisitorVO vo;
		visitorDic.TryGetValue(id, out vo);
		return vo;
	}

	/// <summary>
	/// Unlike most list getters here, this returns a fresh copy, empty for an unknown condition, so
	/// callers can change it without touching the index.
	/// </summary>
	public List<VisitorVO> GetVisitorWithCondition(int cond)
	{
		List<VisitorVO> visitorList = new List<VisitorVO>();
		if (visitorWithConditionDic.ContainsKey(cond))
		{
			visitorList.AddRange(visitorWithConditionDic[cond]);
		}
		return visitorList;
	}

	public PlanVO GetPlanVO(int id)
	{
		PlanVO vo;
		planDic.TryGetValue(id, out vo);
		return vo;
	}

	public RecruitListVO GetRecruitListVO(int id)
	{
		RecruitListVO vo;
		recruitListDic.TryGetValue(id, out vo);
		return vo;
	}
	
	public ClerkInitVO GetClerkInitVO(int id)
	{
		ClerkInitVO vo;
		clerkInitDic.TryGetValue(id, out vo);
		return vo;
	}

	public ClerkAttribVO GetClerkAttribVO(int id)
	{
		ClerkAttribVO vo;
		clerkAttribDic.TryGetValue(id, out vo);
		return vo;
	}

	public ClerkMissionVO GetClerkMissionVO(int id)
	{
		ClerkMissionVO vo;
		clerkMissionDic.TryGetValue(id, out vo);
		return vo;
	}

	public PropsComboVO GetPropsComboVO(int id)
	{
		PropsComboVO vo;
		propsComboDic.TryGetValue(id, out vo);
		return vo;
	}

	public PropsComboVO GetPropsComboWithFlag(string flag)
	{
		PropsComboVO vo;
		propsComboWithFlagDic.TryGetValue(flag, out vo);
		return vo;
	}

	/// <summary>
	/// Returns the live inner dictionary of combos containing prop PID, keyed by combo flag, or
	/// null when no combo lists that prop.
	/// </summary>
	public Dictionary<string, PropsComboVO> GetPropsComboDicWithPID(int PID)
	{
		Dictionary<string, PropsComboVO> comboVODic;
		propsComboWithPIDDic.TryGetValue(PID, out comboVODic);
		return comboVODic;
	}

	public ConvContentVO GetConvContentVO(int id)
	{
		ConvContentVO vo;
		convContentDic.TryGetValue(id, out vo);
		return vo;
	}

	public RequestVO GetRequestVO(int id)
	{
		RequestVO vo;
		requestDic.TryGetValue(id, out vo);
		return vo;
	}

	public QuestVO GetQuestVO(int id)
	{
		QuestVO vo;
		questDic.TryGetValue(id, out vo);
		return vo;
	}

	public ClerkPreferenceVO GetClerkPreferenceVO(int id)
	{
		ClerkPreferenceVO vo;
		clerkPreferenceDic.TryGetValue(id, out vo);
		return vo;
	}

	/// <summary>
	/// Returns the cached list for a supplier location, or null when that location has no
	/// suppliers.
	/// </summary>
	public List<SupplierVO> GetSupplierWithLocation(int sID)
	{
		List<SupplierVO> vo;
		supplierWithLocationDic.TryGetValue(sID, out vo);
		return vo;
	}
	
	public SupplierVO GetSupplierVO(int id)
	{
		SupplierVO vo = null;
		supplierDic.TryGetValue(id, out vo);
		return vo;
	}

	/// <summary>
	/// Like GetCaseListWithLevel, this returns the cached list, not a copy, or null for an unknown
	/// key.
	/// </summary>
	public List<CaseVO> GetCaseListWithSupplier(int id)
	{
		List<CaseVO> vo = null;
		caseWithSupplierDic.TryGetValue(id, out vo);
		return vo;
	}

	public List<CaseVO> GetCaseListWithLevel(int level)
	{
		List<CaseVO> vo = null;
		caseWithLevelDic.TryGetValue(level, out vo);
		return vo;
	}

	public CaseVO GetCaseVO(int id)
	{
		CaseVO vo = null;
		caseDic.TryGetValue(id, out vo);
		return vo;
	}

	/// <summary>
	/// The enum value is cast to int to pick the type table, and lv then picks the row; a miss at
	/// either level returns null.
	/// </summary>
	public GameLevelVO GetGameLevelVO(GameLevelType gt, int lv)
	{
		GameLevelVO vo = null;
		Dictionary<int, GameLevelVO> levelDic;
		if (gameLevelDic.TryGetValue((int)gt, out levelDic))
		{
			levelDic.TryGetValue(lv, out vo);
		}
		return vo;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so each index falls in 0..Count-1.
	/// If any pool is empty, Range returns 0 and indexing throws. With pools of 20, 30 and 40
	/// characters there are 24000 possible names.
	/// </summary>
	public string GetRandomClrekName()
	{
		return nameList1[UnityEngine.Random.Range(0, nameList1.Count)] + nameList2[UnityEngine.Random.Range(0, nameList2.Count)] + nameList3[UnityEngine.Random.Range(0, nameList3.Count)];
	}

	public string GetRandomClrekEdu()
	{
		return eduList[UnityEngine.Random.Range(0, eduList.Count)];
	}

	public RoleVO GetRoleVO(int id)
	{
		RoleVO vo = null;
		roleDic.TryGetValue(id, out vo);
		return vo;
	}
	
	/// <summary>
	/// Returns null when either the NPC or the prop is missing.
	/// </summary>
	public PeddleVO GetlPeddleVO(int npcID, int pID)
	{
		PeddleVO vo = null;
		Dictionary<int, PeddleVO> voDic;
		if (npcPeddlelPropsDic.TryGetValue(npcID, out voDic))
		{
			voDic.TryGetValue(pID, out vo);
		}
		return vo;
	}

	/// <summary>
	/// Builds a new list from the NPC's entries in dictionary enumeration order. It returns null,
	/// not an empty list, for an unknown NPC.
	/// </summary>
	public List<PeddleVO> GetNpcAllPeddleVO(int npcID)
	{
		List<PeddleVO> allVO = null;
		Dictionary<int, PeddleVO> voDic;
		if (npcPeddlelPropsDic.TryGetValue(npcID, out voDic))
		{
			allVO = new List<PeddleVO>(voDic.Values);
		}
		return allVO;
	}
	
	/// <summary>
	/// Parses a text asset of key=value lines into integers: "defaultMoney=500" becomes key
	/// "defaultMoney" with value 500. Keys are taken verbatim, so "a = 5" stores the key "a " with
	/// a trailing space. int.Parse accepts whitespace around the value, including a trailing '\r'
	/// left by CRLF line endings.
	/// </summary>
	public Dictionary<string, int> GetConfig(string name)
	{
		Dictionary<string, int> tmpDic = new Dictionary<string, int>();
		string text = Resources.Load<TextAsset>("Config/" + name).text;
		// RemoveEmptyEntries drops only zero-length lines. A line holding just '\r' or spaces is
		// kept; it has no '=', so keyPair[1] throws below.
		string[] configArray = text.Split(new string[]{"\n"}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string conf in configArray)
		{
			string[] keyPair = conf.Split(new char[]{'='});
			// Text after a second '=' is ignored. A repeated key throws ArgumentException, and a
			// non-integer value throws FormatException.
			tmpDic.Add(keyPair[0], int.Parse(keyPair[1]));
		}
        return tmpDic;
	}
	
	public PropsVO GetPropsVO(int id)
	{
		PropsVO vo;
		if (!propsDic.TryGetValue(id, out vo))
		{
			// Unlike the other getters, an unknown prop id is treated as an error and throws
			// instead of returning null.
			throw(new Exception("can not find props "+id));
		}
		return vo;
	}
	
	/// <summary>
	/// Concatenates the groups in the order of types. A type given twice adds its props twice;
	/// unknown types add nothing.
	/// </summary>
	public List<PropsVO> GetPropsWithType(List<int> types)
	{
		List<PropsVO> vos = new List<PropsVO>();
		List<PropsVO> voTypeList;
		foreach (int type in types)
		{
			if (propsTypeDic.TryGetValue(type, out voTypeList))
			{
				vos.AddRange(voTypeList);
			}
		}
		return vos;
	}
	
	/// <summary>
	/// Returns a new list, empty for an unknown type, so callers can change it without affecting
	/// propsTypeDic.
	/// </summary>
	public List<PropsVO> GetPropsWithType(int type)
	{
		List<PropsVO> vos = new List<PropsVO>();
		List<PropsVO> voTypeList;
		if (propsTypeDic.TryGetValue(type, out voTypeList))
		{
			vos.AddRange(voTypeList);
		}
		
		return vos;
	}
	
	public List<PropsVO> GetPropsWithSupplier(int sID)
	{
		List<PropsVO> vos = new List<PropsVO>();
		List<PropsVO> voTypeList;
		if (propsSupplierDic.TryGetValue(sID, out voTypeList))
		{
			vos.AddRange(voTypeList);
		}
		
		return vos;
	}
	
	/// <summary>
	/// Only props with a negative supplierID are indexed here. A level lookup never returns props
	/// with a positive or zero supplierID.
	/// </summary>
	public List<PropsVO> GetPropsWithNoSupplierLevel(int level)
	{
		List<PropsVO> vos = new List<PropsVO>();
		List<PropsVO> voTypeList;
		if (propsNoSupplierWithLevelDic.TryGetValue(level, out voTypeList))
		{
			vos.AddRange(voTypeList);
		}
		
		return vos;
	}

	//这些是运行时常用的静态config内容，故单独封装
	public static int defaultStartTime 
	{
		get
		{
			// Each of these properties indexes configDic directly. A missing key throws
			// KeyNotFoundException, and a call before LoadConfig throws NullReferenceException.
			return GetInstance().configDic["defaultStartTime"];
		}
	}

	public static int defaultMoney
	{
		get
		{
			return GetInstance().configDic["defaultMoney"];
		}
	}

	public static int defaultCoin
	{
		get
		{
			// Reads the "defaultStamp" key; the config asset has no lookup under "defaultCoin".
			return GetInstance().configDic["defaultStamp"];
		}
	}

	public static int storeBasePop 
	{
		get
		{
			return GetInstance().configDic["storeBasePop"];
		}
	}

	public static int storeBaseCapacity
	{
		get
		{
			return GetInstance().configDic["storeBaseCapacity"];
		}
	}

	public static int defaultClerkCount
	{
		get
		{
			return GetInstance().configDic["defaultClerkCount"];
		}
	}

	/// <summary>
	/// Writes a C# source file declaring one public const int per clerk preference, named vo.name
	/// with value vo.id and with vo.desc as its summary. Each name must be a distinct, valid C#
	/// identifier for the generated class to compile.
	/// </summary>
	public void CreateClerkPreferenceUtility()
	{
		 string outputContent = "public class ClerkPreferenceUtility {info\n}\n";
		string infoContent = string.Empty;
		foreach (ClerkPreferenceVO vo in clerkPreferenceDic.Values)
		{
			infoContent += "\n\n    /// <summary>\n\t/// " + vo.desc + "\n\t/// </summary>\n    public const int "+ vo.name + " = " + vo.id+";";
		}
		// The template's single "info" placeholder is replaced by the accumulated members, in
		// clerkPreferenceDic enumeration order.
		outputContent = outputContent.Replace("info", infoContent);
		string path = Application.dataPath + "/Scripts/Utility/ClerkPreferenceUtility.cs";
		// FileMode.Create creates the file or truncates an existing one, so any previous
		// ClerkPreferenceUtility.cs is overwritten.
		FileStream fs=new FileStream(path,FileMode.Create);
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(outputContent);
		fs.Write(bytes,0,bytes.Length);
		fs.Flush();
		fs.Close();
		fs.Dispose();
	}
}
