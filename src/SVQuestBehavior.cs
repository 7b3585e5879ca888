/*
 * Visitor behavior that walks to the case box of a randomly chosen on-case prop. It stops within
 * ±30 of the prop's x, waits 5 seconds, then leaves. With nothing on display, the visitor is
 * recovered at once.
 */
using UnityEngine;

public class SVQuestBehavior : BaseStoreVisitorBehavior {
    /* 目标格子 */
    private StoreCaseBoxEntityData targetBox;
    /* 等待时间 */
    private float waitTime;

    public SVQuestBehavior()
    {
        type = StoreVisitorBehaviorType.quest;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);

        var lst = QuestFormulaUtility.GetOnCaseProps();
        if (lst.Count <= 0) {
            // fun is left unassigned on this path.
            visitorEty.Recovery();
        } else {
            targetBox = MyStoreManager.GetInstance().GetStoreCaseBoxEtyData(lst[Random.Range(0, lst.Count)].caseBoxPos);
            fun = ChangeBoxLayer;
        }

    }

    /// <summary>
    /// Runs as fun on the first Update. The layer is changed before moving so the visitor walks on
    /// the box's floor.
    /// </summary>
    void ChangeBoxLayer() {
        visitorEty.ChangeLayer(targetBox.floorIndex, targetBox.GetCaseLayer());
        var x = visitorEty.GetPropsPosX(targetBox) + UnityEngine.Random.Range(-30f, 30f);
        MoveToPos(x, MoveToCasePropsCallBack);
    }

    void MoveToCasePropsCallBack() {
        waitTime = 5f;
        fun = WaitToQuest;
    }

    /// <summary>
    /// Counts down the 5 seconds set on arrival, then hands over to leave.
    /// </summary>
    void WaitToQuest() {
        waitTime -= Time.deltaTime;
        if(waitTime <= 0f) {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.leave);
        }
    }
}
