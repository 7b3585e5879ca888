/*
 * Runs one shopping trip of a store visitor. It picks a random shelf box from the visitor's
 * targets and walks there, via the backstage when floor or layer differs. It takes up to a
 * heat-based amount of the box's stock, records feedback, then waits before returning to finding
 * needs. Any props change on the box during the trip ends it early, and ExitBehavior removes that
 * listener.
 */
using System.Collections.Generic;
using UnityEngine;

public class SVShoppingBehavior : BaseStoreVisitorBehavior
{
    /// <summary>
    /// Box chosen for this trip; cleared on exit once its listener is removed.
    /// </summary>
    private StoreCaseBoxEntityData targetBox;
    /// <summary>
    /// Product the visitor wanted from targetBox; if the box now holds another product the trip is
    /// dropped.
    /// </summary>
    private int targetPID;
    private float waitTime;
    public SVShoppingBehavior()
    {
        type = StoreVisitorBehaviorType.shopping;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);

        Shopping();
    }

    public override void ExitBehavior()
    {
        if (targetBox != null)
        {
            targetBox.OnPropsChange.RemoveListener(OnPropsChangeHandle);
            targetBox = null;
        }
        base.ExitBehavior();
    }

    private void Shopping()
    {
        List<StoreCaseBoxEntityData> tempKeys = new List<StoreCaseBoxEntityData>(visitorEty.data.targetDic.Keys);
        // targetDic must hold at least one entry when this state starts; the chosen box is removed
        // so it is not chosen again.
        targetBox = tempKeys[UnityEngine.Random.Range(0, tempKeys.Count)];
        targetPID = visitorEty.data.targetDic[targetBox];
        visitorEty.data.targetDic.Remove(targetBox);

        fun = MoveToCaseBox;
        targetBox.OnPropsChange.AddListener(OnPropsChangeHandle);
    }

    private void OnPropsChangeHandle(EventData e)
    {
        visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
    }

    private void MoveToCaseBox()
    {
        // A box of a case removed since the visitor came is still in targetDic but holds nothing.
        if (!targetBox.IsActivity || targetBox.propsID != targetPID)
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
            return;
        }
        if (visitorEty.layerIndex != targetBox.GetCaseLayer() || visitorEty.floorIndex != targetBox.floorIndex)
        {
            // On a different floor or layer the next tick walks to the backstage first, and
            // MoveToCasePropsLayerCallBack then switches layers.
            fun = MoveToCasePropsLayer;
        }
        else
        {
            // A random offset of up to 30 either way keeps visitors from all stopping at one exact
            // spot.
            float movePosX = visitorEty.GetPropsPosX(targetBox) + UnityEngine.Random.Range(-30f, 30f);
            MoveToPos(movePosX, MoveToCasePropsCallBack);
        }
    }

    private void MoveToCasePropsLayer()
    {
        GameEntityTalkUtility.ShowVisitor_Walk_Shopping_Talk(visitorEty);
        MoveToBackstage(MoveToCasePropsLayerCallBack);
    }

    private void MoveToCasePropsLayerCallBack()
    {
        visitorEty.ChangeLayer(targetBox.floorIndex, targetBox.GetCaseLayer());
        float movePosX = visitorEty.GetPropsPosX(targetBox) + UnityEngine.Random.Range(-30f, 30f);
        MoveToPos(movePosX, MoveToCasePropsCallBack);
    }

    private void MoveToCasePropsCallBack()
    {
        // Checked again on arrival, since the box may have been emptied or given another product
        // during the walk.
        if (!targetBox.IsActivity || targetBox.propsID != targetPID)
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
            return;
        }

        StorePropsInfoData spiDA = targetBox.spiDA;

        Dictionary<string, int> spriteDict = new Dictionary<string, int>();

        int visitorType = visitorEty.visitorType;

        int heat = UnityEngine.Mathf.CeilToInt(targetBox.Heat * 0.2f);

        // Integer Random.Range excludes its upper bound: Heat 23 gives ceil(4.6) = 5, so the
        // visitor wants 1 to 4 units.
        heat = UnityEngine.Random.Range(1, heat);

        int popCount = 0;

        float popTime = 0;
        if (spiDA.caseCount > 0)
        {
            // Takes no more than the case holds, e.g. wanting 4 with 2 in the case takes 2.
            popCount = UnityEngine.Mathf.Min(heat, spiDA.caseCount);
            visitorEty.data.shoppingDic.Add(targetPID, popCount);
            targetBox.itemUI.SubProps(popCount);
            spriteDict.Add(spiDA.pVO.icon, popCount);
            popTime += 0.3f * popCount;
            if (targetBox.TopAudienceType == visitorType)
            {
                GameEntityTalkUtility.ShowVisitor_Shopping_AddFame_Talk(visitorEty);
            }
            else
            {
                GameEntityTalkUtility.ShowVisitor_Shopping_NoFame_Talk(visitorEty);
            }
        }

        int feedVal = 0;
        // Wanting more than was taken, including an empty case, counts as a shortage and adds
        // feedback unless CCHasFeedBackSafe is set.
        if (heat > popCount && targetBox.CCHasFeedBackSafe == false)
        {
            feedVal += FeedbackManager.GetInstance().Add购物数量Feedback(visitorEty.data.sviDA.vVO.icon, visitorEty.data.floorIndex);
            GameEntityTalkUtility.ShowVisitor_NoProps_Talk(visitorEty);
        }

        int heatFeedBack = targetBox.CCFeedBack[visitorEty.visitorType];
        if (heatFeedBack > 0)
        {
            feedVal += heatFeedBack;
            FeedbackManager.GetInstance().Add商品满意Feedback(visitorEty.data.sviDA.vVO.icon, visitorEty.data.floorIndex, heatFeedBack);
        }

        if (feedVal != 0)
        {
            spriteDict.Add("addPraise", feedVal);
            visitorEty.data.feedback += feedVal;
            popTime += 0.3f;
        }

        if (spriteDict.Count > 0)
        {
            GameRunner.CurrMainRunner.StartCoroutine(FlyTips(spriteDict));
        }

        fun = Wait;
        // Each item adds 0.3 s, feedback adds another 0.3 s, plus 0.5 s: 3 items with feedback
        // wait 1.7 s.
        waitTime = popTime + 0.5f;
    }

    private void Wait()
    {
        waitTime -= Time.deltaTime;
        if (waitTime <= 0)
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }
}
