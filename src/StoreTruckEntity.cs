/*
 * A delivery truck's view and state. It builds the truck image with a hidden talk bubble on top
 * and holds one pooled behavior at a time. behaviorFun is a multicast delegate that Update calls
 * each frame. It combines the current behavior's Update with the bubble timer while a bubble is
 * shown. Recovery hands teardown back to the manager, which calls CleanUp.
 */
using UnityEngine;

public class StoreTruckEntity {
    /* 管理器 */
    private StoreTruckMgr mgr;

    /* 素材UI */
    private TruckImageUI assets;

    /* 气泡UI */
    private TalkUI talkUI;

    /* 数据 */
    public StoreTruckEntityData data;

    /* 移动速度 */
    public float moveSpeed = 200f;
    /* 说话时间 */
    private float talkTime;
    /* 当前行为 */
    private BaseStoreTruckBehavior currBehavior;

    /// <summary>
    /// Invoking a delegate runs a fixed snapshot. A behavior can call ChangeBehavior, and
    /// WaitTalkOver can unsubscribe, during this frame's call. The new behavior's Update then
    /// starts on the next frame.
    /// </summary>
    private System.Action behaviorFun;

    public StoreTruckEntity(StoreTruckEntityData da, StoreTruckMgr _mgr) {
        mgr = _mgr;
        data = da;

        /* 素材UI */
        assets = TruckImageUI.GetNewEntity();
        assets.SetAssets("truck");
        /* 气泡UI */
        talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(assets.transfrom);
        talkUI.transfrom.localScale = Vector3.one;
        // Offset of the bubble relative to the truck image.
        talkUI.transfrom.anchoredPosition = new Vector2(102f, 135f);
        talkUI.HideUI();
    }

    /// <summary>
    /// 改变行为
    /// </summary>
    public void ChangeBehavior(StoreTruckBehaviorType type) {
        // A request for the current type is ignored, so that behavior is not re-entered. The old
        // behavior is unsubscribed, exited and only then pooled, so it holds no truck reference
        // while idle.
        if (currBehavior != null) {
            if (currBehavior.type == type) return;

            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();

            BaseStoreTruckBehavior.RecoveryBehavior(currBehavior);
        }

        // The new behavior is subscribed before EnterBehavior so the fun it sets runs from the
        // next frame.
        currBehavior = BaseStoreTruckBehavior.GetBehavior(type);
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }

    /// <summary>
    /// 获取当前状态类型
    /// </summary>
    public StoreTruckBehaviorType GetCurrBehaviorType() {
        // A truck with no behavior yet reports wait.
        if (currBehavior == null) return StoreTruckBehaviorType.wait;
        return currBehavior.type;
    }

    /// <summary>
    /// 说话
    /// </summary>
    public void ShowTalk(string str) {
        talkUI.SetTalkString(str);
        talkUI.ShowUI();
        talkTime = 1f;

        // Removing before adding keeps a single subscription. A second call only resets the timer
        // to 1 second.
        behaviorFun -= WaitTalkOver;
        behaviorFun += WaitTalkOver;
    }

    private void WaitTalkOver() {
        talkTime -= Time.deltaTime;
        // After about a second of frames the bubble hides and the timer unsubscribes itself.
        if (talkTime <= 0) {
            talkUI.HideUI();
            behaviorFun -= WaitTalkOver;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update ()
    {
        if(behaviorFun != null) {
            behaviorFun();
        }
    }

    /// <summary>
    /// 回收
    /// </summary>
    public void Recovery() {
        mgr.RecoveryTruck();
    }

    /// <summary>
    /// 设置父级
    /// </summary>
    public void SetParent(RectTransform parent) {
        assets.SetParent(parent);
        assets.transfrom.localScale = Vector3.one;
    }

    /// <summary>
    /// 获取UI
    /// </summary>
    public RectTransform transform {
        get {
            return assets.transfrom;
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void CleanUp() {
        talkUI.CleanUp();
        talkUI = null;

        assets.CleanUp();
        assets = null;

        // The behavior is exited and returned to the shared pool rather than dropped.
        if (currBehavior != null) {
            currBehavior.ExitBehavior();
            BaseStoreTruckBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }

        data.CleanUp();
        data = null;

        mgr = null;
        behaviorFun = null;
    }
}
