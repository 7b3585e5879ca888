/// <summary>
/// Visitor wait state; it only sets its type and adds no logic.
/// </summary>
public class SVWaitBehavior : BaseStoreVisitorBehavior
{
    public SVWaitBehavior()
    {
        type = StoreVisitorBehaviorType.wait;
    }
}
