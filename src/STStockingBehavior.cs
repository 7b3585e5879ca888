/*
 * Places the truck's restocking order on the first frame of this state. It turns the store's
 * pending order list into the truck's props and charges the player for it. It then switches the
 * truck to its come state and posts a store tip with the item count and total cost.
 */
using UnityEngine;
using System.Collections.Generic;

public class STStockingBehavior : BaseStoreTruckBehavior {

    private float stockingTime;

    public STStockingBehavior()
    {
        type = StoreTruckBehaviorType.stocking;
    }

    public override void EnterBehavior(StoreTruckEntity _truckEty)
    {
        base.EnterBehavior(_truckEty);
        // Starting at zero means the order is placed on the very first tick.
        stockingTime = 0;
        fun = Stocking;
    }

    private void Stocking()
    {
        stockingTime -= Time.deltaTime;
        if (stockingTime <= 0)
        {
            StoreTruckEntityData data = truckEty.data;
            // A fresh list replaces whatever the truck carried before, so each order holds only
            // the current pending entries.
            data.props = new List<PropsData>();
            List<StorePropsInfoData> spidALs = MyStoreManager.GetInstance().needPlaceAnOrderProps;
            int totalMoney = 0;
            int totalCount = 0;
            foreach (StorePropsInfoData spiDA in spidALs)
            {
                PropsVO pVO = spiDA.pVO;
                int placeCount = spiDA.PurchaseCount;
                // E.g. 3 units at cost 5 and 2 at cost 10 give totalMoney 35 and totalCount 5.
                totalMoney += placeCount * pVO.cost;
                totalCount += placeCount;


                PropsData pData = new PropsData();
                pData.id = pVO.id;
                pData.count = placeCount;
                data.props.Add(pData);

            }

            BaseSingle<GameManager>.GetInstance().Money -= totalMoney;

            truckEty.ChangeBehavior(StoreTruckBehaviorType.come);

            EventData ed = new EventData("ADD_STORE_TIPS");
            ed.SetParameter("tips", "进货" + totalCount + "件商品，花费<color=#ff0000> " + totalMoney + " </color>元!");
            ed.Send();
            ed.CleanUp();
        }
    }
}
