/*
 * Lists every store visitor that has a task as a pooled row, and runs that task's mini game when
 * the row's start button is pressed. Pressing start builds game settings from the task's config
 * string, hides the parent panel and starts the game. When the game completes, follow-up steps are
 * sent as ADD_GAME_FUNCTION_BUFFER events: the success or failure dialogue, any reward screens,
 * and finally a step that shows the panel again. Each step receives a callback fun and calls it
 * once its own screen closes. questCount tracks the shown rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;

public class FeedbackQuestUI : BaseUI
{
    /// <summary>
    /// Created on first read of OnQuestChange and fired when a row is removed after its visitor's
    /// last task.
    /// </summary>
    private EventDispatcher<EventData> onQuestChangeDispatcher;

    private ScrollRect scr;
    private RectTransform itemCon;
    private Text txt_tips2;

    /// <summary>
    /// Number of rows currently shown; RenderData sets it, and finishing a visitor's last task
    /// lowers it by one.
    /// </summary>
    public int questCount;

    private List<FeedbackQuestItemUI> itemList;

    public FeedbackQuestUI(GameObject _assets) : base(_assets)
    {
    }

    public EventDispatcher<EventData> OnQuestChange
    {
        get
        {
            
            if (onQuestChangeDispatcher == null)
            {
                onQuestChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onQuestChangeDispatcher;
        }
    }
    protected override void InitUI()
    {
        base.InitUI();

        txt_tips2 = this.GetComponentByChild<Text>("txt_tips2");
        scr = this.GetComponentByChild<ScrollRect>("scrView");
        itemCon = scr.transform.GetComponentByChild<RectTransform>("itemCon");

        itemList = new List<FeedbackQuestItemUI>();
    }

    /// <summary>
    /// Walks the visitors in dictionary order and gives each one that has a task the next pooled
    /// row. It then hides the remaining rows and shows the hint only when no visitor qualifies.
    /// </summary>
    public void RenderData()
    {
        Dictionary<int, StoreVisitorInfoData> storeVisitorInfoDic = GameManager.GetInstance().GetStoreVisitorInfoDic();

        int questIndex = 0;
        questCount = 0;
        FeedbackQuestItemUI feedbackQuestItemUI;

        foreach (StoreVisitorInfoData t in storeVisitorInfoDic.Values)
        {
            if (t.HasTask())
            {
                if (questIndex >= itemList.Count)
                {
                    feedbackQuestItemUI = FeedbackQuestItemUI.GetNewEntity();
                    feedbackQuestItemUI.SetParent(itemCon);
                    itemList.Add(feedbackQuestItemUI);
                    // The start listener is attached once, when the row is created, so a reused
                    // row keeps a single listener.
                    AddItemListener(feedbackQuestItemUI);
                }
                else
                {
                    feedbackQuestItemUI = itemList[questIndex];
                }

                feedbackQuestItemUI.ShowUI();
                feedbackQuestItemUI.SetData(t);
                questIndex++;
            }
        }
        questCount = questIndex;
        for (int i = questIndex; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }

        // questIndex is the count of visitors with a task, so 0 means an empty list and shows the
        // hint.
        if (questIndex == 0)
        {
            txt_tips2.gameObject.SetActive(true);
        }
        else
        {
            txt_tips2.gameObject.SetActive(false);
        }

        scr.verticalNormalizedPosition = 1f;

    }

    /// <summary>
    /// The handler reads itemUI.sviDA at click time rather than capturing a visitor here, so a
    /// reused row acts for whichever visitor its latest SetData assigned.
    /// </summary>
    private void AddItemListener(FeedbackQuestItemUI itemUI)
    {
        itemUI.onStartPlay.AddListener(delegate (EventData e)
        {
            TaskData tDA;
            StoreVisitorInfoData sviDA = itemUI.sviDA;
            // Nothing starts if the visitor has no task, or if GetGameSettingData returns null for
            // a game type it does not handle.
            if (sviDA.TryGetTask(out tDA))
            {
                //小游戏配置
                EventData gameSettingData = GetGameSettingData(sviDA, tDA);
                if (gameSettingData != null)
                {
                    //隐藏反馈界面
                    base.transfrom.parent.gameObject.SetActive(false);

                    //小游戏
                    BaseMiniGameUI miniGame = BaseMiniGameUI.ShowMiniGame(tDA.tVO.gameType);
                    // InitGame receives the settings before CleanUp is called on them, so the two
                    // calls must stay in this order.
                    miniGame.InitGame(gameSettingData);
                    gameSettingData.CleanUp();

                    miniGame.StartGame();

                    // Runs when the game ends. The result chooses between the success and failure
                    // paths, and in both cases the step that re-shows the panel is sent
                    // afterwards.
                    miniGame.OnComplete.AddListener(delegate (MiniGameResultEventData e2)
                    {
                        if (e2.res == ResultType.Success)
                        {

                            // The success dialogue and reward events are sent before the task is
                            // removed, and they use the sviDA and tDA captured at click time.
                            TaskSuccess(sviDA, tDA);


                            //更新顾客数据
                            itemUI.sviDA.RemoveTask(tDA);
                            // If no tasks remain, the row is hidden, the count drops,
                            // OnQuestChange fires and the hint is updated. Otherwise the row is
                            // refreshed to show the visitor's next task.
                            if (!itemUI.sviDA.HasTask())
                            {
                                itemUI.HideUI();
                                questCount--;
                                onQuestChangeDispatcher.Dispatcher(null);
                                if (questCount <= 0)
                                {
                                    txt_tips2.gameObject.SetActive(true);
                                }
                                else
                                {
                                    txt_tips2.gameObject.SetActive(false);
                                }

                            }
                            else
                            {
                                itemUI.SetData(sviDA);
                            }
                            
                        }
                        else
                        {
                            TaskFail(sviDA, tDA);
                        }

                        // Sent after the dialogue and reward events from this completion. Its step
                        // re-shows the panel that was hidden for the game before calling fun.
                        EventData playGameFinish = new EventData("ADD_GAME_FUNCTION_BUFFER");
                        playGameFinish.SetParameter("type", GameFunctionBufferType.bufferFun);
                        playGameFinish.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun) {
                            //显示反馈界面
                            base.transfrom.parent.gameObject.SetActive(true);
                            fun();
                        });
                        playGameFinish.Send();
                    });
                }
            }

        });
    }

    /// <summary>
    /// Sends the success dialogue step, which calls fun only after the conversation completes, and
    /// then grants the rewards.
    /// </summary>
    private void TaskSuccess(StoreVisitorInfoData sviDA, TaskData tDA)
    {

        EventData data;

        data = new EventData("ADD_GAME_FUNCTION_BUFFER");

        data.SetParameter("type", GameFunctionBufferType.bufferFun);
        data.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun)
        {

            List<string> talk = tDA.tVO.successTalk;

            ConversationUI.ShowConversationUI(sviDA.vVO, talk);

            ConversationUI.OnComplete.AddListener(delegate (EventData e3)
            {
                // The conversation is hidden and its completion listeners are cleared before
                // handing on, so this listener does not fire for a later conversation.
                UIManager.GetInstance().HideUI("ConversationUI");
                ConversationUI.OnComplete.RemoveAllListener();
                fun();
            });

        });
        data.Send();

        GetTaskReward(sviDA, tDA);
    }

    //获取任务奖励
    private void GetTaskReward(StoreVisitorInfoData sviDA, TaskData tDA)
    {
        //任务奖励 获得的道具/获得的信息/购买力加成
        string[] task_reward = tDA.tVO.reward.Split('|');

        // The reward string holds '|'-separated entries, each a comma list whose first field is
        // the numeric reward type and, for the types that need it, whose second field is a value.
        // For example, "2,50|4,7" gives the entries {2,50} and {4,7}. Each entry changes game
        // state at once and sends an event whose screen shows the change later.
        foreach (string rewardStr in task_reward)
        {
            // single_task_reward is declared inside the loop, so each delegate built for an entry
            // keeps that entry's own fields.
            string[] single_task_reward = rewardStr.Split(',');

            TaskRewardType tasktype = (TaskRewardType)int.Parse(single_task_reward[0]);

            EventData data2;
            switch (tasktype)
            {
                case TaskRewardType.现金:
                    // 添加奖励界面
                    data2 = new EventData("ADD_GAME_FUNCTION_BUFFER");
                    data2.SetParameter("type", GameFunctionBufferType.bufferFun);
                    data2.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun)
                    {

                        // The reward screen opens through GameRunner.AddMainThreadRunner, and fun
                        // runs when that screen's OnHide fires.
                        GameRunner.AddMainThreadRunner(delegate ()
                        {
                            //显示任务成功奖励界面
                            ShowTaskSuccess.ShowCash(int.Parse(single_task_reward[1]));
                            ShowTaskSuccess.OnHide.AddListener(delegate (EventData e)
                            {
                                fun();
                            });
                        });


                    });
                    data2.Send();

                    // Money is added now rather than when the screen appears; for example, a value
                    // of 500 adds 500 immediately.
                    GameManager.GetInstance().Money += int.Parse(single_task_reward[1]);
                    break;
                case TaskRewardType.铜钱:
                    // 添加奖励界面
                    data2 = new EventData("ADD_GAME_FUNCTION_BUFFER");
                    data2.SetParameter("type", GameFunctionBufferType.bufferFun);
                    data2.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun)
                    {

                        GameRunner.AddMainThreadRunner(delegate ()
                        {
                            //显示任务成功奖励界面
                            ShowTaskSuccess.ShowCoin(int.Parse(single_task_reward[1]));
                            ShowTaskSuccess.OnHide.AddListener(delegate (EventData e)
                            {
                                fun();
                            });
                        });


                    });
                    data2.Send();

                    GameManager.GetInstance().Coin += int.Parse(single_task_reward[1]);
                    break;
                case TaskRewardType.升级购买力:
                    // oldLevel is captured before the increment below, so the screen shows
                    // oldLevel to oldLevel+1 (for example 2 to 3), even though the level has
                    // already risen by the time the screen runs.
                    int oldLevel = sviDA.level;

                    data2 = new EventData("ADD_GAME_FUNCTION_BUFFER");
                    data2.SetParameter("type", GameFunctionBufferType.bufferFun);
                    data2.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun)
                    {
                        GameRunner.AddMainThreadRunner(delegate ()
                        {
                            //显示任务成功奖励界面
                            ShowTaskSuccess.ShowPurchase(sviDA.vVO.name, oldLevel, oldLevel + 1);

                            ShowTaskSuccess.OnHide.AddListener(delegate (EventData e)
                            {
                                fun();
                            });

                        });


                    });
                    data2.Send();

                    sviDA.level++;
                    break;
                case TaskRewardType.获得图鉴:

                    // Sets the collection flag at once, then sends two steps in order: the unlock
                    // notice and the visitor's dictionary page.
                    sviDA.isGet = true;

                    data2 = new EventData("ADD_GAME_FUNCTION_BUFFER");
                    data2.SetParameter("type", GameFunctionBufferType.bufferFun);
                    data2.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun)
                    {

                        GameRunner.AddMainThreadRunner(delegate ()
                        {
                            //显示任务成功奖励界面
                            ShowTaskSuccess.ShowDict(sviDA.vVO.name + "的顾客图鉴已解锁");

                            ShowTaskSuccess.OnHide.AddListener(delegate (EventData e)
                            {
                                fun();
                            });
                        });
                    });
                    data2.Send();

                    data2 = new EventData("ADD_GAME_FUNCTION_BUFFER");
                    data2.SetParameter("type", GameFunctionBufferType.bufferFun);
                    data2.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun)
                    {
                        VisitorDictUI.ShowVisitorDictUI(sviDA);
                        VisitorDictUI.OnHide.AddListener(delegate (EventData e)
                        {
                            fun();
                        });
                    });
                    data2.Send();
                    break;
                case TaskRewardType.设施:

                    // The second field is the facility id. A first copy (storeCount 0) is marked
                    // new, and each reward of this type raises storeCount by one.
                    StoreCaseInfoData sciDA = GameManager.GetInstance().GetStoreCaseInfoData(int.Parse(single_task_reward[1]));
                    if (sciDA.storeCount == 0)
                    {
                        sciDA.isNew = true;
                    }

                    sciDA.storeCount++;


                    data2 = new EventData("ADD_GAME_FUNCTION_BUFFER");
                    data2.SetParameter("type", GameFunctionBufferType.bufferFun);
                    data2.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun)
                    {

                        GameRunner.AddMainThreadRunner(delegate ()
                        {
                            //显示任务成功奖励界面
                            ShowTaskSuccess.ShowCase(sciDA.cVO.ColorName + "×1");

                            ShowTaskSuccess.OnHide.AddListener(delegate (EventData e)
                            {
                                fun();
                            });
                        });
                    });
                    data2.Send();

                    // A newCase event carrying the case and a count of 1 is sent after the notice
                    // step.
                    data2 = new EventData("ADD_GAME_FUNCTION_BUFFER");
                    data2.SetParameter("type", GameFunctionBufferType.newCase);
                    data2.SetParameter("caseVO", sciDA.cVO);
                    data2.SetParameter("count", 1);
                    data2.Send();
                    break;
            }

        }
    }

    /// <summary>
    /// Sends the failure dialogue and then a failure screen; no rewards are granted and the task
    /// stays with the visitor.
    /// </summary>
    private void TaskFail(StoreVisitorInfoData sviDA, TaskData tDA)
    {


        EventData data;

        data = new EventData("ADD_GAME_FUNCTION_BUFFER");

        data.SetParameter("type", GameFunctionBufferType.bufferFun);
        data.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun) {

            List<string> talk = tDA.tVO.failTalk;

            ConversationUI.ShowConversationUI(sviDA.vVO, talk);

            ConversationUI.OnComplete.AddListener(delegate (EventData e3)
            {
                UIManager.GetInstance().HideUI("ConversationUI");
                ConversationUI.OnComplete.RemoveAllListener();
                fun();
            });

        });
        data.Send();


        data = new EventData("ADD_GAME_FUNCTION_BUFFER");
        data.SetParameter("type", GameFunctionBufferType.bufferFun);
        data.SetParameter("fun", (GameFunctionBufferExecuteDelegate)delegate (System.Action fun)
        {
            ShowTaskFail.ShowShowTaskFail();

            ShowTaskFail.OnHide.AddListener(delegate (EventData e)
            {
                fun();
            });
        });
        data.Send();
    }

    /// <summary>
    /// Builds per-game settings from the task's comma-separated gameSetting string, where a^b
    /// fields are min and max ranges. Field 0 is not read here, and game types not listed below
    /// return null.
    /// </summary>
    private EventData GetGameSettingData(StoreVisitorInfoData sviDA, TaskData tDA)
    {
        TaskVO tvo = tDA.tVO;

        string[] setting_param;
        string[] setting_param2;

        if (tvo.gameType == MiniGameType.左右浮标)
        {

            MiniGameSettingData_type1 s_data = new MiniGameSettingData_type1();
            setting_param = tvo.gameSetting.Split(',');
            // For the first three game types, field 1 picks another visitor by id to use in the
            // game; "0" keeps the task's own visitor.
            if (setting_param[1] != "0")
            {
                sviDA = GameManager.GetInstance().GetStoreVisitorInfoData(int.Parse(setting_param[1]));
            }
            s_data.npcDA = sviDA;
            // The invariant culture makes a value such as "1.5" parse with a dot whatever the
            // device locale.
            s_data.limitTime = float.Parse(setting_param[2], CultureInfo.InvariantCulture);
            s_data.speed = float.Parse(setting_param[3], CultureInfo.InvariantCulture);
            // For example, "x,0,30,1.5,0.2^0.4" gives the task's visitor, limitTime 30, speed 1.5,
            // and a respond range from 0.2 to 0.4.
            setting_param2 = setting_param[4].Split('^');
            s_data.respondRangeMin = float.Parse(setting_param2[0], CultureInfo.InvariantCulture);
            s_data.respondRangeMax = float.Parse(setting_param2[1], CultureInfo.InvariantCulture);
            return s_data;
        }
        else if (tvo.gameType == MiniGameType.上下浮标)
        {
            // The fields here are visitor, limit time, then speed, frequency and respond ranges,
            // each written as min^max.
            MiniGameSettingData_type2 s_data = new MiniGameSettingData_type2();

            setting_param = tvo.gameSetting.Split(',');
            if (setting_param[1] != "0")
            {
                sviDA = GameManager.GetInstance().GetStoreVisitorInfoData(int.Parse(setting_param[1]));
            }
            s_data.npcDA = sviDA;
            s_data.limitTime = float.Parse(setting_param[2], CultureInfo.InvariantCulture);
            setting_param2 = setting_param[3].Split('^');
            s_data.speedRangeMin = float.Parse(setting_param2[0], CultureInfo.InvariantCulture);
            s_data.speedRangeMax = float.Parse(setting_param2[1], CultureInfo.InvariantCulture);
            setting_param2 = setting_param[4].Split('^');
            s_data.frequencyRangeMin = float.Parse(setting_param2[0], CultureInfo.InvariantCulture);
            s_data.frequencyRangeMax = float.Parse(setting_param2[1], CultureInfo.InvariantCulture);
            setting_param2 = setting_param[5].Split('^');
            s_data.respondRangeMin = float.Parse(setting_param2[0], CultureInfo.InvariantCulture);
            s_data.respondRangeMax = float.Parse(setting_param2[1], CultureInfo.InvariantCulture);
            return s_data;
        }
        else if (tvo.gameType == MiniGameType.打架)
        {
            // The fields here are visitor, limit time, then integer round and target ranges.
            MiniGameSettingData_type3 s_data = new MiniGameSettingData_type3();

            setting_param = tvo.gameSetting.Split(',');
            if (setting_param[1] != "0")
            {
                sviDA = GameManager.GetInstance().GetStoreVisitorInfoData(int.Parse(setting_param[1]));
            }
            s_data.npcDA = sviDA;
            s_data.limitTime = float.Parse(setting_param[2], CultureInfo.InvariantCulture);
            setting_param2 = setting_param[3].Split('^');
            s_data.roundRangeMin = int.Parse(setting_param2[0]);
            s_data.roundRangeMax = int.Parse(setting_param2[1]);
            setting_param2 = setting_param[4].Split('^');
            s_data.targetRangeMin = int.Parse(setting_param2[0]);
            s_data.targetRangeMax = int.Parse(setting_param2[1]);
            return s_data;
        }
        else if (tvo.gameType == MiniGameType.打地鼠)
        {
            // This type has no visitor field: field 1 is an integer game type, followed by target
            // id, limit time, fail time and target score.
            MiniGameSettingData_type4 s_data = new MiniGameSettingData_type4();

            setting_param = tvo.gameSetting.Split(',');
            s_data.gameType = int.Parse(setting_param[1]);
            s_data.targetID = int.Parse(setting_param[2]);
            s_data.limitTime = float.Parse(setting_param[3], CultureInfo.InvariantCulture);
            s_data.failTime = float.Parse(setting_param[4], CultureInfo.InvariantCulture);
            s_data.targetScore = int.Parse(setting_param[5]);
            return s_data;
        }
        else if (tvo.gameType == MiniGameType.翻牌)
        {
            // Field 1 is an integer game type, followed by limit time, a pre time and an integer
            // round range.
            MiniGameSettingData_type5 s_data = new MiniGameSettingData_type5();
            setting_param = tvo.gameSetting.Split(',');
            s_data.gameType = int.Parse(setting_param[1]);
            s_data.limitTime = float.Parse(setting_param[2], CultureInfo.InvariantCulture);
            s_data.preTime = float.Parse(setting_param[3], CultureInfo.InvariantCulture);
            setting_param2 = setting_param[4].Split('^');
            s_data.roundRangeMin = int.Parse(setting_param2[0]);
            s_data.roundRangeMax = int.Parse(setting_param2[1]);
            return s_data;
        }
        return null;
    }
}
