using LitJson;

/// <summary>
/// One customer feedback entry, with the floor where the item sold.
/// </summary>
public class FeedbackData:BaseVO
{
	public FeedBackType type;			//类型
	public int score;					//分数
	public string icon;					//角色图标
	public string content;				//内容
	public int floorIndex;					//卖出道具的楼层
	
	public FeedbackData():base(){}
}
