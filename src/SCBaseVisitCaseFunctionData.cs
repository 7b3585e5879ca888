/*
 * Tracks the visitors currently using one store case. SetCaseData must run first: it binds the
 * case entity, reads its visitor limit, attaches a visitor slot UI to the case's item UI and
 * creates the visitor list. EnterCase and ExitCase then add and remove visitors, and they switch
 * the case's ani_using object on while anyone is inside. ExitCase also returns the rewards earned
 * from the audFeedback table and from the case's coin effects. CleanUp kicks out any visitor still
 * inside.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCBaseVisitCaseFunctionData : BaseStoreCaseFunctionData
{
	protected int limit;
	protected StoreCaseVisitorSlotUI slotUI;
	protected StoreInsideCaseEntityData caseEtyDA;
	protected List<StoreVisitorEntity> visitorList;

	public SCBaseVisitCaseFunctionData (StoreCaseFunctionType type) : base (type)
	{
	}

	public virtual void SetCaseData (StoreInsideCaseEntityData caseDA)
	{
		caseEtyDA = caseDA;
		limit = caseDA.caseVO.limit;

		slotUI = StoreCaseVisitorSlotUI.GetNewEntity ();
		slotUI.SetParent (caseDA.itemUI.transfrom);
		// Fixed offset of the slot UI inside the case tile.
		slotUI.transfrom.anchoredPosition = new Vector2 (-158, 75);

		visitorList = new List<StoreVisitorEntity> ();
	}

	public virtual bool EnterCase (StoreVisitorEntity ety)
	{
		// Capacity check: with limit 2 and two visitors inside, a third call returns false and
		// changes nothing.
		if (GetVisitorCount () >= limit) {
			return false;
		}

		slotUI.AddVisitor (ety.data);
		visitorList.Add (ety);
		caseEtyDA.itemUI.ani_using.SetActive (true);
		return true;
	}

	public virtual Dictionary <string, int> ExitCase (StoreVisitorEntity ety)
	{
		Dictionary <string, int> result = null;
		// If the visitor was not inside, the method returns null; a visitor who leaves with no
		// rewards gets an empty dictionary.
		if (visitorList != null && visitorList.Remove (ety)) {
			slotUI.RemoveVisitor (ety.data);
			if (GetVisitorCount () == 0) {
				caseEtyDA.itemUI.ani_using.SetActive (false);
			}
			result = new Dictionary<string, int> ();
			// 设施类型加成评价
			int praiseCount = 0;
			VisitorVO vVO = ety.data.sviDA.vVO;
			// TryGetValue leaves praiseCount at 0 when the visitor type has no entry, so no praise
			// is added.
			caseEtyDA.caseVO.audFeedback.TryGetValue (vVO.type, out praiseCount);
			if (praiseCount > 0) {

				BaseSingle<FeedbackManager>.GetInstance ().Add设施加成Feedback (vVO, caseEtyDA);
				result.Add ("addPraise", 1);
			}

			// 设施效果使用设施时增加铜钱
			int coinCount = 0;
			// Rolls from every matching effect are summed; for example, two effects rolling 3 and
			// 5 give addCoin 8.
			foreach (var eff in caseEtyDA.takeEffectList) {
				if (eff.type == StoreEffectType.使用设施时增加铜钱) {
					coinCount += (eff.effectValue as CaseEffectValueData_4).GetRandomValue ();
				}
			}
			if (coinCount > 0) {
				BaseSingle<GameManager>.GetInstance ().Coin += coinCount;
				result.Add ("addCoin", coinCount);
			}
		}
		return result;
	}

	protected virtual int GetVisitorCount ()
	{
		int result = 0;

		if (visitorList != null) {
			result = visitorList.Count;
		}

		return result;
	}

	public virtual float GetVisitTime ()
	{
		return 3;
	}

	public StoreInsideCaseEntityData GetCaseEtyDA ()
	{
		return caseEtyDA;
	}

	public override void CleanUp ()
	{
		caseEtyDA = null;
		if (slotUI != null) {
			slotUI.CleanUp ();
			slotUI = null;
		}

		BaseStoreVisitorBehavior behaviorItem;
		foreach (var item in visitorList) {
			behaviorItem = item.GetBehavior ();
			// The visitor is kicked out only when its current behavior is a visit-case behavior;
			// other behaviors are left alone.
			if (behaviorItem != null && behaviorItem is SVVisitCaseBehavior) {
				(behaviorItem as SVVisitCaseBehavior).KickOutCase ();
			}
		}
		visitorList.Clear ();
		visitorList = null;

		base.CleanUp ();
	}
}
