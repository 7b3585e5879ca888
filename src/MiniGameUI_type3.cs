/*
 * Runs a timed button-matching minigame. Each row is a random number of items drawn from three
 * hidden template objects, and the player must press the three buttons in the order of the items'
 * types. InitGame reads a MiniGameSettingData_type3, picks the number of rows and builds the first
 * row. OnClick checks each press against the item at passIndex, and the runner counts down a time
 * limit that is reset for each row. A wrong press or a timeout fails the game, and finishing the
 * last row succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class MiniGameUI_type3 :BaseMiniGameUI {
    public static MiniGameUI_type3 Instance;

    public const string UIName = "MiniGameUI_type3";

    private RectTransform sld_time;
    private NpcHeadItemUI npcUI;
    private TalkUI talkUI1;
    private TalkUI talkUI2;


    private Button btn_1;
    private Button btn_2;
    private Button btn_3;
    private RectTransform passCon;

    /// <summary>
    /// The three template objects; their list index is both an item's type and the index of the
    /// button that matches it.
    /// </summary>
    private List<GameObject> passItemUIList;
    /// <summary>
    /// Clones that make up the current row, in the order they must be matched.
    /// </summary>
    private List<FightPassItemUI> passItemList;

    private IEnumerator showTalkCoroutine;

    /// <summary>
    /// Bounds for the row length, drawn with the int overload of Random.Range, which excludes the
    /// maximum.
    /// </summary>
    private int targetRangeMax = 0;
    private int targetRangeMin = 0;

    /// <summary>
    /// Index into passItemList of the next item to be matched; equal to Count once the row is
    /// finished.
    /// </summary>
    private int passIndex = 0;
    /// <summary>
    /// Rows still to be finished; lowered by one at the end of each row.
    /// </summary>
    private int round = 0;

    private float lifeTime = 10f;
    private float passTime = 0f;
    private GameRunner runner;

    public MiniGameUI_type3(GameObject _assets) : base(_assets) {
        
    }

    protected override void InitUI() {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("Panel");
        sld_time = UIUtility.GetComponentByChild<RectTransform>(panel, "sld_time");
        sld_time = UIUtility.GetComponentByChild<RectTransform>(sld_time, "img_progress");

        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "Panel");
        RectTransform roleRect = UIUtility.GetComponentByChild<RectTransform>(panel, "roleItem2");
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.transfrom.SetParent(roleRect);
        npcUI.transfrom.anchoredPosition = Vector2.zero;

        talkUI1 = new TalkUI(panel.Find("talk_1").gameObject);
        talkUI2 = new TalkUI(panel.Find("talk_2").gameObject);

        btn_1 = UIUtility.GetComponentByChild<Button>(panel, "btn_1");
        btn_2 = UIUtility.GetComponentByChild<Button>(panel, "btn_2");
        btn_3 = UIUtility.GetComponentByChild<Button>(panel, "btn_3");

        passCon = UIUtility.GetComponentByChild<RectTransform>(panel, "passCon");
        passItemUIList = new List<GameObject>();
        passItemUIList.Add(passCon.Find("passItemUI1").gameObject);
        passItemUIList.Add(passCon.Find("passItemUI2").gameObject);
        passItemUIList.Add(passCon.Find("passItemUI3").gameObject);

        // The templates stay hidden; only their clones are shown in a row.
        foreach (GameObject obj in passItemUIList)
        {
            obj.SetActive(false);
        }

        passItemList = new List<FightPassItemUI>(); ;

        showTalkCoroutine = ShowTalk();
        runner = new GameRunner(RunnerHandle, 0f, 0f);
        miniGameType = MiniGameType.打架;
        Instance = this;
    }

    public override void InitGame(EventData data) {
        base.InitGame(data);
        // The "as" cast gives null for any other settings type, and the next line would then
        // throw.
        MiniGameSettingData_type3 settingData = data as MiniGameSettingData_type3;
        npcUI.SetData(settingData.npcDA);

        talkUI1.HideUI();
        talkUI2.HideUI();

        lifeTime = settingData.limitTime;
        targetRangeMax = settingData.targetRangeMax;
        targetRangeMin = settingData.targetRangeMin;

        // Random.Range with int arguments excludes the maximum, so the count of rounds lies
        // between roundRangeMin and roundRangeMax - 1; with equal bounds it is that value, and
        // zero or less ends the game on the first completed row.
        round = UnityEngine.Random.Range(settingData.roundRangeMin, settingData.roundRangeMax);

        // Needs targetRangeMin and targetRangeMax to be set first, which the lines above do.
        CreatePassItem();
        passTime = 0f;


        RemoveListener();

        Vector3 arrowScale = sld_time.localScale;
        arrowScale.x = 1f;
        sld_time.localScale = arrowScale;
    }

    protected override void RunningGame() {
        base.RunningGame();
        AddListener();
        runner.Start();
        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
    }

    protected override void PlayGame()
    {
        AddListener();
        runner.Start();
        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
    }

    protected override void PauseGame()
    {
        RemoveListener();
        runner.Stop();
        GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
    }

    protected override string GetUIName() {
        return UIName;
    }

    protected override void AddListener() {
        RemoveListener();
        btn_1.onClick.AddListener(OnBtn1ClickHandle);
        btn_2.onClick.AddListener(OnBtn2ClickHandle);
        btn_3.onClick.AddListener(OnBtn3ClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_1.onClick.RemoveListener(OnBtn1ClickHandle);
        btn_2.onClick.RemoveListener(OnBtn2ClickHandle);
        btn_3.onClick.RemoveListener(OnBtn3ClickHandle);
    }

    private IEnumerator ShowTalk() {
        while (true) {
            yield return new WaitForSeconds(1.0f);

            string str = GameFormulaUtility.GetTalkString();

            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                talkUI1.ShowUI();
                talkUI1.SetTalkString(str);
            }
            else
            {
                talkUI2.ShowUI();
                talkUI2.SetTalkString(str);
            }

            yield return new WaitForSeconds(1.0f);

            talkUI1.HideUI();
            talkUI2.HideUI();
        }
    }

    private void OnBtn1ClickHandle()
    {
        OnClick(0);
    }

    private void OnBtn2ClickHandle()
    {
        OnClick(1);
    }

    private void OnBtn3ClickHandle()
    {
        OnClick(2);
    }

    /// <summary>
    /// i is the button index (0 to 2), compared with the type of the item at passIndex.
    /// </summary>
    private void OnClick(int i) {
        // Ignores presses once a row is finished, such as during the half-second wait before the
        // next row, and always when a row has no items.
        if (passIndex >= passItemList.Count)
        {
            return;
        }

        if (passItemList[passIndex].type == i)
        {
            passItemList[passIndex].Pass();

            passIndex++;
            if (passIndex >= passItemList.Count)
            {
                // Example: with round 3, the third finished row brings it to zero and gives
                // success.
                round -= 1;
                if (round <= 0)
                {
                    RemoveListener();
                    runner.Stop();
                    GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
                    ShowResult(ResultType.Success);
                }
                else {
                    // Only the timer is stopped here; the talk coroutine and the listeners keep
                    // running while WaitToNextRound builds the next row.
                    runner.Stop();
                    GameRunner.CurrMainRunner.StartCoroutine(WaitToNextRound());
                }
            }
        }
        else {
            // One wrong press marks the item as failed and ends the game at once.
            passItemList[passIndex].Fail();
            RemoveListener();
            runner.Stop();
            GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
            ShowResult(ResultType.Fail);
        }
    }

    /// <summary>
    /// Rebuilds the row: old items are cleaned up, new clones are added under passCon, and
    /// passIndex goes back to zero.
    /// </summary>
    private void CreatePassItem() {

        // Example: bounds 3 and 6 give 3, 4 or 5 items; a value of zero or less leaves the row
        // empty.
        int nameNum = UnityEngine.Random.Range(targetRangeMin, targetRangeMax);

        CleanPassItem();

        while (nameNum > 0) {
            // Each item's type is drawn on its own, so the same type may repeat within a row.
            int type = UnityEngine.Random.Range(0, passItemUIList.Count);
            GameObject obj = GameObject.Instantiate(passItemUIList[type]);
            FightPassItemUI fightPassItem = new FightPassItemUI(obj);
            fightPassItem.type = type;
            fightPassItem.SetParent(passCon);
            fightPassItem.ShowUI();
            passItemList.Add(fightPassItem);

            nameNum--;
        }

        passIndex = 0;
    }

    /// <summary>
    /// Waits half a second, then builds the next row, resets the time limit and restarts the
    /// runner.
    /// </summary>
    private IEnumerator WaitToNextRound() {
        yield return new WaitForSeconds(0.5f);

        CreatePassItem();
        passTime = 0f;
        runner.Start();
    }

    /// <summary>
    /// Adds step t to the row's elapsed time and fails the game once it reaches lifeTime. The x
    /// scale of the time bar shows the fraction left, e.g. 0.25 after 7.5 of 10.
    /// </summary>
    private void RunnerHandle(float t)
    {
        passTime += t;
        if (passTime >= lifeTime)
        {
            RemoveListener();
            runner.Stop();
            GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
            ShowResult(ResultType.Fail);
        }

        Vector3 arrowScale = sld_time.localScale;
        arrowScale.x = (lifeTime - passTime) / lifeTime;
        sld_time.localScale = arrowScale;
    }

    /// <summary>
    /// Calls CleanUp on each item before emptying the list, so no item of the previous row stays in
    /// the list.
    /// </summary>
    private void CleanPassItem() {
        foreach (FightPassItemUI item in passItemList) {
            item.CleanUp();
        }
        passItemList.Clear();
    }
}
