/*
 * Holds one plan's start time, planned time, user text and an isNew flag stored as an int.
 */
using UnityEngine;

public class PlanData : BaseVO {

    // 开始时间.
    public int startTime;
    // 规划时间.
    public int planTime;
    // 反馈状态. 0未反馈;1已反馈
    private int _isNew;
    // 用户输入的内容.
    public string content;

    public PlanData() { }

    public bool isNew {
        get {
            return _isNew == 0 ? false : true;
        }
        set {
            _isNew = value ? 1 : 0;
        }
    }

}
