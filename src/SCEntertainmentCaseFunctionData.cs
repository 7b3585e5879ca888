/*
 * Pays out money while visitors are inside. A GameRunner starts when the first visitor enters and
 * stops when the last leaves. Every 600 units of GameTime it adds an amount chosen by the current
 * visitor count and shows a floating cash tip on the case.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCEntertainmentCaseFunctionData : SCBaseVisitCaseFunctionData
{
	private static List<int> ProduceList = GameFormulaUtility.Get娱乐设施产出();
	private static int Interval = 600;

	private GameRunner runner;
	private int gameTimeFlag;
	private GameManager gameMgr;

	public SCEntertainmentCaseFunctionData() : base (StoreCaseFunctionType.entertainmentCase) {}

	public override void SetCaseData (StoreInsideCaseEntityData caseDA)
	{
		base.SetCaseData (caseDA);

		this.runner = new GameRunner(RunnerHandle, 0, 0);
		this.gameMgr = BaseSingle<GameManager>.GetInstance();
	}

	public override bool EnterCase (StoreVisitorEntity ety)
	{
		if (this.GetVisitorCount() <= 0) 
		{
			this.runner.Start();
			this.gameTimeFlag = gameMgr.GameTime + Interval;
		}

		return base.EnterCase (ety);
	}

	public override Dictionary<string, int> ExitCase (StoreVisitorEntity ety)
	{
		Dictionary<string, int> dic = base.ExitCase (ety);

		if (this.GetVisitorCount() <= 0) 
		{
			this.runner.Stop();
		}

		return dic;
	}

	//Runner事件
	private void RunnerHandle(float t) 
	{
		// offset is the time left until the next payout; e.g. flag 1000 and GameTime 1005 give
		// offset -5 and a new flag of 1595, which is 600 after the current time, so a late tick
		// does not shorten the next wait.
		int offset = this.gameTimeFlag - this.gameMgr.GameTime;

		if (offset <= 0) 
		{
			// ProduceList is indexed by the visitor count minus one, so a single visitor reads
			// entry 0.
			int num = this.GetVisitorCount() - 1;

			this.AddProduceDic(ProduceList[num]);

			this.gameTimeFlag += Interval + offset;
		}
	}

	private void AddProduceDic(int money)
	{
		gameMgr.Money += money;

		RectTransform rt = StoreEntityTipsUI.GetNewCashTipEntity(money);
		rt.SetParent(this.caseEtyDA.itemUI.transfrom);
		rt.anchoredPosition = new Vector2(0, 50);
		rt.localScale = Vector3.one;
		// The tip removes itself after one second.
		MonoBehaviour.Destroy(rt.gameObject, 1f);
	}

	public override void CleanUp()
	{
		this.runner.Stop();
		this.runner.CleanUp();
		this.runner = null;
		this.gameMgr = null;

		base.CleanUp();
	}
}
