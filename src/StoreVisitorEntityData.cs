/*
 * Holds one visitor's state for a visit: info data, floor, feedback, shopping targets, cases to
 * visit, and the cart that maps product ID to count. CleanUp empties and drops each dictionary
 * that exists, so it still works when some were never assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreVisitorEntityData : BaseVO 
{
	public StoreVisitorInfoData sviDA;
	public int floorIndex;
	public int feedback;
	public Dictionary<StoreCaseBoxEntityData, int> targetDic;
	public Dictionary<int, int> shoppingDic;
	public Dictionary<StoreInsideCaseEntityData, int> visitCaseDic;

	public StoreVisitorEntityData() {}

    public override void CleanUp()
    {
        base.CleanUp();

        if (shoppingDic != null)
        {
            shoppingDic.Clear();
            shoppingDic = null;
        }

        if (targetDic != null)
        {
            targetDic.Clear();
            targetDic = null;
        }

        if (visitCaseDic != null)
        {
            visitCaseDic.Clear();
            visitCaseDic = null;
        }

        sviDA = null;
    }
}
