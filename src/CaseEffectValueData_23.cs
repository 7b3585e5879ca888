/// <summary>
/// 赌博设施效果值
/// </summary>
public class CaseEffectValueData_23 : EffectValueData
{
	public int chance;			//赢的几率（0-100）
	public int winFeedback;		//赢时的评价
	public int winCash;			//赢时店铺得到的现金
	public int loseFeedback;	//输时的评价
	public int loseCoin;		//输时店铺得到的铜钱

	public CaseEffectValueData_23 ():base()
	{
	}

	/// <summary>
	/// Format "chance^winFeedback^winCash^loseFeedback^loseCoin"; a '%' on chance is dropped, so
	/// "30%^1^200^-1^5" gives chance 30.
	/// </summary>
	public override void EncodeString (string str)
	{
		string[] temp = str.Split ('^');
		// Only the first '%' is removed.
		int index = temp [0].IndexOf ('%');
		if (index != -1) {
			temp [0] = temp [0].Remove (index, 1);
		}
		// Fewer than five '^' fields, or a field that is not an integer, throws.
		this.chance = int.Parse (temp [0]);
		this.winFeedback = int.Parse (temp [1]);
		this.winCash = int.Parse (temp [2]);
		this.loseFeedback = int.Parse (temp [3]);
		this.loseCoin = int.Parse (temp [4]);
	}
}
