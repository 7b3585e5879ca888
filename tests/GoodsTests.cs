using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Shelves, the morning order and the truck, visitors paying,
/// facilities earning extra.
/// </summary>
public class GoodsTests
{
	public const string Slot = "StoreUI/FloorCon/0层/StoreCaseItemUI(Clone)";
	const string Box = Slot + "/propsCon/StoreCaseBoxItemUI(Clone)";

	/// <summary>Pop-ups of a running day that Game.ClearPopups leaves up.</summary>
	static readonly string[] MorePopups = {
		"ShowRelationLVUPUI/panel/btn_confirm", "FeedbackUI/Panel/btn_confirm", "ShowNewPlanUI/panel/btn_confirm",
		"ShowRankUpUI/panel/btn_confirm", "NewsUI/btn", "DialogUI/panel/btn_confirm", "ShowSaleLvUPUI/panel/btn_confirm",
	};

	/// <summary>Screens of the pop-ups above and of those Game.ClearPopups confirms.</summary>
	static readonly string[] PopupScreens = {
		"ConversationUI", "ShowGuideTipsUI", "ShowTipEffUI", "ShowNewVisitorUI", "ShowTipGuideDoneUI", "ShowNewSceneUI",
		"ShowRelationLVUPUI", "FeedbackUI", "ShowNewPlanUI", "ShowRankUpUI", "NewsUI", "DialogUI", "ShowSaleLvUPUI",
	};

	/// <summary>
	/// Game.ClearPopups and the pop-ups above until none is left, waiting for those whose button
	/// shows after an animation.
	/// </summary>
	public static void Clear()
	{
		for (int i = 0; i < 100; i++)
		{
			Game.ClearPopups();
			foreach (string path in MorePopups) Game.P.Click(path);
			List<string> shown = Game.P.Ui();
			if (!System.Array.Exists(PopupScreens, shown.Contains)) return;
			Game.Wait(0.5f);
		}
	}

	/// <summary>Runs the game, confirming pop-ups, until cond holds or the seconds are up.</summary>
	public static bool WaitFor(System.Func<bool> cond, float seconds)
	{
		if (cond()) return true;
		for (float t = 0; t < seconds; t += 0.2f)
		{
			Game.Wait(0.2f);
			if (cond()) return true;
			Clear();
		}
		return false;
	}

	/// <summary>Clicks, lets the screen settle and confirms the talks it starts.</summary>
	public static void Step(string path)
	{
		Game.Click(path);
		Game.Wait(0.5f);
		Clear();
	}

	/// <summary>The store's first clerk (StorefrontUI keeps its clerk manager private).</summary>
	public static StoreClerkEntity Clerk()
	{
		object mgr = typeof(StorefrontUI).GetField("clerkMgr", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game.UI<StoreUI>("StoreUI").frontUI);
		return ((StoreClerkMgr)mgr).clerkList[0];
	}

	/// <summary>Runs the day to its close, through the daily report, to the morning purchase list.</summary>
	public static void ToNextMorning()
	{
		Assert.True(WaitFor(() => Game.Shown("DailyUI"), 200));
		Assert.True(WaitFor(() => Game.P.Click("DailyUI/btn").StartsWith("clicked"), 20));
		Assert.True(WaitFor(() => Game.Shown("PurchaseListUI"), 60));
	}

	static bool Interactable(string path)
	{
		return Game.P.Look(path.Split('/')[0]).Contains("button " + path);
	}

	/// <summary>The store's ticker lines.</summary>
	static string Tips()
	{
		return string.Join("\n", Game.P.Look("StoreUI").FindAll(l => l.Contains("TipsCon")));
	}

	/// <summary>Opens the info of the product on a box (the box clicked twice) and reads a stat.</summary>
	static string Stat(string box, string stat)
	{
		Step(box);
		Step(box);
		string text = Game.Text("StorePropsInfoUI/panel/stat_" + stat + "/txt_content");
		Game.Click("StorePropsInfoUI/optionBar/btn_back");
		Game.Click("StoreUI/optionBar/btn_back");
		return text;
	}

