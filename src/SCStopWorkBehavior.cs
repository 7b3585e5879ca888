/// <summary>
/// [店员行为] 停止工作
/// </summary>
public class SCStopWorkBehavior : BaseStoreClerkBehavior {

    public SCStopWorkBehavior () {
        type = StoreClerkBehaviorType.stopWork;
    }

    public override void EnterBehavior (StoreClerkEntity _clerkEty) {
        base.EnterBehavior (_clerkEty);

        // Stores StopWork as this behavior's action; assigning it to fun does not run it yet.
        fun = new System.Action (StopWork);
    }

    /// <summary>
    /// 停止工作
    /// </summary>
    void StopWork () {
        GameEntityTalkUtility.ShowClerk_Stop_Work_Talk (clerkEty);
        // The stop-work talk is shown first, and then the clerk is sent backstage with null as the
        // argument.
        MoveToBackstage (null);
    }
}
