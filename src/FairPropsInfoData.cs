/*
 * Tracks a prop's stock and display slot. Setting id also fetches its PropsVO from ConfigManager,
 * and caseBoxPos holds a comma-separated pair that is empty when off sale.
 */
using System;

public class FairPropsInfoData : BaseVO
{
	public PropsVO pVO;
	public int storeCount;
	public int maxCount;
	public string caseBoxPos;
	
	public int id
	{	
		get
		{
			return base.id;
		}
		set
		{
			pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(value);
			base.id = value;
		}
	}
	
	public bool IsOnSell
	{
		get
		{
			if (caseBoxPos!= string.Empty)
				return true;
			return false;
		}
	}

	public int SellStoreIndex
	{
		get
		{
			// For caseBoxPos "2,5", SellStoreIndex gives 2 and SellBoxIndex gives 5.
			string[] args = caseBoxPos.Split(new char[]{','});
			return int.Parse(args[0]);
		}	
	}	

	public int SellBoxIndex
	{
		get
		{
			string[] args = caseBoxPos.Split(new char[]{','});
			return int.Parse(args[1]);
		}	
	}	
	
	public void OffShelf()
	{
		caseBoxPos = string.Empty;
	}

	public override void CleanUp ()
	{
		base.CleanUp ();
		pVO = null;
	}
    
}
