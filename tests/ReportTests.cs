using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The visitor catalogue, the first-visit pop-up and the store reports.</summary>
public class ReportTests
{
	const string Info = "StoreInfoUI/panelCon/";
	const string Visitors = Info + "StoreInfoVisitorUI(Clone)/";
	const string Stock = Info + "StoreInfoStockUI(Clone)/";

	/// <summary>Runs the open store for SECONDS, confirming its pop-ups (talks, tips, relation level-ups).</summary>
	static void RunFor(float seconds)
	{
		for (float t = 0; t < seconds; t += 1)
		{
			Game.ClearPopups();
			Game.P.Click("ShowRelationLVUPUI/panel/btn_confirm");
			Game.Wait(1);
		}
		Game.ClearPopups();
	}

	/// <summary>The texts of the rows (active children) of the list at PATH, child TEXT of each.</summary>
	static List<string> Column(string path, string text)
	{
		return QuestTests.Children(path).Where(r => r.gameObject.activeSelf).Select(r => r.Find(text).GetComponent<UnityEngine.UI.Text>().text).ToList();
	}

	[Fact]
	public void FirstVisitPopupAndVisitorCatalogue()
	{
		Game.NewGame();
		// Talks, guide tips and level-ups confirmed until the first visitor walks in.
		for (int i = 0; i < 400 && !Game.Shown("ShowNewVisitorUI"); i++)
		{
			foreach (string b in new[] { "ConversationUI/UI_mask", "ShowGuideTipsUI/panel/btn_confirm", "ShowRelationLVUPUI/panel/btn_confirm" })
				Game.P.Click(b);
			Game.Wait(0.25f);
		}
		string panel = "ShowNewVisitorUI/panel/pnl_content/";
		StoreVisitorInfoData first = Game.Mgr.GetStoreVisitorInfoDic().Values
			.First(v => Game.Text(panel + "desc/txt_desc") == "<color=#ff9900>" + v.vVO.name + "</color>第一次光临本店。");
		Assert.False(first.isNew);
		// The marks of its tasks on the feedback bar.
		Assert.Equal(first.vVO.taskDic.Values.Select(n => n.ToString()).ToList(), Column(panel + "expSld", "txt_num"));
		string time = Game.Mgr.GetCurrTime();
		Game.Wait(3);
		Assert.Equal(time, Game.Mgr.GetCurrTime());
		Game.Click("ShowNewVisitorUI/panel/btn_confirm");
		RunFor(1);

		// Setup: the uncle's catalogue page obtained, as his quest reward gives it.
		Game.Mgr.GetStoreVisitorInfoData(4).isGet = true;
		Game.Click("StoreUI/btnCon/btn_more");
		Game.Click("StoreInfoUI/btnCon/btn_visitor");
		string cards = Visitors + "visitorDict/itemCon";
		Assert.Equal(new List<string> { "<color=#00ff00>小学生</color>", "<color=#00ff00>老大爷</color>", "<color=#00deff>白领姐姐</color>",
			"<color=#00ff00>大叔</color>", "<color=#aaaaaa>???</color>", "<color=#aaaaaa>???</color>" }, Column(cards, "txt_name"));
		Assert.Equal(new List<string> { "0%", "0%", "0%", "<color=#ffcc00>已获得图鉴</color>", "<color=#aaaaaa>未解锁</color>", "<color=#aaaaaa>未解锁</color>" },
			Column(cards, "txt_tip"));
		Assert.Equal(cards + "/StoreInfoVisitorDictItemUI(Clone)#5/btn is not interactable", Game.P.Click(cards + "/StoreInfoVisitorDictItemUI(Clone)#5/btn"));

		// A card's page: the description only once obtained.
		Game.Click(cards + "/StoreInfoVisitorDictItemUI(Clone)/btn");
		Assert.Equal("<color=#00ff00>小学生</color>", Game.Text("VisitorDictUI/panel/name/txt_name"));
		Assert.Equal("             <color=#aaaaaa>(获得后才能查看)</color>", Game.Text("VisitorDictUI/panel/desc/txt_desc"));
		Game.Click("VisitorDictUI/panel/btn_confirm");
		Game.Click(cards + "/StoreInfoVisitorDictItemUI(Clone)#4/btn");
		Assert.Equal("喜欢买饮料和数码产品。", Game.Text("VisitorDictUI/panel/desc/txt_desc"));
		Game.Click("VisitorDictUI/panel/btn_confirm");
		Assert.False(Game.Shown("VisitorDictUI"));

		// "Obtained" filter, then the shopping record of the visitors in the store.
		Game.Click(Visitors + "headInfo/dictCon/btn_get");
		Assert.Equal(new List<string> { "<color=#00ff00>大叔</color>" }, Column(cards, "txt_name"));
		Game.Click(Visitors + "headInfo/btn_shopping");
		Assert.Equal("当前已解锁顾客：4\n当前已获得图鉴：1/6", Game.Text(Visitors + "visitorShopping/visitorInfo/txt_visitor"));
		List<string> inStore = Game.Store.existenceVisitor.Where(v => v.floorIndex == 0).Select(v => v.sviDA.ColorName).Distinct().ToList();
		Assert.NotEmpty(inStore);
		Assert.Equal(inStore, Column(Visitors + "visitorShopping/itemCon", "name/txt_name"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void StoreReportsShowTheDay()
	{
		Game.NewGame();
		RunFor(40);
		StoreIncomeData today = Game.Mgr.GetTodayIncomeData();
		Assert.True(today.turnover > 0);
		string time = Game.Mgr.GetCurrTime();
		Game.Click("StoreUI/btnCon/btn_more");
		Assert.False(Game.Shown("StoreUI"));

		// Income (the first tab): today's turnover by floor.
		string income = Info + "StoreInfoIncomeUI(Clone)/";
		Assert.Equal("今天报表", Game.Text(income + "bottomCon/txt_date"));
		// Today's bar, the first and only one on day 1, is labelled as today.
		Assert.Equal("今天", Game.Text(income + "txtCon/txt0/txt"));
		Assert.Equal(today.turnover.ToString(), Game.Text(income + "itemCon/Income_totalProfit/txt_num"));
		Assert.Equal("<color=#00ff00>+" + today.floorProfit[0] + "</color>", Game.Text(income + "itemCon/Income_profitItem1/txt_num"));
		Assert.Equal("-" + today.tax + "(1%)", Game.Text(income + "itemCon/Income_tax/txt_num"));

		// Floors: the shelf of floor 1 and its popularity.
		Game.Click("StoreInfoUI/btnCon/btn_floor");
		string floor = Info + "StoreInfoFloorUI(Clone)/";
		StoreFloorEntityData floor1 = Game.Mgr.GetStoreFloorEtyList()[0];
		Assert.Equal("楼层:1层", Game.Text(floor + "panelHead/txt_floorIndex"));
		Assert.Equal(floor1.caseEtyList[0].caseVO.ColorName, Game.Text(floor + "FloorChartCon/FloorChartItemUI0/name/txt_name"));
		Assert.Equal("<color=#ff0000>" + floor1.Maintain + "</color>", Game.Text(floor + "FloorChartCon/total/maintain/txt_maintain"));

		// Clerks: head count and daily salaries.
		Game.Click("StoreInfoUI/btnCon/btn_clerk");
		string clerk = Info + "StoreInfoClerkUI(Clone)/";
		Assert.Equal("店员总数：1/3", Game.Text(clerk + "headInfo/txt_clerknum"));
		Assert.Equal("人力成本：5/日", Game.Text(clerk + "headInfo/txt_salaryPerDay"));
		Assert.Equal("<color=#00deff>李狗蛋</color>", Game.Text(clerk + "itemCon/StoreInfoClerkChartItemUI(Clone)/NpcHeadItemUI/NpcHeadItemUI(Clone)/txt_nickname"));

		// Stock: the goods on sale on floor 1, their sales and the totals row.
		Game.Click("StoreInfoUI/btnCon/btn_stock");
		List<StorePropsInfoData> onSale = Game.Mgr.GetStorePropsInfoDic().Values.Where(p => p.isSign && p.IsOnSell).ToList();
		Assert.Equal(onSale.Select(p => p.pVO.ColorName).OrderBy(n => n), Column(Stock + "FloorChartCon/itemCon", "name/txt_name").Where(n => !n.Contains("--")).OrderBy(n => n));
		Assert.Equal(onSale.Sum(p => p.saleCount).ToString(), Game.Text(Stock + "FloorChartCon/total/total4/text"));
		Assert.Equal("<color=#00ff00>+" + onSale.Sum(p => p.saleProfit) + "</color>", Game.Text(Stock + "FloorChartCon/total/total5/text"));

		// Combos: the signed goods; all goods on two pages, the level-1 filter off leaves one.
		Game.Click("StoreInfoUI/btnCon/btn_combo");
		string combo = Info + "StoreInfoComboUI(Clone)/";
		Assert.Equal(new List<string> { "<color=#00ff00>纸巾</color>", "<color=#00ff00>矿泉水</color>" }, Column(combo + "itemCon", "txt_name"));
		Game.Click(combo + "headInfo/btn_all");
		Assert.Equal("1/2", Game.Text(combo + "bottomCon/txt_page"));
		Assert.Contains("<color=#aaaaaa>未签约</color>", Column(combo + "itemCon", "txt_name"));
		Game.Click(combo + "headInfo/1");
		Assert.Equal("1/1", Game.Text(combo + "bottomCon/txt_page"));
		Assert.Equal(6, Column(combo + "itemCon", "txt_name").Count);

		// The clock stands while the reports are open; back returns to the store.
		Game.Wait(6);
		Assert.Equal(time, Game.Mgr.GetCurrTime());
		Game.Click("StoreInfoUI/optionBar/btn_back");
		Game.Wait(1);
		Assert.False(Game.Shown("StoreInfoUI"));
		Assert.True(Game.Shown("StoreUI"));
		Game.AssertNoErrors();
	}

	/// <summary>The four totals of the stock list (target-customer mode: children, elderly, women, men).</summary>
	static string Totals()
	{
		return string.Join(" ", new[] { 2, 3, 4, 5 }.Select(i => Game.Text(Stock + "FloorChartCon/total/total" + i + "/text")));
	}

	[Fact]
	public void StockTargetCustomerTotalsFollowTheShownList()
	{
		Game.NewGame();
		RunFor(10);
		// Setup: an empty second floor (as the floor talent adds it) and toothbrushes signed, in stock.
		Game.Store.AddNewStoreFloor();
		StorePropsInfoData brush = Game.Mgr.GetStorePropsInfoData(3);
		brush.isSign = true;
		brush.storeCount = 5;
		Game.Click("StoreUI/btnCon/btn_more");
		Game.Click("StoreInfoUI/btnCon/btn_stock");
		Game.Click(Stock + "FloorChartCon/title/title1/btn");
		Assert.Equal("目标客户", Game.Text(Stock + "FloorChartCon/title/title1/text"));
		Assert.Equal("平均", Game.Text(Stock + "FloorChartCon/total/total1/text"));
		string floor1 = Totals();
		Assert.Matches("^(<color=#[0-9a-f]{6}>[0-9]+%</color> ?){4}$", floor1);

		// The empty second floor: no averages, "--".
		Game.Click(Stock + "headInfo/floorCon/1");
		Assert.Equal("--", Game.Text(Stock + "bottomCon/txt_page"));
		Assert.Equal("<color=#aaaaaa>--</color> <color=#aaaaaa>--</color> <color=#aaaaaa>--</color> <color=#aaaaaa>--</color>", Totals());

		// Goods not on sale: the toothbrush's own audience, the largest group in green.
		Game.Click(Stock + "headInfo/btn_unsale");
		Assert.Equal("1/1", Game.Text(Stock + "bottomCon/txt_page"));
		Assert.Equal("<color=#ffffff>2%</color> <color=#00ff00>3%</color> <color=#ffffff>2%</color> <color=#ffffff>2%</color>", Totals());
		Game.Click(Stock + "headInfo/btn_onsale");
		Game.Click(Stock + "headInfo/floorCon/0");
		Assert.Equal(floor1, Totals());
		Game.AssertNoErrors();
	}
}
