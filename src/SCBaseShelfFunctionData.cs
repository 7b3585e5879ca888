/*
 * Builds and tracks the box slots of one shelf inside a store case. SetCaseData stores the case,
 * reads the case's 货架 effect to get the slot count, and creates that many empty
 * StoreCaseBoxEntityData boxes that each point back to this shelf. RefreshCapacity adds up the
 * shelf and shelf-capacity effects on the case into capacity, which every box reads through
 * GetCapacity. CleanUp takes the goods out of each box, cleans the boxes, drops the list and the
 * case reference, then runs the base cleanup.
 */
using System.Collections.Generic;

public class SCBaseShelfFunctionData : BaseStoreCaseFunctionData
{
    public int capacity;

    public List<StoreCaseBoxEntityData> boxList;


    public StoreInsideCaseEntityData caseEtyDA;

    public SCBaseShelfFunctionData(StoreCaseFunctionType type)
            :base(type)
    {
    }

    public void SetCaseData(StoreInsideCaseEntityData caseDA)
    {
        // The case must be stored before RefreshCapacity runs, because it reads this case's
        // takeEffectList.
        caseEtyDA = caseDA;
        StoreCaseBoxEntityData caseBoxDA;
        BaseEffectData effectDA;
        caseDA.TryGetSelfEffectData(StoreEffectType.货架,out effectDA);
        CaseEffectValueData_1 csEffectDA = effectDA.effectValue as CaseEffectValueData_1;
        boxList = new List<StoreCaseBoxEntityData>();
        // The slot count is the num of the shelf effect value; for example, num 3 gives boxes with
        // boxIndex 0, 1 and 2.
        for (int i = 0; i < csEffectDA.num; i++)
        {
            caseBoxDA = new StoreCaseBoxEntityData();
            // -1 marks an empty slot, and HasProps tests against it.
            caseBoxDA.propsID = -1;
            caseBoxDA.boxIndex = i;
            caseBoxDA.floorIndex = caseDA.floorIndex;
            caseBoxDA.caseIndex = caseDA.caseIndex;
            // This back-reference is how each box reads this shelf's capacity.
            caseBoxDA.shelfFDA = this;
            boxList.Add(caseBoxDA);
        }
    }

    /// <summary>
    /// 计算货架能填充的商品个数
    /// 这里的个数不会有货柜增加容量的
    /// </summary>
    public void RefreshCapacity()
    {
        // Resetting before summing stops repeated calls from piling up; for example, a shelf value
        // of 10 plus a capacity bonus of 5 gives 15.
        capacity = 0;
        foreach (var takeEffect in caseEtyDA.takeEffectList)
        {
            if (takeEffect.type == StoreEffectType.货架 || takeEffect.type == StoreEffectType.货架容量加成)
            {
                capacity += takeEffect.effectValue.value;
            }
        }
    }

    /// <summary>
    /// 清理货架摆设
    /// </summary>
    public void CleanCaseBox()
    {
        if (null != boxList)
        {
            foreach (var box in boxList)
            {
                // Goods come off before CleanUp, so UnSetProps still has spiDA and itemUI to work
                // with.
                if (box.HasProps())
                {
                    box.UnSetProps();
                }
                box.CleanUp();
            }
            boxList.Clear();
            boxList = null;
        }
    }

	public override void CleanUp ()
	{
		this.CleanCaseBox ();
		this.caseEtyDA = null;
        base.CleanUp();
	}
}