	[Fact]
	public void StockSwapAndRemoveProductsAndTheCombosChange()
	{
		Game.NewGame();
		Clear();
		// Setup: two more products signed, five of each in storage (signing as in StreetTests).
		foreach (int id in new[] { 3, 4 })
		{
			Game.Mgr.GetStorePropsInfoData(id).isSign = true;
			Game.Store.AddStoreProps(id, 5);
		}
		StoreInsideCaseEntityData shelf = Game.Store.GetStoreInsideCaseEtyData(0, 0);
		StoreCaseBoxEntityData box2 = Game.Store.GetStoreCaseBoxEtyData("0,0,1");
		StoreCaseBoxEntityData box3 = Game.Store.GetStoreCaseBoxEtyData("0,0,2");
		Assert.Empty(shelf.propsComboList);

		// A failed step leaves the store selected with its people hidden: it is let go at the end.
		try
		{
			// Stock: the empty third box gets 牙刷 from the list; a clerk leaves the counter, opens
			// the box and fills the shelf.
			Step(Box + "#3");
			Step(Box + "#3");
			Assert.Equal("<color=#00ff00>牙刷</color>", Game.Text("StorePropsListUI/panel/itemCon/StorePropsListItemUI(Clone)/txt_name"));
			Step("StorePropsListUI/panel/btn_setting");
			Assert.True(box3.IsInBox);
			Assert.True(WaitFor(() => Clerk().GetCurrBehaviorType() == StoreClerkBehaviorType.shelves, 10));
			Assert.True(WaitFor(() => box3.IsActivity, 90));
			Game.Wait(0.5f);
			Assert.Contains("<color=#00ff00>牙刷</color>已上架，开始销售！", Tips());
			Clear();
			Assert.True(WaitFor(() => Game.Mgr.GetStorePropsInfoData(3).caseCount > 0, 30));
			// 矿泉水, 纸巾 and 牙刷 side by side make combo 10: each sells 3 dearer.
			Assert.Equal(new[] { 10 }, shelf.propsComboList);
			Assert.Equal("9", Stat(Box, "sellPrice"));

			// Swap: 纸巾 makes way for 可乐 (the info screen's reset); 矿泉水 and 可乐 make combo 5
			// (popularity +10%), 可乐 and 牙刷 combo 2, and combo 10 is gone.
			Step(Box + "#2");
			Step(Box + "#2");
			Step("StorePropsInfoUI/btnCon/btn_caseReset");
			Assert.Equal("<color=#00ff00>可乐</color>", Game.Text("StorePropsListUI/panel/itemCon/StorePropsListItemUI(Clone)/txt_name"));
			Step("StorePropsListUI/panel/btn_setting");
			Assert.False(Game.Mgr.GetStorePropsInfoData(2).IsOnSell);
			Assert.True(WaitFor(() => box2.IsActivity, 90));
			Assert.Equal(new[] { 5, 2 }, shelf.propsComboList);
			Assert.Equal("6", Stat(Box, "sellPrice"));
			Assert.Equal("<color=#00ff00>本层人气+11</color>", Stat(Box, "attrib"));

			// Remove: 牙刷 comes off the shelf and combo 2 with it.
			Step(Box + "#3");
			Step(Box + "#3");
			Step("StorePropsInfoUI/optionBar/btn_remove");
			Game.Click("StoreUI/optionBar/btn_back");
			Assert.False(box3.HasProps());
			Assert.False(Game.Mgr.GetStorePropsInfoData(3).IsOnSell);
			Assert.Equal(new[] { 5 }, shelf.propsComboList);
			Game.AssertNoErrors();
		}
		finally
		{
			Game.P.Click("StoreUI/optionBar/btn_back");
		}
	}

