/*
 * Shows floating toast messages stacked on the tips layer. ShowTips builds a tip from the prefab,
 * hides it and queues it. PopTips then shows queued tips while fewer than three are on screen,
 * putting each new one at position 0 and sliding every visible tip to 90 units per slot. Each tip
 * holds for two seconds and fades out over one second. It then reports through onCleanUp, which
 * removes it from the visible list and pulls in the next queued tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class TipsUI : BaseUI
{
    private const int MaxTipsNum = 3;
    private const int MoveDist = 90;
    private const float MoveTime = 0.15f;
    private const float FadeDelay = 2f;
    private const float FadeTime = 1f;

    private Image img;
    private Text txt;

    private GameRunner runner;

    private float fadeTime;

    private Vector2 startPos;
    private Vector2 tarPos;

    private GameRunner moveRunner;
    
    private float moveStartT;
    private float moveTime;
    	
	private EventDispatcher<EventData> onMoveCompleteDispatcher;
	private EventDispatcher<EventData> onCleanUpDispatcher;

    /// <summary>
    /// tipList holds the tips on screen, newest first; bufferTipList holds the tips waiting for a
    /// free slot, oldest first.
    /// </summary>
    private static List<TipsUI> tipList = new List<TipsUI>();
    private static List<TipsUI> bufferTipList = new List<TipsUI>();

    public TipsUI(GameObject _assets) : base(_assets)
    {
    }

    public static void ShowTips(string str)
    {
        TipsUI ui = new TipsUI(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/TipsUI")));
        ui.SetParent(UITools.TipsLayer);
        ui.SetTip(str);
        ui.transfrom.anchoredPosition = new Vector2(0, 0);
        ui.HideUI();

        bufferTipList.Add(ui);
        PopTips();
    }
    private static void PopTips()
    {
        // The recursion drains the queue until three tips are visible. For example, with one tip
        // showing and three queued, two are shown and one waits.
        if (tipList.Count < MaxTipsNum && bufferTipList.Count > 0)
        {
            TipsUI ui = bufferTipList[0];
            bufferTipList.RemoveAt(0);
            ui.ShowUI();

            // The newest tip goes to index 0, so after the loop it sits at y 0 and the older ones
            // at 90 and 180.
            tipList.Insert(0, ui);
            ui.StartFade();
            AddTipsCleanUpListener(ui);

            for (int i = 0; i < tipList.Count; i++)
            {
                ui = tipList[i];
                ui.MoveTo(new Vector2(0, i * MoveDist), MoveTime);
            }
            PopTips();
        }
    }

    private static void AddTipsCleanUpListener(TipsUI ui)
    {
        // The listener removes itself first, then frees the slot and tries to show the next queued
        // tip.
        ui.onCleanUp.AddListener((EventData e2) =>
        {
            ui.onCleanUp.RemoveAllListener();
            tipList.Remove(ui);
            PopTips();
        });
    }

    public EventDispatcher<EventData> OnMoveComplete
    {
        get
        {
            if (onMoveCompleteDispatcher == null)
            {
                onMoveCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onMoveCompleteDispatcher;
        }
    }
    public EventDispatcher<EventData> onCleanUp
    {
        get
        {
            if (onCleanUpDispatcher == null)
            {
                onCleanUpDispatcher = new EventDispatcher<EventData>();
            }
            return onCleanUpDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        img = GetComponentByChild<Image>("bg");
        txt = GetComponentByChild<Text>("txt_content");
        runner = new GameRunner(runnerHandle, FadeDelay, 0f);
        moveRunner = new GameRunner(MoveRunnerHandle, 0f, 0f);
    }

    public void SetTip(string s)
    {
        txt.text = s;
    }

    private void runnerHandle(float t)
    {
        Color c;
        c = img.color;
        // Lerp clamps its factor, so alpha stays at its start value until fadeTime and reaches 0
        // one second later. For example, half a second into the fade the background alpha is 0.4
        // and the text alpha is 0.5.
        c.a = Mathf.Lerp(0.8f, 0, (Time.time - fadeTime) / FadeTime);
        img.color = c;

        c = txt.color;
        c.a = Mathf.Lerp(1, 0, (Time.time - fadeTime) / FadeTime);
        txt.color = c;

        // Only the text alpha is tested; it becomes exactly 0 once the factor clamps to 1.
        if (c.a == 0)
        {
            runner.Stop();
            if (onCleanUpDispatcher != null)
            {
                onCleanUpDispatcher.Dispatcher(null);
            }
            // Dispatching before CleanUp matters, because CleanUp clears and nulls the dispatcher;
            // the list removal in AddTipsCleanUpListener must run first.
            CleanUp();
        }
    }

    public void StartFade()
    {
        runner.Start();
        // The fade is timed from two seconds after StartFade is called.
        fadeTime = Time.time + FadeDelay;
    }

    public void MoveTo(Vector2 pos, float t)
    {
        moveStartT = Time.time;
        moveTime = t;
        moveRunner.Start();
        tarPos = pos;
        // Each move starts from the current position, so a tip interrupted mid-slide continues
        // from where it is.
        startPos = transfrom.anchoredPosition;
    }
    private void MoveRunnerHandle(float t)
    {
        Vector2 pos = transfrom.anchoredPosition;
        pos = Vector2.Lerp(startPos, tarPos, (Time.time - moveStartT) / moveTime);
        transfrom.anchoredPosition = pos;
        // Stops once the clamped Lerp lands on tarPos, which happens after moveTime (0.15 s for
        // stacking).
        if (pos == tarPos)
        {
            moveRunner.Stop();
            if (onMoveCompleteDispatcher != null)
            {
                onMoveCompleteDispatcher.Dispatcher(null);
            }
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    public override void CleanUp()
    {
        base.CleanUp();
        if (onMoveCompleteDispatcher != null)
        {
            onMoveCompleteDispatcher.CleanUp();
            onMoveCompleteDispatcher = null;
        }
        if (onCleanUpDispatcher != null)
        {
            onCleanUpDispatcher.CleanUp();
            onCleanUpDispatcher = null;
        }
        // Releases both runners, along with the dispatchers above.
        runner.CleanUp();
        runner = null;
        moveRunner.CleanUp();
        moveRunner = null;
    }
}
