/*
 * Holds one visitor's state: config info, target store index, boxes to visit, and bought prop IDs
 * with counts.
 */
using System.Collections.Generic;

public class FairVisitorEntityData:BaseVO
{
	public VisitorVO vVO;						//客人信息
	public int storeIndex;						//要驶向的商家位置
	
	public Dictionary<FairStoreBoxEntityData,int> targetDic;//目标道具箱
	public Dictionary<int,int> shoppingDic;     //已经购买的道具列表
	
	public FairVisitorEntityData():base(){}

	/// <summary>
	/// Hides the base id so that setting it also loads vVO from ConfigManager.
	/// </summary>
	public new int id
    {
        get{return base.id;}
        set
			{
				vVO=BaseSingle<ConfigManager>.GetInstance().GetVisitorVO(value);
				base.id=value;
			}
    }

	public override void CleanUp ()
	{
		base.CleanUp ();
		if(shoppingDic!=null){		shoppingDic.Clear();		shoppingDic=null;		}
		if(targetDic!=null){		targetDic.Clear();		targetDic=null;		}
	}
}