	[Fact]
	public void VisitorsPayAtTheCounterWhereAClerkSits()
	{
		Game.NewGame();
		Clear();
		int money = Game.Mgr.Money;

		// The clerk starts work and sits down behind the only counter.
		Assert.True(WaitFor(() => Clerk().GetCurrBehaviorType() == StoreClerkBehaviorType.payment, 5));
		Assert.Equal("clerkCounterLayer", Clerk().transform.parent.name);

		// Visitors come, take goods, queue and pay: money, sales and the day's turnover rise.
		Assert.True(WaitFor(() => Game.Store.waitToPaymentVisitorList.Count > 0, 30));
		Assert.Equal(money, Game.Mgr.Money);
		Assert.True(WaitFor(() => Game.Mgr.Money > money, 10));
		Game.Wait(0.5f);
		Assert.Equal(Game.Mgr.Money.ToString(), Game.Text("MainUI/txt_cash"));
		Assert.True(Game.Mgr.GetStorePropsInfoData(1).saleCount + Game.Mgr.GetStorePropsInfoData(2).saleCount > 0);
		Assert.True(Game.Mgr.GetTodayIncomeData().propsProfit > 0);
		Game.AssertNoErrors();
	}

	const string Order = "PurchaseListUI/panel/";
	const string Water = Order + "itemCon/PurchaseListItemUI(Clone)#2/";

	[Fact]
	public void MorningOrderIsPaidAndUnloadedByAClerk()
	{
		Game.NewGame();
		Clear();
		ToNextMorning();

		// Day 1 sold the five of each; the list refills both to five. Two more water make seven.
		int money = Game.Mgr.Money;
		Assert.Equal("<color=#00ff00>矿泉水</color>", Game.Text(Water + "itemInfo/txt_name"));
		Game.Click(Water + "btn_Plus");
		Game.Click(Water + "btn_Plus");
		Assert.Equal("7(<color=#00ff00>+7</color>)", Game.Text(Water + "txt_count"));
		Assert.Equal("29", Game.Text(Order + "txt_totalcost"));
		Assert.Equal((money - 29).ToString(), Game.Text(Order + "txt_remain"));
		Assert.Equal("仓库容量:12/200", Game.Text(Order + "txt_storageCount"));
		Game.Click(Order + "btn_confirm");
		Clear();

		// The order is paid when the truck sets out.
		Assert.True(WaitFor(() => Tips().Contains("进货12件商品，花费<color=#ff0000> 29 </color>元!"), 5));
		Assert.Equal(money - 29, Game.Mgr.Money);

		// The truck arrives, a clerk unloads it, the goods go into storage and the truck leaves.
		Assert.True(WaitFor(() => Game.Text("StoreUI/FrontCon/streetLayer/TruckImageUI(Clone)/TalkUI(Clone)/txt_talk") == "到货了!", 20));
		Assert.True(WaitFor(() => Clerk().GetCurrBehaviorType() == StoreClerkBehaviorType.dischargeCargo, 10));
		Assert.True(WaitFor(() => Game.Store.existenceTruckList.Count == 0, 60));
		Assert.Equal(7, Game.Mgr.GetStorePropsInfoData(1).storeCount);
		Assert.Equal(5, Game.Mgr.GetStorePropsInfoData(2).storeCount);
		Game.AssertNoErrors();
	}

	[Fact]
	public void AnOrderPastTheMoneyOrTheStorageIsRefused()
	{
		Game.NewGame();
		Clear();
		ToNextMorning();

		// Short of money (setup: the till holds 30): 25 + 2 fits, 25 + 6 doesn't.
		Game.Mgr.Money = 30;
		Game.Click(Water + "btn_Plus");
		Assert.Equal("3", Game.Text(Order + "txt_remain"));
		Game.Click(Water + "btn_Plus");
		Game.Click(Water + "btn_Plus");
		Assert.Equal("-1", Game.Text(Order + "txt_remain"));
		Assert.Equal(Order + "btn_confirm is not interactable", Game.P.Click(Order + "btn_confirm"));
		Game.Click(Water + "btn_Minus");
		Assert.True(Interactable(Order + "btn_confirm"));

		// Past the storage (200): one more than fits is refused, shown in red.
		Game.Mgr.Money = 5000;
		for (int i = 0; i < 300 && !Game.Text(Order + "txt_storageCount").Contains("ff0000"); i++) Game.Click(Water + "btn_Plus");
		Assert.Equal("仓库容量:<color=#ff0000>201</color>/200", Game.Text(Order + "txt_storageCount"));
		Assert.False(Interactable(Order + "btn_confirm"));
		Game.Click(Water + "btn_Minus");
		Assert.Equal("仓库容量:200/200", Game.Text(Order + "txt_storageCount"));
		Assert.True(Interactable(Order + "btn_confirm"));
		Game.AssertNoErrors();
	}

