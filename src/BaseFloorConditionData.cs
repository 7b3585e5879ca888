/// <summary>
/// 楼层主题条件：floorValue 读出楼层的当前值，按比较类型与 ccValue 比较。
/// 格式 "type,compare,value[,param]"：ConditionType, ConditionCompareType, 目标值, 参数（顾客类型、设施id、设施类型或商品等级）。
/// 例如 "5,3,100" 为楼层人气大于等于 100，"3,3,2,1" 为货架（设施类型 1）至少 2 个
/// </summary>
public class BaseFloorConditionData
{
	/// <summary>
	/// 条件描述
	/// </summary>
	public string info;

	/// <summary>
	/// 比较类型
	/// </summary>
	public ConditionCompareType ccType;

	/// <summary>
	/// 目标值
	/// </summary>
	public int ccValue;

	/// <summary>
	/// 楼层当前值
	/// </summary>
	public FloorValueData floorValue;

	public BaseFloorConditionData(string str)
	{
		string[] arr = str.Split(',');
		ConditionType type = (ConditionType)int.Parse(arr[0]);
		this.ccType = (ConditionCompareType)int.Parse(arr[1]);
		this.ccValue = int.Parse(arr[2]);
		int param = arr.Length > 3 ? int.Parse(arr[3]) : 0;
		this.floorValue = new FloorValueData(type, param);
		this.info = this.floorValue.info + this.ccType.ToString() + this.ccValue;
	}

	public bool Compare(StoreFloorEntityData fDA)
	{
		return this.Compare(this.floorValue.GetFloorValue(fDA));
	}

	public bool Compare(int value)
	{
		switch (this.ccType)
		{
		case ConditionCompareType.等于:
			return value == this.ccValue;
		case ConditionCompareType.小于等于:
			return value <= this.ccValue;
		case ConditionCompareType.大于等于:
			return value >= this.ccValue;
		case ConditionCompareType.不等于:
			return value != this.ccValue;
		}
		return false;
	}
}
