/*
 * Sends a visitor to a random case from its visitCaseDic. The chosen case is removed from the
 * dictionary so it is not picked again. The visitor changes floor or layer through the stage edge
 * when needed, enters if the case is active and has room, stays hidden for the visit time, then
 * shows tips and waits before switching to findNeed. An empty dictionary, a non-visit case, or a
 * full or inactive case also switches to findNeed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/*
 *　去设施游玩行为
 */
public class SVVisitCaseBehavior : BaseStoreVisitorBehavior
{
    public SVVisitCaseBehavior()
    {
        type = StoreVisitorBehaviorType.visitCase;
    }

    StoreInsideCaseEntityData caseEtyDA;

    SCBaseVisitCaseFunctionData visitCase;

    float visitTime;

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);
        fun = FindCase;
    }

    /// <summary>
    /// visitCase stays set from the moment FindCase picks it until the visit ends. Leaving mid-walk
    /// or mid-visit therefore still calls ExitCase and re-shows the visitor.
    /// </summary>
    public override void ExitBehavior()
    {
        caseEtyDA = null;
        if (visitCase != null)
        {
            visitorEty.assets.ShowUI();
            visitCase.ExitCase(visitorEty);
            visitCase = null;
        }
        base.ExitBehavior();
    }

    void FindCase()
    {
        if (visitorEty.data.visitCaseDic.Count <= 0)
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
            return;
        }
        List<StoreInsideCaseEntityData> caseLis = new List<StoreInsideCaseEntityData>(visitorEty.data.visitCaseDic.Keys);
        caseEtyDA = caseLis[UnityEngine.Random.Range(0, caseLis.Count)];
        visitorEty.data.visitCaseDic.Remove(caseEtyDA);
        // Cases that are not visit cases are still removed from the dictionary before the visitor
        // gives up on them.
        if (caseEtyDA.IsVisitCase)
        {
            visitCase = caseEtyDA.function as SCBaseVisitCaseFunctionData;
            if (visitorEty.layerIndex != caseEtyDA.GetCaseLayer() || visitorEty.floorIndex != caseEtyDA.floorIndex)
            {
                MoveToBackstage(MoveToCaseLayerCallBack);
            }
            else
            {
                float caseX = visitorEty.GetCasePosX(caseEtyDA.caseIndex);
                MoveToPos(caseX, MoveToCaseCallBack);
            }
        }
        else
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }

    void MoveToCaseLayerCallBack()
    {
        visitorEty.ChangeLayer(caseEtyDA.floorIndex, caseEtyDA.GetCaseLayer());
        float caseX = visitorEty.GetCasePosX(caseEtyDA.caseIndex);
        MoveToPos(caseX, MoveToCaseCallBack);
    }

    void MoveToCaseCallBack()
    {
        if (caseEtyDA.IsActivity && visitCase.EnterCase(visitorEty))
        {
            fun = VisitCase;
            visitTime = visitCase.GetVisitTime();
            visitorEty.assets.HideUI();
        }
        else
        {
            visitCase = null;
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }

    /// <summary>
    /// The follow-up wait lasts 0.3 s per tip plus 0.5 s, so the tips finish before the next
    /// behavior starts. Three tips give a 1.4 s wait. Praise from the case adds straight to the
    /// visitor's feedback.
    /// </summary>
    void VisitCase()
    {
        visitTime -= UnityEngine.Time.deltaTime;
        if (visitTime <= 0)
        {
            Dictionary<string, int> tips = visitCase.ExitCase(visitorEty);
            float needTime = 0f;
            if (tips != null)
            {
                needTime = 0.3f * tips.Count;
                //初始加载会有几帧丢失，这里先用gameManager代额外用一个启动器
                UnityEngine.MonoBehaviour gameManager = GameRunner.CurrMainRunner;
                gameManager.StartCoroutine(FlyTips(tips));

                if (tips.ContainsKey("addCoin"))
                {
                    if (caseEtyDA.caseID == 6)
                    {
                        GameEntityTalkUtility.ShowVisitor_VisitCase6_Talk(visitorEty);
                    }
                    if (caseEtyDA.caseID == 8)
                    {
                        GameEntityTalkUtility.ShowVisitor_VisitCase8_Talk(visitorEty);
                    }
                }

                if (tips.ContainsKey("addPraise")){
                    visitorEty.data.feedback += tips["addPraise"];
                }
            }
            visitorEty.assets.ShowUI();
            visitCase = null;
            fun = Wait;
            visitTime = needTime + 0.5f;
        }
    }

    /// <summary>
    /// Called from outside and does not call ExitCase itself. Wait then counts down whatever
    /// visitTime was left over from the interrupted visit.
    /// </summary>
    public void KickOutCase()
    {
        visitorEty.assets.ShowUI();
        visitCase = null;
        fun = Wait;
    }

    void Wait()
    {
        visitTime -= UnityEngine.Time.deltaTime;
        if (visitTime <= 0f)
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }
}
