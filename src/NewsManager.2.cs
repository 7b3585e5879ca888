/*
 * Holds an active news record whose id setter loads its NewsVO, alongside an end time, plus an
 * empty GameEventData type.
 */
using UnityEngine;

public class NewsData : BaseVO {

    public NewsVO nVO;
    public int endTime;

    public NewsData() { }

    public new int id {
        get {
            return base.id;
        }
        set {
            this.nVO = ConfigManager.GetInstance().GetNewsVO(value);
            base.id = value;
        }
    }

    public override void CleanUp() {
        base.CleanUp();
        this.nVO = null;
    }
}

public class GameEventData : BaseVO {
    public GameEventData() { }
}
