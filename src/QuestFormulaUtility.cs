/*
 * Scores the props on display against a quest's wanted attributes. Each request id draws a random
 * target value for its attribute type from the config range. Every on-case prop then gets a 0–100
 * closeness score per attribute, stored next to its id. The list is cut to a random 2–5 entries.
 * GetOnCaseProps supplies the candidates and is also used on its own by visitor behaviors.
 */
using System.Collections.Generic;

using UnityEngine;

public class QuestFormulaUtility {
	public QuestFormulaUtility() {
    }

    /// <summary>
    /// 获得任务推荐书籍
    /// </summary>
    public static List<Dictionary<string, int>> GetQuestRecommendProps(ClerkData cDA, QuestData qDA) {
        ConfigManager cfgMgr = ConfigManager.GetInstance();

        // Keyed by attType. Dictionary.Add throws if two requests in the quest share an attType.
        // The int Random.Range excludes value2, so targets run from value1 to value2 - 1.
        Dictionary<int, int> recommendDic = new Dictionary<int, int>();
        foreach (var id in qDA.requestList) {
            var reVO = cfgMgr.GetRequestVO(id);
            recommendDic.Add(reVO.attType, Random.Range(reVO.value1, reVO.value2));
        }

        var onCaseProps = GetOnCaseProps();
        var props = new List<Dictionary<string, int>>();
        foreach (var onCase in onCaseProps) {
            Dictionary<string, int> prop = new Dictionary<string, int>();
            prop["pID"] = onCase.id;
            var pVO = cfgMgr.GetPropsVO(onCase.id);
            foreach (var key in recommendDic.Keys) {
                var recommend = recommendDic[key];
                var score = 0;
                // Keys 1–4 read a raw attribute. Keys 11–14 give audience[n] as a whole percentage
                // of audience[1..4] combined: audience 30, 10, 40, 20 gives key 13 a score of 40.
                // Any other key leaves the score at 0.
                switch (key) {
                    case 1:
                        score = pVO.price;
                        break;
                    case 2:
                        score = pVO.heat;
                        break;
                    case 3:
                        score = pVO.appearance;
                        break;
                    case 4:
                        score = pVO.quality;
                        break;
                    case 11:
                        score = (int)((pVO.audience[1] / (float)(pVO.audience[1] + pVO.audience[2] + pVO.audience[3] + pVO.audience[4])) * 100);
                        break;
                    case 12:
                        score = (int)((pVO.audience[2] / (float)(pVO.audience[1] + pVO.audience[2] + pVO.audience[3] + pVO.audience[4])) * 100);
                        break;
                    case 13:
                        score = (int)((pVO.audience[3] / (float)(pVO.audience[1] + pVO.audience[2] + pVO.audience[3] + pVO.audience[4])) * 100);
                        break;
                    case 14:
                        score = (int)((pVO.audience[4] / (float)(pVO.audience[1] + pVO.audience[2] + pVO.audience[3] + pVO.audience[4])) * 100);
                        break;
                }

                if (recommend == 0) {
                    score = 100;
                } else {
                    // 100 / recommend is integer division. With recommend 40 and score 30, the
                    // result is 100 - 10*2 = 80. With recommend above 100 the factor is 0, so the
                    // score is always 100.
                    score = 100 - Mathf.Abs(recommend - score) * (100 / recommend);
                    score = Mathf.Clamp(score, 0, 100);
                }

                // Attribute keys are stored as strings such as "3", in the same dictionary as
                // "pID".
                prop[key + string.Empty] = score;
            }
            props.Add(prop);
        }

        // The int Random.Range gives 2 to 5. If there are fewer props than that, all are kept.
        // Otherwise the first sz in dictionary value order remain.
        var sz = Random.Range(2, 6);
        if (sz < props.Count) {
            props.RemoveRange(sz, props.Count - sz);
        }

        return props;
    }

    /// <summary>
    /// Copies the dictionary values so removal leaves the source untouched. It walks backwards so
    /// indices stay valid while removing. Only props that are signed and have a non-empty
    /// caseBoxPos remain.
    /// </summary>
    public static List<StorePropsInfoData> GetOnCaseProps() {
        var gameMgr = GameManager.GetInstance();
        List<StorePropsInfoData> onCaseProps = new List<StorePropsInfoData>(gameMgr.GetStorePropsInfoDic().Values);
        for (int i = onCaseProps.Count - 1; i >= 0; i--) {
            var spData = onCaseProps[i];
            if (!spData.isSign || spData.caseBoxPos == string.Empty) {
                onCaseProps.Remove(spData);
            }
        }

        return onCaseProps;
    }
}
