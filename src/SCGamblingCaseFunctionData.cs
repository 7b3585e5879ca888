/*
 * Resolves a gamble when a visitor leaves the case. Using the case's own gambling effect it rolls
 * a win or a loss, posts a feedback line, and applies the money or coin result. ExitCase returns
 * null when the visitor was not in visitorList; otherwise it returns a dictionary holding only the
 * nonzero results.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCGamblingCaseFunctionData : SCBaseVisitCaseFunctionData
{
	
	public SCGamblingCaseFunctionData() : base (StoreCaseFunctionType.gamblingCase) {}

	public override Dictionary<string, int> ExitCase(StoreVisitorEntity ety)
	{
		Dictionary<string, int> dic = null;

        // Remove both tests membership and takes the visitor out, so the payout runs once per
        // visitor.
        if (visitorList != null && visitorList.Remove(ety))
        {
        	slotUI.RemoveVisitor(ety.data);

			//没人了，关闭动画
			if (visitorList.Count == 0)
			{
				// The using animation is switched off only when the last visitor leaves.
				caseEtyDA.itemUI.ani_using.SetActive(false);
			}

			dic = new Dictionary<string, int>();

            VisitorVO vVO = ety.data.sviDA.vVO;

            //赌博的结果
            int feedbackNum = 0;
            int winMoney = 0;
            int loseCoin = 0;

            BaseEffectData de;
            if (caseEtyDA.TryGetSelfEffectData(StoreEffectType.赌博设施, out de))
            {
                CaseEffectValueData_23 vd = de.effectValue as CaseEffectValueData_23;

                int num = UnityEngine.Random.Range(0, 100);
                // Range(0, 100) gives 0 to 99 and the test is inclusive, so a chance of 40 wins on
                // 41 of the 100 values.
                if (num <= vd.chance)
                {
                    //赢钱
                    feedbackNum = vd.winFeedback;
                    winMoney = vd.winCash;
                }
                else
                {
                    //输钱
                    feedbackNum = vd.loseFeedback;
                    loseCoin = vd.loseCoin;
                }
            }
            //第一个是赢得分支反馈语，第二个是输的反馈语
            string[] strArr = caseEtyDA.caseVO.feedbackText.Split('|');
            // feedbackText is split on '|' into win text and lose text; without the effect
            // feedbackNum stays 0 and the lose text is used, so both parts must exist.
            if (feedbackNum > 0)
            {
                BaseSingle<FeedbackManager>.GetInstance().Add赌博Feedback(vVO.icon, ety.data.floorIndex, feedbackNum, strArr[0]);
            }
            else
            {
                BaseSingle<FeedbackManager>.GetInstance().Add赌博Feedback(vVO.icon, ety.data.floorIndex, feedbackNum, strArr[1]);
            }

            //赌铜钱
            if (loseCoin != 0)
            {
                // loseCoin is added as stored, so its sign comes from the effect value.
                BaseSingle<GameManager>.GetInstance().Coin += loseCoin;
                dic.Add("addCoin", loseCoin);
            }

            //赢钱
            if (winMoney != 0)
            {
                BaseSingle<GameManager>.GetInstance().Money += winMoney;
                dic.Add("addMoney", winMoney);
            }
        }

		return dic;
	}
}
