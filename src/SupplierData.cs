/*
 * Tracks one supplier's signing state and goods sold through it. The relation level and the count
 * of signable goods are both derived from those sales.
 */
using UnityEngine;
using System.Collections.Generic;

public class SupplierData : BaseVO {

    // 供应商string表数据.
    public SupplierVO sVO;
    // 累计销售道具总数
    public int sellCount;
    // 是否已经签约,0未签约;1签约.
    public bool isCorp;
    // 是否新开启的供应商.
    public bool isNew;
    // 开放新商品ID列表.
    public List<int> newList;

    public SupplierData() { }

    public new int id {
        get {
            return base.id;
        }
        set {
            this.sVO = ConfigManager.GetInstance().GetSupplierVO(value);
            base.id = value;
        }
    }

    public override void CleanUp() {
        base.CleanUp();
        this.newList.Clear();
        this.newList = null;

        this.id = -1;
        this.sVO = null;
    }

    // 获得好感度等级.
    public int GetRelationLV() {
        int lv = 0;
        int tempValue = sellCount;
        // Thresholds are consumed in order, each subtracting from the remaining sales. Relation
        // 10, 20, 30 with sellCount 35 gives level 2 with 5 left over.
        foreach (int rNum in sVO.relation) {
            if (tempValue >= rNum) {
                lv++;
                tempValue -= rNum;
            } else {
                break;
            }
        }
        return lv;
    }

    // 获得可签约商品数量.
    public int GetCanSignPropsCount() {
        int count = 0;
        // Unsigned suppliers offer nothing. Otherwise each of this supplier's goods that meets its
        // relation requirement and is not yet signed counts once, and each such goods item must
        // have a store record.
        if (!this.isCorp) {
            return count;
        }
        int lv = this.GetRelationLV();
        List<PropsVO> pvList = ConfigManager.GetInstance().GetPropsWithSupplier(this.id);
        GameManager gameMana = GameManager.GetInstance();
        foreach (PropsVO pVO in pvList) {
            if (lv >= pVO.relation) {
                StorePropsInfoData propDA = gameMana.GetStorePropsInfoData(pVO.id);
                if (!propDA.isSign) {
                    count += 1;
                }
            }
        }
        return count;
    }
}
