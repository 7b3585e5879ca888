/// <summary>
/// 楼层主题条件要比较的楼层数值
/// </summary>
public class FloorValueData
{
	/// <summary>
	/// Which ConditionType this value answers; GetFloorValue switches on it, and for
	/// ConditionType.商品售价 it also decides that the average price is returned.
	/// </summary>
	public ConditionType type;

	/// <summary>
	/// 顾客比例：顾客类型 1-4；指定设施：设施id；指定类型的设施：设施类型；已上架的等级的商品：商品等级
	/// </summary>
	public int param;

	/// <summary>
	/// 数值名
	/// </summary>
	public string info;

	/// <summary>
	/// Builds info from type and param: for example 顾客比例 with param 3 takes VisitorTypeString(3) as
	/// its prefix, while any type outside the four cases falls back to the enum name.
	/// </summary>
	public FloorValueData(ConditionType type, int param)
	{
		this.type = type;
		this.param = param;
		switch (type)
		{
		case ConditionType.顾客比例:
			this.info = GameFormulaUtility.VisitorTypeString(param) + "顾客比例(%)";
			break;
		case ConditionType.指定设施:
			this.info = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(param).name + "数量";
			break;
		case ConditionType.指定类型的设施:
			this.info = (StoreCaseFunctionType)param + "设施数量";
			break;
		case ConditionType.已上架的等级的商品:
			this.info = param + "级商品上架数";
			break;
		default:
			this.info = type.ToString();
			break;
		}
	}

	/// <summary>
	/// 顾客比例, 楼层人气 and 签约的供应商 return before the case scan; every other type walks the floor's active
	/// cases.
	/// </summary>
	public int GetFloorValue(StoreFloorEntityData fDA)
	{
		int value = 0;
		switch (this.type)
		{
		case ConditionType.顾客比例:
			// The ratio is truncated to a whole percent, so 0.255 gives 25.
			return (int)(fDA.AudProDic[this.param] * 100);
		case ConditionType.楼层人气:
			return fDA.Pop;
		case ConditionType.签约的供应商:
			foreach (SupplierData sDA in BaseSingle<GameManager>.GetInstance().GetSupplierDic().Values)
			{
				if (sDA.isCorp)
				{
					value++;
				}
			}
			return value;
		}

		int priceSum = 0;
		int propsCount = 0;
		foreach (StoreInsideCaseEntityData caseDA in fDA.caseEtyList)
		{
			// An inactive case adds nothing, not even the goods in its boxes.
			if (!caseDA.IsActivity)
			{
				continue;
			}
			if (this.type == ConditionType.指定设施 && caseDA.caseID == this.param)
			{
				value++;
			}
			if (this.type == ConditionType.指定类型的设施 && caseDA.caseVO.type == this.param)
			{
				value++;
			}
			if (caseDA.IsShelf)
			{
				foreach (StoreCaseBoxEntityData boxDA in (caseDA.function as SCBaseShelfFunctionData).boxList)
				{
					// A box with propsID -1 is left out of both the level count and the price
					// average.
					if (boxDA.propsID == -1)
					{
						continue;
					}
					PropsVO pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(boxDA.propsID);
					if (this.type == ConditionType.已上架的等级的商品 && pVO.level == this.param)
					{
						value++;
					}
					priceSum += pVO.price;
					propsCount++;
				}
			}
		}
		// 商品售价：楼层上架商品的平均售价
		if (this.type == ConditionType.商品售价)
		{
			// Integer average: prices 10 and 15 give 25 / 2 = 12, and a floor with no shelved
			// goods gives 0.
			value = propsCount > 0 ? priceSum / propsCount : 0;
		}
		return value;
	}
}
