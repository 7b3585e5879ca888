/*
 * Shows a feedback panel with a five-step good/bad rating bar, a popularity-effect line, a
 * scrollable list of customer and staff comments, and a score total. RenderSettlementInfo lists
 * yesterday's entries and RenderTodayInfo lists today's, and both follow the same path. They
 * refresh the bar and effect text, then merge entries that share type, icon, content and floor
 * while summing their scores. Each merged entry is then placed in a pooled good or bad row. InitUI
 * must run first, since it finds the child widgets and creates both pools.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FeedbackInfoUI : BaseUI
{
    //收支
    private Text txt_score;
    //posUP
    private Text txt_popUP;

    private Text txt_tips2;

    /// <summary>
    /// Five icons per list, taken from children bad1 to bad5 and good1 to good5 under feedbackCon;
    /// SetFeedbackLevel recolours them on every render.
    /// </summary>
    private List<Image> bedList;
    private List<Image> goodList;

    private RectTransform itemCon;
    private ScrollRect scr;

    /// <summary>
    /// Pools of list rows that only grow; rows beyond the ones used by the latest render are hidden
    /// rather than destroyed, and reused on the next render.
    /// </summary>
    private List<FeedbackItemUI> goodItemList;
    private List<FeedbackItemUI> badItemList;

    public FeedbackInfoUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_tips2 = this.GetComponentByChild<Text>("txt_tips2");

        scr = this.GetComponentByChild<ScrollRect>("scrView");
        itemCon = scr.transform.GetComponentByChild<RectTransform>("itemCon");

        RectTransform title = this.GetComponentByChild<RectTransform>("title");

        txt_score = title.GetComponentByChild<Text>("txt_score");
        txt_popUP = title.GetComponentByChild<Text>("txt_popUP");
        txt_score = title.GetComponentByChild<Text>("txt_score");
        RectTransform feedbackCon = title.GetComponentByChild<RectTransform>("feedbackCon");

        bedList = new List<Image>();
        goodList = new List<Image>();
        // i runs from 1 to 5, so index 0 of each list holds the child numbered 1 and index 4 the
        // child numbered 5.
        for (int i = 1; i < 6; i++)
        {
            bedList.Add(feedbackCon.GetComponentByChild<Image>("bad" + i));
            goodList.Add(feedbackCon.GetComponentByChild<Image>("good" + i));
        }

        goodItemList = new List<FeedbackItemUI>();
        badItemList = new List<FeedbackItemUI>();
    }

    /// <summary>
    /// Lists yesterday's feedback entries and writes their summed score on the score line.
    /// </summary>
    public void RenderSettlementInfo()
    {
        SetFeedbackLevel();
        SetFeedBackEffect();

        int goodIndex = 0;
        int badIndex = 0;

        // Entries are merged under a key of type, icon, content and floor joined with '|', and
        // FeedbackItemUI.SetData splits this same key back into four fields, so the field order
        // must match there. For example, two entries with the same key and scores 3 and -5 become
        // one row showing -2.
        Dictionary<string, int> feedbackDir = new Dictionary<string, int>();
        string key;
        List<FeedbackData> feedbackList = GameManager.GetInstance().YesterdayFeedbackList;
        int score = 0;
        if (feedbackList.Count > 0)
        {
            foreach (FeedbackData fd in feedbackList)
            {
                score += fd.score;
                key = fd.type.ToString() + "|" + fd.icon + "|" + fd.content + "|" + fd.floorIndex;
                if (feedbackDir.ContainsKey(key))
                {
                    feedbackDir[key] = feedbackDir[key] + fd.score;
                }
                else
                {
                    feedbackDir[key] = fd.score;
                }
            }

            FeedbackItemUI feedbackItemUI;
            // A merged total of zero or more goes to a good row and a negative one to a bad row.
            // Each pool has its own index counting up from 0, so GetGoodItem and GetBadItem hand
            // out rows in pool order.
            foreach (string k in feedbackDir.Keys)
            {
                if (feedbackDir[k] >= 0)
                {
                    feedbackItemUI = GetGoodItem(goodIndex);
                    goodIndex++;
                }
                else
                {
                    feedbackItemUI = GetBadItem(badIndex);
                    badIndex++;
                }

                feedbackItemUI.ShowUI();
                feedbackItemUI.SetData(k, feedbackDir[k]);
            }


            // The empty-list hint is shown only when the source list has no entries at all.
            txt_tips2.gameObject.SetActive(false);
        }
        else
        {
            txt_tips2.gameObject.SetActive(true);
        }

        // Hides pooled rows left over from an earlier, longer render; with an empty list both
        // indices stay 0, so every row is hidden.
        if (goodItemList.Count > goodIndex)
        {
            for (int i = goodIndex; i < goodItemList.Count; i++)
            {
                goodItemList[i].HideUI();
            }
        }

        if (badItemList.Count > badIndex)
        {
            for (int i = badIndex; i < badItemList.Count; i++)
            {
                badItemList[i].HideUI();
            }
        }

        // Zero counts as non-negative, so an empty day reads +0 in green, while a negative score
        // already carries its own minus sign and is shown in red.
        if (score >= 0)
        {
            txt_score.text = "今日: <color=#00ff00>+" + score + "</color>";
        }
        else
        {
            txt_score.text = "今日: <color=#ff0000>" + score + "</color>";
        }

        // Scrolls the list back to the top, which is 1 in a ScrollRect's normalized position,
        // after every render.
        scr.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Same steps as RenderSettlementInfo but over today's entries, except that the score line
    /// shows the sum of yesterday's entries under the 昨日 label.
    /// </summary>
    public void RenderTodayInfo()
    {
        SetFeedbackLevel();
        SetFeedBackEffect();

        int goodIndex = 0;
        int badIndex = 0;

        Dictionary<string, int> feedbackDir = new Dictionary<string, int>();
        string key;
        List<FeedbackData> feedbackList = GameManager.GetInstance().TodayFeedbackList;
        int score = 0;
        if (feedbackList.Count > 0)
        {
            foreach (FeedbackData fd in feedbackList)
            {
                score += fd.score;
                key = fd.type.ToString() + "|" + fd.icon + "|" + fd.content + "|" + fd.floorIndex;
                if (feedbackDir.ContainsKey(key))
                {
                    feedbackDir[key] = feedbackDir[key] + fd.score;
                }
                else
                {
                    feedbackDir[key] = fd.score;
                }
            }

            FeedbackItemUI feedbackItemUI;
            foreach (string k in feedbackDir.Keys)
            {
                if (feedbackDir[k] >= 0)
                {
                    feedbackItemUI = GetGoodItem(goodIndex);
                    goodIndex++;
                }
                else
                {
                    feedbackItemUI = GetBadItem(badIndex);
                    badIndex++;
                }

                feedbackItemUI.ShowUI();
                feedbackItemUI.SetData(k, feedbackDir[k]);
            }


            txt_tips2.gameObject.SetActive(false);
        }
        else
        {
            txt_tips2.gameObject.SetActive(true);
        }

        if (goodItemList.Count > goodIndex)
        {
            for (int i = goodIndex; i < goodItemList.Count; i++)
            {
                goodItemList[i].HideUI();
            }
        }

        if (badItemList.Count > badIndex)
        {
            for (int i = badIndex; i < badItemList.Count; i++)
            {
                badItemList[i].HideUI();
            }
        }

        // The total built while merging today's entries is discarded here and replaced by
        // yesterday's total.
        score = 0;
        feedbackList = GameManager.GetInstance().YesterdayFeedbackList;
        foreach (FeedbackData fd in feedbackList)
        {
            score += fd.score;
        }


        if (score >= 0)
        {
            txt_score.text = "昨日: <color=#00ff00>+" + score + "</color>";
        }
        else
        {
            txt_score.text = "昨日: <color=#ff0000>" + score + "</color>";
        }

        scr.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Returns the pooled good row at index, or creates one from the good prefab under itemCon when
    /// the pool is too short. Callers pass consecutive indices from 0, so a new row is made only
    /// when index equals the pool size, and the appended row lands at that index.
    /// </summary>
    private FeedbackItemUI GetGoodItem(int index)
    {

        FeedbackItemUI t;

        if (index >= goodItemList.Count)
        {
            t = FeedbackItemUI.GetNewEntity(FeedbackItemType.good);
            t.SetParent(itemCon);
            goodItemList.Add(t);
        }
        else
        {
            t = goodItemList[index];
        }

        return t;
    }

    /// <summary>
    /// Bad-row counterpart of GetGoodItem, drawing on badItemList and the bad prefab.
    /// </summary>
    private FeedbackItemUI GetBadItem(int index)
    {
        FeedbackItemUI t;

        if (index >= badItemList.Count)
        {
            t = FeedbackItemUI.GetNewEntity(FeedbackItemType.bad);
            t.SetParent(itemCon);
            badItemList.Add(t);
        }
        else
        {
            t = badItemList[index];
        }

        return t;
    }

    /// <summary>
    /// Greys all ten icons, then colours the first |level| icons: green good icons for a positive
    /// level, red bad icons otherwise. For example, -3 reddens bad1 to bad3, while 0 picks the bad
    /// list but colours none, leaving the bar all grey.
    /// </summary>
    private void SetFeedbackLevel()
    {
        int feedback = FeedbackManager.GetInstance().GetFeedbackLevel();

        // Clamped to the range -5 to 5 because each side has five icons to index.
        feedback = Mathf.Clamp(feedback, -5, 5);

        for (int i = 0; i < 5; i++)
        {
            bedList[i].color = Color.gray;
            goodList[i].color = Color.gray;
        }

        List<Image> sprs;
        Color c;
        if (feedback > 0)
        {
            sprs = goodList;
            c = Color.green;
        }
        else
        {
            sprs = bedList;
            c = Color.red;
        }

        int level = Mathf.Abs(feedback);

        for (int i = 0; i < level; i++)
        {
            sprs[i].color = c;
        }

    }

    /// <summary>
    /// Writes the all-floor popularity change; a negative value already carries its minus sign, so
    /// only the non-negative branch adds a plus.
    /// </summary>
    private void SetFeedBackEffect()
    {
        float t = FeedbackManager.GetInstance().GetFeedbackEffect();
        if (t >= 0)
        {
            // The effect is a fraction of a whole percentage, so 0.15 shows as "+15%".
            txt_popUP.text = "<color=#00ff00>所有楼层人气 +" + Mathf.RoundToInt(t * 100f) + "%</color>";

        }
        else
        {
            txt_popUP.text = "<color=#ff0000>所有楼层人气 " + Mathf.RoundToInt(t * 100f) + "%</color>";
        }

    }
}
