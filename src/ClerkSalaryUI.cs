/*
 * Shows a pop-up that lets the player raise one clerk's salary by 0 to 100. ShowClerkSalaryUI
 * opens the panel through UIManager and fills it from the clerk through the static Instance, which
 * InitUI sets. The raise can be set by dragging a marker along a track, by clicking plus or minus,
 * or by holding those buttons, which repeat after a delay. Each path keeps addSalary and the
 * marker's x position in step and refreshes the labels. Showing the panel sends PAUSE_GAME and
 * hiding it sends PLAY_GAME, and confirming adds the raise to the clerk and sends RAISES_CLERK
 * before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ClerkSalaryUI : BaseUI
{
    /// <summary>
    /// Set at the end of InitUI, and the static ShowClerkSalaryUI calls through it.
    /// </summary>
    static ClerkSalaryUI Instance;
    /// <summary>
    /// Static, so listeners carry over between openings until HideUI fires the dispatcher and then
    /// removes all listeners. Each subscription therefore hears only the next close.
    /// </summary>
    static EventDispatcher<EventData> onHideDispatcher;

    /// <summary>
    /// UIName
    /// </summary>
    public const string UIName = "ClerkSalaryUI";

    //提交按钮
    Button btn_confirm;
    //返回按钮
    Button btn_back;
    Text txt_salaryBefore;
    Text txt_salaryAfter;
    Text txt_costBefore;
    Text txt_costAfter;
    Image img_target;
    Text txt_count;
    Button btn_Minus;
    Button btn_Plus;

    Text txt_nameName;
    Image icon_state;
    NpcHeadItemUI npcUI;
    Image icon_feedback;//加薪反馈

    ClerkData clerkDA;
    /// <summary>
    /// The raise being set, kept in 0..100. A raise of 0 puts the marker at x 30 and a raise of 100
    /// puts it at x 320.
    /// </summary>
    int addSalary;
    /// <summary>
    /// The sum of every clerk's salary when the panel opens, used for the before and after total
    /// cost.
    /// </summary>
    int cost;

    /// <summary>
    /// While dragging, this holds the last pointer x. While plus or minus is held, it is reused as
    /// the step, -1 or +1.
    /// </summary>
    float downX;//按下位置
    /// <summary>
    /// Seconds left before the next repeat step of a held button.
    /// </summary>
    float delayTime;
    /// <summary>
    /// While started, this runner calls OnPointDownRunnerHandle, which runs runnerFun and stops the
    /// runner once runnerFun is null.
    /// </summary>
    GameRunner pointDownRunner;
    /// <summary>
    /// The action the runner performs, either a drag step or a held-button step. It is set on
    /// pointer down and cleared on pointer up.
    /// </summary>
    System.Action runnerFun;
    //构造函数
    public ClerkSalaryUI(GameObject _assets)
        : base(_assets)
    {

    }

    public static void ShowClerkSalaryUI(ClerkData data)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        // Instance must already have been set by InitUI when this line runs.
        Instance.SetClerkInfo(data);
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
                onHideDispatcher = new EventDispatcher<EventData>();
            return onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform rect = GetComponentByChild<RectTransform>("panel");
        RectTransform trans = rect.GetComponentByChild<RectTransform>("stat");
        txt_salaryBefore = trans.GetComponentByChild<Text>("txt_salaryBefore");
        txt_salaryAfter = trans.GetComponentByChild<Text>("txt_salaryAfter");
        txt_costBefore = trans.GetComponentByChild<Text>("txt_costBefore");
        txt_costAfter = trans.GetComponentByChild<Text>("txt_costAfter");

        trans = rect.GetComponentByChild<RectTransform>("sld_ctrl");
        img_target = trans.GetComponentByChild<Image>("img_target");
        txt_count = img_target.transform.GetComponentByChild<Text>("txt_count");
        btn_Minus = trans.GetComponentByChild<Button>("btn_Minus");
        btn_Plus = trans.GetComponentByChild<Button>("btn_Plus");

        txt_nameName = rect.GetComponentByChild<Text>("txt_nameName");
        icon_state = rect.GetComponentByChild<Image>("icon_state");

        trans = rect.GetComponentByChild<RectTransform>("item");
        RectTransform itemCon = trans.GetComponentByChild<RectTransform>("NpcHeadItemUI");
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(itemCon);
        // Anchors the head widget at the container's anchorMax point with no offset.
        npcUI.transfrom.anchorMin = npcUI.transfrom.anchorMax = itemCon.anchorMax;
        npcUI.transfrom.anchoredPosition = Vector2.zero;
        trans = trans.GetComponentByChild<RectTransform>("TalkUI");
        icon_feedback = trans.GetComponentByChild<Image>("icon_feedback");

        rect = GetComponentByChild<RectTransform>("ctrlCon");
        btn_confirm = rect.GetComponentByChild<Button>("btn_confirm");
        rect = GetComponentByChild<RectTransform>("optionBar");
        btn_back = rect.GetComponentByChild<Button>("btn_back");
        pointDownRunner = new GameRunner(OnPointDownRunnerHandle, 0f, 0f);
        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // Sends the pause with this UI as its parameter, and HideUI sends the matching PLAY_GAME.
        EventData eventData = new EventData("PAUSE_GAME");
        eventData.SetParameter("ui", this);
        eventData.Send();
        eventData.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        clerkDA = null;
        // Stopping the runner and clearing runnerFun ends any drag or hold still in progress when
        // the panel closes.
        pointDownRunner.Stop();
        runnerFun = null;
        EventData eventData = new EventData("PLAY_GAME");
        eventData.SetParameter("ui", this);
        eventData.Send();
        eventData.CleanUp();
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    protected override void AddListener()
    {
        // Removing the listeners first keeps repeated shows from stacking duplicate click
        // listeners.
        RemoveListener();
        btn_back.onClick.AddListener(OnBtnBackClickHandle);
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_Minus.onClick.AddListener(OnBtnMinusClickHandle);
        btn_Plus.onClick.AddListener(OnBtnPlusClickHandle);
        UIEventListener.Get(img_target.gameObject).onDownHandler = OnTargetDownHandle;
        UIEventListener.Get(img_target.gameObject).onUpHandler = OnTargetUpHandle;
        UIEventListener.Get(btn_Minus.gameObject).onDownHandler = OnMinusDownHandle;
        UIEventListener.Get(btn_Minus.gameObject).onUpHandler = OnMinusUpHandle;
        UIEventListener.Get(btn_Plus.gameObject).onDownHandler = OnPlusDownHandle;
        UIEventListener.Get(btn_Plus.gameObject).onUpHandler = OnPlusUpHandle;
    }

    protected override void RemoveListener()
    {
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_Minus.onClick.RemoveListener(OnBtnMinusClickHandle);
        btn_Plus.onClick.RemoveListener(OnBtnPlusClickHandle);
        UIEventListener.Get(img_target.gameObject).onDownHandler = null;
        UIEventListener.Get(img_target.gameObject).onUpHandler = null;
        UIEventListener.Get(btn_Minus.gameObject).onDownHandler = null;
        UIEventListener.Get(btn_Minus.gameObject).onUpHandler = null;
        UIEventListener.Get(btn_Plus.gameObject).onDownHandler = null;
        UIEventListener.Get(btn_Plus.gameObject).onUpHandler = null;
    }

    #region 预期加薪拖动条
    void OnTargetDownHandle(UIEventData e)
    {
        downX = Input.mousePosition.x;
        runnerFun = OnImgTargetDown;
        pointDownRunner.Start();
    }

    void OnTargetUpHandle(UIEventData e)
    {
        runnerFun = null;
    }

    void OnImgTargetDown()
    {
        // Pointer movement since the last tick, scaled from screen pixels to a 720-unit-wide
        // reference. On a 1440-pixel-wide screen, a 100-pixel move gives 50.
        float lenX = (Input.mousePosition.x - downX) * (720f / Screen.width);
        downX = Input.mousePosition.x;
        Vector2 vec = img_target.rectTransform.anchoredPosition;
        lenX += vec.x;
        // The track runs from x 30 to x 320, which is 290 units long.
        lenX = Mathf.Clamp(lenX, 30f, 320f);
        vec.x = lenX;
        img_target.rectTransform.anchoredPosition = vec;
        // An x of 175 gives (145 / 290) * 100 = 50. The cast truncates, so an x of 174 gives 49.
        addSalary = (int)((lenX - 30f) / 290f * 100);
        RefreshSalary();
        RefreshFeedback();
    }

    /// <summary>
    /// Stops the runner once the pointer is released and runnerFun has been cleared.
    /// </summary>
    void OnPointDownRunnerHandle(float t)
    {
        if (runnerFun != null)
            runnerFun();
        else
            pointDownRunner.Stop();
    }

    void OnBtnPlusClickHandle()
    {
        if (addSalary < 100)
        {
            ++addSalary;
            Vector2 vec = img_target.rectTransform.anchoredPosition;
            // The same mapping run the other way: a raise of 50 gives 50 / 100 * 290 + 30 = 175.
            vec.x = addSalary / 100f * 290f + 30f;
            img_target.rectTransform.anchoredPosition = vec;
            RefreshSalary();
            RefreshFeedback();
        }
    }

    void OnBtnMinusClickHandle()
    {
        if (addSalary > 0)
        {
            --addSalary;
            Vector2 vec = img_target.rectTransform.anchoredPosition;
            vec.x = addSalary / 100f * 290f + 30f;
            img_target.rectTransform.anchoredPosition = vec;
            RefreshSalary();
            RefreshFeedback();
        }
    }

    void OnMinusDownHandle(UIEventData e)
    {
        // Here downX holds the step direction, not a position.
        downX = -1f;
        delayTime = 0.5f;
        runnerFun = OnBtnDown;
        pointDownRunner.Start();
    }

    void OnMinusUpHandle(UIEventData e)
    {
        runnerFun = null;
    }

    void OnPlusDownHandle(UIEventData e)
    {
        downX = 1f;
        delayTime = 0.5f;
        runnerFun = OnBtnDown;
        pointDownRunner.Start();
    }

    void OnPlusUpHandle(UIEventData e)
    {
        runnerFun = null;
    }

    void OnBtnDown()
    {
        // Counted in unscaled time, so the repeat does not depend on Time.timeScale.
        delayTime -= Time.unscaledDeltaTime;
        // The first step comes after 0.5 s of holding, then one step every 0.05 s. Each step adds
        // downX and is clamped to 0..100.
        if (delayTime <= 0)
        {
            addSalary += (int)downX;
            addSalary = Mathf.Clamp(addSalary, 0, 100);
            Vector2 vec = img_target.rectTransform.anchoredPosition;
            vec.x = addSalary / 100f * 290f + 30f;
            img_target.rectTransform.anchoredPosition = vec;
            RefreshSalary();
            RefreshFeedback();
            delayTime = 0.05f;
        }
    }
    #endregion

    void OnBtnConfirmClickHandle()
    {
        // The salary is changed on the clerk object itself, and the event then carries that same
        // object.
        clerkDA.salary += addSalary;
        EventData eventData = new EventData("RAISES_CLERK");
        eventData.SetParameter("clerkDA", clerkDA);
        eventData.Send();
        eventData.CleanUp();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    void OnBtnBackClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// 设置店员信息
    /// </summary>
    /// <param name="da"></param>
    void SetClerkInfo(ClerkData da)
    {
        clerkDA = da;
        npcUI.SetData(da);
        txt_nameName.text = da.ColorName;
        RefreshFeedback();
        icon_state.sprite = Resources.Load<Sprite>("Image/ClerkState/" + Mathf.CeilToInt(clerkDA.mood / 20f));
        // The total cost covers every clerk in GameManager's clerk dictionary.
        List<ClerkData> list = new List<ClerkData>(BaseSingle<GameManager>.GetInstance().GetClerkDic().Values);
        cost = 0;
        foreach (ClerkData da1 in list)
        {
            cost += da1.salary;
        }
        // The raise and the marker are reset to 0 and x 30 each time the panel opens.
        addSalary = 0;
        txt_costBefore.text = cost + string.Empty;
        txt_salaryBefore.text = clerkDA.salary + string.Empty;
        RefreshSalary();
        Vector2 vec = img_target.rectTransform.anchoredPosition;
        vec.x = 30f;
        img_target.rectTransform.anchoredPosition = vec;
    }

    void RefreshFeedback()
    {
        // The plus icon shows only when the resulting salary would exceed the clerk's
        // defaultSalary. An equal or lower salary shows the minus icon.
        if (addSalary + clerkDA.salary > clerkDA.defaultSalary)
            icon_feedback.sprite = Resources.Load<Sprite>("Image/Icon/feedback+");
        else
            icon_feedback.sprite = Resources.Load<Sprite>("Image/Icon/feedback-");
    }

    void RefreshSalary()
    {
        // A salary of 200 with a raise of 15 shows 215(+15), and the cost label follows the same
        // pattern.
        txt_salaryAfter.text = (clerkDA.salary + addSalary) + "(+" + addSalary + ")";
        txt_costAfter.text = (cost + addSalary) + "(+" + addSalary + ")";
        txt_count.text = "+" + addSalary;
    }
}
