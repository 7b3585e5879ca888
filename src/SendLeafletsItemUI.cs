/*
 * One slot of a reveal-and-tap game. A background icon and a random icon are stacked, and a
 * GameRunner calls the step function in fun on each tick. Running slides both icons up at 1400
 * units/s until the outgoing icon reaches 140, and then Waitting gives the player 0.6 s to call
 * Trigger. Tapping the target icon dispatches OnResult and waits 0.5 s; a wrong tap shows the fail
 * mark for failTime. Each wait ends in NextRound, which randomises the icon that slid away and
 * starts Running again. StopRun sets fun to null, and the runner then stops itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SendLeafletsItemUI : BaseUI
{
    /// <summary>
    /// Created lazily by OnResult. Trigger dispatches on it after a hit, so subscribe through
    /// OnResult before play starts.
    /// </summary>
    private EventDispatcher<EventData> onResultDispatcher;

    private Image img_icon1;
    private Image img_icon2;
    private GameObject fail;

    private GameRunner runner;

    private int gameType;
    private int targetID;
    private float failTime;

    /// <summary>
    /// 目标图标名
    /// </summary>
    private string targetIcon;

    /// <summary>
    /// The step run on each runner tick. It doubles as the state: ChangeFun and Trigger check it by
    /// delegate equality.
    /// </summary>
    private Action fun;
    /// <summary>
    /// The icon that slides into view and settles at y 0 this round; the other icon is the one
    /// leaving.
    /// </summary>
    private Image currImg;

    /// <summary>
    /// Seconds spent in the current wait step, reset to 0 on every state change.
    /// </summary>
    private float startT;

    public SendLeafletsItemUI(GameObject _assets) : base(_assets) { }

    public EventDispatcher<EventData> OnResult
    {
        get
        {
            if (onResultDispatcher == null)
            {
                onResultDispatcher = new EventDispatcher<EventData>();
            }
            return onResultDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        img_icon1 = base.GetComponentByChild<Image>("img_icon1");
        img_icon2 = base.GetComponentByChild<Image>("img_icon2");
        fail = transfrom.Find("fail").gameObject;
        fail.SetActive(false);

        // Created once per item. It calls OnRunnerHandle on each tick and is started by StartRun
        // or PlayGame.
        runner = new GameRunner(OnRunnerHandle, 0, 0);
    }

    private void OnRunnerHandle(float t)
    {
        // A null step stops the runner, which is how StopRun ends the loop on the next tick.
        if (fun == null)
        {
            runner.Stop();
        }
        else
        {
            fun();
        }
    }

    public void InitItem(int gT, int tID, float fT)
    {
        gameType = gT;
        targetID = tID;
        failTime = fT;

        // The string compared in RandomIcon and Trigger is the ID's decimal text; for example, 7
        // gives "7".
        targetIcon = tID.ToString();

        // Resets the layout so icon1 is in view at y 0 and icon2 waits below at -140. Both icons
        // keep icon1's x.
        Vector2 vec2 = img_icon1.rectTransform.anchoredPosition;
        vec2.y = 0;
        img_icon1.rectTransform.anchoredPosition = vec2;
        vec2.y = -140;
        img_icon2.rectTransform.anchoredPosition = vec2;

        //随机背景图标都放一张
        img_icon1.sprite = Resources.Load<Sprite>("Image/Npc/999");
        img_icon1.color = Color.white;
        img_icon1.SetNativeSize();

        RandomIcon(img_icon2);

        // icon2 is the incoming icon, so the first Running slides it up to 0 while icon1 moves
        // out.
        currImg = img_icon2;

        fail.SetActive(false);
    }

    public void StopRun()
    {
        ChangeFun(null);
    }

    /// <summary>
    /// Starts the runner and enters Running, which tints both icons black while they move.
    /// </summary>
    public void StartRun()
    {
        runner.Start();
        ChangeFun(Running);
        startT = 0;
    }

    /// <summary>
    /// PlayGame and PauseGame only start and stop the runner. They leave fun and startT as they
    /// are, so a resumed game continues in the same step.
    /// </summary>
    public void PlayGame()
    {
        runner.Start();
    }

    public void PauseGame()
    {
        runner.Stop();
    }

    private void ChangeFun(Action _fun)
    {
        fun = _fun;
        // Running sets both icons black and Waitting sets them white. The success and fail waits
        // leave the colours unchanged, which means white, because they are reached only from
        // Waitting.
        if (fun == Running)
        {
            img_icon1.color = Color.black;
            img_icon2.color = Color.black;
        }
        else if (fun == Waitting)
        {
            img_icon1.color = Color.white;
            img_icon2.color = Color.white;
        }
    }

    private void Running()
    {
        Vector2 vec2;
        // Both icons move up by 1400*deltaTime. The incoming icon stops at 0. When the outgoing
        // icon reaches 140 it wraps to -140, ready for the next round, and switches to Waitting.
        // Both icons travel 140, so both arrive after about 0.1 s.
        if (currImg == img_icon1)
        {
            vec2 = img_icon1.rectTransform.anchoredPosition;
            vec2.y += 1400 * Time.deltaTime;
            if (vec2.y > 0)
            {
                vec2.y = 0;
            }
            img_icon1.rectTransform.anchoredPosition = vec2;

            vec2 = img_icon2.rectTransform.anchoredPosition;
            vec2.y += 1400 * Time.deltaTime;
            if (vec2.y >= 140)
            {
                vec2.y = -140;
                ChangeFun(Waitting);
                startT = 0;
            }
            img_icon2.rectTransform.anchoredPosition = vec2;
        }
        else
        {
            vec2 = img_icon2.rectTransform.anchoredPosition;
            vec2.y += 1400 * Time.deltaTime;
            if (vec2.y > 0)
            {
                vec2.y = 0;
            }
            img_icon2.rectTransform.anchoredPosition = vec2;

            vec2 = img_icon1.rectTransform.anchoredPosition;
            vec2.y += 1400 * Time.deltaTime;
            if (vec2.y >= 140)
            {
                vec2.y = -140;
                ChangeFun(Waitting);
                startT = 0;
            }
            img_icon1.rectTransform.anchoredPosition = vec2;
        }
    }
    /// <summary>
    /// 等待状态
    /// </summary>
    private void Waitting()
    {
        // The player has 0.6 s to Trigger; with no tap, the next round starts.
        startT += Time.deltaTime;
        if (startT >= 0.6f)
        {
            NextRound();
        }
    }

    /// <summary>
    /// After a hit, waits 0.5 s before the next round.
    /// </summary>
    private void SuccessWaitting()
    {
        startT += Time.deltaTime;
        if (startT >= 0.5f)
        {
            NextRound();
        }
    }

    private void FailWaitting()
    {
        startT += Time.deltaTime;
        // Penalty wait: the fail mark stays up for failTime seconds, and then the next round
        // starts.
        if (startT >= failTime)
        {
            fail.SetActive(false);
            NextRound();
        }
    }

    private void NextRound()
    {
        // The icon now in view stays in place. The icon that slid out is randomised again and
        // becomes the next incoming icon.
        if (currImg == img_icon1)
        {
            RandomIcon(img_icon2);
            currImg = img_icon2;
        }
        else
        {
            RandomIcon(img_icon1);
            currImg = img_icon1;
        }
        ChangeFun(Running);
        startT = 0;
    }

    private void RandomIcon(Image img)
    {
        // n is 0, 1 or 2, so the target appears with probability 1/3. Otherwise names are drawn
        // from the NPC list (gameType 1) or the props list until one differs from targetIcon.
        int n = UnityEngine.Random.Range(0, 3);
        string rIcon;
        if (n == 0)
        {
            rIcon = targetIcon;
        }
        else
        {
            while (true)
            {
                if (gameType == 1)
                {
                    rIcon = GameFormulaUtility.NPCIconList[UnityEngine.Random.Range(0, GameFormulaUtility.NPCIconList.Count)];
                }
                else
                {
                    rIcon = GameFormulaUtility.PropsIconList[UnityEngine.Random.Range(0, GameFormulaUtility.PropsIconList.Count)];
                }
                if (rIcon != targetIcon)
                {
                    break;
                }
            }
        }
        if (gameType == 1)
        {
            img.sprite = Resources.Load<Sprite>("Image/Npc/" + rIcon);
        }
        else
        {
            img.sprite = Resources.Load<Sprite>("Image/Props/" + rIcon);
        }
        img.SetNativeSize();
        // Renames the Image object to the chosen icon name.
        img.name = rIcon;
    }

    public void Trigger()
    {
        // Taps count only during Waitting and are ignored in every other step. The check compares
        // the incoming icon's sprite name with targetIcon.
        if (fun == Waitting)
        {
            startT = 0;
            if (currImg.sprite.name == targetIcon)
            {
                ChangeFun(SuccessWaitting);
                // Dispatches null data, so listeners learn only that a hit happened.
                onResultDispatcher.Dispatcher(null);
            }
            else
            {
                ChangeFun(FailWaitting);
                fail.SetActive(true);
            }
        }
    }
}
