/*
 * Runs one fair from arrival to results and hosts its four sub-panels. EnterFair chains coroutines
 * through an arrival animation, a conversation and an intro; StartFair then attaches
 * RunningTimeFun and ActivityFun to gameFun, which the GameRunner calls each tick. Once the day
 * reaches second 75600, WaitToStopFair takes over the clock and waits for visitors and buses to
 * leave before the outro. StopFair then shows the final chart, a rank-based conversation and the
 * result screen, and fires OnComplete. Object clicks queue actions for store 0, and the timer
 * stays paused while popUIList is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FairUI : BaseUI
{
    /// <summary>
    /// Created on first read; StopFair's chain ends without dispatching if no code has read
    /// OnComplete.
    /// </summary>
    static EventDispatcher<EventData> onCompleteDispatcher;
    /// <summary>
    /// 集市完成后发起事件
    /// </summary>
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return FairUI.onCompleteDispatcher;
        }
    }
    /// <summary>
    /// UI名字
    /// </summary>
    public const string UIName = "FairUI";
    FairSkinUI skinUI;
    FairStoreUI storeUI;
    FairRankUI rankUI;
    FairTipsUI tipsUI;
    RectTransform optionBar;
    Text txt_optionBar;
    Button btn_rank;
    Button btn_back;
    GameRunner gameTimeRunner;
    /// <summary>
    /// Per-tick work: RunningTimeFun and ActivityFun during the fair, WaitToStopFair and
    /// ActivityFun after closing time, and null once the outro starts.
    /// </summary>
    System.Action gameFun;
    /// <summary>
    /// Real seconds accumulated toward the next two-second clock step, keeping the remainder
    /// between steps.
    /// </summary>
    float gamePassTime;
    /// <summary>
    /// Object chosen by the first click; a second click on it performs its action. Null while
    /// nothing is selected and the option bar is hidden.
    /// </summary>
    BaseUI selectStoreObject;
    /// <summary>
    /// UIs currently pausing the fair, added on PAUSE_GAME and removed on PLAY_GAME; FairUI adds
    /// itself while an object is selected. Each Remove drops one occurrence.
    /// </summary>
    List<BaseUI> popUIList;
    FairManager fairMgr;

    public FairUI(GameObject _assets)
      : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        // Sub-panels start hidden and are shown together by ShowUI.
        skinUI = new FairSkinUI(transfrom.Find("SkinCon").gameObject);
        skinUI.HideUI();
        storeUI = new FairStoreUI(transfrom.Find("StoreCon").gameObject);
        storeUI.HideUI();
        rankUI = new FairRankUI(transfrom.Find("RankCon").gameObject);
        rankUI.HideUI();
        tipsUI = new FairTipsUI(transfrom.Find("TipsCon").gameObject);
        tipsUI.HideUI();
        optionBar = GetComponentByChild<RectTransform>("optionBar");
        txt_optionBar = UIUtility.GetComponentByChild<Text>(optionBar,"txt_content");
        btn_rank = UIUtility.GetComponentByChild<Button>(optionBar, "btn_rank");
        btn_back = UIUtility.GetComponentByChild<Button>(optionBar, "btn_back");
        optionBar.gameObject.SetActive(false);
        // Created with OnGameTimeRunnerHandle but not started; StartGameTimeRunning starts it.
        gameTimeRunner = new GameRunner(OnGameTimeRunnerHandle, 0, 0);
        popUIList = new List<BaseUI>();
        fairMgr = BaseSingle<FairManager>.GetInstance();
    }
    /// <summary>
    /// 初始化集市数据
    /// </summary>
    public void InitFairData()
    {
        // Store data is built and ranked before the store and rank panels read it.
        fairMgr.InitFairStoreData();
        fairMgr.RefreshStoreRank();
        storeUI.InitFairData();
        rankUI.InitFairData();
    }
    /// <summary>
    /// 清理集市数据
    /// </summary>
    public void CleanFairData()
    {
        // Reverse order of InitFairData: the panels clean up before FairManager's store data is
        // cleared.
        rankUI.CleanFairData();
        storeUI.CleanFairData();
        fairMgr.CleanFairStoreData();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        storeUI.ShowUI();
        rankUI.ShowUI();
        skinUI.ShowUI();
        tipsUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        storeUI.HideUI();
        rankUI.HideUI();
        skinUI.HideUI();
        tipsUI.HideUI();
    }
    /// <summary>
    /// 开始集市倒计时
    /// </summary>
    public void StartGameTimeRunning()
    {
        // The countdown resumes only when no pop-up is open, so closing one of two open pop-ups
        // keeps it paused.
        if (popUIList.Count <= 0)
        {
            if (gameTimeRunner.IsRunning == false)
            {
                gameTimeRunner.Start();
            }
        }
    }
    /// <summary>
    /// 停止集市倒计时
    /// </summary>
    public void StopGameTimeRunning()
    {
        if (gameTimeRunner.IsRunning)
        {
            gameTimeRunner.Stop();
        }
    }

    protected override void AddListener()
    {
        // Removing first avoids duplicate handlers; StartFair adds these listeners and
        // PlayAniOutro removes them, so clicks and pause events are handled while the fair runs.
        RemoveListener();
        btn_rank.onClick.AddListener(OnBtnRankClickHandle);
        btn_back.onClick.AddListener(OnBtnBackClickHandle);
        eventMgr.AddListener("FAIR_OBJECT_CLICK", OnFairObjectClickHandle);
        eventMgr.AddListener("PLAY_GAME", OnPlayGameHandle);
        eventMgr.AddListener("PAUSE_GAME", OnPauseGameHandle);
    }

    protected override void RemoveListener()
    {
        btn_rank.onClick.RemoveListener(OnBtnRankClickHandle);
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
        eventMgr.RemoveListener("FAIR_OBJECT_CLICK", OnFairObjectClickHandle);
        eventMgr.RemoveListener("PLAY_GAME", OnPlayGameHandle);
        eventMgr.RemoveListener("PAUSE_GAME", OnPauseGameHandle);
    }

    void OnBtnRankClickHandle()
    {
        FairChartUI.ShowRankPanel();
    }

    void OnBtnBackClickHandle()
    {
        // Undoes the first-click selection state: hides the bar, shows store entities, clears the
        // selection, drops FairUI from popUIList and resumes the timer if nothing else is open.
        optionBar.gameObject.SetActive(false);
        storeUI.ShowEntity();
        eventMgr.Send("FAIR_OBJECT_HIDE_ACTIVE");
        selectStoreObject = null;
        popUIList.Remove(this);
        StartGameTimeRunning();
    }

    void OnPlayGameHandle(EventData e)
    {
        BaseUI ui = (BaseUI)e.GetParameter<BaseUI>("ui");
        // The sender passes itself as "ui", so the object added on PAUSE_GAME is removed here;
        // FairChartUI, for example, pauses on show and resumes on hide.
        popUIList.Remove(ui);
        StartGameTimeRunning();
    }

    void OnPauseGameHandle(EventData e)
    {
        BaseUI ui = (BaseUI)e.GetParameter<BaseUI>("ui");
        popUIList.Add(ui);
        StopGameTimeRunning();
    }

    /// <summary>
    /// 集市物体点击事件
    /// </summary>
    void OnFairObjectClickHandle(EventData e)
    {
        BaseUI ui = (BaseUI)e.GetParameter<BaseUI>("UI");
        // Clicking the already selected object acts on it; clicking a different one changes the
        // selection.
        if (selectStoreObject == ui)
        {
            if (selectStoreObject is FairStoreBoxItemUI)
            {
                FairStoreBoxItemUI fbiUI = (FairStoreBoxItemUI)selectStoreObject;
                // In store 0 a complete box gets props and an incomplete one is queued for repair;
                // a box in any other store is queued for destruction.
                if (fbiUI.boxEtyDA.storeIndex == 0)
                {
                    if (fbiUI.boxEtyDA.isInComplete == true)
                    {
                        // A propsID of -1 means the box holds no props, so the props list opens
                        // directly; otherwise the info panel offers reset or removal.
                        if (fbiUI.boxEtyDA.propsID == -1)
                        {
                            ChangeProps(fbiUI);
                        }
                        else
                        {
                            FairPropsInfoUI.ShowPropsInfoUI(fbiUI.boxEtyDA);
                            // These listeners are added on each such click after the earlier
                            // ones are cleared.
                            FairPropsInfoUI.OnCaseReset.RemoveAllListener();
                            FairPropsInfoUI.OnRemoveProps.RemoveAllListener();
                            FairPropsInfoUI.OnCaseReset.AddListener((EventData e3) =>
                            {
                                BaseSingle<UIManager>.GetInstance().HideUI("FairPropsInfoUI");
                                ChangeProps(fbiUI);
                            });
                            FairPropsInfoUI.OnRemoveProps.AddListener((EventData e3) =>
                            {
                                BaseSingle<UIManager>.GetInstance().HideUI("FairPropsInfoUI");
                                // Removal and the combo refresh happen only while the box still
                                // holds props.
                                if (fbiUI.boxEtyDA.propsID != -1)
                                {
                                    fbiUI.boxEtyDA.UnSetProps();
                                    fairMgr.RefreshPropsToPropsCombo(fbiUI.boxEtyDA.storeIndex);
                                }
                            });
                        }
                    }
                    else
                    {
                        FixBox(fbiUI.boxEtyDA);
                    }
                }
                else
                {
                    DestructionBox(fbiUI.boxEtyDA);
                }
            }
            else if (selectStoreObject is FairStoreLaneUI)
            {
                FairStoreLaneUI fLua = (FairStoreLaneUI)selectStoreObject;
                // Lanes of store 0 do nothing; another store's lane toggles a rob-guest request.
                if (fLua.fsDA.storeIndex != 0)
                    RobGuest(fLua.fsDA);
            }
        }
        else
        {
            // First selection: shows the bar, hides store entities, pauses the timer by joining
            // popUIList and sends FAIR_OBJECT_SHOW_ACTIVE. Switching selection only unmarks the
            // previous object.
            if (selectStoreObject == null)
            {
                optionBar.gameObject.SetActive(true);
                txt_optionBar.text = string.Empty;
                storeUI.HideEntity();
                popUIList.Add(this);
                StopGameTimeRunning();
                eventMgr.Send("FAIR_OBJECT_SHOW_ACTIVE");
            }
            else
            {
                if (selectStoreObject is FairStoreBoxItemUI)
                {
                    ((FairStoreBoxItemUI)selectStoreObject).SetFairObjectSelect(false);
                }
                else if (selectStoreObject is FairStoreLaneUI)
                {
                    ((FairStoreLaneUI)selectStoreObject).SetFairObjectSelect(false);
                }
            }
            selectStoreObject = ui;
            txt_optionBar.text = string.Empty;
            if (selectStoreObject is FairStoreBoxItemUI)
            {
                FairStoreBoxItemUI fbiUI = (FairStoreBoxItemUI)selectStoreObject;
                fbiUI.SetFairObjectSelect(true);
            }
            else if (selectStoreObject is FairStoreLaneUI)
            {
                FairStoreLaneUI fLua = (FairStoreLaneUI)selectStoreObject;
                fLua.SetFairObjectSelect(true);
            }
        }
    }
    /// <summary>
    /// 0号集市抢客
    /// </summary>
    void RobGuest(FairStoreEntityData fsDA)
    {
        // Toggles fsDA in store 0's waitToRobGuestList. FAIR_ROBGUEST, carrying store 0's data, is
        // sent only when adding, and a repeated request removes the entry without an event. Stores
        // with isRobGuest set are ignored.
        if (fsDA.isRobGuest == false)
        {
            FairStoreEntityData setUpFairStoreData = fairMgr.GetFairStoreData(0);
            if (setUpFairStoreData.waitToRobGuestList.IndexOf(fsDA) == -1)
            {
                setUpFairStoreData.waitToRobGuestList.Add(fsDA);
                EventData ed = new EventData("FAIR_ROBGUEST");
                ed.SetParameter("fsDA", setUpFairStoreData);
                ed.Send();
                ed.CleanUp();
            }
            else
            {
                setUpFairStoreData.waitToRobGuestList.Remove(fsDA);
            }
            fsDA.assets.RefreshPromoIocn();
        }
    }
    /// <summary>
    /// 修理箱子
    /// </summary>
    void FixBox(FairStoreBoxEntityData fsbDA)
    {
        // Only a box that is neither fixed nor complete can be queued; the list toggles as in
        // RobGuest, sending FAIR_FIX_BOX only on add.
        if (fsbDA.isFix == false && fsbDA.isInComplete == false)
        {
            FairStoreEntityData setUpFairStoreData = fairMgr.GetFairStoreData(0);
            if (setUpFairStoreData.waitToFixBoxList.IndexOf(fsbDA) == -1)
            {
                setUpFairStoreData.waitToFixBoxList.Add(fsbDA);
                EventData ed = new EventData("FAIR_FIX_BOX");
                ed.SetParameter("fsDA", setUpFairStoreData);
                ed.Send();
                ed.CleanUp();
            }
            else
            {
                setUpFairStoreData.waitToFixBoxList.Remove(fsbDA);
            }
            fsbDA.itemUI.RefreshFixIocn();
        }
    }
    /// <summary>
    /// 拆箱
    /// </summary>
    void DestructionBox(FairStoreBoxEntityData fsbDA)
    {
        // Queueing for destruction needs a complete box that is neither destroyed nor fixed;
        // adding sends FAIR_DESTRUCTION_BOX, and repeating removes the entry.
        if (fsbDA.isDestroy == false && fsbDA.isFix == false && fsbDA.isInComplete == true)
        {
            FairStoreEntityData setUpFairStoreData = fairMgr.GetFairStoreData(0);
            if (setUpFairStoreData.waitToDestructionBoxList.IndexOf(fsbDA) == -1)
            {
                setUpFairStoreData.waitToDestructionBoxList.Add(fsbDA);
                EventData ed = new EventData("FAIR_DESTRUCTION_BOX");
                ed.SetParameter("fsDA", setUpFairStoreData);
                ed.Send();
                ed.CleanUp();
            }
            else
            {
                setUpFairStoreData.waitToDestructionBoxList.Remove(fsbDA);
            }
            fsbDA.itemUI.RefreshFistIocn();
        }
    }

    /// <summary>
    /// 更换道具
    /// </summary>
    /// <param name="ui"></param>
    void ChangeProps(FairStoreBoxItemUI ui)
    {
        // Uses the store owning this box; both calls come from the store 0 branch.
        FairStoreEntityData setUpFairStoreData = fairMgr.GetFairStoreData(ui.boxEtyDA.storeIndex);
        FairPropsListUI.ShowFairCaseSetProps(ui.boxEtyDA);
        // Earlier handlers are cleared so a selection applies only to this box.
        FairPropsListUI.OnSelectProps.RemoveAllListener();
        FairPropsListUI.OnSelectProps.AddListener((EventData e2) =>
        {
            FairPropsListUI.OnSelectProps.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("FairPropsListUI");
            FairPropsInfoData spiDA = e2.GetParameter<FairPropsInfoData>("spiDA");
            // Props already on sale sit in another case box, which is emptied first. Picking the
            // props already in this box returns early and leaves the object selected.
            if (spiDA.IsOnSell == true)
            {
                FairStoreBoxEntityData tempDA = fairMgr.GetFairCaseBoxData(spiDA.caseBoxPos);
                if (tempDA == ui.boxEtyDA)
                {
                    return;
                }
                else
                {
                    tempDA.UnSetProps();
                }
            }
            // ReSetProps replaces existing props; SetProps fills an empty box.
            if (ui.boxEtyDA.HasProps())
            {
                ui.boxEtyDA.ReSetProps(spiDA.id);
            }
            else
            {
                ui.boxEtyDA.SetProps(spiDA.id);
            }
            ui.SetData(ui.boxEtyDA);
            setUpFairStoreData.emptyCasePropsList.Add(spiDA);
            EventData ed = new EventData("FAIR_CASE_PROPS_CHANGE");
            ed.SetParameter("fsDA", setUpFairStoreData);
            ed.Send();
            ed.CleanUp();
            fairMgr.RefreshPropsToPropsCombo(setUpFairStoreData.storeIndex);
            // Ends the selection and resumes the timer once the props are placed.
            OnBtnBackClickHandle();
        });
        // The option bar stays hidden while the props list is open and is shown again by the
        // OnHide handler.
        optionBar.gameObject.SetActive(false);
        FairPropsListUI.OnHide.AddListener((EventData e2) =>
        {
            optionBar.gameObject.SetActive(true);
        });
    }
    void OnGameTimeRunnerHandle(float t)
    {
        if (null != gameFun)
        {
            gameFun();
        }
    }
    /// <summary>
    /// 倒计时功能
    /// </summary>
    void RunningTimeFun()
    {
        // The clock advances in steps of OneDaySec / 288, one step per two real seconds.
        int GAME_TIME_STEP = GameConst.OneDaySec / 288;
        // Time of day in seconds, taken from the total game time.
        int dayTime = BaseSingle<GameManager>.GetInstance().GamePassTime % (60 * 60 * 24);
        gamePassTime += Time.deltaTime;
        if (gamePassTime >= 2)
        {
            dayTime += GAME_TIME_STEP;
            // Clamps the last step so the day lands on 75600. With day time 75500 and a step of
            // 300, dayTime becomes 75800, the step shrinks to 100, and AddGameTime brings the day
            // to exactly 75600. WaitToStopFair replaces RunningTimeFun from the next tick on.
            if (dayTime >= 75600)
            {
                GAME_TIME_STEP -= dayTime - 75600;
                gameFun -= RunningTimeFun;
                gameFun += WaitToStopFair;
            }
            BaseSingle<GameManager>.GetInstance().AddGameTime(GAME_TIME_STEP);
            // Subtracting keeps leftover real time instead of resetting to zero.
            gamePassTime -= 2;
        }
        // Runs every frame, not only on steps; the product is cast to int, so each frame's
        // fractional part is dropped.
        fairMgr.AddStoreCrowdPassTime((int)(GAME_TIME_STEP * Time.deltaTime * 2));
    }
    /// <summary>
    /// 等待清场
    /// </summary>
    void WaitToStopFair()
    {
        // Runs each tick until the last visitor and bus are gone, while ActivityFun keeps updating
        // the panels.
        if (storeUI.visitorMgr.visitorList.Count > 0 || storeUI.visitorMgr.busList.Count > 0) return;
        // Cleared before the outro starts, so this check cannot start a second coroutine on later
        // ticks.
        gameFun = null;
        fairMgr.RefreshStoreRank();
        GameRunner.CurrMainRunner.StartCoroutine(PlayAniOutro());
    }

    /// <summary>
    /// 活跃地事件
    /// </summary>
    void ActivityFun()
    {
        storeUI.Update();
        rankUI.Update();
    }
    /// <summary>
    /// 进入集市
    /// </summary>
    public void EnterFair()
    {
        GameRunner.CurrMainRunner.StartCoroutine(PlayAniArrive());
    }
    /// <summary>
    /// 播放到达动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayAniArrive()
    {
        GameObject ani = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_arrive"));
        ani.transform.SetParent(BaseSingle<UIManager>.GetInstance().PopLayer, false);
        // Adds three hours of game time, using GameConst.OneHourSec.
        BaseSingle<GameManager>.GetInstance().AddGameTime(GameConst.OneHourSec * 3);
        yield return new WaitForSeconds(2);
        GameObject.Destroy(ani);
        ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, 121);
        // The listener removes all OnComplete listeners when it runs, so it fires once per
        // conversation.
        ConversationUI.OnComplete.AddListener((e) =>
        {
            BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
            ConversationUI.OnComplete.RemoveAllListener();
            GameRunner.CurrMainRunner.StartCoroutine(PlayAniIntro());
        });
    }
    /// <summary>
    /// 播放集市筹划动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayAniIntro()
    {
        GameObject ani = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_intro"));
        ani.transform.SetParent(BaseSingle<UIManager>.GetInstance().PopLayer, false);
        RectTransform aniRect = UIUtility.GetComponentByChild<RectTransform>(ani.transform, "txt");
        List<FairStoreEntityData> storeList = fairMgr.storeList;
        // Requires at least four entries in storeList; the first four names fill txt_1 to txt_4.
        for (int index = 0; index < 4; index++)
        {
            UIUtility.GetComponentByChild<Text>(aniRect, "txt_" + (index + 1)).text = storeList[index].name;
        }
        yield return new WaitForSeconds(10f);
        GameObject.Destroy(ani);
        StartFair();
    }
    /// <summary>
    /// 播放集市完结动画
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayAniOutro()
    {
        // Stops clicks and pause events during the outro; gameFun is already null from
        // WaitToStopFair.
        RemoveListener();
        gameFun = null;
        GameObject ani = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_outro"));
        ani.transform.SetParent(BaseSingle<UIManager>.GetInstance().PopLayer, false);
        yield return new WaitForSeconds(3);
        GameObject.Destroy(ani);
        ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, 122);
        ConversationUI.OnComplete.AddListener((eda2) =>
        {
            BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
            ConversationUI.OnComplete.RemoveAllListener();
            StopFair();
        });
    }
    /// <summary>
    /// 开始集市
    /// </summary>
    void StartFair()
    {
        // Clock and panel updates begin only here, after the intro, because gameFun was empty
        // until now.
        gameFun += RunningTimeFun;
        gameFun += ActivityFun;
        StartGameTimeRunning();
        storeUI.StartFair();
        rankUI.StartFair();
        AddListener();
    }
    /// <summary>
    /// 结束集市
    /// </summary>
    void StopFair()
    {
        // FairChartUI opens in end mode; its PAUSE_GAME no longer reaches FairUI, whose listeners
        // were removed at the outro.
        StopGameTimeRunning();
        storeUI.StopFair();
        rankUI.StopFair();
        FairChartUI.ShowOverPanel();
        FairChartUI.OnHide.AddListener((EventData e) =>
        {
            FairChartUI.OnHide.RemoveAllListener();
            FairStoreEntityData setUpFairStoreData = fairMgr.GetFairStoreData(0);
            int textID;
            // Store 0's sales rank picks the closing dialogue: ranks 1, 2 and 3 give texts 123,
            // 124 and 125, and any other value gives 126.
            switch (setUpFairStoreData.sellRank)
            {
                case 1: textID = 123; break;
                case 2: textID = 124; break;
                case 3: textID = 125; break;
                default: textID = 126; break;
            }
            ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, textID);
            ConversationUI.OnComplete.AddListener((eda2) =>
            {
                BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                ConversationUI.OnComplete.RemoveAllListener();
                ShowFairResultUI.ShowShowFairResultUI(setUpFairStoreData);
                ShowFairResultUI.OnComplete.AddListener((e2) =>
                {
                    // Each nested handler clears its own dispatcher first, so each step of the
                    // results chain runs once.
                    ShowFairResultUI.OnComplete.RemoveAllListener();
                    BaseSingle<UIManager>.GetInstance().HideUI("ShowFairResultUI");
                    if (onCompleteDispatcher != null)
                    {
                        onCompleteDispatcher.Dispatcher();
                    }
                });
            });
        });
    }
}
