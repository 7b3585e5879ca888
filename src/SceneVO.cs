using LitJson;

/// <summary>
/// 场景数据（scene 表）
/// </summary>
public class SceneVO : BaseVO
{
	/// <summary>
	/// 场景名
	/// </summary>
	public string name;

	/// <summary>
	/// 街道类型
	/// </summary>
	public StreetItemType type;

	/// <summary>
	/// 开放条件：0 开局开放，大于 0 为需要的营业额等级，小于 0 只由引导或天赋开放
	/// </summary>
	public int condition;

	/// <summary>
	/// 街道背景图名
	/// </summary>
	public string assets;

	/// <summary>
	/// 新场景弹板图名
	/// </summary>
	public string showScene;

	/// <summary>
	/// 新场景弹板文字
	/// </summary>
	public string unlockText;

	public SceneVO()
	{
	}

	/// <summary>
	/// 解析
	/// </summary>
	public override void EncodeJson(JsonData jsonData)
	{
		this.id = int.Parse(jsonData["id"].ToString());
		this.name = jsonData["name"].ToString();
		this.type = (StreetItemType)int.Parse(jsonData["type"].ToString());
		this.condition = int.Parse(jsonData["condition"].ToString());
		this.assets = jsonData["assets"].ToString();
		this.showScene = jsonData["showScene"].ToString();
		this.unlockText = jsonData["unlockText"].ToString();
	}
}
