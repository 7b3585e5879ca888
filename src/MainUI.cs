/*
 * Keeps the main HUD in step with the game state. InitUI looks up the text fields, the button and
 * two five-image star rows once. ShowUI subscribes to the GameManager change events and to
 * FEEDBACK_EFFECT_UPDATE, redraws every field from current values, and starts a runner that
 * rewrites the clock. HideUI removes the subscriptions and stops the runner, so changes made while
 * the HUD is hidden appear only after the full redraw on the next ShowUI. Each handler reads fresh
 * values from GameManager or FeedbackManager instead of from the event data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainUI : BaseUI {

    public const string UIName = "MainUI";

    //显示金钱
    private Text txt_cash;
    //显示邮票
    private Text txt_coin;
    //显示日期
    private Text txt_date;
    //显示时间
    private Text txt_time;
    private Text txt_clerk;

    private Button btn_feedback;

    //窗口星级 坏的
    private List<Image> bedList;
    //窗口星级 好的
    private List<Image> goodList;

    private GameManager gameMgr;
    private FeedbackManager feedbackMgr;

    //时间刷新器
    private GameRunner dateRunner;

    public MainUI(GameObject _assets) : base(_assets) {

    }
    protected override void InitUI() {
        base.InitUI();

        txt_cash = GetComponentByChild<Text>("txt_cash");
        txt_coin = GetComponentByChild<Text>("txt_coin");
        txt_date = GetComponentByChild<Text>("txt_date");
        txt_time = GetComponentByChild<Text>("txt_time");
        txt_clerk = GetComponentByChild<Text>("txt_clerk");

        btn_feedback = GetComponentByChild<Button>("btn_feedback");

        RectTransform feedbackCon = GetComponentByChild<RectTransform>("feedbackCon");

        bedList = new List<Image>();
        goodList = new List<Image>();
        // i runs from 1 to 5, so each list holds exactly five images, children bad1..bad5 and
        // good1..good5 in that order; SetFeedbackLevel indexes 0..4 and relies on this count.
        for (int i = 1; i < 6; i++) {
            bedList.Add(UIUtility.GetComponentByChild<Image>(feedbackCon, "bad" + i));
            goodList.Add(UIUtility.GetComponentByChild<Image>(feedbackCon, "good" + i));
        }

        gameMgr = GameManager.GetInstance();
        feedbackMgr = FeedbackManager.GetInstance();

        // Created once here; ShowUI starts it and HideUI stops it, and each tick calls
        // OnDateRunnerHandle.
        dateRunner = new GameRunner(OnDateRunnerHandle,0,1);
    }
    public override void ShowUI() {
        base.ShowUI();
        AddListener();
        // Redrawing before the runner starts makes the fields show current values at once instead
        // of waiting for the next change event.
        RenderPanel();

        dateRunner.Start();
    }
    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        dateRunner.Stop();
    }

    protected override void AddListener() {
        // Removing everything first keeps each handler registered only once, so calling
        // AddListener a second time does not stack duplicate registrations.
        RemoveListener();
        gameMgr.onMoneyChange.AddListener(OnMoneyChangeHandle);
        gameMgr.onCoinChange.AddListener(this.OnStampChangeHandle);

        gameMgr.onGameTimeChange.AddListener(this.OnGameTimeChangeHandle);
        gameMgr.onGameDayChange.AddListener(this.OnGameDayChangeHandle);

        gameMgr.OnMyClerkChange.AddListener(OnMyClerkChangeHnadle);

        btn_feedback.onClick.AddListener(OnBtnFeedbackClickHandle);

        eventMgr.AddListener("FEEDBACK_EFFECT_UPDATE", OnFeedbackUpdateHandle);
    }
    protected override void RemoveListener() {
        gameMgr.onMoneyChange.RemoveListener(OnMoneyChangeHandle);
        gameMgr.onCoinChange.RemoveListener(this.OnStampChangeHandle);

        gameMgr.onGameTimeChange.RemoveListener(this.OnGameTimeChangeHandle);
        gameMgr.onGameDayChange.RemoveListener(this.OnGameDayChangeHandle);

        gameMgr.OnMyClerkChange.RemoveListener(OnMyClerkChangeHnadle);

        btn_feedback.onClick.RemoveListener(OnBtnFeedbackClickHandle);
        eventMgr.RemoveListener("FEEDBACK_EFFECT_UPDATE", OnFeedbackUpdateHandle);
    }

    private void OnFeedbackUpdateHandle(EventData e) {
        SetFeedbackLevel();
    }

    private void OnMyClerkChangeHnadle(EventData e) {
        // Shows the hired count over the cap; for example, 3 clerks with a cap of 5 gives "3/5".
        txt_clerk.text = gameMgr.GetClerkDic().Count + "/" + gameMgr.MaxClerkCount;
    }

    /// <summary>
    /// 设置窗口星级
    /// </summary>
    public void SetFeedbackLevel() {
        int level = FeedbackManager.GetInstance().GetFeedbackLevel();
        // Clamped to the five images in each row; the sign picks the row and the magnitude sets
        // how many images are lit.
        level = Mathf.Clamp(level, -5, 5);

        // Resets both rows to grey, so stars lit by an earlier, larger level do not stay coloured.
        for(int i = 0; i < 5; i++) {
            bedList[i].color = Color.gray;
            goodList[i].color = Color.gray;
        }

        List<Image> array;
        Color color;
        // Level 0 falls through to the red row, but amount is then 0, so all ten images stay grey.
        if (level > 0) {
            array = goodList;
            color = Color.green;
        }
        else {
            array = bedList;
            color = Color.red;
        }

        // For example, level 3 lights good1..good3 green, level -2 lights bad1 and bad2 red, and a
        // raw -8 is clamped to -5 and lights the whole red row.
        int amount = (int)Mathf.Abs(level);

        for(int i = 0; i < amount; i++) {
            array[i].color = color;
        }
    }

    private void OnBtnFeedbackClickHandle() {
        FeedbackUI.ShowTodayInfo();
    }

    private void OnGameDayChangeHandle(EventData e) {
    }

    private void OnStampChangeHandle(EventData e) {
        txt_coin.text = string.Empty + gameMgr.Coin;
    }

    /// <summary>
    /// 钱改变时
    /// </summary>
    /// <param name="e"></param>
    private void OnMoneyChangeHandle(EventData e) {
        RefreshMoney();
    }
    /// <summary>
    /// 本地空间金钱选择现实
    /// </summary>
    private void RefreshMoney() {
        int tempMoney = gameMgr.Money;
        txt_cash.text = string.Empty + tempMoney;
        // Positive money shows green, negative red and exactly zero white; for example, -20 shows
        // "-20" in red.
        if (tempMoney > 0) {
            txt_cash.color = Color.green;
        }
        else if (tempMoney < 0) {
            txt_cash.color = Color.red;
        }
        else {
            txt_cash.color = Color.white;
        }
    }

    /// <summary>
    /// 游戏时间改变时
    /// </summary>
    /// <param name="e"></param>
    private void OnGameTimeChangeHandle(EventData e) {
        txt_time.text = gameMgr.GetCurrTime();
        // The day is shown one-based, so GetCurrDay() returning 0 displays 第1日.
        txt_date.text = "第" + (gameMgr.GetCurrDay()+1) + "日";
    }

    /// <summary>
    /// 刷新介面（不同场景时）
    /// </summary>
    private void RenderPanel() {
        RefreshMoney();
        txt_coin.text = string.Empty + gameMgr.Coin;
        txt_date.text = gameMgr.GetCurrDate();
        txt_time.text = gameMgr.GetCurrTime();
        txt_clerk.text = gameMgr.GetClerkDic().Count + "/" + gameMgr.MaxClerkCount;
        SetFeedbackLevel();
    }

    /// <summary>
    /// 测试时间Runner
    /// </summary>
    /// <param name="t"></param>
    private void OnDateRunnerHandle(float t) {
        // Runs on every dateRunner tick and overwrites the time text with GamePassTime formatted
        // by DateTimeUtility, so both this and OnGameTimeChangeHandle write txt_time.
        txt_time.text = DateTimeUtility.FormatTime2(gameMgr.GamePassTime);
    }
}