	/// <summary>
	/// Puts the case of storage row `row` of the list tab `tab` (1 shelves, 2 facilities) in the
	/// empty slot `slot`, as the player does: the slot clicked twice, the case picked, confirmed.
	/// </summary>
	public static void PlaceCase(int slot, int tab, int row)
	{
		Step(Slot + "#" + slot);
		Step(Slot + "#" + slot);
		Step("StoreCaseListUI/btnCon/btn_type" + tab);
		Step("StoreCaseListUI/panel/itemCon/StoreCaseListItemUI(Clone)" + (row > 1 ? "#" + row : ""));
		Step("StoreCaseListUI/panel/btn_setting");
	}

	[Fact]
	public void FacilitiesEarnExtra()
	{
		Game.NewGame();
		Clear();
		// Setup: a bench, an arcade and a lottery in storage (bought as in CaseTests).
		foreach (int id in new[] { 102, 4, 5 }) Game.Mgr.GetStoreCaseInfoData(id).storeCount = 1;
		PlaceCase(2, 2, 1);
		PlaceCase(3, 2, 2);
		PlaceCase(4, 2, 3);
		List<StoreInsideCaseEntityData> cases = Game.Mgr.GetStoreFloorEtyList()[0].caseEtyList;
		Assert.Equal(new[] { 102, 4, 5 }, new[] { cases[1].caseID, cases[2].caseID, cases[3].caseID });

		// The next day nothing is ordered (day 1 sold all): what comes in, the facilities earn.
		ToNextMorning();
		for (int i = 0; i < 5; i++)
		{
			Game.Click(Order + "itemCon/PurchaseListItemUI(Clone)/btn_Minus");
			Game.Click(Water + "btn_Minus");
		}
		Assert.Equal("0", Game.Text(Order + "txt_totalcost"));
		int money = Game.Mgr.Money, coin = Game.Mgr.Coin;
		Game.Click(Order + "btn_confirm");
		Clear();
		Assert.True(WaitFor(() => cases[1].IsActivity && cases[2].IsActivity && cases[3].IsActivity, 60));

		// The arcade pays while played: its cash tip floats over it.
		Assert.True(WaitFor(() => Game.Text(Slot + "#3/TipsCash(Clone)/txt") == "+10", 60));
		Assert.True(Game.Mgr.Money > money);
		// The bench and a lost lottery game pay coins.
		Assert.True(WaitFor(() => Game.Mgr.Coin > coin, 60));
		Assert.True(WaitFor(() => Game.Mgr.TodayFeedbackList.Exists(f => f.type == FeedBackType.赌博), 60));
		Game.Wait(1f);
		Assert.Equal(Game.Mgr.Money.ToString(), Game.Text("MainUI/txt_cash"));
		Assert.Equal(Game.Mgr.Coin.ToString(), Game.Text("MainUI/txt_coin"));
		Game.Click("MainUI/btn_feedback");
		Game.Wait(0.5f);
		// The lottery's wins and losses are on the satisfaction sheet.
		string sheet = string.Join("\n", Game.P.Look("FeedbackUI"));
		Assert.True(sheet.Contains("TalkUI/txt_talk = 手气真好，中奖啦！") || sheet.Contains("TalkUI/txt_talk = 又没中，下次再来……"));
		Game.Click("FeedbackUI/Panel/btn_confirm");
		Game.AssertNoErrors();
	}
}
