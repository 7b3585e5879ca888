/*
 * Runs a timed minigame in which the player holds a button to keep a bar (img_peddle) over a
 * target (img_target) that drifts up and down on its own. InitUI finds the widgets and builds the
 * runner and both coroutine enumerators once. InitGame reads a MiniGameSettingData_type2 and
 * resets sizes, positions and timers. RunningGame or PlayGame start the runner and coroutines, and
 * PauseGame stops them. On each runner tick RunnerHandle moves the bar from the shared isClickDown
 * flag while TargetMove moves the target. Enough overlap time gives success, and running out of
 * time gives failure.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class MiniGameUI_type2 :BaseMiniGameUI {
    /// <summary>
    /// Set to the latest instance each time InitUI runs.
    /// </summary>
    public static MiniGameUI_type2 Instance;

    public const string UIName = "MiniGameUI_type2";

    private Button btn_anli;
    private RectTransform sld_time;
    private RectTransform img_target;
    private Image img_peddle;
    private NpcHeadItemUI npcUI;
    private TalkUI talkUI1;
    private TalkUI talkUI2;

    private GameRunner runner;

    /// <summary>
    /// Both enumerators are created once in InitUI, so starting one again after StopCoroutine
    /// carries on from where it stopped rather than from its first line.
    /// </summary>
    private IEnumerator showTalkCoroutine;
    private IEnumerator targetMoveCoroutine;

    /// <summary>
    /// True only between a press and a release on btn_anli; RemoveListener also resets it, so a
    /// press held across a pause or a restart does not keep the bar rising.
    /// </summary>
    private bool isClickDown=false;
    

    /// <summary>
    /// Largest distance the target centre may move from zero, set in InitUI from the height of
    /// "bg".
    /// </summary>
    private float targetRange;
    private float speedRangeMax = 0f;
    private float speedRangeMin = 0f;
    private float frequencyRangeMax = 0f;
    private float frequencyRangeMin = 0f;

    /// <summary>
    /// Units per second upward while pressed; when released the bar falls at 0.8 of this, which is
    /// 160.
    /// </summary>
    private float peddleMoveSpeed = 200f;
    private float peddleMoveRange;
    /// <summary>
    /// Largest centre offset at which the target still counts as inside the bar.
    /// </summary>
    private float successRange;


    /// <summary>
    /// Seconds of net overlap needed to win; it also sets how fast the bar tints from gray to red.
    /// </summary>
    private float completeTime = 2.0f;
    private float lifeTime = 10f;
    private float hitTime = 0f;
    
    private int pID;
    private float passTime=0f;

    public MiniGameUI_type2(GameObject _assets) : base(_assets) {

        
    }

    protected override void InitUI() {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("Panel");
        btn_anli = UIUtility.GetComponentByChild<Button>(panel, "btn_anli");
        sld_time = UIUtility.GetComponentByChild<RectTransform>(panel, "sld_time");
        // Rebinds to the progress image inside the slider, whose x scale serves as the shrinking
        // time bar.
        sld_time = UIUtility.GetComponentByChild<RectTransform>(sld_time, "img_progress");

        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "Panel");
        RectTransform roleRect = UIUtility.GetComponentByChild<RectTransform>(panel, "roleItem2");
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.transfrom.SetParent(roleRect);
        npcUI.transfrom.anchoredPosition = Vector2.zero;

        talkUI1 = new TalkUI(panel.Find("talk_1").gameObject);
        talkUI2 = new TalkUI(panel.Find("talk_2").gameObject);

        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "sld_peddle");
        img_target = UIUtility.GetComponentByChild<RectTransform>(panel, "img_target");
        img_peddle = UIUtility.GetComponentByChild<Image>(panel, "img_peddle");
        targetRange = UIUtility.GetComponentByChild<RectTransform>(panel, "bg").sizeDelta.y;
        // Example: a bg 400 high and a target 40 high give (400 - 40) * 0.5 = 180, so the target
        // centre stays within plus or minus 180 and the target never leaves bg.
        targetRange = (targetRange - img_target.sizeDelta.y) * 0.5f;

        runner = new GameRunner(RunnerHandle, 0f, 0f);
        showTalkCoroutine = ShowTalk();
        targetMoveCoroutine = TargetMove();

        miniGameType = MiniGameType.上下浮标;

        Instance = this;
    }

    public override void InitGame(EventData data) {
        base.InitGame(data);
        RemoveListener();

        // The "as" cast gives null for any other settings type, and the next line would then
        // throw.
        MiniGameSettingData_type2 settingData = data as MiniGameSettingData_type2;

        npcUI.SetData(settingData.npcDA);

        talkUI1.HideUI();
        talkUI2.HideUI();

        lifeTime = settingData.limitTime;

        speedRangeMax = settingData.speedRangeMax;
        speedRangeMin = settingData.speedRangeMin;
        frequencyRangeMax = settingData.frequencyRangeMax;
        frequencyRangeMin = settingData.frequencyRangeMin;

        Vector2 size = img_peddle.rectTransform.sizeDelta;
        float respondRangeMax = settingData.respondRangeMax;
        float respondRangeMin = settingData.respondRangeMin;
        // The float overload of Random.Range includes both bounds.
        size.y = UnityEngine.Random.Range(respondRangeMin, respondRangeMax);
        img_peddle.rectTransform.sizeDelta = size;

        // Example: a bar height of 120 gives (446 - 120) * 0.5 = 163, so the bar moves between
        // -163 and 163 and starts at the bottom.
        peddleMoveRange = (446 - size.y)*0.5f;
        Vector2 piv = img_peddle.rectTransform.anchoredPosition;
        piv.y = -peddleMoveRange;
        img_peddle.rectTransform.anchoredPosition = piv;

        piv = img_target.anchoredPosition;
        piv.y = 0f;
        img_target.anchoredPosition = piv;

        // Example: a bar of 120 and a target of 40 give 40, so the target counts as inside only
        // while its centre is less than 40 from the bar centre, meaning it lies wholly within the
        // bar.
        successRange = (img_peddle.rectTransform.sizeDelta.y - img_target.sizeDelta.y) * 0.5f;

        img_peddle.color = Color.gray;

        hitTime = 0f;
        passTime = 0f;

        Vector3 arrowScale = sld_time.localScale;
        arrowScale.x = 1f;
        sld_time.localScale = arrowScale;
    }

    protected override void RunningGame() {
        base.RunningGame();
        AddListener();
        runner.Start();
        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
        GameRunner.CurrMainRunner.StartCoroutine(targetMoveCoroutine);
    }

    protected override void PlayGame() {
        AddListener();
        runner.Start();
        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
        GameRunner.CurrMainRunner.StartCoroutine(targetMoveCoroutine);
    }

    protected override void PauseGame() {
        RemoveListener();
        runner.Stop();
        GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
        GameRunner.CurrMainRunner.StopCoroutine(targetMoveCoroutine);
    }

    protected override string GetUIName() {
        return UIName;
    }

    protected override void AddListener() {
        RemoveListener();
        UIEventListener.Get(btn_anli.gameObject).onDownHandler = OnBtnDownHandle;
        UIEventListener.Get(btn_anli.gameObject).onUpHandler = OnBtnUpHandle;
    }

    protected override void RemoveListener() {
        UIEventListener.Get(btn_anli.gameObject).onDownHandler = null;
        UIEventListener.Get(btn_anli.gameObject).onUpHandler = null;
        isClickDown = false;
    }

    private void OnBtnDownHandle(UIEventData e) {
        isClickDown = true;
    }

    private void OnBtnUpHandle(UIEventData e) {
        isClickDown = false;
    }

    /// <summary>
    /// Advances the game by step t: it moves the bar, updates the overlap time, tint and time bar,
    /// and ends the game on a win or a timeout.
    /// </summary>
    private void RunnerHandle(float t) {
        float speedy = isClickDown ? peddleMoveSpeed : (-peddleMoveSpeed*0.8f);

        Vector2 size = img_peddle.rectTransform.anchoredPosition;
        size.y += speedy * t;
        size.y = Mathf.Clamp(size.y, -peddleMoveRange, peddleMoveRange);
        img_peddle.rectTransform.anchoredPosition = size;

        // While the target is inside the bar hitTime grows by t; otherwise it shrinks at the same
        // rate, and the check below keeps it from dropping under zero.
        if (Mathf.Abs(img_peddle.rectTransform.anchoredPosition.y - img_target.anchoredPosition.y) < successRange)
        {
            hitTime += t;
        }
        else
        {
            hitTime -= t;
        }

        if (hitTime < 0f)
        {
            hitTime = 0f;
        }

        // Lerp clamps its factor to 0..1, so the tint becomes fully red once hitTime reaches
        // completeTime, for example after 2 s of net overlap.
        img_peddle.color = Color.Lerp(Color.gray, Color.red,hitTime/completeTime);

        if (img_peddle.color == Color.red)
        {
            RemoveListener();
            runner.Stop();
            GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
            GameRunner.CurrMainRunner.StopCoroutine(targetMoveCoroutine);
            ShowResult(ResultType.Success);
        }
        else {
            passTime += t;
            // The time bar below is still rescaled on this tick, after the result has been shown.
            if (passTime >= lifeTime)
            {
                RemoveListener();
                runner.Stop();
                GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
                GameRunner.CurrMainRunner.StopCoroutine(targetMoveCoroutine);
                ShowResult(ResultType.Fail);
            }

            Vector3 arrowScale = sld_time.localScale;
            // Example: a lifeTime of 10 and a passTime of 4 give an x scale of 0.6.
            arrowScale.x = (lifeTime - passTime) / lifeTime;
            sld_time.localScale = arrowScale;
        }
    }

    /// <summary>
    /// Loops until stopped, repeating a two-second cycle: a one-second pause, then one of the two
    /// bubbles picked at random shows a new line for one second, then both are hidden.
    /// </summary>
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

    private IEnumerator TargetMove()
    {
        while (true)
        {
            // For each leg, picks a speed and a duration, both with inclusive float bounds. The
            // sign of the new speed sets the direction again, whatever the previous leg's bounces
            // left it.
            float speedy = UnityEngine.Random.Range(speedRangeMin, speedRangeMax);
            float time = UnityEngine.Random.Range(frequencyRangeMin, frequencyRangeMax);
            float startTime = 0f;


            while (true)
            {
                Vector2 pos = img_target.anchoredPosition;
                pos.y += speedy * Time.deltaTime;
                // Past either edge the target is put back on the edge and its speed reversed, so
                // it bounces within plus or minus targetRange.
                if (pos.y < -targetRange)
                {
                    pos.y = -targetRange;
                    speedy = -speedy;
                }
                else if (pos.y > targetRange)
                {
                    pos.y = targetRange;
                    speedy = -speedy;
                }

                img_target.anchoredPosition = pos;

                yield return new WaitForEndOfFrame();

                // Time is counted after the frame ends, and a new leg starts only once the elapsed
                // time exceeds the chosen duration.
                startTime += Time.deltaTime;
                if (startTime > time) {

                    break;
                }
            }
        }

    }

}
