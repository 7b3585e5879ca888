/*
 * Pooled per-truck state objects. GetBehavior takes an idle instance of the requested type from a
 * shared static pool, or builds the matching subclass when none is idle. The owning truck calls
 * EnterBehavior, then Update once per frame, which runs whatever fun the subclass set, and finally
 * ExitBehavior. RecoveryBehavior puts the instance back into the pool, filed under its own type
 * field.
 */
using System;
using System.Collections.Generic;

public class BaseStoreTruckBehavior {
    /* 类型 */
    public StoreTruckBehaviorType type;
    /* 卡车实体 */
    protected StoreTruckEntity truckEty;
    /* 行为函数 */
    protected Action fun;

    /* 对象池 */
    private static Dictionary<StoreTruckBehaviorType, List<BaseStoreTruckBehavior>> behaviorPool =
        new Dictionary<StoreTruckBehaviorType, List<BaseStoreTruckBehavior>>();

    public BaseStoreTruckBehavior(){
    }

    #region 对象池操作
    /// <summary>
    /// Maps a type to its concrete subclass. wait, and any type not listed, get a plain base
    /// behavior whose fun is never set, so its Update does nothing.
    /// </summary>
    public static BaseStoreTruckBehavior GetNewBehavior(StoreTruckBehaviorType type) {
        switch (type) {
            case StoreTruckBehaviorType.wait:
                return new BaseStoreTruckBehavior();
            case StoreTruckBehaviorType.come:
                return new STComeBehavior();
            case StoreTruckBehaviorType.leave:
                return new STLeaveBehavior();
            case StoreTruckBehaviorType.stocking:
                return new STStockingBehavior();
        }
        return new BaseStoreTruckBehavior();
    }

    /// <summary>
    /// A type's list is created on first use. Idle instances come off the front, and a new one is
    /// built only when the list is empty.
    /// </summary>
    public static BaseStoreTruckBehavior GetBehavior(StoreTruckBehaviorType type) {
        List<BaseStoreTruckBehavior> behaviors;
        if (!behaviorPool.TryGetValue(type, out behaviors)) {
            behaviors = new List<BaseStoreTruckBehavior>();
            behaviorPool.Add(type, behaviors);
        }
        BaseStoreTruckBehavior behavior;
        if (behaviors.Count > 0) {
            behavior = behaviors[0];
            behaviors.RemoveAt(0);
        } else {
            behavior = GetNewBehavior(type);
        }
        return behavior;
    }

    public static T GetBehavior<T>(StoreTruckBehaviorType type) where T : BaseStoreTruckBehavior {
        BaseStoreTruckBehavior behavior = GetBehavior(type);
        return behavior as T;
    }

    /// <summary>
    /// There is no duplicate check, so recovering the same instance twice puts it in the list
    /// twice. It is filed under behavior.type, not under the type it was requested with.
    /// </summary>
    public static void RecoveryBehavior(BaseStoreTruckBehavior behavior) {
        List<BaseStoreTruckBehavior> behaviors;
        if (!behaviorPool.TryGetValue(behavior.type, out behaviors)) {
            behaviors = new List<BaseStoreTruckBehavior>();
            behaviorPool.Add(behavior.type, behaviors);
        }
        behaviors.Add(behavior);
    }
    #endregion

    /// <summary>
    /// fun is assigned in a subclass's EnterBehavior. It is null for a fresh or exited instance.
    /// </summary>
    public virtual void Update() {
        if (fun != null) {
            fun();
        }
    }

    public virtual void EnterBehavior(StoreTruckEntity _truckEty) {
        truckEty = _truckEty;
    }

    /// <summary>
    /// Clearing both fields means a pooled instance keeps no reference to its last truck or to that
    /// truck's step.
    /// </summary>
    public virtual void ExitBehavior() {
        truckEty = null;
        fun = null;
    }
}
