/*
 * Base for checkout counters: holds the paying flag and the storefront case data whose effects
 * apply at checkout. It settles a visitor's cart into money, coin, praise and profit statistics.
 * The returned summary holds only the "addMoney", "addCoin" and "addPraise" entries that changed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SCBaseCounterFunctionData : BaseStoreCaseFunctionData
{
	public bool isPaymenting;
	public StoreFrontCaseEntityData sfcEtyDA;
	public SCBaseCounterFunctionData (StoreCaseFunctionType type) : base(type)
	{
		this.isPaymenting = false;
	}

	//获取结算时间
	public virtual float GetPaymentTime() 
	{
		return 0f;
	}

	//完成结算
	//返回：价格效果，Boss技能效果
	public virtual Dictionary<string, int> CompletePayment(StoreVisitorEntity ety) 
	{
		isPaymenting = false;

		//返回结算摘要
		Dictionary<string, int> dic = new Dictionary<string, int>();
		Dictionary<int, int> shoppingDic = ety.data.shoppingDic;
		GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
		MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();
		StoreCaseBoxEntityData boxEtyDA;
		StorePropsInfoData pInfoDA;
		PropsVO pVO;
		int addMoney = 0;
		int profit;
		int cash = 0;
		int count, price;
		int addPraise = 0;

		foreach (int pID in shoppingDic.Keys) 
		{
			pInfoDA = gameMgr.GetStorePropsInfoData(pID);
			pVO = pInfoDA.pVO;

			count = shoppingDic[pID];

			if (pInfoDA.IsOnSell)
			{
				//上架出售
				boxEtyDA = storeMgr.GetStoreCaseBoxEtyData(pInfoDA.caseBoxPos);
				price = boxEtyDA.Price;
			}
			else
			{
				//自动出售
				price = pVO.price;
			}

			// On-sale items use the price set on their case box, others the base price; e.g. price
			// 12, cost 8 and count 3 give profit 12 and revenue 36.
			profit = (price - pVO.cost) * count;
			cash += profit;
			addMoney += price * count;

			//渲染厂商订单
			pInfoDA.saleCount += count;
			pInfoDA.saleProfit += profit;

			storeMgr.AddSupplierSellCount(pVO.supplierID, count);
		}

		BaseEffectData effDA;

		//收银设施：几率获得额外收入
		int otherIncome = 0;
		// sfcEtyDA must be set before this runs. Random.Range(0, 100) yields 0 to 99 and the test
		// is inclusive, so a chance of 30 passes on 31 values.
		if (sfcEtyDA.TryGetTakeEffectData(StoreEffectType.附近收银设施有几率获得额外收入, out effDA))
		{
			CaseEffectValueData_21 valueDA = effDA.effectValue as CaseEffectValueData_21;

			if (UnityEngine.Random.Range(0, 100) <= valueDA.chance)
			{
				// The bonus is taken from revenue before the conversion below can zero it, and it
				// is added back afterwards, so it survives conversion.
				otherIncome = Mathf.CeilToInt(addMoney * valueDA.rate) + valueDA.value;
			}
		}

		//转化效果
		int convertCoin = 0;
		if (sfcEtyDA.TryGetTakeEffectData(StoreEffectType.有机率将商品利润转化为铜钱, out effDA))
		{
			CaseEffectValueData_19 valueDA = effDA.effectValue as CaseEffectValueData_19;

			if (UnityEngine.Random.Range(0, 100) <= valueDA.chance)
			{
				convertCoin = Mathf.CeilToInt(addMoney * valueDA.rate);
				// Conversion turns the whole revenue into coin; e.g. revenue 36 at rate 0.5 gives
				// 18 coin and no money from the sale.
				addMoney = 0;
			}
		}

		addMoney += otherIncome;
		
		if (addMoney > 0) 
		{
			gameMgr.Money += addMoney;
			dic.Add("addMoney", addMoney);
		}

		if (convertCoin > 0) 
		{
			gameMgr.Coin += convertCoin;
			dic.Add("addCoin", convertCoin);
		}

		// A cart with fewer than two kinds of product earns praise from the feedback manager.
		if (shoppingDic.Count < 2)
		{
			addPraise += BaseSingle<FeedbackManager>.GetInstance().Add商品种类Feedback(ety.data.sviDA.vVO.icon, ety.data.floorIndex);
		}

		//额外声望
		if (addPraise != 0) 
		{
			dic.Add("addPraise", addPraise);
		}

		//累计利润
		gameMgr.AddStoreProfit += cash;

		//利润统计
		StoreIncomeData income = gameMgr.GetTodayIncomeData();
		// Profit is recorded for the visitor's floor whether or not revenue was converted.
		income.AddFloorProfit(ety.data.floorIndex, cash);

		// The next settlement of this visitor starts from an empty cart.
		ety.data.shoppingDic.Clear();

		return dic;
	}

	public override void CleanUp()
	{
		base.CleanUp();
		this.sfcEtyDA = null;
	}
}
