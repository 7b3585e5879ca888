/*
 * Tracks one visitor type's progress: owned flags, level, purchases and a feedback score. The
 * score is capped by the first task in taskList, which opens only once feedback reaches its
 * threshold.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreVisitorInfoData : BaseVO {

    // 顾客string表数据.
    public VisitorVO vVO;
    // 是否看过进店商品对话.
    private int _isNew;
    // 是否已图鉴开启.
    public bool isOpen;
    // 是否已经获取.
    public bool isGet;
    // 星级.
    public int level;
    // 购买数量.
    public int purchase;
    // 好评程度.
    public int feedback;
    // 顾客任务数据列表.
    public List<TaskData> taskList;

    public StoreVisitorInfoData() { }

    public new int id {
        get {
            return base.id;
        }
        set {
            this.vVO = ConfigManager.GetInstance().GetVisitorVO(value);
            base.id = value;
        }
    }

    public bool isNew {
        get {
            return _isNew == 0 ? false : true;
        }
        set {
            _isNew = value ? 1 : 0;
        }
    }

    public bool HasTask() {
        // Only the first task counts, and only once it is open.
        if (this.taskList.Count > 0) {
            return this.taskList[0].isOpen;
        }
        return false;
    }

    public bool TryGetTask(out TaskData tDA) {
        tDA = null;

        if (this.taskList.Count > 0 && this.taskList[0].isOpen) {
            tDA = this.taskList[0];
            return true;
        }
        return false;
    }

    public bool RemoveTask(TaskData tDA) {
        return this.taskList.Remove(tDA);
    }

    public void AddFeedback(int value) {
        this.feedback += value;
        // Feedback never drops below 0, so 10 plus -30 gives 0.
        this.feedback = Mathf.Max(0, this.feedback);

        int maxFeedback = this.feedback;
        // A closed first task opens when feedback reaches its threshold and caps it there, so
        // threshold 50 with feedback 40 plus 20 gives 50. Below that threshold the new value
        // stands. An open task holds feedback at its threshold until RemoveTask, and with no tasks
        // the cap is vVO.topFeedback.
        if (this.taskList.Count > 0) {
            // 当前可见区间
            if (!this.taskList[0].isOpen) {
                // 当前值达到可见区间的最大值时.
                if (this.feedback >= this.taskList[0].feedback) {
                    this.taskList[0].isOpen = true;
                    maxFeedback = this.taskList[0].feedback;
                }
            } else {
                // 當當前值大于可见区间时
                maxFeedback = this.taskList[0].feedback;
            }
        } else {
            maxFeedback = this.vVO.topFeedback;
        }
        this.feedback = Mathf.Min(this.feedback, maxFeedback);
    }

    public string ColorName {
        get {
            // Level 1 and any level other than 2 or 3 share the same colour tag around vVO.name.
            switch (this.level) {
                case 1:
                    return "<color=#00ff00>" + this.vVO.name + "</color>";
                case 2:
                    return "<color=#00deff>" + this.vVO.name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + this.vVO.name + "</color>";
                default:
                    return "<color=#00ff00>" + this.vVO.name + "</color>";
            }
        }
    }
}
