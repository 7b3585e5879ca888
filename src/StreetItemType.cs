/// <summary>
/// 街道类型（scene 表 type 列，与 SceneType 同值）
/// </summary>
public enum StreetItemType
{
	outer_clerk = 2,	//招聘街：外面的员工
	supplier = 3,		//市场：供应商
	case_supplier = 4,	//家具城：设施供应商
}
