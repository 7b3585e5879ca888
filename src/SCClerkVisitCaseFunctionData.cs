/*
 * Extends a visit case so clerks can occupy it alongside visitors. Clerks count toward the shared
 * limit through the overridden GetVisitorCount, take a row in the slot UI, and keep the case's
 * in-use animation on. SetCaseData must run before EnterCase, because it creates the clerk list.
 */
using UnityEngine;
using System.Collections.Generic;


public class SCClerkVisitCaseFunctionData : SCBaseVisitCaseFunctionData
{
    protected List<StoreClerkEntity> clerkList;

    public SCClerkVisitCaseFunctionData(StoreCaseFunctionType type):base(type)
	{
	}

    public override void SetCaseData(StoreInsideCaseEntityData caseDA)
    {
        base.SetCaseData(caseDA);
        clerkList = new List<StoreClerkEntity>();
    }

    /// <summary>
    /// Refuses entry once visitors plus clerks reach the limit. With limit 3, two visitors and one
    /// clerk, a new clerk is turned away.
    /// </summary>
    public virtual bool EnterCase(StoreClerkEntity ety)
    {
        if (GetVisitorCount() >= limit)
        {
            return false;
        }
        slotUI.AddClerk(ety.data);
        clerkList.Add(ety);
        caseEtyDA.itemUI.ani_using.SetActive(true);
        return true;
    }

    /// <summary>
    /// The returned dictionary is null on every path. The slot is removed only when the clerk was
    /// in the list, and the animation stops once the last occupant of either kind leaves.
    /// </summary>
    public virtual Dictionary<string, int> ExitCase(StoreClerkEntity ety)
    {
        Dictionary<string, int> dic = null;
        if (clerkList != null && clerkList.Remove(ety))
        {
            slotUI.RemoveClerk(ety.data);
            if (GetVisitorCount() == 0)
            {
                caseEtyDA.itemUI.ani_using.SetActive(false);
            }
        }
        return dic;
    }

    protected override int GetVisitorCount()
    {
        int result = base.GetVisitorCount();
        if (clerkList != null)
        {
            result += clerkList.Count;
        }
        return result;
    }

    public override void CleanUp()
    {
        clerkList.Clear();
        clerkList = null;
        base.CleanUp();
    }
}
