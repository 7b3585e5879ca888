/*
 * Runs novice conversations and the step-by-step game guide. Each visible step is wrapped in a
 * function posted with an ADD_GAME_FUNCTION_BUFFER event. The function gets a fun callback and
 * calls it only after its UI reports completion, which hands control back to the buffer. The
 * GuideEntity's OnChange drives OnGuideChangeHandle, which refreshes the guide view, or, once the
 * guide in GameManager's CurrGuideData is complete, queues the done tip and then the move to the
 * next guide id.
 */
using System.Collections.Generic;

public class NoviceManager : BaseSingle<NoviceManager>
{
    /// <summary>
    /// Speaker data for conversations with no clerk; the constructor fills only the name key.
    /// </summary>
    public Dictionary<string, string> noviceNpcDA;
    private GameManager gameMgr;
    private GuideEntity guideEty;
    public int guideBuyCaseId;
    public int guideBuildCaseId;

    public NoviceManager()
    {
        noviceNpcDA = new Dictionary<string, string>();
        noviceNpcDA["name"] = "喵秘书";

        guideEty = new GuideEntity();
        guideEty.OnChange.AddListener(OnGuideChangeHandle);
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    /// <summary>
    /// Queues the conversation and returns true only when nID is not yet done; it does not mark nID
    /// done. The clerk is the speaker here, while the other overload uses noviceNpcDA.
    /// </summary>
    public bool ShowNoviceConv(int nID, ClerkData clerk)
    {
        if (!gameMgr.IsDoneNovice(nID))
        {
            EventData ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
            ed.SetParameter("type", GameFunctionBufferType.bufferFun);
            ed.SetParameter("fun", new GameFunctionBufferExecuteDelegate(
                    (fun) =>
                    {
                        // The config lookup and the random line pick happen when the buffer runs
                        // this function, not when it is queued.
                        ConvContentVO cVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(nID);
                        List<string> list = cVO.GetRandomConvContent();
                        ConversationUI.ShowConversationUI(clerk, list);
                        ConversationUI.OnComplete.AddListener(
                            (e) =>
                            {
                                BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                                // RemoveAllListener clears every OnComplete listener, and doing it
                                // before fun.Invoke keeps a listener added by whatever runs next
                                // from being removed.
                                ConversationUI.OnComplete.RemoveAllListener();
                                fun.Invoke();
                            }
                            );
                    }
                    )
                );
            ed.Send();

            return true;
        }
        return false;
    }

    public bool ShowNoviceConv(int nID)
    {
        if (!gameMgr.IsDoneNovice(nID))
        {
            EventData ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
            ed.SetParameter("type", GameFunctionBufferType.bufferFun);
            ed.SetParameter("fun", new GameFunctionBufferExecuteDelegate(
                    (fun) =>
                    {
                        ConvContentVO cVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(nID);
                        List<string> list = cVO.GetRandomConvContent();
                        ConversationUI.ShowConversationUI(noviceNpcDA, list);
                        ConversationUI.OnComplete.AddListener(
                            (e) =>
                            {
                                BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                                ConversationUI.OnComplete.RemoveAllListener();
                                fun.Invoke();
                            }
                            );
                    }
                    )
                );
            ed.Send();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the guide at id 1 with empty progress data. CurrGuideData is set before registering
    /// because OnGuideChangeHandle reads it from gameMgr.
    /// </summary>
    public void InitGameGuide()
    {
        GuideData gDA = new GuideData();
        gDA.id = 1;
        gDA.data = new Dictionary<int, int>();
        gameMgr.CurrGuideData = gDA;
        guideEty.RegisterGuideData(gDA);
    }

    private void OnGuideChangeHandle(EventData e)
    {
        GuideData gDA = gameMgr.CurrGuideData;
        if (gDA.IsGuideComplete())
        {
            guideEty.UnRegisterGuideData();
            BaseSingle<UIManager>.GetInstance().HideUI("GuideUI");

            EventData ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
            ed.SetParameter("type", GameFunctionBufferType.bufferFun);
            ed.SetParameter("fun", new GameFunctionBufferExecuteDelegate(
                    (fun) =>
                    {
                        ShowTipGuideDoneUI.ShowShowTipGuideDoneUI(gDA.gVO);
                        ShowTipGuideDoneUI.OnComplete.AddListener(
                            (e2) =>
                            {
                                ShowTipGuideDoneUI.OnComplete.RemoveAllListener();
                                fun.Invoke();
                            }
                            );
                    }
                    )
                );
            ed.Send();

            // Posted after the done tip, so advancing to the next guide is its own buffered step.
            ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
            ed.SetParameter("type", GameFunctionBufferType.bufferFun);
            ed.SetParameter("fun", new GameFunctionBufferExecuteDelegate(
                    (fun) =>
                    {
                        // gVO is checked right after the id bump; null there means no guide
                        // follows, so CurrGuideData is cleared and GUIDE_COMPLETE is sent.
                        gDA.id++;
                        if (gDA.gVO == null)
                        {
                            gDA.CleanUp();
                            gameMgr.CurrGuideData = null;
                            BaseSingle<EventManager>.GetInstance().Send("GUIDE_COMPLETE");
                        }
                        else
                        {
                            // Progress data is emptied so the next guide starts with none, then
                            // re-registered under the new id.
                            gDA.data.Clear();
                            guideEty.RegisterGuideData(gDA);

                            // ShowGuideTip posts further buffered steps before fun.Invoke below
                            // hands control back.
                            ShowGuideTip();
                        }
                        fun.Invoke();
                    }
                    )
                );
            ed.Send();
        }
        else
        {
            // An incomplete guide only asks the view to refresh.
            BaseSingle<EventManager>.GetInstance().Send("UPDATE_GUIDE_VIEW");
        }
    }

    /// <summary>
    /// Queues up to three steps in fixed order: the pre-talk conversation when preTalk has lines,
    /// the picture tips unless guidePic is "-1", and in every case GuideUI on the pop layer.
    /// Requires CurrGuideData with a non-null gVO.
    /// </summary>
    public void ShowGuideTip()
    {
        GuideVO gVO = gameMgr.CurrGuideData.gVO;
        EventData ed;

        if (gVO.preTalk.Count > 0)
        {
            ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
            ed.SetParameter("type", GameFunctionBufferType.bufferFun);
            ed.SetParameter("fun", new GameFunctionBufferExecuteDelegate(
                    (fun) =>
                    {
                        ConversationUI.ShowConversationUI(noviceNpcDA, new List<string>(gVO.preTalk));
                        ConversationUI.OnComplete.AddListener(
                            (e) =>
                            {
                                BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                                ConversationUI.OnComplete.RemoveAllListener();
                                fun.Invoke();
                            }
                            );
                    }
                    )
                );
            ed.Send();
        }

        if (gVO.guidePic != "-1")
        {
            ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
            ed.SetParameter("type", GameFunctionBufferType.bufferFun);
            ed.SetParameter("fun", new GameFunctionBufferExecuteDelegate(
                    (fun) =>
                    {
                        ShowGuideTipsUI.ShowShowGuideTipsUI(gVO);
                        ShowGuideTipsUI.OnComplete.AddListener(
                            (e) =>
                            {
                                ShowGuideTipsUI.OnComplete.RemoveAllListener();
                                fun.Invoke();
                            }
                            );
                    }
                    )
                );
            ed.Send();
        }

        ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
        ed.SetParameter("type", GameFunctionBufferType.bufferFun);
        ed.SetParameter("fun", new GameFunctionBufferExecuteDelegate(
            (fun) =>
            {
                BaseSingle<UIManager>.GetInstance().ShowUI("GuideUI", BaseSingle<UIManager>.GetInstance().PopLayer);
                fun.Invoke();
            }
            )
        );
        ed.Send();
    }
}
