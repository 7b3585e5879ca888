/*
 * Tracks progress on one guide step. Setting id loads its GuideVO, SetData records progress values
 * by type, and IsGuideComplete checks every type listed in the step's content against its
 * condition.
 */
using System.Collections.Generic;

public class GuideData : BaseVO {

    public GuideVO gVO;
    // 1.店长等级.2.箱子数量.3.楼层数量.4.商品种类.5.累计利润.6.推销察觉.7.推销行动, 8.收购, 9.加工, 10加工AB
    public Dictionary<int, int> data;

    public GuideData() { }

    /// <summary>
    /// This hides the base id, so only assignments made through a GuideData reference load gVO,
    /// which the completion checks need.
    /// </summary>
    public new int id {
        get {
            return base.id;
        }
        set {
            this.gVO = ConfigManager.GetInstance().GetGuideVO(value);
            base.id = value;
        }
    }

    public void SetData(int type, int value) {
        this.data[type] = value;
    }

    public int GetData(int type) {
        int result = 0;
        this.data.TryGetValue(type, out result);
        return result;
    }

    public bool IsGuideItemComplete(int type) {
        int value = GetData(type);
        // The condition indexer throws when gVO.condition lacks the type. Type 8 passes when
        // StoreRank is at most the condition, and types 6 and 7 pass after one recorded action.
        // Other types pass once the recorded value reaches the condition, so with 3 needed and 2
        // recorded the item is incomplete.
        int condictionValue = this.gVO.condition[type];
        if (type == 8) {
            // 收购者只要跟随即可完成.
            return GameManager.GetInstance().StoreRank <= condictionValue;
        } else if (type == 7 || type == 6) {
            // 开发察觉购买者.
            return value >= 1;
        }
        return value >= condictionValue;
    }

    public bool IsGuideComplete() {
        Dictionary<int, string> dic = this.gVO.content;
        foreach (int key in dic.Keys) {
            if (!IsGuideItemComplete(key)) {
                return false;
            }
        }
        return true;
    }

    public override void CleanUp() {
        base.CleanUp();
        this.gVO = null;
        this.data.Clear();
        this.data = null;
    }
}
