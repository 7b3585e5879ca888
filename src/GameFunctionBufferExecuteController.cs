/*
 * Queues requests that arrive as ADD_GAME_FUNCTION_BUFFER events and runs them strictly one after
 * another, first in first out. Each request carries a "type" parameter that picks either a popup
 * or a caller-supplied function. The handler shows that popup and registers a one-shot listener on
 * its static OnComplete, OnConfirm or OnHide dispatcher, and that listener calls
 * ExecuteGameFunction to take the next request. The isRunner flag marks whether a chain is in
 * progress, so a new request starts the runner only when the queue was idle; otherwise it waits
 * its turn.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 功能缓冲队列，依次执行
/// </summary>
public class GameFunctionBufferExecuteController : BaseController<GameFunctionBufferExecuteController>
{
    /// <summary>
    /// Started only when a request arrives while idle; its handler begins draining the queue.
    /// </summary>
    private GameRunner runner;
    /// <summary>
    /// True from the first queued request until ExecuteGameFunction finds the queue empty; while it
    /// is true, new requests are only appended.
    /// </summary>
    private bool isRunner;
    /// <summary>
    /// Pending requests in arrival order; index 0 is the next to run.
    /// </summary>
    private List<EventData> eventBuffer;

    public GameFunctionBufferExecuteController()
    {
        AddListener ();
        runner = new GameRunner (OnRunnerHandle, 0f);
        isRunner = false;
        eventBuffer = new List<EventData> ();
    }

    protected override void AddListener()
    {
        eventMgr.AddListener (EventEnum.ADD_GAME_FUNCTION_BUFFER.ToString (), OnAddGameFunctionBufferHandle);
    }

    void OnAddGameFunctionBufferHandle(EventData e)
    {
        eventBuffer.Add (e);

        // Example: when two requests arrive back to back, the first sets the flag and starts the
        // runner, and the second is only appended; it runs when the first popup's listener calls
        // ExecuteGameFunction.
        if(!isRunner)
        {
            isRunner = true;
            runner.Start ();
        }
    }

    void OnRunnerHandle(float t)
    {
        ExecuteGameFunction ();
    }

    void ExecuteGameFunction ()
    {
        // Reached when a listener calls back with nothing left; clearing isRunner lets the next
        // arriving request start the runner again.
        if (eventBuffer.Count <= 0) {
            isRunner = false;
            return;
        }

        // The request is taken off the queue before it is handled, so a callback that fires
        // synchronously takes the following request instead of this one.
        EventData evevt = eventBuffer [0];
        eventBuffer.Remove (evevt);

        GameFunctionBufferType type = evevt.GetParameter<GameFunctionBufferType> ("type");

        switch(type)
        {
        case GameFunctionBufferType.bufferFun:
            // The function receives ExecuteGameFunction as its continuation, and the queue only
            // advances when it calls it. If it calls it before returning, the next request runs
            // first and this event's CleanUp happens afterwards.
            GameFunctionBufferExecuteDelegate fun = evevt.GetParameter<GameFunctionBufferExecuteDelegate>("fun");
            fun (ExecuteGameFunction);
            break;
        case GameFunctionBufferType.openBuild:
            string str_content = evevt.GetParameter<string> ("openBuildingInfo");
            ReminderUI.ShowReminderExpand (str_content);

            // Every popup case follows this pattern: show the popup, then add a listener that
            // clears the shared static dispatcher, hides the popup and moves on. Clearing the
            // dispatcher stops this listener from firing again for a later popup of the same kind.
            ReminderUI.OnConfirm.AddListener ((EventData eda)=> {
                ReminderUI.OnConfirm.RemoveAllListener ();
                UIManager.GetInstance ().HideUI(ReminderUI.UIName);
                ExecuteGameFunction ();
            });
            break;
        case GameFunctionBufferType.fameLVUP:
            int lv = evevt.GetParameter<int> ("lv");
            ShowFameLvUPUI.ShowShowFameLvUPUI (lv);

            ShowFameLvUPUI.OnComplete.AddListener ((EventData eda)=> {
                ShowFameLvUPUI.OnComplete.RemoveAllListener ();
                UIManager.GetInstance ().HideUI(ShowFameLvUPUI.UIName);
                ExecuteGameFunction ();
            });
            break;
        case GameFunctionBufferType.praiseLVUP:
            int plv = evevt.GetParameter<int> ("lv");
            ShowLikeLvUPUI.ShowShowLikeLvUPUI (plv);

            ShowLikeLvUPUI.OnComplete.AddListener ((EventData eda)=> {
                ShowLikeLvUPUI.OnComplete.RemoveAllListener ();
                UIManager.GetInstance ().HideUI(ShowLikeLvUPUI.UIName);
                ExecuteGameFunction ();
            });
            break;
        case GameFunctionBufferType.turnoverLVUP:
            GameLevelVO glVO = evevt.GetParameter<GameLevelVO> ("glVO");
            ShowSaleLvUPUI.ShowShowSaleLvUPUI (glVO);

            ShowSaleLvUPUI.OnComplete.AddListener ((EventData eda)=> {
                ShowSaleLvUPUI.OnComplete.RemoveAllListener ();
                UIManager.GetInstance ().HideUI(ShowSaleLvUPUI.UIName);
                ExecuteGameFunction ();
            });
            break;
        case GameFunctionBufferType.supplierRelationLVUP:
            int preLV = evevt.GetParameter<int> ("preLV");
            int currLV = evevt.GetParameter<int> ("currLV");
            int sID = evevt.GetParameter<int> ("sID");
            ShowRelationLVUPUI.ShowShowRelationLVUPUI (preLV, currLV, sID);

            ShowRelationLVUPUI.OnComplete.AddListener ((EventData eda)=> {
                ShowRelationLVUPUI.OnComplete.RemoveAllListener ();
                UIManager.GetInstance ().HideUI(ShowRelationLVUPUI.UIName);
                ExecuteGameFunction ();
            });
            break;
        case GameFunctionBufferType.newCase:
            int count = 0;
            // The count parameter is optional. A request with only caseVO ends up calling
            // ShowNewCase(caseVO, 1).
            if (evevt.TryGetParameter<int> ("count", out count)) {
                ShowTipEffUI.ShowNewCase (evevt.GetParameter<CaseVO> ("caseVO"), count);
            } else {
                ShowTipEffUI.ShowNewCase (evevt.GetParameter<CaseVO> ("caseVO"), 1);
            }
            // OnHide listeners are not cleared here: ShowTipEffUI drops them when it hides.
            ShowTipEffUI.OnHide.AddListener ((data) => {
                ExecuteGameFunction();
            });
            break;
        case GameFunctionBufferType.clerkLVUP:
            ClerkData clerkDA = evevt.GetParameter<ClerkData> ("clerkDA");
            ShowClerkLvUPUI.ShowShowClerkLvUPUI (clerkDA);
            ShowClerkLvUPUI.OnComplete.AddListener ((data) => {
                ShowClerkLvUPUI.OnComplete.RemoveAllListener();
                UIManager.GetInstance().HideUI(ShowClerkLvUPUI.UIName);
                ExecuteGameFunction();
            });
            break;
        case GameFunctionBufferType.newPlan:
            PlanVO planVO = evevt.GetParameter<PlanVO>("planVO");
            ShowNewPlanUI.ShowShowNewPlanUI(planVO);
            ShowNewPlanUI.OnComplete.AddListener((data) =>{
                ShowNewPlanUI.OnComplete.RemoveAllListener();
                UIManager.GetInstance().HideUI(ShowNewPlanUI.UIName);
                ExecuteGameFunction();
            });
            break;
        case GameFunctionBufferType.clerkMissionSuccess:
            ShowMissionSuccessUI.ShowShowMissionSuccessUI(evevt.GetParameter<ClerkData>("clerkDA"),evevt.GetParameter<ClerkMissionVO>("cmVO"));
            ShowMissionSuccessUI.OnComplete.AddListener((e1) => {
                UIManager.GetInstance().HideUI(ShowMissionSuccessUI.UIName);
                ShowMissionSuccessUI.OnComplete.RemoveAllListener();
                ExecuteGameFunction();
            });
            break;
        case GameFunctionBufferType.clerkMissionFail:
            ShowMissionFailUI.ShowShowMissionFailUI(evevt.GetParameter<ClerkData>("clerkDA"),evevt.GetParameter<ClerkMissionVO>("cmVO"));
            ShowMissionFailUI.OnComplete.AddListener((e2) => {
                UIManager.GetInstance().HideUI(ShowMissionFailUI.UIName);
                ShowMissionFailUI.OnComplete.RemoveAllListener();
                ExecuteGameFunction();
            });
            break;
        case GameFunctionBufferType.newClerk:
            // This case continues when the interview panel hides, not on a completion event.
            RecruitInterviewUI.ShowRecruitInterviewUI(evevt.GetParameter<ClerkData>("clerkDA"));
            RecruitInterviewUI.OnHide.AddListener((e3) =>{
                RecruitInterviewUI.OnHide.RemoveAllListener();
                ExecuteGameFunction();
            });
            break;
        case GameFunctionBufferType.newProps:
            ShowTipEffUI.ShowNewProps(evevt.GetParameter<PropsVO>("pVO"));
            ShowTipEffUI.OnHide.AddListener((e4) =>{
                ExecuteGameFunction();
            });
            break;
        case GameFunctionBufferType.newVisitor:
            ShowTipEffUI.ShowNewVisitor(evevt.GetParameter<VisitorVO>("vVO"));
            ShowTipEffUI.OnHide.AddListener((e5) =>{
                ExecuteGameFunction();
            });
            break;
        case GameFunctionBufferType.newScene:
            ShowNewSceneUI.ShowShowNewSceneUI(evevt.GetParameter<SceneVO>("sVO"));
            ShowNewSceneUI.OnComplete.AddListener((e5) =>{
                ShowNewSceneUI.OnComplete.RemoveAllListener();
                ExecuteGameFunction();
            });
            break;
        }
        // Runs once the request has been dispatched. Each case reads its parameters before this
        // point, and none of the listeners reads the event.
        evevt.CleanUp ();
    }

}
