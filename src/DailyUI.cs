/*
 * Shows an end-of-day report: a bar chart of earlier days' turnover, an animated bar and counter
 * for today, and the store rank moving toward its new value. StartDaily works out the chart's
 * range and lays out labels and bars, then starts RunnerChange, which fades in the overlay,
 * animates today's figures, updates the rank and best turnover, queues newly unlocked plans and
 * rank-ups, and moves today's feedback list into yesterday's. Clicking the button runs CloseDaily
 * and CloseDaily2, which fade out, hide the screen and show FeedbackUI settlement info. When that
 * closes, queued plans and then rank-ups are shown one at a time before OnComplete is dispatched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyUI : BaseUI
{
    /// <summary>
    /// Assigned at the end of InitUI, so ShowDailyUI depends on InitUI having run before it calls
    /// Instance.StartDaily.
    /// </summary>
    private static DailyUI Instance;
    /// <summary>
    /// Created lazily by the OnComplete getter. While it is still null, PopNewRankUp skips the
    /// dispatch.
    /// </summary>
    private static EventDispatcher<EventData> OnCompleteDispatcher;

    public const string UIName = "DailyUI";
    /// <summary>
    /// Number of chart slots. Slots 0 to itemCount-2 hold earlier days and the last slot is today.
    /// InitUI expects children named txt0..txt9 and item0..item9 to match it.
    /// </summary>
    private int itemCount = 10;

    private Image img;
    private Animator animator;
    private Button btn;
    private Text txt_num;
    private GameObject txt_next;
    private Text txt_rank;
    private GameObject tips_rank;
    private GameObject tips_sale;
    private RectTransform record;
    private List<Text> txtList;
    private List<RectTransform> itemList;

    /// <summary>
    /// Largest positive and smallest non-positive turnover on the chart. Both start at 0, so the
    /// range always includes zero and the baseline can sit between them.
    /// </summary>
    private int maxTurnover;
    private int minTurnover;
    private GameManager gameMgr;
    /// <summary>
    /// Filled by CheckOpenPlan and CheckOpenRankUp during RunnerChange, and drained one entry at a
    /// time after the screen closes.
    /// </summary>
    private List<PlanVO> newPlanList;
    private List<RankUpVO> newRankUpList;

    public DailyUI(GameObject _assets) : base(_assets)
    {
    }

    public static void ShowDailyUI()
    {
        UIManager.GetInstance().ShowUI(DailyUI.UIName, UITools.BlackScreenLayer);
        Instance.StartDaily();
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (null == OnCompleteDispatcher)
            {
                OnCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return OnCompleteDispatcher;
        }
    }

    /// <summary>
    /// Caches the child widgets by name, builds the label and bar lists, and publishes this object
    /// as Instance.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        img = gameObject.GetComponent<Image>();

        btn = GetComponentByChild<Button>("btn");
        txt_next = transfrom.Find("txt_next").gameObject;

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        animator = panel.GetComponent<Animator>();
        txt_rank = panel.GetComponentByChild<Text>("txt_rank");
        tips_rank = panel.Find("tips_rank").gameObject;
        tips_sale = panel.Find("tips_sale").gameObject;
        txt_num = panel.GetComponentByChild<Text>("txt_num");
        txtList = new List<Text>();
        RectTransform con = panel.GetComponentByChild<RectTransform>("txtCon");
        for (int i = 0; i < itemCount; i++)
        {
            txtList.Add(con.GetComponentByChild<Text>("txt" + i));
        }

        itemList = new List<RectTransform>();
        record = panel.GetComponentByChild<RectTransform>("record");
        con = record.GetComponentByChild<RectTransform>("itemCon");
        for (int i = 0; i < itemCount; i++)
        {
            itemList.Add(con.GetComponentByChild<RectTransform>("item" + i));
        }

        gameMgr = GameManager.GetInstance();
        newPlanList = new List<PlanVO>();
        newRankUpList = new List<RankUpVO>();
        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Paired with the RemoveListener in OnBtnClickHandle, so each showing accepts one click
        // and a second click cannot start a second close.
        btn.onClick.AddListener(OnBtnClickHandle);
    }


    public override void HideUI()
    {
        base.HideUI();
    }

    private void OnBtnClickHandle()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
        GameRunner.CurrMainRunner.StartCoroutine(CloseDaily());
    }

    /// <summary>
    /// Plays the closing animation and gives it half a second before fading the overlay out.
    /// </summary>
    private IEnumerator CloseDaily()
    {
        txt_next.gameObject.SetActive(false);
        animator.Play("dailyAni2");
        yield return new WaitForSeconds(0.5f);
        yield return CloseDaily2();
    }

    private IEnumerator CloseDaily2()
    {
        float startT = Time.time;
        Color co = new Color(0, 0, 0, 0.7019608f);
        while (true)
        {
            // Fades from the overlay's 0.7 alpha to clear over one second. Color.Lerp clamps t at
            // 1, so the colour reaches Color.clear exactly and the loop ends.
            img.color = Color.Lerp(co, Color.clear, (Time.time - startT) / 1f);
            yield return new WaitForEndOfFrame();
            if (img.color == Color.clear)
                break;
        }
        UIManager.GetInstance().HideUI(UIName);
        FeedbackUI.ShowSettlementInfo();
        // RemoveAllListener runs before PopNewPlan so that this handler runs only once. It also
        // clears any other listeners on FeedbackUI.OnHide.
        FeedbackUI.OnHide.AddListener(delegate (EventData e)
        {
            FeedbackUI.OnHide.RemoveAllListener();
            PopNewPlan();
        }
        );
    }

    /// <summary>
    /// Shows the first queued plan and removes it from the queue. Its completion handler hides that
    /// UI and calls this method again. Once the queue is empty, control moves on to the rank-up
    /// queue.
    /// </summary>
    private void PopNewPlan()
    {
        if (newPlanList.Count > 0)
        {
            ShowNewPlanUI.ShowShowNewPlanUI(newPlanList[0]);
            newPlanList.RemoveAt(0);
            ShowNewPlanUI.OnComplete.AddListener(delegate (EventData e)
            {
                UIManager.GetInstance().HideUI("ShowNewPlanUI");
                ShowNewPlanUI.OnComplete.RemoveAllListener();
                PopNewPlan();
            }
            );
        }
        else
            PopNewRankUp();
    }

    /// <summary>
    /// Works like PopNewPlan. When both queues are empty, it announces the rank change and
    /// dispatches OnComplete with null data.
    /// </summary>
    private void PopNewRankUp()
    {
        if (newRankUpList.Count > 0)
        {
            ShowRankUpUI.ShowShowRankUpUI(newRankUpList[0]);
            newRankUpList.RemoveAt(0);
            ShowRankUpUI.OnComplete.AddListener(delegate (EventData e)
            {
                ShowRankUpUI.OnComplete.RemoveAllListener();
                PopNewRankUp();
            }
            );
        }
        else
        {
            eventMgr.Send("STORE_RANK_CHANGE");
            if (OnCompleteDispatcher != null)
            {
                OnCompleteDispatcher.Dispatcher(null);
            }
        }
    }

    public void StartDaily()
    {
        animator.speed = 0;
        txt_next.gameObject.SetActive(false);
        List<StoreIncomeData> list = gameMgr.GetStoreIncomeList();
        maxTurnover = 0;
        minTurnover = 0;
        int currDay = gameMgr.GetCurrDay();
        int incomeMoney;
        // Today's entry is left out, so the range covers only earlier days. Zero and negative
        // turnovers both feed minTurnover.
        foreach (var item in list)
        {
            if (item.date != currDay)
            {
                incomeMoney = item.turnover;
                if (incomeMoney > 0)
                {
                    maxTurnover = Mathf.Max(maxTurnover, incomeMoney);
                }
                else
                {
                    minTurnover = Mathf.Min(minTurnover, incomeMoney);
                }

            }
        }

        // Places the baseline and scales the history bars for the range just found.
        UpdateHorizontalLine();

        // The last label slot is today's. Its background starts clear and is coloured in
        // RunnerChange once the sign of today's turnover is known.
        Text item1 = txtList[itemCount - 1];
        item1.gameObject.SetActive(true);
        item1.transform.GetComponentByChild<Image>("bg").color = Color.clear;
        item1 = item1.transform.GetComponentByChild<Text>("txt");
        item1.text = "今天";
        item1.color = Color.white;
        for (int i = itemCount - 2; i >= 0; i--)
        {
            item1 = txtList[i];
            // The list is taken to end with today. With 4 entries on day 20, slots 0..2 show 17,
            // 18 and 19 under this formula, and slots above 2 are hidden.
            if (i > list.Count - 2)
            {
                txtList[i].gameObject.SetActive(false);
            }
            else
            {
                txtList[i].gameObject.SetActive(true);
                item1.text = (currDay - (list.Count - 1) + i).ToString();
                item1.color = Color.white;
            }
        }
        // Today's bar starts at zero height and grows in RunnerChange.
        RectTransform rect = itemList[itemCount - 1];
        rect.gameObject.SetActive(true);
        rect.localScale = new Vector3(1, 0, 1);

        txt_num.text = "0";
        txt_rank.text = gameMgr.StoreRank.ToString();
        img.color = Color.clear;
        btn.gameObject.SetActive(false);
        tips_rank.SetActive(false);
        tips_sale.SetActive(false);
        GameRunner.CurrMainRunner.StartCoroutine(RunnerChange());
    }

    /// <summary>
    /// The overlay fades in over one second to 0.7 alpha before the panel animation starts.
    /// </summary>
    private IEnumerator RunnerChange()
    {
        AudioManager.GetInstance().PlayMusic(Constants.Audio_DailyReport);
        yield return new WaitForSeconds(1f);
        float startT = Time.time;
        Color co =  new Color(0, 0, 0, 0.7019608f);
        float _t = 1f;
        while (true)
        {
            img.color = Color.Lerp(Color.clear, co, (Time.time - startT) / _t);
            yield return new WaitForEndOfFrame();
            if (img.color == co)
                break;
        }
        animator.speed = 1;
        animator.Play("dailyAni");
        yield return new WaitForSeconds(0.3f);
        RectTransform rect = itemList[itemCount - 1];
        Vector3 rectPos = rect.localScale;
        int currTurnover = gameMgr.GetTodayIncomeData().turnover;
        startT = Time.time;
        // Counting time is |turnover| / 100 seconds, held between 0.5 and 3. For example, 150
        // gives 1.5 s and 20 000 gives 3 s.
        _t = Mathf.Abs(currTurnover) / 100f;
        _t = Mathf.Clamp(_t, 0.5f, 3);
        Text item1 = txtList[itemCount - 1];
        if (currTurnover > 0)
        {
            txt_num.color = Color.green;
            Text item2 = item1.transform.GetComponentByChild<Text>("txt");
            co = Color.green;
            rect.GetComponentByChild<Image>("Image").color = co;
            item2.color = co;
            item1.transform.GetComponentByChild<Image>("bg").color = new Color(0, 1, 0, 0.1f);
        }
        else if (currTurnover < 0)
        {
            txt_num.color = Color.red;
            Text item2 = item1.transform.GetComponentByChild<Text>("txt");
            co = new Color(0.95f, 0.537f, 0);
            rect.GetComponentByChild<Image>("Image").color = co;
            item2.color = co;
            item1.transform.GetComponentByChild<Image>("bg").color = new Color(0.95f, 0.537f, 0, 0.1f);
        }
        else
        {
            txt_num.color = Color.white;
        }
        int incomeMoney;
        if (currTurnover != 0)
        {
            while (true)
            {
                // Mathf.Lerp clamps t, so the cast value ends exactly on currTurnover and the loop
                // exits. While it counts, a new maximum or minimum widens the range and redraws
                // the other bars.
                incomeMoney = (int)Mathf.Lerp(0, currTurnover, (Time.time - startT) / _t);
                if (incomeMoney > 0)
                {
                    if (incomeMoney > maxTurnover)
                    {
                        maxTurnover = incomeMoney;
                        UpdateHorizontalLine();
                    }
                    // The height is a fraction of the full range, and a negative value flips the
                    // bar below the baseline. For example, with max 300 and min -100, an income of
                    // 200 gives a scale of 0.5.
                    rectPos.y = (float)incomeMoney / (float)(maxTurnover - minTurnover);
                }
                else if (incomeMoney < 0)
                {
                    if (incomeMoney < minTurnover)
                    {
                        minTurnover = incomeMoney;
                        UpdateHorizontalLine();
                    }
                    rectPos.y = (float)incomeMoney / (float)(maxTurnover - minTurnover);
                }
                else
                {
                    rectPos.y = 0;
                }
                rect.localScale = rectPos;
                txt_num.text = incomeMoney.ToString();
                yield return new WaitForEndOfFrame();
                if (incomeMoney == currTurnover)
                    break;
            }
        }

        // A new best day shows the sales tip and is stored as the record.
        if (currTurnover > gameMgr.TotalTurnoverExp)
        {
            tips_sale.SetActive(true);
            gameMgr.TotalTurnoverExp = currTurnover;
        }
        int prerank = BaseSingle<GameManager>.GetInstance().StoreRank;
        // A lower rank number is better, so a smaller currrank counts as a rise.
        int currrank = GetCurrRank();
        if (currrank < prerank)
        {
            startT = Time.time;
            // This uses integer division before the clamp. 250 gives 2 s, while anything under
            // 100, including a negative turnover, gives 0.5 s.
            _t = currTurnover / 100;
            _t = Mathf.Clamp(_t, 0.5f, 3);
            while (true)
            {
                incomeMoney = (int)Mathf.Lerp(prerank, currrank, (Time.time - startT) / _t);
                txt_rank.text = incomeMoney.ToString();
                yield return new WaitForEndOfFrame();
                if (incomeMoney == currrank)
                    break;
            }
            tips_rank.SetActive(true);

            // Both checks use the old and new rank before StoreRank is updated below.
            CheckOpenPlan(prerank, currrank);
            CheckOpenRankUp(prerank, currrank);
        }

        incomeMoney = 0;
        int storeLevel = gameMgr.TurnoverLevel;
        for (int i = gameMgr.TurnoverLevel + 1; i <= storeLevel; i++)
        {
            GameLevelVO vo = BaseSingle<ConfigManager>.GetInstance().GetGameLevelVO(GameLevelType.turnover, i);
            incomeMoney += vo.reward;
        }

        // The rank is only saved when it improved. A worse computed rank leaves StoreRank
        // unchanged.
        if (currrank < prerank)
            gameMgr.StoreRank = currrank;
        gameMgr.Coin += incomeMoney;
        btn.gameObject.SetActive(true);
        txt_next.gameObject.SetActive(true);

        // The old yesterday list is cleared in place, today's list object becomes yesterday's, and
        // a fresh list starts the new day.
        gameMgr.YesterdayFeedbackList.Clear();
        gameMgr.YesterdayFeedbackList = gameMgr.TodayFeedbackList;
        gameMgr.TodayFeedbackList = new List<FeedbackData>();
        BaseSingle<FeedbackManager>.GetInstance().ConfirmTodayFeedbackEffect();

    }

    /// <summary>
    /// Grants every rank-up entry with currRank &lt;= rank &lt; preRank. Entries are read from
    /// last to first, and the read stops at the first one not ranked better than preRank, so the
    /// dictionary order must run from worst to best rank.
    /// </summary>
    public void CheckOpenRankUp(int preRank,int currRank)
    {
        List<int> buyCaseList = gameMgr.GetOpenBuyCaseList();
        List<int> newBuyCaseList = gameMgr.GetNewBuyCaseList();
        List<RankUpVO> list = new List<RankUpVO>(BaseSingle<ConfigManager>.GetInstance().rankUpDic.Values);
        RankUpVO vo;
        for (int i = list.Count - 1; i >= 0; i--)
        {
            vo = list[i];
            if (preRank <= vo.rank)
                break;
            if (currRank <= vo.rank)
            {
                newRankUpList.Add(vo);
                buyCaseList.AddRange(vo.caseUnlock);
                newBuyCaseList.AddRange(vo.caseUnlock);
                gameMgr.Money += vo.cash;
                gameMgr.Coin += vo.coin;
            }
        }
    }

    /// <summary>
    /// Walks every plan config from last to first, with no early stop. It queues and adds plans
    /// that the store lacks whose rank condition, conditionType 1, lies in [currRank, preRank).
    /// </summary>
    public void CheckOpenPlan(int preRank,int currRank)
    {
        Dictionary<int, PlanData> storePlanDic = BaseSingle<GameManager>.GetInstance().GetStorePlanDic();
        List<PlanVO> list = new List<PlanVO>(BaseSingle<ConfigManager>.GetInstance().planDic.Values);
        PlanVO vo;
        int checkRank;
        for (int i = list.Count - 1; i >= 0; i--)
        {
            vo = list[i];
            if (!storePlanDic.ContainsKey(vo.id))
            {
                checkRank = -1;
                if (vo.conditionType == 1)
                {
                    checkRank = vo.conditionValue;
                }

                // For example, going from 800 to 650 unlocks a plan at 700 or 650, but not one at
                // 800.
                if (checkRank != -1 && checkRank < preRank && checkRank >= currRank)
                {
                    // Plans of type 10 also need the floor count to equal value - 1, otherwise
                    // they are skipped.
                    if (vo.type == 10 && BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList().Count != vo.value - 1)
                        continue;
                    newPlanList.Add(vo);
                    BaseSingle<PlanManager>.GetInstance().AddNewStorePlan(vo.id);
                }
            }
        }
    }

    /// <summary>
    /// The rank starts at 1000. Each turnover level already reached subtracts its full rankup, and
    /// the next level subtracts a share in proportion to today's turnover against its exp.
    /// </summary>
    public int GetCurrRank()
    {
        GameManager game = BaseSingle<GameManager>.GetInstance();
        ConfigManager conf = BaseSingle<ConfigManager>.GetInstance();
        GameLevelVO levelConfig;
        int currRankMoney = 1000;
        int storeLevel = game.TurnoverLevel;
        levelConfig = conf.GetGameLevelVO(GameLevelType.turnover, storeLevel + 1);
        if (levelConfig != null)
        {
            // Example: next level rankup 200 and exp 1000, with today's turnover 500. That
            // subtracts 100, giving 900 before the loop.
            currRankMoney -= (int)(levelConfig.rankup * ((float)game.GetTodayIncomeData().turnover / (float)levelConfig.exp));
        }
        // Every level from TurnoverLevel down to 1 is read without a null check, so each must have
        // a config entry. With rankups 150 and 100, the example above ends at 650.
        for (; storeLevel > 0; storeLevel--)
        {
            levelConfig = conf.GetGameLevelVO(GameLevelType.turnover, storeLevel);
            currRankMoney -= levelConfig.rankup;
        }
        return currRankMoney;
    }

    /// <summary>
    /// Puts the zero line where zero falls in the range, at -120 when the range is zero. Then it
    /// rescales and colours each history bar, using list[i] for slot i.
    /// </summary>
    private void UpdateHorizontalLine()
    {
        int totalMoney = maxTurnover - minTurnover;
        Vector2 pos = record.anchoredPosition;
        if (totalMoney == 0)
        {
            pos.y = -120;
        }
        else
        {
            // With max 300 and min -100, the range is 400, so y = -120 + 120 × 0.25 = -90.
            pos.y = -120 + 120 * ((float)Mathf.Abs(minTurnover) / (float)totalMoney);
        }
        record.anchoredPosition = pos;
        List<StoreIncomeData> list = gameMgr.GetStoreIncomeList();
        Vector3 rectPos;
        int turnover;
        for (int i = itemCount - 2; i >= 0; i--)
        {
            if(i> list.Count - 2)
            {
                itemList[i].gameObject.SetActive(false);
            }
            else
            {
                itemList[i].gameObject.SetActive(true);
                turnover = list[i].turnover;
                rectPos = itemList[i].localScale;
                if (turnover > 0)
                {
                    // Bars are divided by the range only when the turnover is non-zero. A zero
                    // range means every earlier turnover was 0, so this division is never reached
                    // with a zero divisor.
                    rectPos.y = (float)turnover / (float)totalMoney;
                    itemList[i].GetComponentByChild<Image>("Image").color = new Color(0, 1, 0.87f);
                }
                else if(turnover < 0)
                {
                    rectPos.y = (float)turnover / (float)totalMoney;
                    itemList[i].GetComponentByChild<Image>("Image").color = Color.red;
                }
                else
                {
                    rectPos.y = 0;
                }
                itemList[i].localScale = rectPos;
            }
        }
    }
}
