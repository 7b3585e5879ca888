/*
 * Builds and scores store clerks. It rolls new hiring candidates with random portrait and body
 * art, level, education, six attributes and salary, and gives each one starting skill. It levels
 * clerks up from experience. It turns attributes into task times, move speed, stamina changes,
 * outcome weights, rank labels and sort comparisons. Every member is static and holds no state of
 * its own: candidate generation reads config tables from the ConfigManager singleton and current
 * clerks from the GameManager singleton, and skill picking fills each clerk's skills and
 * cantSkills lists in place.
 */
using UnityEngine;
using System.Collections.Generic;
public class ClerkFormulaUtility {
    /// <summary>
    /// Returns a fixed preset clerk at level 6, education level 2 and type 3, with every attribute
    /// at 50 and salary 5. Unlike the random builders it uses head "mh1" and body "mb1", which
    /// those builders never draw. It leaves cantSkills and isNew at whatever a new ClerkData holds.
    /// </summary>
    public static ClerkData Get李狗蛋Data()
    {
        ClerkData clerkDA = new ClerkData ();
        clerkDA.name = "李狗蛋";
        clerkDA.headAssets = "mh1";
        clerkDA.bodyAssets = "mb1";
        clerkDA.lv = 6;
        // baseLV keeps the starting level. UpgradeClerk later raises lv but never changes baseLV,
        // so the two differ once a clerk levels up.
        clerkDA.baseLV =  clerkDA.lv;
        clerkDA.eduLV = 2;
        clerkDA.eduType = 3;
        clerkDA.missionId = -1;
        clerkDA.missionTime = 0;
        clerkDA.hp = 1000;
        clerkDA.mood = 50;
        clerkDA.eloq = 50;
        clerkDA.cashier = 50;
        clerkDA.speed = 50;
        clerkDA.arrange = 50;
        clerkDA.carry = 50;
        clerkDA.restock = 50;
        clerkDA.skillMaxCount = 3;
        clerkDA.skills = new List<int> ();
        clerkDA.salary = 5;
        clerkDA.defaultSalary = 5;
        return clerkDA;
    }
    //获取多个员工的数据 (source 1 广告宣传 2 店长的朋友 3 人才市场 4 人脉关系)
    public static List<ClerkData> CreateClerkDataList(int source)
    {
        // UnityEngine's integer Random.Range excludes its upper bound, so a batch has 3 or 4
        // candidates.
        int randomNum = Random.Range(3, 5);
        List<ClerkData> clerkDataList = new List<ClerkData> ();
        // Collects the heads already handed out in this batch, so each later candidate in the same
        // call avoids them as well as heads of existing clerks.
        List<string> headList = new List<string>();
        while (randomNum > 0) {
            randomNum--;
            ClerkData newClerkData = ClerkFormulaUtility.CreateClerkDataWithSource(source, headList);
            headList.Add(newClerkData.headAssets);
            clerkDataList.Add (newClerkData);
        }
        return clerkDataList;
    }
    //(source 1 广告宣传 2 店长的朋友 3 人才市场 4 人脉关系 5 区域经理)
    public static ClerkData CreateClerkDataWithSource(int source, List<string> usedHeadList)
    {
        // The source-specific config supplies the level and education rolls below. Source 5 is
        // accepted here but is not listed for the batch method above.
        ClerkInitVO initVO = BaseSingle<ConfigManager>.GetInstance().GetClerkInitVO(source);
        int eduType = 0;
        Dictionary<int, ClerkAttribVO> classAttribDic = BaseSingle<ConfigManager> .GetInstance().clerkAttribDic;
        // Rolls a value from 1 to Count inclusive. It works only if the attribute dictionary's
        // keys run 1..Count; any gap makes the indexer on the next line throw
        // KeyNotFoundException.
        eduType = Random.Range(0, classAttribDic.Count) + 1;
        ClerkAttribVO classVO = classAttribDic [eduType];
        ClerkData clerkDA = new ClerkData ();
        clerkDA.name = BaseSingle<ConfigManager>.GetInstance().GetRandomClrekName();
        // The loop below adds 47 down to 2, giving 46 head candidates "mh2" to "mh47".
        int headMax = 47;
        int bodyMax = 6;
        string headAssets = string.Empty;
        List<string> headUserAssets = GetUsedHeadAssets();
        // The in-use list is the union of heads on hired and out clerks plus this batch's heads.
        // Duplicates are harmless because only membership is tested.
        headUserAssets.AddRange(usedHeadList);
        List<int> headIndexList = new List<int>();
        while (headMax > 1) {
            headIndexList.Add(headMax);
            headMax--;
        }
        // Draws candidates at random without replacement and stops at the first head not in use.
        // If every head is taken, the loop runs out and the last one drawn is kept, so two clerks
        // can then share a head.
        while (headIndexList.Count > 0)
        {
            headMax = headIndexList[Random.Range(0, headIndexList.Count)];
            headIndexList.Remove(headMax);
            headAssets = "mh" + headMax;
            if (headUserAssets.IndexOf(headAssets) == -1)
            {
                break;
            }
        }
        clerkDA.headAssets = headAssets;
        // Picks a body from "mb2" to "mb6". The upper bound is bodyMax+1 because the integer Range
        // excludes it.
        clerkDA.bodyAssets = "mb"+Random.Range(2, bodyMax+1) + string.Empty;
        clerkDA.lv = initVO.GetRandomLevel ();
        clerkDA.baseLV = clerkDA.lv;
        clerkDA.eduLV = initVO.GetRandomEdu ();
        clerkDA.eduType = eduType;
        clerkDA.missionId = -1;
        clerkDA.missionTime = 0;
        // These are per-class weights from config. Each of the six attributes below is 100 ×
        // weight × level factor × education factor × a random 0.8–1.2 multiplier.
        float eloqValue = classVO.eloq;
        float cashierValue = classVO.cashier;
        float speedValue = classVO.speed;
        float arrangeValue = classVO.arrange;
        float carryValue = classVO.carry;
        float restockValue = classVO.restock;
        float baseValue = 100;
        float lvValue = 1;
        float eduValue = 1;
        // The level factor rises by 0.1 per level, from 0.3 at level 1 to 0.8 at level 6. Any
        // other level, including 0 or anything above 6, uses 1.
        if (clerkDA.lv == 1) {
            lvValue = 0.3f;
        } else if (clerkDA.lv == 2) {
            lvValue = 0.4f;
        } else if (clerkDA.lv == 3) {
            lvValue = 0.5f;
        } else if (clerkDA.lv == 4) {
            lvValue = 0.6f;
        } else if (clerkDA.lv == 5) {
            lvValue = 0.7f;
        } else if (clerkDA.lv == 6) {
            lvValue = 0.8f;
        } else {
            lvValue = 1f;
        }
        // Education levels 1, 2 and 3 give 0.7, 0.9 and 1.1. Any other value leaves the factor at
        // 1.
        if (clerkDA.eduLV == 1) {
            eduValue = 0.7f;
        } else if (clerkDA.eduLV == 2) {
            eduValue = 0.9f;
        } else if (clerkDA.eduLV == 3) {
            eduValue = 1.1f;
        }
        // Worked example: weight 1.0 at level 3 (0.5) with education 2 (0.9) and a roll of 1.0
        // gives 100×1×0.5×0.9 = 45. The int cast truncates toward zero.
        clerkDA.eloq = (int)(baseValue*eloqValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        clerkDA.cashier = (int)(baseValue*cashierValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        clerkDA.speed = (int)(baseValue*speedValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        clerkDA.arrange = (int)(baseValue*arrangeValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        clerkDA.carry = (int)(baseValue*carryValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        clerkDA.restock = (int)(baseValue*restockValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        int sum = clerkDA.eloq + clerkDA.cashier + clerkDA.speed + clerkDA.arrange + clerkDA.carry + clerkDA.restock;
        // The salary is 60% of the attribute total above 120, with a minimum of 5. A total of 300
        // gives (300−120)×0.6 = 108. A total of 125 gives 3, which is raised to 5.
        clerkDA.salary = (int)((sum-120) * 0.6f);
        if (clerkDA.salary < 5) {
            clerkDA.salary = 5;
        }
        clerkDA.defaultSalary = clerkDA.salary;
        // Rolls 2 to 6. AddClerkSkill does not read this value.
        clerkDA.skillMaxCount = Random.Range (2, 7);
        clerkDA.skills = new List<int> ();
        // cantSkills must be a non-null list before AddClerkSkill runs, because that method reads
        // and extends it.
        clerkDA.cantSkills = new List<int> ();
        // Adds exactly one starting skill unless every configured skill is already barred.
        AddClerkSkill (clerkDA);
        clerkDA.hp = 1000;
        // Mood starts between 20 and 79 inclusive.
        clerkDA.mood = Random.Range(20, 80);
        clerkDA.isNew = true;
        return clerkDA;
    }
    //依据学历类型创建数据
    public static ClerkData CreateClerkDataWithEduType(int eduType)
    {
        Dictionary<int, ClerkAttribVO> classAttribDic = BaseSingle<ConfigManager> .GetInstance().clerkAttribDic;
        ClerkAttribVO classVO = classAttribDic [eduType];
        ClerkData clerkDA = new ClerkData ();
        clerkDA.name = BaseSingle<ConfigManager> .GetInstance().GetRandomClrekName();
        int headMax = 47;
        int bodyMax = 6;
        string headAssets = string.Empty;
        // Only existing clerks' heads are avoided here. There is no batch list, so two clerks
        // built by back-to-back calls can share a head until they join the game's clerk
        // collections.
        List<string> headUserAssets = GetUsedHeadAssets();
        List<int> headIndexList = new List<int>();
        while (headMax > 1) {
            headIndexList.Add(headMax);
            headMax--;
        }
        while (headIndexList.Count > 0)
        {
            headMax = headIndexList[Random.Range(0, headIndexList.Count)];
            headIndexList.Remove(headMax);
            headAssets = "mh" + headMax;
            if (headUserAssets.IndexOf(headAssets) == -1)
            {
                break;
            }
        }
        clerkDA.headAssets = headAssets;
        clerkDA.bodyAssets = "mb"+Random.Range(2, bodyMax+1) + string.Empty;
        // Level and education are fixed at 1, so the education branch below always takes the 0.85
        // case.
        clerkDA.lv = 1;
        clerkDA.baseLV = clerkDA.lv;
        clerkDA.eduLV = 1;
        clerkDA.eduType = eduType;
        clerkDA.missionId = -1;
        clerkDA.missionTime = 0;
        float eloqValue = classVO.eloq;
        float cashierValue = classVO.cashier;
        float speedValue = classVO.speed;
        float arrangeValue = classVO.arrange;
        float carryValue = classVO.carry;
        float restockValue = classVO.restock;
        float baseValue = 320;
        if (clerkDA.eduLV == 1) {
            baseValue *= 0.85f;
        } else if (clerkDA.eduLV == 2) {
            baseValue *= 1.0f;
        } else if (clerkDA.eduLV == 3) {
            baseValue *= 1.15f;
        }
        // With education level 1: 320 × 0.85 = 272, and 272 / 6 ≈ 45.33 per attribute.
        float perValue = baseValue/6;
        // Each attribute is level × perValue × class weight × a 0.15–0.25 roll. With weight 1.0
        // that is 1 × 45.33 × 0.15 to 0.25, about 6.8 to 11.3, which truncates to 6–11.
        clerkDA.eloq = (int)(clerkDA.lv*perValue*eloqValue*Random.Range(0.15f, 0.25f));
        clerkDA.cashier = (int)(clerkDA.lv*perValue*cashierValue*Random.Range(0.15f, 0.25f));
        clerkDA.speed = (int)(clerkDA.lv*perValue*speedValue*Random.Range(0.15f, 0.25f));
        clerkDA.arrange = (int)(clerkDA.lv*perValue*arrangeValue*Random.Range(0.15f, 0.25f));
        clerkDA.carry = (int)(clerkDA.lv*perValue*carryValue*Random.Range(0.15f, 0.25f));
        clerkDA.restock = (int)(clerkDA.lv*perValue*restockValue*Random.Range(0.15f, 0.25f));
        clerkDA.skillMaxCount = Random.Range (2, 7);
        clerkDA.skills = new List<int> ();
        clerkDA.cantSkills = new List<int> ();
        AddClerkSkill (clerkDA);

        // The added amount is 16 × level × roll × 2^(education−1). At level 1 and education 1 this
        // is 16 × 0.8 to 1.2, which truncates to 12–19 and is added to the salary a new ClerkData
        // starts with. defaultSalary then copies the result.
        clerkDA.salary += (int)(2 * clerkDA.lv * Random.Range(0.8f, 1.2f) * 8 *Mathf.Pow(2, clerkDA.eduLV-1) * 0.5f * 2);
        clerkDA.defaultSalary = clerkDA.salary;
        clerkDA.hp = 1000;
        clerkDA.mood = Random.Range(20, 80);
        clerkDA.isNew = true;
        return clerkDA;
    }
    //升级计算基础属性方法
    public static void AddLevelUpValue(ClerkData cDA)
    {
        // The class type stored on the clerk picks the weight row, so the clerk keeps its class
        // profile across levels.
        ClerkAttribVO classVO = BaseSingle<ConfigManager> .GetInstance().GetClerkAttribVO(cDA.eduType);
        float eloqValue = classVO.eloq;
        float cashierValue = classVO.cashier;
        float speedValue = classVO.speed;
        float arrangeValue = classVO.arrange;
        float carryValue = classVO.carry;
        float restockValue = classVO.restock;
        float baseValue = 100;
        float lvValue = 1;
        float eduValue = 1;
        if (cDA.lv == 1) {
            lvValue = 0.3f;
        } else if (cDA.lv == 2) {
            lvValue = 0.4f;
        } else if (cDA.lv == 3) {
            lvValue = 0.5f;
        } else if (cDA.lv == 4) {
            lvValue = 0.6f;
        } else if (cDA.lv == 5) {
            lvValue = 0.7f;
        } else if (cDA.lv == 6) {
            lvValue = 0.8f;
        } else {
            lvValue = 1f;
        }
        if (cDA.eduLV == 1) {
            eduValue = 0.7f;
        } else if (cDA.eduLV == 2) {
            eduValue = 0.9f;
        } else if (cDA.eduLV == 3) {
            eduValue = 1.1f;
        }
        cDA.eloq = (int)(baseValue*eloqValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        cDA.cashier = (int)(baseValue*cashierValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        cDA.speed = (int)(baseValue*speedValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        cDA.arrange = (int)(baseValue*arrangeValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        cDA.carry = (int)(baseValue*carryValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        cDA.restock = (int)(baseValue*restockValue*lvValue*eduValue*Random.Range(0.8f, 1.2f));
        int sum = cDA.eloq + cDA.cashier + cDA.speed + cDA.arrange + cDA.carry + cDA.restock;
        // Only defaultSalary is recalculated here, with no minimum of 5 and no change to salary.
        // After a level-up the ratio read by Get员工薪资状态加成 shifts.
        cDA.defaultSalary = (int)((sum-120) * 0.6f);
        // Each level gained adds at most one skill that is not barred by cantSkills. A clerk built
        // without cantSkills cannot pass through here.
        AddClerkSkill (cDA);
    }

    //升级计算等级方法
    public static void UpgradeClerk(ClerkData cDA)
    {
        // Example: level 1 with 35 exp pays 10 to reach level 2 with 25 left, then pays 20 to
        // reach level 3 with 5 left. It stops there because 5 < 40.
        while (cDA.exp >= GetLevelUpExp(cDA.lv)) {
            // At level 6 GetLevelUpExp returns 0, so the loop condition is always true. This break
            // is what ends the loop.
            if (cDA.lv >= 6) {
                break;
            }
            // The threshold is read again before lv is incremented, so the cost subtracted belongs
            // to the level being left.
            cDA.exp -= GetLevelUpExp (cDA.lv);
            cDA.lv++;
            AddLevelUpValue (cDA);
            cDA.RefresStateAbliltyPlus ();
        }
    }
    public static int GetLevelUpExp(int lv)
    {
        switch (lv)
        {
            case 1:
                return 10;
            case 2:
                return 20;
            case 3:
                return 40;
            case 4:
                return 80;
            case 5:
                return 100;
            default:
                break;
        }
        return 0;
    }

    public static int AddExpOnOneDay(int lv)
    {
        return 50;
    }
    public static int ClerkPaymentAddExp()
    {
        return 25;
    }
    public static int ClerkBuildingCaseAddExp()
    {
        return 200;
    }
    public static int ClerkOpenPropsBoxAddExp()
    {
        return 100;
    }
    public static int ClerkShelvesAddExp()
    {
        return 5;
    }
    public static int ClerkDischargeCargoAddExp()
    {
        return 100;
    }

    public static int GetClerkSignCost(ClerkData cDA)
    {
        return 0;
    }

    public static List<string> GetUsedHeadAssets()
    {
        List<string> nameList = new List<string> ();

        Dictionary<int, ClerkData> clerkDataDict = BaseSingle<GameManager>.GetInstance().GetClerkDic ();
        foreach (ClerkData clerkDA in clerkDataDict.Values) {
            nameList.Add (clerkDA.headAssets);
        }

        List<ClerkData> nowClerkList = BaseSingle<GameManager>.GetInstance().GetOutClerkList();
        if (null != nowClerkList)
        {
            foreach (ClerkData clerkDA in nowClerkList) {
                nameList.Add (clerkDA.headAssets);
            }
        }
        return nameList;
    }

    //为员工添加技能
    public static void AddClerkSkill(ClerkData clekDA)
    {
        // Copies the config keys so the removals below do not alter the shared dictionary.
        List<int> skillKeys = new List<int> (BaseSingle<ConfigManager>.GetInstance ().clerkPreferenceDic.Keys);
        while (skillKeys.Count > 0) {
            // Drawing without replacement means each key is tried at most once, so the loop ends
            // after at most Count iterations.
            int skillID = skillKeys [Random.Range (0, skillKeys.Count)];
            skillKeys.Remove (skillID);
            if (clekDA.cantSkills.IndexOf (skillID) == -1) {
                clekDA.skills.Add (skillID);
                ClerkPreferenceVO prefVO = BaseSingle<ConfigManager>.GetInstance ().GetClerkPreferenceVO (skillID);
                clekDA.cantSkills.Add (skillID);
                // Barring the chosen skill and its mutually exclusive skills is what stops later
                // level-ups from adding a duplicate or a conflicting skill.
                clekDA.cantSkills.AddRange (prefVO.mutex);
                break;
            }
        }
    }
    //将学历类型转换成文字
    public static string EduToString(ClerkData cDA)
    {
        string eduStr = string.Empty;
        if (cDA.eduLV == 1) {
            eduStr = "<color=#00FFDE>野鸡大学</color>";
        } else if (cDA.eduLV == 2) {
            eduStr = "<color=#FFFC00>普通大学</color>";
        } else if (cDA.eduLV == 3) {
            eduStr = "<color=#FF8A00>名牌大学</color>";
        } else {
            eduStr = "垃圾大学";
        }
        return eduStr;
    }
    //将整数属性值转换成等级
    public static string ClerkScoreRank(int score)
    {
        if (score >= 0 && score < 21) {
            return "<color=#00FFDE>F</color>";
        }
        if (score >= 21 && score < 41) {
            return "<color=#00FF00>E</color>";
        }
        if (score >= 41 && score < 61) {
            return "<color=#BAFF00>D</color>";
        }
        if (score >= 61 && score < 81) {
            return "<color=#FFFC00>C</color>";
        }
        if (score >= 81 && score < 101) {
            return "<color=#FFCC00>B</color>";
        }
        if (score >= 101 && score < 121) {
            return "<color=#FF8A00>A</color>";
        }
        if (score >= 121 && score < 141) {
            return "<color=#FF0000>S</color>";
        }
        if (score >= 141 && score < 161) {
            return "<color=#FF0000>SS</color>";
        }
        if (score >= 161) {
            return "<color=#FF0000>SSS</color>";
        }
        return "<color=#FFFFFF>-</color>";
    }
    //给字符串上等级颜色
    public static string AddClerkScoreRankColor(int score, string str)
    {
        if (score >= 0 && score < 21) {
            return "<color=#00FFDE>"+str+"</color>";
        }
        if (score >= 21 && score < 41) {
            return "<color=#00FF00>"+str+"</color>";
        }
        if (score >= 41 && score < 61) {
            return "<color=#BAFF00>"+str+"</color>";
        }
        if (score >= 61 && score < 81) {
            return "<color=#FFFC00>"+str+"</color>";
        }
        if (score >= 81 && score < 101) {
            return "<color=#FFCC00>"+str+"</color>";
        }
        if (score >= 101 && score < 121) {
            return "<color=#FF8A00>"+str+"</color>";
        }
        if (score >= 121 && score < 141) {
            return "<color=#FF0000>"+str+"</color>";
        }
        if (score >= 141 && score < 161) {
            return "<color=#FF0000>"+str+"</color>";
        }
        if (score >= 161) {
            return "<color=#FF0000>"+str+"</color>";
        }
        return "<color=#FFFFFF>"+str+"</color>";
    }
    //返回员工在商店里的运动速度
    public static float StoreClerkMoveSpeed(ClerkData clerkDA)
    {
        // Base speed is Speed × 2 + 100; Speed 50 gives 200. Skill 3 doubles it and skill 9 halves
        // it, so holding both leaves it unchanged.
        float speed = clerkDA.Speed * 2 + 100;
        if (clerkDA.skills.IndexOf (3) != -1) {
            speed *= 2;
        }
        if (clerkDA.skills.IndexOf (9) != -1) {
            speed *= 0.5f;
        }
        return speed;
    }
    //店长计算付款所需要的时间
    public static float StoreClerkPaymentTime(ClerkData clerkDA)
    {
        float time = 15.0f;
        // Cashier is banded in steps of 20, and each band cuts 0.2 from 2 down to 0.4 at 161 and
        // above. Example: Cashier 70 gives 1.4, and skill 2 halves that to 0.7. A Cashier of 0 or
        // below keeps 15.
        int cVa = clerkDA.Cashier;
        if (cVa >= 1 && cVa <= 20) {
            time = 2;
        } else if (cVa >= 21 && cVa <= 40) {
            time = 1.8f;
        } else if (cVa >= 41 && cVa <= 60) {
            time = 1.6f;
        } else if (cVa >= 61 && cVa <= 80) {
            time = 1.4f;
        } else if (cVa >= 81 && cVa <= 100) {
            time = 1.2f;
        } else if (cVa >= 101 && cVa <= 120) {
            time = 1.0f;
        } else if (cVa >= 121 && cVa <= 140) {
            time = 0.8f;
        } else if (cVa >= 141 && cVa <= 160) {
            time = 0.6f;
        } else if (cVa >= 161) {
            time = 0.4f;
        }

        // The two multipliers are applied one after the other, so a clerk with both skill 2 and
        // skill 8 is back at the banded time.
        if (clerkDA.skills.IndexOf (2) != -1) {
            time *= 0.5f;
        }
        if (clerkDA.skills.IndexOf (8) != -1) {
            time *= 2f;
        }
        return time;
    }
    /// <summary>
    /// The WX payment time is a flat 1 and does not depend on any clerk.
    /// </summary>
    public static float StoreWXPaymentTime()
    {
        return 1.0f;
    }
    //店长计算卸货所需的时间
    public static float StoreClerkDischargeCargoTime(ClerkData clerkDA)
    {
        // 15 is kept only when Carry is 0 or below.
        float time = 15.0f;
        int cVa = clerkDA.Carry;
        if (cVa >= 1 && cVa <= 20) {
            time = 6;
        } else if (cVa >= 21 && cVa <= 40) {
            time = 5.5f;
        } else if (cVa >= 41 && cVa <= 60) {
            time = 5.0f;
        } else if (cVa >= 61 && cVa <= 80) {
            time = 4.5f;
        } else if (cVa >= 81 && cVa <= 100) {
            time = 4.0f;
        } else if (cVa >= 101 && cVa <= 120) {
            time = 3.5f;
        } else if (cVa >= 121 && cVa <= 140) {
            time = 3.0f;
        } else if (cVa >= 141 && cVa <= 160) {
            time = 2.5f;
        } else if (cVa >= 161) {
            time = 2.0f;
        }
        // Skill 5 halves the discharge time and skill 11 doubles it; with both skills the banded
        // time is unchanged.
        if (clerkDA.skills.IndexOf (5) != -1) {
            time *= 0.5f;
        }
        if (clerkDA.skills.IndexOf (11) != -1) {
            time *= 2f;
        }
        return time;
    }

    //店长计算上架所需的时间
    public static float StoreClerkShelvesSpeed(ClerkData clerkDA)
    {
        float cs = 15.0f;
        int cVa = clerkDA.Restock;
        if (cVa >= 1 && cVa <= 20) {
            cs = 40;
        } else if (cVa >= 21 && cVa <= 40) {
            cs = 36;
        } else if (cVa >= 41 && cVa <= 60) {
            cs = 32;
        } else if (cVa >= 61 && cVa <= 80) {
            cs = 28;
        } else if (cVa >= 81 && cVa <= 100) {
            cs = 24;
        } else if (cVa >= 101 && cVa <= 120) {
            cs = 20;
        } else if (cVa >= 121 && cVa <= 140) {
            cs = 16;
        } else if (cVa >= 141 && cVa <= 160) {
            cs = 12;
        } else if (cVa >= 161) {
            cs = 8;
        }

        // Example: Restock 90 gives a rate of 24 and a time of about 4.17. Skill 10 halves it to
        // about 2.08, and skill 4 doubles it. A Restock of 0 or below keeps 15, so 100/15 ≈ 6.67.
        float time = 100/cs;
        if (clerkDA.skills.IndexOf (10) != -1) {
            time *= 0.5f;
        }
        if (clerkDA.skills.IndexOf (4) != -1) {
            time *= 2f;
        }
        return time;
    }
    //店长计算建造陈列柜所需的时间
    public static float StoreCaseBuildingTime()
    {
        return 100f;
    }
    //店长计算开礼包所需的时间
    public static float StoreOpenBoxTime()
    {
        return 50f;
    }
    //店长计算建造速度是否加倍   只计算基础速度
    public static float StoreClerkBuildingSpeed(ClerkData clerkDA)
    {
        float cs = 15.0f;

        int cVa = clerkDA.Arrange;
        if (cVa >= 1 && cVa <= 20) {
            cs = 40;
        } else if (cVa >= 21 && cVa <= 40) {
            cs = 36;
        } else if (cVa >= 41 && cVa <= 60) {
            cs = 32;
        } else if (cVa >= 61 && cVa <= 80) {
            cs = 28;
        } else if (cVa >= 81 && cVa <= 100) {
            cs = 24;
        } else if (cVa >= 101 && cVa <= 120) {
            cs = 20;
        } else if (cVa >= 121 && cVa <= 140) {
            cs = 16;
        } else if (cVa >= 141 && cVa <= 160) {
            cs = 12;
        } else if (cVa >= 161) {
            cs = 8;
        }
        
        float time = 100/cs;
        if (clerkDA.skills.IndexOf (12) != -1) {
            time *= 0.5f;
        }
        if (clerkDA.skills.IndexOf (6) != -1) {
            time *= 2f;
        }
        return time;
    }

    //获取员工执行任务完成的奖励经验
    public static int ClerkMissionCompleteExp()
    {
        return 10;
    }

    /// <summary>
    /// Returns five equal weights of 10 for keys 0–4 whatever the ability is. Each call builds a
    /// new dictionary, so callers may change it.
    /// </summary>
    public static Dictionary<int, int> Get挖掘优秀人才Rate(int ability)
    {
        Dictionary<int, int> dict = new Dictionary<int, int>{
            {0, 10},{1, 10},{2, 10},{3, 10},{4, 10}
        };
        return dict;
    }
    
    public static Dictionary<int, int> Get签约明星商品Rate(int ability)
    {
        Dictionary<int, int> dict = new Dictionary<int, int> ();
        if (ability >= 1 && ability <= 20) {
            dict [0] = 70;
            dict [1] = 25;
            dict [2] = 5;
            dict [3] = 0;
        } else if (ability >= 21 && ability <= 40) {
            dict [0] = 60;
            dict [1] = 35;
            dict [2] = 5;
            dict [3] = 0;
        } else if (ability >= 41 && ability <= 60) {
            dict [0] = 50;
            dict [1] = 38;
            dict [2] = 10;
            dict [3] = 2;
        } else if (ability >= 61 && ability <= 80) {
            dict [0] = 40;
            dict [1] = 47;
            dict [2] = 10;
            dict [3] = 3;
        } else if (ability >= 81 && ability <= 100) {
            dict [0] = 30;
            dict [1] = 51;
            dict [2] = 15;
            dict [3] = 4;
        } else if (ability >= 101 && ability <= 120) {
            dict [0] = 20;
            dict [1] = 60;
            dict [2] = 15;
            dict [3] = 5;
        } else if (ability >= 121 && ability <= 140) {
            dict [0] = 10;
            dict [1] = 64;
            dict [2] = 20;
            dict [3] = 6;
        } else if (ability >= 141 && ability <= 160) {
            dict [0] = 5;
            dict [1] = 63;
            dict [2] = 25;
            dict [3] = 7;
        } else if (ability >= 161) {
            dict [0] = 5;
            dict [1] = 52;
            dict [2] = 35;
            dict [3] = 8;
        }
        return dict;
    }

    public static Dictionary<int, int> Get寻找高级设施Rate(int ability)
    {
        Dictionary<int, int> dict = new Dictionary<int, int> ();
        if (ability >= 1 && ability <= 20) {
            dict [0] = 50;
            dict [1] = 35;
            dict [2] = 10;
            dict [3] = 5;
        } else if (ability >= 21 && ability <= 40) {
            dict [0] = 40;
            dict [1] = 35;
            dict [2] = 15;
            dict [3] = 5;
        } else if (ability >= 41 && ability <= 60) {
            dict [0] = 30;
            dict [1] = 40;
            dict [2] = 20;
            dict [3] = 10;
        } else if (ability >= 61 && ability <= 80) {
            dict [0] = 25;
            dict [1] = 40;
            dict [2] = 25;
            dict [3] = 10;
        } else if (ability >= 81 && ability <= 100) {
            dict [0] = 20;
            dict [1] = 30;
            dict [2] = 30;
            dict [3] = 20;
        } else if (ability >= 101 && ability <= 120) {
            dict [0] = 15;
            dict [1] = 30;
            dict [2] = 35;
            dict [3] = 20;
        } else if (ability >= 121 && ability <= 140) {
            dict [0] = 10;
            dict [1] = 20;
            dict [2] = 40;
            dict [3] = 30;
        } else if (ability >= 141 && ability <= 160) {
            dict [0] = 5;
            dict [1] = 20;
            dict [2] = 45;
            dict [3] = 30;
        } else if (ability >= 161) {
            dict [0] = 0;
            dict [1] = 15;
            dict [2] = 50;
            dict [3] = 35;
        }
        return dict;
    }

    public static Dictionary<int, int> Get扩展客源Rate(int ability)
    {
        Dictionary<int, int> dict = new Dictionary<int, int>{
            {0, 10},{1, 10},{2, 10},{3, 10}
        };
        return dict;
    }

    public static int Get外派成功率(int value, int fromID)
    {
        int rate = 0;
        int num = value;
        switch (fromID) {
        case 1:
        {
            return rate;
        }
        case 2:
        {
            if (num >= 1 && num <= 20) {
                rate = 0;
            } else if (num >= 21 && num <= 40) {
                rate = 0;
            } else if (num >= 41 && num <= 60) {
                rate = 0;
            } else if (num >= 61 && num <= 80) {
                rate = 0;
            } else if (num >= 81 && num <= 100) {
                rate = 0;
            } else if (num >= 101 && num <= 120) {
                rate = 0;
            } else if (num >= 121 && num <= 140) {
                rate = 0;
            } else if (num >= 141 && num <= 160) {
                rate = 0;
            } else if (num >= 161) {
                rate = 0;
            }
            return rate;
        }
        // Example: value 75 falls in the 61–80 band and gives 60. This table tops out at 95.
        case 3:
        {
            if (num >= 1 && num <= 20) {
                rate = 30;
            } else if (num >= 21 && num <= 40) {
                rate = 40;
            } else if (num >= 41 && num <= 60) {
                rate = 50;
            } else if (num >= 61 && num <= 80) {
                rate = 60;
            } else if (num >= 81 && num <= 100) {
                rate = 70;
            } else if (num >= 101 && num <= 120) {
                rate = 80;
            } else if (num >= 121 && num <= 140) {
                rate = 90;
            } else if (num >= 141 && num <= 160) {
                rate = 95;
            } else if (num >= 161) {
                rate = 95;
            }
            return rate;
        }
        // Example: value 75 gives 75, and 161 or above reaches 100.
        case 4:
        {
            if (num >= 1 && num <= 20) {
                rate = 50;
            } else if (num >= 21 && num <= 40) {
                rate = 60;
            } else if (num >= 41 && num <= 60) {
                rate = 70;
            } else if (num >= 61 && num <= 80) {
                rate = 75;
            } else if (num >= 81 && num <= 100) {
                rate = 80;
            } else if (num >= 101 && num <= 120) {
                rate = 85;
            } else if (num >= 121 && num <= 140) {
                rate = 90;
            } else if (num >= 141 && num <= 160) {
                rate = 95;
            } else if (num >= 161) {
                rate = 100;
            }
            return rate;
        }
        case 5:
        {
            return rate;
        }
        default:
            break;
        }
        return rate;
    }

    //获取任务中的技能
    public static int GetClerkAbilityWithTypeName(ClerkData clerkDA, string typeName)
    {
        switch (typeName) {
        case "eloq":
            return clerkDA.Eloq;
        case "cashier":
            return clerkDA.Cashier;
        case "speed":
            return clerkDA.Speed;
        case "restock":
            return clerkDA.Restock;
        case "carry":
            return clerkDA.Carry;
        case "arrange":
            return clerkDA.Arrange;
        default:
            break;
        }
        return 0;
    }

    //技能进度条文字表示方法
    public static string GetClerkAbilityName(string typeName)
    {
        switch (typeName) {
        case "eloq":
            return "口才";
        case "cashier":
            return "收银";
        case "speed":
            return "速度";
        case "restock":
            return "补货";
        case "carry":
            return "耐力";
        case "arrange":
            return "建造";
        default:
            break;
        }
        return string.Empty;
    }

    //获取过夜增加体力
    public static int Get过夜增加体力(ClerkData clerkDA)
    {
        int carry = clerkDA.Carry;
        int num = 0;
        if (carry > 0 && carry < 21) {
            num = 250;
        } else if (carry > 20 && carry < 41) {
            num = 300;
        } else if (carry > 40 && carry < 61) {
            num = 350;
        } else if (carry > 60 && carry < 81) {
            num = 400;
        } else if (carry > 80 && carry < 101) {
            num = 450;
        } else if (carry > 100 && carry < 121) {
            num = 500;
        } else if (carry > 120 && carry < 141) {
            num = 550;
        } else if (carry > 140 && carry < 161) {
            num = 600;
        } else if (carry > 160) {
            num = 650;
        }
        return num;
    }
    //收银减少体力
    public static int Get收银减少体力(ClerkData clerkDA)
    {
        int carry = clerkDA.Carry;
        int num = 0;
        if (carry > 0 && carry < 21) {
            num = -50;
        } else if (carry > 20 && carry < 41) {
            num = -45;
        } else if (carry > 40 && carry < 61) {
            num = -40;
        } else if (carry > 60 && carry < 81) {
            num = -35;
        } else if (carry > 80 && carry < 101) {
            num = -30;
        } else if (carry > 100 && carry < 121) {
            num = -25;
        } else if (carry > 120 && carry < 141) {
            num = -20;
        } else if (carry > 140 && carry < 161) {
            num = -15;
        } else if (carry > 160) {
            num = -10;
        }
        return num;
    }
    //上架收货减少体力
    public static int Get上架收货减少体力(ClerkData clerkDA)
    {
        int carry = clerkDA.Carry;
        int num = 0;
        if (carry > 0 && carry < 21) {
            num = -100;
        } else if (carry > 20 && carry < 41) {
            num = -90;
        } else if (carry > 40 && carry < 61) {
            num = -80;
        } else if (carry > 60 && carry < 81) {
            num = -70;
        } else if (carry > 80 && carry < 101) {
            num = -60;
        } else if (carry > 100 && carry < 121) {
            num = -50;
        } else if (carry > 120 && carry < 141) {
            num = -40;
        } else if (carry > 140 && carry < 161) {
            num = -30;
        } else if (carry > 160) {
            num = -20;
        }
        return num;
    }

    //补货减少体力
    public static int Get补货减少体力(ClerkData clerkDA)
    {
        int carry = clerkDA.Carry;
        int num = 0;
        if (carry > 0 && carry < 21) {
            num = -10;
        } else if (carry > 20 && carry < 41) {
            num = -9;
        } else if (carry > 40 && carry < 61) {
            num = -8;
        } else if (carry > 60 && carry < 81) {
            num = -7;
        } else if (carry > 80 && carry < 101) {
            num = -6;
        } else if (carry > 100 && carry < 121) {
            num = -5;
        } else if (carry > 120 && carry < 141) {
            num = -4;
        } else if (carry > 140 && carry < 161) {
            num = -3;
        } else if (carry > 160) {
            num = -2;
        }
        return num;
    }

    //布置减少体力
    public static int Get布置减少体力(ClerkData clerkDA)
    {
        int carry = clerkDA.Carry;
        int num = 0;
        if (carry > 0 && carry < 21) {
            num = -200;
        } else if (carry > 20 && carry < 41) {
            num = -180;
        } else if (carry > 40 && carry < 61) {
            num = -160;
        } else if (carry > 60 && carry < 81) {
            num = -140;
        } else if (carry > 80 && carry < 101) {
            num = -120;
        } else if (carry > 100 && carry < 121) {
            num = -100;
        } else if (carry > 120 && carry < 141) {
            num = -80;
        } else if (carry > 140 && carry < 161) {
            num = -60;
        } else if (carry > 160) {
            num = -40;
        }
        return num;
    }

    public static float Get员工状态数值加成(int state)
    {
        switch (Mathf.CeilToInt(state/20.0f)) {
        case 1:
            return -0.4f;
        case 2:
            return -0.1f;
        case 3:
            return 0.0f;
        case 4:
            return 0.1f;
        case 5:
            return 0.4f;
        default:
            break;
        }
        return 0.0f;
    }

    public static int Get员工薪资状态加成(ClerkData clerkDA)
    {
        float percent = (float)clerkDA.salary/(float)clerkDA.defaultSalary;
        if (percent >= 1.2f) {
            return 50;
        }
        if (percent <= 0.8f) {
            return -50;
        }
        return 0;
    }
    
    public static int Get员工疲劳状态加成()
    {
        return -30;
    }

    public static float Get员工疲劳数值加成()
    {
        return -0.5f;
    }

    #region 店长按能力排序
    /// <summary>
    /// A Comparison-style delegate that sorts in ascending order. Skill 13 sets a flag of 1 and
    /// skill 17 a flag of −1; if a clerk has both, the later check wins and gives −1. If either
    /// clerk is flagged, only the flags are compared and the other clerk counts as 0.
    /// </summary>
    public static int CompareClerkWithCashier(ClerkData x, ClerkData y)
    {
        float xV = 0;
        float yV = 0;

        if (x.skills.IndexOf (13) != -1) {
            xV = 1;
        }
        if (x.skills.IndexOf (17) != -1) {
            xV = -1;
        }

        if (y.skills.IndexOf (13) != -1) {
            yV = 1;
        }
        if (y.skills.IndexOf (17) != -1) {
            yV = -1;
        }

        // Raw Cashier values count only when neither clerk is flagged. Skill 2 doubles the value
        // and skill 8 halves it. Example: Cashier 60 with skill 2 gives 120 and beats an unskilled
        // 100.
        if (xV == 0 && yV == 0) {
            xV = x.Cashier;
            if (x.skills.IndexOf (2) != -1) {
                xV *= 2;
            }
            if (x.skills.IndexOf (8) != -1) {
                xV *= 0.5f;
            }
            
            yV = y.Cashier;
            if (y.skills.IndexOf (2) != -1) {
                yV *= 2;
            }
            if (y.skills.IndexOf (8) != -1) {
                yV *= 0.5f;
            }
        }
        return xV.CompareTo (yV);
    }

    /// <summary>
    /// Has no flag skills. It compares Speed after skill 9 halves and skill 3 doubles it, which
    /// matches StoreClerkMoveSpeed.
    /// </summary>
    public static int CompareClerkWithSpeed(ClerkData x, ClerkData y)
    {
        float xV = 0;
        float yV = 0;

        xV = x.Speed;
        if (x.skills.IndexOf (9) != -1) {
            xV *= 0.5f;
        }
        if (x.skills.IndexOf (3) != -1) {
            xV *= 2;
        }

        yV = y.Speed;
        if (y.skills.IndexOf (9) != -1) {
            yV *= 0.5f;
        }
        if (y.skills.IndexOf (3) != -1) {
            yV *= 2;
        }
        return xV.CompareTo (yV);
    }

    /// <summary>
    /// Follows the same pattern as the Cashier comparison. Skills 16 and 20 set the flags of 1 and
    /// −1. Otherwise Arrange is doubled by skill 6 and halved by skill 12 before comparing.
    /// </summary>
    public static int CompareClerkWithArrange(ClerkData x, ClerkData y)
    {
        float xV = 0;
        float yV = 0;
        if (x.skills.IndexOf (16) != -1) {
            xV = 1;
        }
        if (x.skills.IndexOf (20) != -1) {
            xV = -1;
        }
        
        if (y.skills.IndexOf (16) != -1) {
            yV = 1;
        }
        if (y.skills.IndexOf (20) != -1) {
            yV = -1;
        }

        if (xV == 0 && yV == 0) {
            xV = x.Arrange;
            if (x.skills.IndexOf (6) != -1) {
                xV *= 2;
            }
            if (x.skills.IndexOf (12) != -1) {
                xV *= 0.5f;
            }
            
            yV = y.Arrange;
            if (y.skills.IndexOf (6) != -1) {
                yV *= 2;
            }
            if (y.skills.IndexOf (12) != -1) {
                yV *= 0.5f;
            }
        }
        return xV.CompareTo (yV);
    }

    /// <summary>
    /// Skills 15 and 19 set the flags of 1 and −1. Otherwise Carry is doubled by skill 5 and halved
    /// by skill 11 before comparing.
    /// </summary>
    public static int CompareClerkWithCarry(ClerkData x, ClerkData y)
    {
        float xV = 0;
        float yV = 0;
        if (x.skills.IndexOf (15) != -1) {
            xV = 1;
        }
        if (x.skills.IndexOf (19) != -1) {
            xV = -1;
        }

        if (y.skills.IndexOf (15) != -1) {
            yV = 1;
        }
        if (y.skills.IndexOf (19) != -1) {
            yV = -1;
        }

        if (xV == 0 && yV == 0) {
            xV = x.Carry;
            if (x.skills.IndexOf (5) != -1) {
                xV *= 2;
            }
            if (x.skills.IndexOf (11) != -1) {
                xV *= 0.5f;
            }
            
            yV = y.Carry;
            if (y.skills.IndexOf (5) != -1) {
                yV *= 2;
            }
            if (y.skills.IndexOf (11) != -1) {
                yV *= 0.5f;
            }
        }
        return xV.CompareTo (yV);
    }

    /// <summary>
    /// Skills 14 and 18 set the flags of 1 and −1. Otherwise Restock is doubled by skill 4 and
    /// halved by skill 10 before comparing.
    /// </summary>
    public static int CompareClerkWithRestock(ClerkData x, ClerkData y)
    {
        float xV = 0;
        float yV = 0;
        if (x.skills.IndexOf (14) != -1) {
            xV = 1;
        }
        if (x.skills.IndexOf (18) != -1) {
            xV = -1;
        }

        if (y.skills.IndexOf (14) != -1) {
            yV = 1;
        }
        if (y.skills.IndexOf (18) != -1) {
            yV = -1;
        }

        if (xV == 0 && yV == 0) {
            xV = x.Restock;
            if (x.skills.IndexOf (4) != -1) {
                xV *= 2;
            }
            if (x.skills.IndexOf (10) != -1) {
                xV *= 0.5f;
            }
            
            yV = y.Restock;
            if (y.skills.IndexOf (4) != -1) {
                yV *= 2;
            }
            if (y.skills.IndexOf (10) != -1) {
                yV *= 0.5f;
            }
        }
        return xV.CompareTo (yV);
    }

    /// <summary>
    /// Has no flag skills. It compares Eloq after skill 1 doubles and skill 7 halves it.
    /// </summary>
    public static int CompareClerkWithEloq(ClerkData x, ClerkData y)
    {
        float xV = 0;
        float yV = 0;

        xV = x.Eloq;
        if (x.skills.IndexOf (1) != -1) {
            xV *= 2;
        }
        if (x.skills.IndexOf (7) != -1) {
            xV *= 0.5f;
        }
        
        yV = y.Eloq;
        if (y.skills.IndexOf (1) != -1) {
            yV *= 2;
        }
        if (y.skills.IndexOf (7) != -1) {
            yV *= 0.5f;
        }
        return xV.CompareTo (yV);
    }
    #endregion
}
