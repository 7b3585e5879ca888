/*
 * Records visitor feedback into the game manager's list for today and turns yesterday's total into
 * a feedback tier. Each Add method appends one FeedbackData with a type, icon, score and floor.
 * The floor is stored one-based, with 0 marking store-wide entries. ConfirmTodayFeedbackEffect
 * matches the summed score against the configured tiers and broadcasts FEEDBACK_EFFECT_UPDATE.
 * GetFeedbackLevel and GetFeedbackEffect read that chosen tier, so they need a prior match.
 */
using UnityEngine;
using System.Collections.Generic;


public class FeedbackManager : BaseSingle<FeedbackManager>
{
    private GameManager gameMgr;
    private FeedbackVO feedbackVO;

    public FeedbackManager()
    {
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    /// <summary>
    /// Sums yesterday's scores, so -3, -5 and +2 give -6. It then takes the first tier in
    /// dictionary order whose inclusive min–max range holds the sum. If no tier matches, the
    /// earlier tier stays in place and no event is sent.
    /// </summary>
    public void ConfirmTodayFeedbackEffect()
    {
        List<FeedbackData> yesterdayFeedbackList = gameMgr.YesterdayFeedbackList;
        int num = 0;
        if (yesterdayFeedbackList.Count > 0)
        {
            foreach (FeedbackData feedbackData in yesterdayFeedbackList)
            {
                num += feedbackData.score;
            }
        }
        Dictionary<int, FeedbackVO> feedbackDic = BaseSingle<ConfigManager>.GetInstance().feedbackDic;
        using (Dictionary<int, FeedbackVO>.ValueCollection.Enumerator enumerator2 = feedbackDic.Values.GetEnumerator())
        {
            while (enumerator2.MoveNext())
            {
                FeedbackVO feedbackVO = enumerator2.Current;
                if (num >= feedbackVO.minRange && num <= feedbackVO.maxRange)
                {
                    this.feedbackVO = feedbackVO;
                    BaseSingle<EventManager>.GetInstance().Send("FEEDBACK_EFFECT_UPDATE");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The fixed -3 is also returned so the caller can add it to the visitor's own feedback.
    /// </summary>
    public int Add排队结账Feedback(string icon)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.排队结账;
        feedbackData.icon = icon;
        feedbackData.score = -3;
        feedbackData.floorIndex = 0;
        gameMgr.TodayFeedbackList.Add(feedbackData);
        return feedbackData.score;
    }

    /// <summary>
    /// floorIndex + 1 turns the zero-based floor into the stored one-based number, keeping 0 free
    /// for store-wide entries.
    /// </summary>
    public int Add购物数量Feedback(string icon, int floorIndex)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.购物数量;
        feedbackData.icon = icon;
        feedbackData.score = -5;
        feedbackData.floorIndex = floorIndex + 1;
        gameMgr.TodayFeedbackList.Add(feedbackData);
        return feedbackData.score;
    }

    public int Add商品种类Feedback(string icon, int floorIndex)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.商品种类;
        feedbackData.icon = icon;
        feedbackData.score = -1;
        feedbackData.floorIndex = floorIndex + 1;
        gameMgr.TodayFeedbackList.Add(feedbackData);
        return feedbackData.score;
    }

    public void Add楼层主题Feedback(string icon, int floorIndex, int score)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.楼层主题;
        feedbackData.icon = icon;
        feedbackData.score = score;
        feedbackData.floorIndex = floorIndex + 1;
        gameMgr.TodayFeedbackList.Add(feedbackData);
    }

    public void Add商品满意Feedback(string icon, int floorIndex, int score)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.商品满意;
        feedbackData.icon = icon;
        feedbackData.score = score;
        feedbackData.floorIndex = floorIndex + 1;
        gameMgr.TodayFeedbackList.Add(feedbackData);
    }

    /// <summary>
    /// The score comes from the case config's audFeedback, looked up by visitor type. A type
    /// missing there leaves score at 0. The case ID is kept as text in content.
    /// </summary>
    public void Add设施加成Feedback(VisitorVO vVO, StoreInsideCaseEntityData caseEtyDA)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.设施加成;
        feedbackData.icon = vVO.icon;
        feedbackData.floorIndex = caseEtyDA.floorIndex + 1;
        feedbackData.content = caseEtyDA.caseID + string.Empty;
        int score = 0;
        caseEtyDA.caseVO.audFeedback.TryGetValue(vVO.type, out score);
        feedbackData.score = score;
        gameMgr.TodayFeedbackList.Add(feedbackData);
    }

    public void Add员工疲劳Feedback(string icon)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.员工疲劳;
        feedbackData.icon = icon;
        feedbackData.score = -5;
        feedbackData.floorIndex = 0;
        gameMgr.TodayFeedbackList.Add(feedbackData);
    }

    public void Add员工欠薪Feedback(string icon)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.员工欠薪;
        feedbackData.icon = icon;
        feedbackData.score = -5;
        feedbackData.floorIndex = 0;
        gameMgr.TodayFeedbackList.Add(feedbackData);
    }

    public void Add赌博Feedback(string icon, int floorIndex, int score, string content)
    {
        FeedbackData feedbackData = new FeedbackData();
        feedbackData.type = FeedBackType.赌博;
        feedbackData.icon = icon;
        feedbackData.score = score;
        feedbackData.floorIndex = floorIndex + 1;
        feedbackData.content = content;
        gameMgr.TodayFeedbackList.Add(feedbackData);
    }

    /// <summary>
    /// Reads the tier chosen by ConfirmTodayFeedbackEffect. Until a tier has matched, feedbackVO is
    /// null and this throws.
    /// </summary>
    public int GetFeedbackLevel()
    {
        return feedbackVO.level;
    }

    public float GetFeedbackEffect()
    {
        return feedbackVO.effect;
    }
}
