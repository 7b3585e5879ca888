/*
 * Tracks a player's progress on one novice guide step. RegisterGuideData subscribes to game events
 * chosen by the keys of the step's content dictionary. Each matching handler writes a new value
 * into the guide data under that same key, then fires OnChange so listeners can re-check the step.
 * UnRegisterGuideData walks the same keys to undo each subscription and to reset the shared
 * NoviceManager ids, so it must see the same gVO that registration used.
 */
using System.Collections.Generic;

///新手指导实体
public class GuideEntity
{
	/// <summary>
	/// Lazily created by OnChange, and fired by every handler after it updates gDA.
	/// </summary>
	private EventDispatcher<EventData> onChangeDispatcher;
	
	private EventManager eventMgr;


	private GuideData gDA;
	private GuideVO gVO;


	public GuideEntity()
	{
		eventMgr = BaseSingle<EventManager>.GetInstance();
	}
	
	public EventDispatcher<EventData> OnChange
	{
		get
		{
			if (onChangeDispatcher == null)
			{
				onChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onChangeDispatcher; 
		}
	}


	public void RegisterGuideData(GuideData _gDA)
	{
		// Removes the previous step's subscriptions first; otherwise the previous step's listeners
		// would stay attached alongside the new ones.
		UnRegisterGuideData();

		gDA = _gDA;
		gVO = gDA.gVO;

		Dictionary<int, string> content = gVO.content;
		// Keys with no case here, for example 4 or 10, subscribe to nothing. Keys 1 and 9 both
		// listen to STORE_CASE_PROPS_SETUP but with different handlers: key 1 counts events, while
		// key 9 recounts the props now on sale.
		foreach (int i in content.Keys)
		{
			switch(i)
			{
			case 1:
				eventMgr.AddListener("STORE_CASE_PROPS_SETUP", OnPropsSetUpHandle);
				break;
			case 2:
				eventMgr.AddListener("STORE_CASE_SETUP", OnCaseSetUpHandle);
				break;
			case 3:
				eventMgr.AddListener("SIGN_NEW_PROPS", OnSignNewPropsHandle);
				break;
			case 5:
				eventMgr.AddListener("SIGN_NEW_CLERK", OnSignNewClerkHandle);
				break;
			case 6:
				// Publishes the step's required case id from the condition table on NoviceManager;
				// unregistering resets it to -1.
				BaseSingle<NoviceManager>.GetInstance().guideBuyCaseId = gVO.condition[i];
				eventMgr.AddListener("BUY_GUIDE_CASE", OnBuyGuideCaseHandle);
				break;
			case 7:
				BaseSingle<NoviceManager>.GetInstance().guideBuildCaseId = gVO.condition[i];
				eventMgr.AddListener("SETUP_GUIDE_CASE", OnSetUpGuideCaseHandle);
				break;
			case 8:
				eventMgr.AddListener("STORE_RANK_CHANGE", OnStoreRankChnageHandle);
				break;
			case 9:
				eventMgr.AddListener("STORE_CASE_PROPS_SETUP", OnPropsSetUp2Handle);
				break;
			case 11:
				// Only floor index 0 is watched, and its fame changes arrive through the floor's
				// own dispatcher rather than through the EventManager.
				StoreFloorEntityData sfed = BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(0);
				sfed.onFloorPopChange.AddListener(OnFloorFameChangeHandle);
				break;
			case 12:
				eventMgr.AddListener("STORE_TALENT", OnTalentHandle);
				break;
			case 13:
				eventMgr.AddListener("CLERK_MISSION_COMPLETE", OnMissionClerkHandle);
				break;
			}
		}
	}

	public void UnRegisterGuideData()
	{
		// Nothing is registered yet, or it was already unregistered, so there are no listeners to
		// remove.
		if (gVO == null)
		{
			return;
		}

		Dictionary<int, string> content = gVO.content;
		foreach (int i in content.Keys)
		{
			switch(i)
			{
			case 1:
				eventMgr.RemoveListener("STORE_CASE_PROPS_SETUP", OnPropsSetUpHandle);
				break;
			case 2:
				eventMgr.RemoveListener("STORE_CASE_SETUP", OnCaseSetUpHandle);
				break;
			case 3:
				eventMgr.RemoveListener("SIGN_NEW_PROPS", OnSignNewPropsHandle);
				break;
			case 5:
				eventMgr.RemoveListener("SIGN_NEW_CLERK", OnSignNewClerkHandle);
				break;
			case 6:
				BaseSingle<NoviceManager>.GetInstance().guideBuyCaseId = -1;
				eventMgr.RemoveListener("BUY_GUIDE_CASE", OnBuyGuideCaseHandle);
				break;
			case 7:
				BaseSingle<NoviceManager>.GetInstance().guideBuildCaseId = -1;
				eventMgr.RemoveListener("SETUP_GUIDE_CASE", OnSetUpGuideCaseHandle);
				break;
			case 8:
				eventMgr.RemoveListener("STORE_RANK_CHANGE", OnStoreRankChnageHandle);
				break;
			case 9:
				eventMgr.RemoveListener("STORE_CASE_PROPS_SETUP", OnPropsSetUp2Handle);
				break;
			case 11:
				StoreFloorEntityData sfed = BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(0);
				sfed.onFloorPopChange.RemoveListener(OnFloorFameChangeHandle);
				break;
			case 12:
				eventMgr.RemoveListener("STORE_TALENT", OnTalentHandle);
				break;
			case 13:
				eventMgr.RemoveListener("CLERK_MISSION_COMPLETE", OnMissionClerkHandle);
				break;
			}
		}
      
		
		// Cleared so that a second call returns at the null check above.
		gDA = null;
		gVO = null;
	}



    /** *********************EventHandle************** */
	private void OnMissionClerkHandle(EventData e)
	{
		// Counter keys are read, incremented and written back. For example, a stored 2 becomes 3
		// after one completed clerk mission.
		int t = gDA.GetData(13);
		t ++;
		gDA.SetData(13,t);
		onChangeDispatcher.Dispatcher(null);
	}

	private void OnTalentHandle(EventData eda)
	{
		int t = gDA.GetData(12);
		t ++;
		gDA.SetData(12,t);
		onChangeDispatcher.Dispatcher(null);
	}

	private void OnFloorFameChangeHandle(EventData e)
	{
		// Stores floor 0's current fame scaled by the feedback bonus, rather than counting events.
		// Pop 200 with an effect of 0.1 gives 200 + 20 = 220, and the product is truncated to int.
		StoreFloorEntityData sfed = BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(0);
		int t = sfed.Pop;
		t +=(int)((float)t * BaseSingle<FeedbackManager>.GetInstance().GetFeedbackEffect());
		gDA.SetData(11,t);
		onChangeDispatcher.Dispatcher(null);
	}

	private void OnPropsSetUp2Handle(EventData e)
	{
		// Recomputed from scratch on every setup event, so the stored value is the number of props
		// on sale now, not a running count.
		int t = 0;
		Dictionary<int,StorePropsInfoData> spDic = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
		foreach (StorePropsInfoData s in spDic.Values)
		{
			if(s.IsOnSell)
			{
				t++;
			}
		}
		gDA.SetData(9,t);
		onChangeDispatcher.Dispatcher(null);
	}
    /** 布置了一样道具 */
    private void OnPropsSetUpHandle(EventData e)
    {
		int k = gDA.GetData(1);
		k ++;
		gDA.SetData(1,k);
        onChangeDispatcher.Dispatcher(null);
    }
    /** 布置了一个柜子 */
    private void OnCaseSetUpHandle(EventData e)
    {
		int k = gDA.GetData(2);
		k++;
		gDA.SetData(2,k);
        onChangeDispatcher.Dispatcher(null);
    }
    /** 签了新的进货 */
    private void OnSignNewPropsHandle(EventData e)
    {
		int k = gDA.GetData(3);
		k ++;
		gDA.SetData(3,k);
        onChangeDispatcher.Dispatcher(null);
    }
    /** 签了新的雇员 */
    private void OnSignNewClerkHandle(EventData e)
    {
		int k = gDA.GetData(5);
		k ++;
		gDA.SetData(5,k);
        onChangeDispatcher.Dispatcher(null);
    }
    /** 买了一个指导柜子 */
    private void OnBuyGuideCaseHandle(EventData e)
    {
		// A flag-style key: it is set to 1 once the event occurs, and repeated events keep it at
		// 1.
		gDA.SetData(6,1);
        onChangeDispatcher.Dispatcher(null);
    }
    /** 布置了一个指导柜子 */
    private void OnSetUpGuideCaseHandle(EventData e)
    {
		gDA.SetData(7,1);
        onChangeDispatcher.Dispatcher(null);
    }
    /** 店铺评级提升 */
    private void OnStoreRankChnageHandle(EventData e)
    {
        // A rank change stores nothing in gDA; it only triggers OnChange.
        onChangeDispatcher.Dispatcher(null);
    }
}
