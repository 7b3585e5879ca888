/*
 * Shows a ranking panel of fair stores sorted by sales, in one of two modes: during the fair with
 * a countdown and an option bar, or at its end with a plain continue button. Showing the panel
 * sends PAUSE_GAME and hiding it sends PLAY_GAME, each carrying this UI as "ui". FairUI uses these
 * events to stop and restart its fair timer. Hiding also fires OnHide, which FairUI.StopFair
 * listens to. The static Instance lets the static Show methods reach the single panel object after
 * UIManager has shown it.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 集市排行UI
/// </summary>
public class FairChartUI : BaseUI
{
    /// <summary>
    /// Assigned at the end of InitUI, so the static Show methods depend on UIManager having
    /// initialized this panel before they call through it.
    /// </summary>
    static FairChartUI Instance;
    static EventDispatcher<EventData> onHideDispatcher;
    /// <summary>
    /// 排行界面隐藏后发起
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            // Created on first read, so HideUI skips dispatching if no code has read OnHide yet.
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return FairChartUI.onHideDispatcher;
        }
    }
    /// <summary>
    /// UI名字
    /// </summary>
    public const string UIName = "FairChartUI";
    Button btn_confirm;
    Text btn_txt;
    RectTransform itemCon;
    GameObject optionBar;
    Button btn_back;
    List<FairChartItemUI> itemList;

    public FairChartUI(GameObject _assets)
      : base(_assets)
	{
	}

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform rtf = GetComponentByChild<RectTransform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(rtf, "btn_confirm");
        btn_txt = UIUtility.GetComponentByChild<Text>(btn_confirm.transform, "Text");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(rtf, "itemCon");

        rtf = GetComponentByChild<RectTransform>("optionBar");
        optionBar = rtf.gameObject;
        btn_back = UIUtility.GetComponentByChild<Button>(rtf, "btn_back");

        itemList = new List<FairChartItemUI>();
        FairChartItemUI item;
        // Builds four rows with ranks 1 to 4; stores sorted below fourth place are not displayed.
        for (int i = 1; i < 5; i++)
        {
            item = FairChartItemUI.GetNewEntity();
            item.SetParent(itemCon);
            item.SetRank(i);
            itemList.Add(item);
        }

        Instance = this;
    }

    public static void ShowRankPanel()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
        // Runs after ShowUI has rendered the rows, then sets the option bar and button text for
        // the in-fair mode.
        Instance.RenderMode1();
    }

    public static void ShowOverPanel()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
        Instance.RenderMode2();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        RenderItem();
        EventData ed= new EventData("PAUSE_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        EventData ed = new EventData("PLAY_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher();
        }
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_back.onClick.AddListener(OnBtnBackClickHandle);
        // Both buttons just close the panel; HideUI then sends PLAY_GAME and fires OnHide.
        btn_confirm.onClick.AddListener(OnBtnBackClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
        btn_confirm.onClick.RemoveListener(OnBtnBackClickHandle);
    }

    void OnBtnBackClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    void RenderMode1()
    {
        optionBar.SetActive(true);
        // Takes the time of day in seconds and counts down to second 75600; e.g. a day time of
        // 72000 leaves 3600 seconds for FormatTime3.
        int passTime = BaseSingle<GameManager>.GetInstance().GamePassTime % (60 * 60 * 24);
        passTime = 75600 - passTime;
        btn_txt.text = "<color=#FFCE00>剩余时间：</color>" + DateTimeUtility.FormatTime3(passTime);
    }

    void RenderMode2()
    {
        optionBar.SetActive(false);
        btn_txt.text = "继续";
    }
    /// <summary>
    /// 渲染物体
    /// </summary>
    void RenderItem()
    {
        // Sorting a copy leaves FairManager.storeList in its own order.
        List<FairStoreEntityData> list = new List<FairStoreEntityData>(BaseSingle<FairManager>.GetInstance().storeList);
        // Orders by sellCount descending, then by id ascending on ties; e.g. (id 3, 10 sold), (id
        // 1, 10), (id 2, 15) sort as id 2, id 1, id 3.
        list.Sort((x, y) => {
            int a = x.sellCount;
            int b = y.sellCount;
            if (a == b)
                return x.id.CompareTo(y.id);
            else
                return b.CompareTo(a);
        });
        for (int index = 0; index < itemList.Count; index++)
        {
            // With fewer stores than rows, the remaining rows are hidden.
            if (index >= list.Count)
                itemList[index].HideUI();
            else
            {
                itemList[index].ShowUI();
                itemList[index].SetData(list[index]);
            }
        }
        list.Clear();
        list = null;
    }
}
