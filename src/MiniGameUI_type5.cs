/*
 * Runs a card-memory minigame. Nine tiles get icons, some placed twice, and are revealed one by
 * one; after a preview countdown they are hidden. Each round then offers three choices, and the
 * player must pick the one that fits a randomly chosen rule. InitGame prepares the tiles and
 * state. RunningGame and PlayGame start a GameRunner whose every tick calls the method runnerFun
 * points to, and each phase moves runnerFun on: ShowTileFun, then RunningFun1, then RunningFun2
 * alternating with WaitResult after each click. A wrong pick or the time limit running out fails
 * the game, and reaching targetScore correct picks wins it.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 迷你游戏5.
/// 翻看卡片，游戏环节，翻看9张卡片，其中会有重复的卡片，之后展示成果，NPC/道具和相对的游戏逻辑，根据设置好的时间内进行猜对的个数，来决定游戏胜负
/// </summary>
public class MiniGameUI_type5 : BaseMiniGameUI
{
    /// <summary>
    /// Set to the latest instance in InitUI.
    /// </summary>
    public static MiniGameUI_type5 Instance;
    public const string UIName = "MiniGameUI_type5";

    private Button btn_1;
    private Button btn_2;
    private Button btn_3;

    private RectTransform sld_time;

    private GameObject part1;
    /// <summary>
    /// Each of the nine tile objects, mapped to the icon Image inside it.
    /// </summary>
    private Dictionary<GameObject, Image> tileDic;
    /// <summary>
    /// Tiles not yet handled. InitTileItem drains it while assigning icons; InitGame refills it,
    /// and ShowTileFun drains it again as it reveals the tiles.
    /// </summary>
    private List<GameObject> tileList;//随机物体数组
    private Image sld_part1;
    private GameObject part2;
    private Text txt_title;
    private Text txt_desc;
    /// <summary>
    /// itemDic and resultDic share the same three choice objects as keys. itemDic holds the shown
    /// icon, and resultDic holds the right/wrong mark that OnClick checks.
    /// </summary>
    private Dictionary<GameObject, Image> itemDic;
    private Dictionary<GameObject, Image> resultDic;

    private GameRunner runner;
    /// <summary>
    /// iconList holds every distinct icon placed on the tiles this game. pairIconList holds the
    /// icons placed on two tiles, and signIconList those placed on one.
    /// </summary>
    private List<string> iconList;
    private List<string> pairIconList;
    private List<string> signIconList;

    public int gameType;
    private int gameMode;
    public int targetID;
    /// <summary>
    /// Correct picks so far. The value -1 marks a wrong pick until WaitResult ends the game.
    /// </summary>
    private int score;
    public int targetScore;
    /// <summary>
    /// Time limit in seconds for all answer rounds together; InitGame overwrites it.
    /// </summary>
    private float lifeTime = 10;
    private float preTime;
    /// <summary>
    /// Shared by every phase. It is reset at each phase switch but not between answer rounds.
    /// </summary>
    private float passTime;
    private float waitTime;

    /// <summary>
    /// Phase run on each runner tick; null stops the runner.
    /// </summary>
    private System.Action runnerFun;

    public MiniGameUI_type5(GameObject _assets)
        : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform con;

        con = GetComponentByChild<RectTransform>("Panel");

        sld_time = UIUtility.GetComponentByChild<RectTransform>(con, "sld_time");
        // sld_time ends up as the bar image itself, whose x scale shows the time remaining.
        sld_time = UIUtility.GetComponentByChild<RectTransform>(sld_time, "img_progress");




        con = UIUtility.GetComponentByChild<RectTransform>(con, "Panel");

        btn_1 = UIUtility.GetComponentByChild<Button>(con, "btn_1");
        btn_2 = UIUtility.GetComponentByChild<Button>(con, "btn_2");
        btn_3 = UIUtility.GetComponentByChild<Button>(con, "btn_3");

        RectTransform part1_r = UIUtility.GetComponentByChild<RectTransform>(con, "part1");
        part1 = part1_r.gameObject;

        tileDic = new Dictionary<GameObject, Image>();
        RectTransform tileCon = UIUtility.GetComponentByChild<RectTransform>(part1_r, "tileCon");
        RectTransform t;
        for (int i = 1; i <= 9; i++)
        {
            t = UIUtility.GetComponentByChild<RectTransform>(tileCon, "miniGame5Item" + i);
            // Expects children miniGame5Item1 to miniGame5Item9, each with obj/img_icon inside.
            tileDic.Add(t.gameObject, UIUtility.GetComponentByChild<Image>(UIUtility.GetComponentByChild<RectTransform>(t, "obj"), "img_icon"));
        }

        tileCon = UIUtility.GetComponentByChild<RectTransform>(part1_r, "sld_bg");
        sld_part1 = UIUtility.GetComponentByChild<Image>(tileCon, "sld");

        RectTransform part2_r = UIUtility.GetComponentByChild<RectTransform>(con, "part2");
        part2 = part2_r.gameObject;
        txt_desc = UIUtility.GetComponentByChild<Text>(part2_r, "txt_desc");

        tileCon = UIUtility.GetComponentByChild<RectTransform>(part2_r, "mask");
        txt_title = UIUtility.GetComponentByChild<Text>(tileCon, "txt_title");

        itemDic = new Dictionary<GameObject, Image>();
        resultDic = new Dictionary<GameObject, Image>();
        for (int i = 1; i <= 3; i++)
        {
            t = UIUtility.GetComponentByChild<RectTransform>(part2_r, "miniGame5Item" + i);
            itemDic.Add(t.gameObject, UIUtility.GetComponentByChild<Image>(UIUtility.GetComponentByChild<RectTransform>(t, "obj"), "img_icon"));
            resultDic.Add(t.gameObject, UIUtility.GetComponentByChild<Image>(UIUtility.GetComponentByChild<RectTransform>(t, "resultMark"), "img_icon"));
        }

        runner = new GameRunner(RunnerHandle, 0f, 0f);
        iconList = new List<string>();
        pairIconList = new List<string>();
        signIconList = new List<string>();

        Instance = this;

        miniGameType = MiniGameType.翻牌;
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="data"></param>
    public override void InitGame(EventData data)
    {
        base.InitGame(data);

        // Listeners stay off while the new game is set up; RunningGame adds them back.
        RemoveListener();

        MiniGameSettingData_type5 d = data as MiniGameSettingData_type5;
        gameType = d.gameType;
        preTime = d.preTime;
        lifeTime = d.limitTime;
        // Integer Random.Range excludes the max, so targetScore lies between roundRangeMin and
        // roundRangeMax - 1.
        targetScore = UnityEngine.Random.Range(d.roundRangeMin, d.roundRangeMax);
        score = 0;
        passTime = 0;

        part1.SetActive(true);

        sld_part1.fillAmount = 1;

        foreach (GameObject go in tileDic.Keys)
            go.SetActive(false);

        part2.SetActive(false);

        btn_1.interactable = btn_2.interactable = btn_3.interactable = false;

        txt_title.text = "ROUND " + (score + 1) + "/" + targetScore + "";

        // InitTileItem empties tileList while assigning icons, so the list is rebuilt with all
        // nine tiles for ShowTileFun to reveal.
        InitTileItem();

        tileList = new List<GameObject>(tileDic.Keys);

        runnerFun = ShowTileFun;

        RectTransform r = sld_time;
        Vector3 v3 = r.localScale;
        v3.x = 1;
        r.localScale = v3;
    }


    /// <summary>
    /// 执行游戏
    /// </summary>
    protected override void RunningGame()
    {
        base.RunningGame();

        AddListener();

        runner.Start();
    }

    /// <summary>
    /// 播放游戏
    /// </summary>
    protected override void PlayGame()
    {
        // Resumes without calling base.RunningGame. runnerFun is kept across a pause, so play
        // continues in the phase that was paused.
        AddListener();

        runner.Start();
    }

    /// <summary>
    /// 暂定游戏
    /// </summary>
    protected override void PauseGame()
    {
        RemoveListener();

        runner.Stop();
    }

    protected override string GetUIName()
    {
        return UIName;
    }

    #region 监听器
    protected override void AddListener()
    {
        // Removing first keeps repeated calls from registering each handler twice.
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
    #endregion

    /// <summary>
    /// 点击了
    /// </summary>
    /// <param name="i"></param>
    private void OnClick(int i)
    {
        // Button index i maps to the i-th key in itemDic's enumeration, which is the same order
        // the RenderGameMode methods fill.
        List<GameObject> keys = new List<GameObject>(itemDic.Keys);
        foreach (GameObject go in keys)
        {
            // Shows every choice's right/wrong mark, not just the one that was picked.
            resultDic[go].transform.parent.gameObject.SetActive(true);
        }

        // The marks are loaded from Image/Icon/right or Image/Icon/wrong, so the sprite name tells
        // whether the pick was correct.
        if (resultDic[keys[i]].sprite.name == "wrong")
            score = -1;
        else
            score++;

        // Buttons stay locked until the next round, and the runner moves to WaitResult with a
        // fresh one-second wait.
        btn_1.interactable = btn_2.interactable = btn_3.interactable = false;
        runnerFun = WaitResult;
        waitTime = 0;
    }

    private void RunnerHandle(float t)
    {
        if (runnerFun == null)
            runner.Stop();
        else
            runnerFun();
    }

    /// <summary>
    /// 初始化翻牌内的图片
    /// </summary>
    private void InitTileItem()
    {
        tileList = new List<GameObject>(tileDic.Keys);

        iconList.Clear();//出现过的图片
        pairIconList.Clear();//重复出现的图片
        signIconList.Clear();//出现一次的图片

        string icon;

        // Random.Range(1, 4) gives 1 to 3 icons that appear twice. Each pair takes two tiles and
        // each other icon takes one. For example, 2 pairs use 4 tiles and 5 single icons fill the
        // rest, leaving 7 distinct icons in iconList.
        int pairCount = UnityEngine.Random.Range(1, 4);//出现重复的图片次数
        while (tileList.Count > 0)
        {
            // GetIcon skips icons already in iconList, so no icon is reused for another pair or
            // single.
            icon = GetIcon();

            iconList.Add(icon);

            if (pairCount > 0)
            {
                pairCount--;

                pairIconList.Add(icon);

                GameObject go = tileList[UnityEngine.Random.Range(0, tileList.Count)];
                tileList.Remove(go);
                SetIcon(icon, tileDic[go]);

                go = tileList[UnityEngine.Random.Range(0, tileList.Count)];
                tileList.Remove(go);
                SetIcon(icon, tileDic[go]);
            }
            else
            {
                signIconList.Add(icon);

                GameObject go = tileList[UnityEngine.Random.Range(0, tileList.Count)];
                tileList.Remove(go);
                SetIcon(icon, tileDic[go]);
            }
        }
    }

    private void SetIcon(string icon, Image img)
    {
        // gameType 1 uses NPC images and any other value uses prop images. GetIcon uses the same
        // test to pick its source list.
        if (gameType == 1)
            img.sprite = Resources.Load<Sprite>("Image/Npc/" + icon);
        else
            img.sprite = Resources.Load<Sprite>("Image/Props/" + icon);

        img.SetNativeSize();
    }

    /// <summary>
    /// 获取一个icon图片出来
    /// </summary>
    /// <returns></returns>
    private string GetIcon()
    {
        string icon;
        // Draws random icons until it finds one not yet in iconList. The icon is recorded only if
        // the caller adds it, as InitTileItem does. The source list must hold more icons than
        // iconList, or the loop never ends.
        while (true)
        {
            if (gameType == 1)
                icon = GameFormulaUtility.NPCIconList[UnityEngine.Random.Range(0, GameFormulaUtility.NPCIconList.Count)];
            else
                icon = GameFormulaUtility.PropsIconList[UnityEngine.Random.Range(0, GameFormulaUtility.PropsIconList.Count)];

            if (!iconList.Contains(icon))
                break;
        }
        return icon;
    }

    /// <summary>
    /// 随机顺序展示卡牌
    /// </summary>
    private void ShowTileFun()
    {
        if (tileList.Count > 0)
        {
            passTime += Time.deltaTime;

            // A tile appears once passTime reaches 0.1 s. Subtracting 0.2 then leaves about -0.1,
            // so each later tile needs about 0.2 s more. The ninth tile therefore appears near 1.7
            // s.
            if (passTime >= 0.1f)
            {
                GameObject go = tileList[UnityEngine.Random.Range(0, tileList.Count)];
                go.SetActive(true);
                tileList.Remove(go);

                passTime -= 0.2f;
            }
        }
        else
        {
            runnerFun = RunningFun1;
            // Reset so the preview countdown starts at zero rather than at the leftover negative
            // value.
            passTime = 0;
        }
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    private void RunningFun1()
    {
        passTime += Time.deltaTime;

        // Fill drops from 1 to 0 over preTime. For example, preTime 3 with 1.5 s passed gives 0.5.
        sld_part1.fillAmount = (preTime - passTime) / preTime;

        if (passTime >= preTime)
        {
            part1.SetActive(false);
            part2.SetActive(true);

            RandomGameMode();

            runnerFun = RunningFun2;
            // This is the only reset before the answer phase, so lifeTime covers every round
            // together.
            passTime = 0;
        }
    }

    /// <summary>
    /// 随机游戏环节
    /// </summary>
    private void RandomGameMode()
    {
        foreach (GameObject go in itemDic.Keys)
        {
            go.SetActive(false);
            resultDic[go].transform.parent.gameObject.SetActive(false);
        }

        // Integer Random.Range gives mode 1, 2 or 3. Choices and marks were hidden above, and the
        // chosen mode fills them again.
        gameMode = UnityEngine.Random.Range(1, 4);
        switch (gameMode)
        {
            case 1:
                {
                    txt_desc.text = "找出一张刚才<color=#ffcc00>出现过</color>的图片";
                    RenderGameMode1();
                }
                break;
            case 2:
                {
                    txt_desc.text = "找出一张刚才<color=#ffcc00>没有出现过</color>的图片";
                    RenderGameMode2();
                }
                break;
            case 3:
                {
                    txt_desc.text = "找出一张刚才<color=#ffcc00>重复出现</color>的图片";
                    RenderGameMode3();
                }
                break;
        }

        btn_1.interactable = btn_2.interactable = btn_3.interactable = true;
    }

    /// <summary>
    /// 渲染第一中玩法
    /// </summary>
    private void RenderGameMode1()
    {
        // One slot gets an icon seen on the tiles and is marked right. The other two get icons
        // from GetIcon, which are never in iconList, and are marked wrong.
        int index = UnityEngine.Random.Range(0, 3);

        List<GameObject> keys = new List<GameObject>(itemDic.Keys);
        for (int i = 0; i < 3; i++)
        {
            GameObject go = keys[i];
            if (i == index)
            {
                SetIcon(iconList[UnityEngine.Random.Range(0, iconList.Count)], itemDic[go]);
                resultDic[go].sprite = Resources.Load<Sprite>("Image/Icon/right");
            }
            else
            {
                SetIcon(GetIcon(), itemDic[go]);
                resultDic[go].sprite = Resources.Load<Sprite>("Image/Icon/wrong");
            }
            go.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 渲染第二种玩法
    /// </summary>
    private void RenderGameMode2()
    {
        // The reverse of mode 1: the right slot gets an unseen icon from GetIcon, and the wrong
        // slots get icons seen on the tiles.
        int index = UnityEngine.Random.Range(0, 3);

        List<GameObject> keys = new List<GameObject>(itemDic.Keys);
        for (int i = 0; i < 3; i++)
        {
            GameObject go = keys[i];
            if (i == index)
            {
                SetIcon(GetIcon(), itemDic[go]);
                resultDic[go].sprite = Resources.Load<Sprite>("Image/Icon/right");
            }
            else
            {
                SetIcon(iconList[UnityEngine.Random.Range(0, iconList.Count)], itemDic[go]);
                resultDic[go].sprite = Resources.Load<Sprite>("Image/Icon/wrong");
            }
            go.gameObject.SetActive(true);
        }
    }

    /// <summary>渲染第三种玩法
    /// 
    /// </summary>
    private void RenderGameMode3()
    {
        // The right slot draws from pairIconList and the wrong slots from signIconList. Neither
        // list is empty: pairCount is at least 1, and at most 3 pairs use 6 of the 9 tiles,
        // leaving at least 3 singles.
        int index = UnityEngine.Random.Range(0, 3);

        List<GameObject> keys = new List<GameObject>(itemDic.Keys);
        for (int i = 0; i < 3; i++)
        {
            GameObject go = keys[i];
            if (i == index)
            {
                SetIcon(pairIconList[UnityEngine.Random.Range(0, pairIconList.Count)], itemDic[go]);
                resultDic[go].sprite = Resources.Load<Sprite>("Image/Icon/right");
            }
            else
            {
                SetIcon(signIconList[UnityEngine.Random.Range(0, signIconList.Count)], itemDic[go]);
                resultDic[go].sprite = Resources.Load<Sprite>("Image/Icon/wrong");
            }
            go.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 等待1秒，展示结果
    /// </summary>
    private void WaitResult()
    {
        waitTime += Time.deltaTime;
        // Checked after one second so the marks stay visible. A score of -1 fails, reaching
        // targetScore wins with the last round number shown, and otherwise the next round is
        // drawn.
        if (waitTime >= 1)
        {
            if (score == -1)
            {
                runner.Stop();
                ShowResult(ResultType.Fail);
            }
            else if (score >= targetScore)
            {
                txt_title.text = "ROUND " + score + "/" + targetScore + "";
                runner.Stop();
                ShowResult(ResultType.Success);
            }
            else
            {
                txt_title.text = "ROUND " + (score + 1) + "/" + targetScore + "";
                RandomGameMode();
                // passTime is not reset here, so the time bar continues where it stopped; it did
                // not advance during WaitResult.
                runnerFun = RunningFun2;
            }
        }
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    private void RunningFun2()
    {
        passTime += Time.deltaTime;

        RectTransform r = sld_time;
        Vector3 v3 = r.localScale;
        // The x scale is the fraction of the time limit left. For example, lifeTime 10 with 4 s
        // used gives 0.6.
        v3.x = (lifeTime - passTime) / lifeTime;
        r.localScale = v3;

        if (passTime >= lifeTime)
        {
            runner.Stop();
            ShowResult(ResultType.Fail);
        }
    }
}
