/// <summary>
/// [店员行为] 开始工作
/// </summary>
public class SCStartWorkBehavior : BaseStoreClerkBehavior {

    public SCStartWorkBehavior () {
        type = StoreClerkBehaviorType.startWork;
    }

    public override void EnterBehavior (StoreClerkEntity _clerkEty) {
        base.EnterBehavior (_clerkEty);

        // Stores StartWork as this behavior's action; assigning it to fun does not run it yet.
        fun = new System.Action (StartWork);
    }

    /// <summary>
    /// 开始工作
    /// </summary>
    void StartWork () {
        GameEntityTalkUtility.ShowClerk_Start_Work_Talk (clerkEty);
        // The start-work talk is shown first, and then the clerk goes straight to ClerkFree.
        ClerkFree ();
    }
}
