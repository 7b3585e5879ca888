/*
 * Tracks one goods item in the store: stock, on-case count, sales totals, purchase target and
 * shelf position. The position is stored as a "floor,case,box" string parsed on every read.
 */
using UnityEngine;

public class StorePropsInfoData : BaseVO {

    // 對應道具string表數據.
    public PropsVO pVO;
    // 拥有数量.
    public int storeCount;
    // 在柜台上的数量.
    public int caseCount;
    // 累计销售总数.
    public int saleCount;
    // 累计销售总额.
    public int saleProfit;
    // 进货数量.
    public int purchaseCount;
    // 箱子位置.
    public string caseBoxPos;

    // 是否是新获得物品.
    public bool isNew;
    // 是否是签约商品.
    public bool isSign;

    public StorePropsInfoData() { }

    public new int id {
        get {
            return base.id;
        }
        set {
            this.pVO = ConfigManager.GetInstance().GetPropsVO(value);
            base.id = value;
        }
    }

    public bool IsOnSell {
        get {
            // A null or empty position means the goods are not on sale.
            if (!string.IsNullOrEmpty(caseBoxPos)) {
                return true;
            }
            return false;
        }
    }

    public int SellFloorIndex {
        get {
            // caseBoxPos is reparsed on each call, so "1,3,0" gives floor 1, case 3 and box 0.
            // With no position the parse throws.
            string[] sss = caseBoxPos.Split(',');
            return int.Parse(sss[0]);
        }
    }

    public int SellCaseIndex {
        get {
            string[] sss = caseBoxPos.Split(',');
            return int.Parse(sss[1]);
        }
    }

    public int SellBoxIndex {
        get {
            string[] sss = caseBoxPos.Split(',');
            return int.Parse(sss[2]);
        }
    }

    public bool IsStopPurchase {
        get {
            return purchaseCount == -1;
        }
    }

    // 可進購數量.
    public int PurchaseCount {
        get {
            // Target minus stock, floored at 0: a target of 10 with 4 in stock gives 6, and the
            // stop value -1 always gives 0.
            int cout = purchaseCount - storeCount;
            cout = Mathf.Max(0, cout);
            return cout;
        }
    }

    // 下架.
    public void OffShelf() {
        // Only the shelf position and on-case count are cleared, and storeCount is left as it is.
        caseBoxPos = string.Empty;
        caseCount = 0;
    }

    public override void CleanUp() {
        base.CleanUp();
        // This goes through the hiding id setter, so a config lookup for -1 runs before pVO is
        // nulled.
        id = -1;
        pVO = null;
    }
}
