/// <summary>
/// Truck behavior that drives the truck right at moveSpeed per second until x reaches 0. It then
/// snaps to 0, shows an arrival bubble, adds the truck's data to the store's arrived list, sends
/// TRUCK_ARRIVE and switches to wait.
/// </summary>
public class STComeBehavior : BaseStoreTruckBehavior {

	public STComeBehavior() {
        type = StoreTruckBehaviorType.come;
    }

    public override void EnterBehavior(StoreTruckEntity _truckEty) {
        base.EnterBehavior(_truckEty);
        fun = MoveToStore;
    }

    public override void ExitBehavior() {
        base.ExitBehavior();
    }

    /* 移动到便利店 */
    private void MoveToStore() {
        var pos = truckEty.transform.anchoredPosition;
        pos.x += UnityEngine.Time.deltaTime * truckEty.moveSpeed;
        if (pos.x >= 0f) {
            pos.x = 0f;
            truckEty.ShowTalk("到货了!");
            MyStoreManager.GetInstance().arriveTruckList.Add(truckEty.data);
            EventManager.GetInstance().Send("TRUCK_ARRIVE");
            truckEty.ChangeBehavior(StoreTruckBehaviorType.wait);
        } else {
            truckEty.transform.anchoredPosition = pos;
        }
    }
}
