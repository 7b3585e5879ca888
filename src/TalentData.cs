/*
 * Holds one talent's activity and open flags and its completion time, with the id setter loading
 * its TalentVO.
 */
using UnityEngine;

public class TalentData : BaseVO {

    // 才艺表数据.
    public TalentVO tVO;
    // 是否激活.
    public bool isActivity;
    // 是否开放.
    public bool isOpen;
    // 结束时间.
    public int completeTime;

    public TalentData() { }

    public new int id {
        get {
            return base.id;
        }
        set {
            this.tVO = ConfigManager.GetInstance().GetTalentVO(value);
            base.id = value;
        }
    }
}
