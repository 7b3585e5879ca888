/*
 * Runs a timing mini-game. A marker line sweeps back and forth across a 0–350 track while a
 * randomly sized and placed target band shrinks to zero over the time limit; pressing the bargain
 * button or running out of time scores success when the line sits inside the band. InitGame takes
 * the settings (width range, speed, time limit, NPC) and resets positions and timers. RunningGame
 * and PlayGame attach the button, start the per-frame runner and start the talk coroutine, and
 * PauseGame detaches all three. Both ending paths detach everything before SettlementGameRes, so a
 * result is reported once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MiniGameUI_type1 : BaseMiniGameUI {

    public static MiniGameUI_type1 Instance;

    public const string UIName = "MiniGameUI_type1";

    private Button btn_bargain;
    private Image sld_time;

    private NpcHeadItemUI npcUI;
    private TalkUI talkUI;

    private RectTransform img_target;
    private RectTransform img_line;

    private GameRunner runner;
    private float lineSP;

    private float targetSize;
    

    public MiniGameUI_type1(GameObject _assets): base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();

        RectTransform panel = GetComponentByChild<RectTransform>("Panel");

        btn_bargain = UIUtility.GetComponentByChild<Button>(panel, "btn_bargain");

        RectTransform sld_timeCon = UIUtility.GetComponentByChild<RectTransform>(panel, "sld_time");
        sld_time = UIUtility.GetComponentByChild<Image>(sld_timeCon, "img_progress");

        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "Panel");

        talkUI = new TalkUI(panel.Find("TalkUI").gameObject);

        sld_timeCon = panel.Find("NpcHeadItemUI") as RectTransform;
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.transfrom.SetParent(sld_timeCon);

        npcUI.transfrom.anchoredPosition = Vector2.zero;

        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "sld_bargain");

        img_target = UIUtility.GetComponentByChild<RectTransform>(panel, "img_target");
        img_line = UIUtility.GetComponentByChild<RectTransform>(panel, "img_line");

        runner = new GameRunner(RunnerHandle, 0, 0);

        // Created once and reused, so pausing and playing again stop and restart this same
        // enumerator rather than a new one.
        showTalkCoroutine = ShowTalk();

        this.miniGameType = MiniGameType.左右浮标;

        Instance = this;
    }

    public override void InitGame(EventData data) {
        base.InitGame(data);
        RemoveListener();

        MiniGameSettingData_type1 d = data as MiniGameSettingData_type1;

        npcUI.SetData(d.npcDA);
        

        #region 初始化对话容器
        talkUI.HideUI();
        #endregion

        Vector2 localSize = img_target.sizeDelta;
        localSize.x = Random.Range(d.respondRangeMin, d.respondRangeMax);
        img_target.sizeDelta = localSize;

        Vector2 localPos = img_target.anchoredPosition;
        // Keeps the starting width so RunnerHandle can shrink the band at a constant rate.
        targetSize = localSize.x;
        localSize.x = localSize.x * 0.5f;
        // The centre is drawn from [w/2, 350 − w/2], so the whole band lies on the track; for
        // example, a width of 100 gives a centre between 50 and 300.
        localPos.x = Random.Range(localSize.x, 350 - localSize.x);
        img_target.anchoredPosition = localPos;

        localPos = img_line.anchoredPosition;
        localPos.x = 0;
        img_line.anchoredPosition = localPos;
        lineSP = d.speed;

        lifeTime = d.limitTime;
        passTime = 0;
        sld_time.fillAmount = 1;
    }

    protected override void RunningGame() {
        base.RunningGame();
        AddListener();
        runner.Start();

        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
    }
    protected override void PlayGame() {
        AddListener();
        runner.Start();

        GameRunner.CurrMainRunner.StartCoroutine(showTalkCoroutine);
    }
    protected override void PauseGame() {
        RemoveListener();
        runner.Stop();
        GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);
    }

    protected override string GetUIName() {
        return UIName;
    }


    protected override void AddListener() {
        RemoveListener();
        btn_bargain.onClick.AddListener(OnBtnBargainClickHandle);
    }
    protected override void RemoveListener() {
        btn_bargain.onClick.RemoveListener(OnBtnBargainClickHandle);
    }

    private void OnBtnBargainClickHandle() {
        RemoveListener();
        runner.Stop();
        GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);

        SettlementGameRes();
    }

    private void RunnerHandle(float t) {
        //控制浮标线
        Vector2 linePos = img_line.anchoredPosition;
        // At speed 200 and a step t of 0.02, the line moves 4 units.
        linePos.x += lineSP * t;

        // When the line reaches either end it is pinned there and the sign of the speed flipped,
        // so it bounces between 0 and 350 whatever the sign of the configured speed.
        if (lineSP > 0) {
            if (linePos.x >= 350) {
                linePos.x = 350;
                lineSP = -Mathf.Abs(lineSP);
            }
        }
        else {
            if (linePos.x <= 0) {
                linePos.x = 0;
                lineSP = Mathf.Abs(lineSP);
            }
        }
        img_line.anchoredPosition = linePos;

        //减少目标浮标的宽度
        Vector2 targetSize = img_target.sizeDelta;
        // Shrinks by the starting width divided by the time limit per second; for example, a
        // 100-wide band with a 10 s limit loses 10 units per second and reaches 0 near the end,
        // and the clamp keeps it from going negative.
        targetSize.x -= this.targetSize / this.lifeTime * Time.deltaTime;
        if (targetSize.x < 0) {
            targetSize.x = 0;
        }
        img_target.sizeDelta = targetSize;

        passTime += t;
        // Running out of time ends the game the same way as a button press.
        if(passTime >= lifeTime) {
            RemoveListener();
            runner.Stop();
            GameRunner.CurrMainRunner.StopCoroutine(showTalkCoroutine);

            SettlementGameRes();
        }

        // The remaining fraction drives the bar, from 1 at the start toward 0.
        sld_time.fillAmount = (lifeTime - passTime) / lifeTime;
    }

    private IEnumerator showTalkCoroutine;

    private float passTime;
    private float lifeTime = 10;

    private IEnumerator ShowTalk() {
        while(true) {
            yield return new WaitForSeconds(1);

            string str = GameFormulaUtility.GetTalkString();

            // Integer Random.Range excludes its upper bound, so this is a 50% chance; in each
            // two-second cycle the NPC may speak for one second, and the bubble is hidden at the
            // end of every cycle either way.
            if (Random.Range(0, 2) == 0) {
                talkUI.ShowUI();
                talkUI.SetTalkString(str);
            }

            yield return new WaitForSeconds(1);
            talkUI.HideUI();
        }
    }

    private void SettlementGameRes() {

        ResultType resType;

        float lineCenterX = img_line.anchoredPosition.x;
        float targetCenterX = img_target.anchoredPosition.x;

        float distance = Mathf.Abs(lineCenterX - targetCenterX);
        float targetWidth = img_target.sizeDelta.x * 0.5f;

        // Success means the line lies strictly within half the band's current width of its centre;
        // for example, a band centred at 200 and 60 wide accepts a line between 170 and 230, and a
        // band shrunk to 0 always fails.
        resType = distance < targetWidth ? ResultType.Success : ResultType.Fail;

        ShowResult(resType);
    }
}
