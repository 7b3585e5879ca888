using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The trade fair: entered from the store, played by clicks, its result and reward.</summary>
public class FairTests
{
	const string Lane = "FairUI/StoreCon/FairStoreLaneUI1";
	const string Prepare = "FairPrepareUI/panel/clerklist/";
	const string Item = "FairPropsListUI/panel/itemCon/StorePropsListItemUI(Clone)";

	static string Box(int i) { return Lane + "/itemCon/FairBoxItemUI_own(Clone)" + (i > 0 ? "#" + (i + 1) : "") + "/img_case"; }

	static FairStoreEntityData Ours { get { return BaseSingle<FairManager>.GetInstance().GetFairStoreData(0); } }

	/// <summary>The whole current line of the talk shown (the text types itself out).</summary>
	static string Talk()
	{
		Game.Wait(2);
		return Game.Text("ConversationUI/content/txt_content");
	}

	/// <summary>
	/// Setup: the new game's store opens a fair day, as StoreUI.OpenStore does on weekday 99 (which
	/// this build never reaches): the store is closed as after the day before, no business day
	/// runs on the clock, and the private ChooseFairClerk is called.
	/// </summary>
	static void OpenFairDay()
	{
		Game.ClearPopups();
		StoreUI store = Game.UI<StoreUI>("StoreUI");
		store.CloseStore();
		FieldInfo fun = typeof(StoreUI).GetField("gameFun", BindingFlags.NonPublic | BindingFlags.Instance);
		fun.SetValue(store, Delegate.Remove((Delegate)fun.GetValue(store), Delegate.CreateDelegate(typeof(Action), store, "RunningTimeFun")));
		typeof(StoreUI).GetMethod("ChooseFairClerk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(store, null);
		Game.Wait(1);
	}

	/// <summary>Picks the store clerk of the list row ROW for the prepare slot SLOT.</summary>
	static void PickClerk(string slot, string row)
	{
		Game.Click(Prepare + slot);
		Game.Wait(0.5f);
		Game.Click("ClerkListUI/panel/itemCon/" + row);
		Game.Click("ClerkListUI/panel/btn_confirm");
		Game.Wait(0.5f);
	}

	/// <summary>Clicks own box I twice, as the player selects and then works on it.</summary>
	static void ClickBoxTwice(int i)
	{
		Game.Click(Box(i));
		Game.Click(Box(i));
		Game.Wait(0.2f);
	}

	/// <summary>The screens shown are exactly these (in any sibling order).</summary>
	static void AssertScreens(params string[] screens)
	{
		Assert.Equal(screens.OrderBy(x => x), Game.P.Ui().OrderBy(x => x));
	}

	/// <summary>The active buses on the fair's street (TruckImageUI clones).</summary>
	static int Buses()
	{
		Transform street = Game.UI<FairUI>("FairUI").transfrom.Find("StoreCon/streetLayer");
		int n = 0;
		for (int i = 0; i < street.childCount; i++)
			if (street.GetChild(i).name == "TruckImageUI(Clone)" && street.GetChild(i).gameObject.activeSelf) n++;
		return n;
	}

	[Fact]
	public void TradeFairFromTheStoreToItsRewardAndTheNextDay()
	{
		Game.NewGame();
		StaffTests.AddClerk();
		// How often the login scenery drew from Random depends on the tests run before (frame
		// timing), so the fair's draws are seeded here, in the store.
		UnityEngine.Random.InitState(3);
		OpenFairDay();
		Assert.Equal("今天是展会日，准备好参加展会了吗？", Talk());
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);

		// Prepare: the store's two clerks are sent, and the fair is joined.
		AssertScreens("StoreUI", "FairPrepareUI", "MainUI", "GuideUI");
		PickClerk("clerk1", "ClerkListItemUI(Clone)");
		PickClerk("clerk2", "ClerkListItemUI(Clone)");
		Assert.Equal("<color=#00deff>李狗蛋</color>", Game.Text(Prepare + "clerk1/stat_name/txt_name"));
		// Heard before the fair's own listeners: the goods of a box that was being shelved when its
		// attacker was fought off.
		List<FairPropsInfoData> keptBoxed = new List<FairPropsInfoData>();
		EventDelegate onBoxDefended = e =>
		{
			FairStoreBoxEntityData box = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
			if (box.storeIndex == 0 && e.GetParameter<ResultType>("res") == ResultType.Success && box.HasProps() && box.IsInBox) keptBoxed.Add(box.fpiDA);
		};
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_BOX_RESULT", onBoxDefended);
		Game.Click("FairPrepareUI/panel/btn_corp");
		Game.Wait(7);
		Assert.True(Game.Shown("FairLoadingUI"));
		Assert.False(Game.Shown("FairPrepareUI"));
		Game.Wait(7);
		AssertScreens("FairUI", "GuideUI", "ani_arrive(Clone)");
		Assert.Equal(9, Game.Mgr.GetCurrHour());
		Game.Wait(2);
		Assert.Equal("展会开始了，大家加油卖货吧！", Talk());
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		// The intro names the four stalls: ours and three rivals, each with three boxes.
		Assert.Equal("怪奇小店", Game.Text("ani_intro(Clone)/txt/txt_1"));
		Assert.Equal("好运来便利店", Game.Text("ani_intro(Clone)/txt/txt_2"));
		// The fair opens when the intro ends (10 s); the player starts from that very frame.
		for (int i = 0; i < 400 && Game.Shown("ani_intro(Clone)"); i++) Game.P.Frames(0);
		AssertScreens("FairUI", "GuideUI");
		Assert.Equal("销量：0", Game.Text(Lane + "/sale/txt_sale"));

		// Goods into a box: the signed stock came along, tissues go into the first box.
		ClickBoxTwice(0);
		Assert.Equal("补货", Game.Text(Box(0).Replace("img_case", "select/point/txt_tips")));
		Assert.Equal("<color=#00ff00>纸巾</color>", Game.Text(Item + "/txt_name"));
		Assert.Equal("5", Game.Text(Item + "/txt_storagenum"));
		Assert.Equal(0, Game.Mgr.GetStorePropsInfoData(2).storeCount);
		Game.Click(Item);
		Game.Click("FairPropsListUI/panel/btn_setting");
		Game.Wait(0.2f);
		Assert.False(Game.Shown("FairPropsListUI"));
		Assert.Equal(2, Ours.boxList[0].propsID);

		// The fair runs to 21:00 and until every visitor left: the player fills empty boxes and has
		// broken ones repaired.
		List<string> tips = new List<string>();
		int buses = 0, fixes = 0, defended = 0;
		bool counter = false;
		EventDelegate onDefended = e =>
		{
			if (e.GetParameter<FairStoreEntityData>("fsDA") == Ours && e.GetParameter<ResultType>("res") == ResultType.Success) defended++;
		};
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_DEFENSE_ROBGUEST_RESULT", onDefended);
		// Heard after every stall's own handler: a rival's sold-out box, which its stall refills.
		int rivalSellOuts = 0, rivalLeftEmpty = 0;
		EventDelegate onSellOut = e =>
		{
			FairStoreBoxEntityData box = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
			if (box.storeIndex == 0) return;
			rivalSellOuts++;
			if (box.propsID == -1) rivalLeftEmpty++;
		};
		BaseSingle<EventManager>.GetInstance().AddListener("FAIR_BOX_SELL_OUT", onSellOut);
		for (int t = 0; t < 600 && !Game.Shown("ConversationUI"); t++)
		{
			Game.Wait(1);
			buses = Math.Max(buses, Buses());
			counter |= Ours.CounterClerk != null;
			string tip = Game.Text("FairUI/TipsCon/txt_content");
			if (tip != null && !tips.Contains(tip)) tips.Add(tip);
			for (int i = 0; i < 3; i++)
			{
				FairStoreBoxEntityData box = Ours.boxList[i];
				if (!box.isInComplete && !box.isFix && !Ours.waitToFixBoxList.Contains(box))
				{
					ClickBoxTwice(i);
					Assert.True(box.isFix || Ours.waitToFixBoxList.Contains(box));
					Game.Click("FairUI/optionBar/btn_back");
					fixes++;
				}
				else if (box.isInComplete && box.propsID == -1 && Ours.emptyCasePropsList.Count == 0 && Ours.propsList.Exists(p => p.storeCount > 0 && !p.IsOnSell))
				{
					ClickBoxTwice(i);
					Game.Click(Item);
					Game.Click("FairPropsListUI/panel/btn_setting");
				}
			}
		}
		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_ROBGUEST_RESULT", onDefended);
		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_DEFENSE_BOX_RESULT", onBoxDefended);
		BaseSingle<EventManager>.GetInstance().RemoveListener("FAIR_BOX_SELL_OUT", onSellOut);

		Assert.Equal(21, Game.Mgr.GetCurrHour());
		Assert.True(buses > 0);
		// Visitors bought all our goods and paid at our counter.
		Assert.True(counter);
		Assert.Equal(0, Ours.propsList.Sum(p => p.storeCount));
		// Goods left boxed when a rival's attack on their box was fought off went back to the
		// clerks' shelving: shelved and sold too.
		Assert.NotEmpty(keptBoxed);
		Assert.All(keptBoxed, p => Assert.Equal(0, p.storeCount));
		Assert.True(Ours.sellCount > 0);
		Assert.Contains("<color=#00ff00>纸巾</color>已经售罄！请及时上架新商品！", tips);
		Assert.Equal("销量：" + Ours.sellCount, Game.Text(Lane + "/sale/txt_sale"));
		// Rivals broke our boxes and robbed at our door; our clerk fought them off.
		Assert.Contains(tips, s => s.EndsWith("<color=#ff0000>正在破坏我们的货架！</color>"));
		Assert.Contains(tips, s => s.EndsWith("<color=#ff0000>正在我们门口抢客人！</color>"));
		Assert.True(fixes > 0);
		Assert.All(Ours.boxList, b => Assert.True(b.isInComplete));
		Assert.True(defended > 0);
		// The other stalls left the rivals' refills alone.
		Assert.True(rivalSellOuts > 0);
		Assert.Equal(0, rivalLeftEmpty);

		// The chart, the rank talk, the result.
		Assert.Equal("展会结束了，来看看结果吧。", Talk());
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		Assert.Equal("怪奇小店", Game.Text("FairChartUI/panel/itemCon/FairChartItemUI(Clone)#4/txt_name"));
		Assert.Equal(Ours.sellCount.ToString(), Game.Text("FairChartUI/panel/itemCon/FairChartItemUI(Clone)#4/txt_sale"));
		Assert.Equal("4", Game.Text("FairChartUI/panel/itemCon/FairChartItemUI(Clone)#4/MedalItemUI/txt_rank2"));
		Game.Click("FairChartUI/panel/btn_confirm");
		Assert.Equal("这次没有拿到名次，下次一定行！", Talk());
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		int sold = Ours.sellCount, money = Game.Mgr.Money, coin = Game.Mgr.Coin;
		int turnover = Game.Mgr.GetTodayIncomeData().propsProfit;
		Assert.Equal("我们的销量：" + sold + "\n排名：第 4 ", Game.Text("ShowFairResultUI/panel/pnl_content/txt_content"));
		Assert.Equal("+500", Game.Text("ShowFairResultUI/panel/pnl_content/reward/cash/txt_cash"));
		Assert.Equal("+5", Game.Text("ShowFairResultUI/panel/pnl_content/reward/coin/txt_coin"));

		// Back in the store: the reward is paid (cash plus sales, coins, the sales as turnover).
		Game.Click("ShowFairResultUI/panel/btn_confirm");
		Game.Wait(4);
		AssertScreens("StoreUI", "GuideUI", "MainUI");
		Assert.Equal(money + 500 + sold, Game.Mgr.Money);
		Assert.Equal(coin + 5, Game.Mgr.Coin);
		Assert.Equal(turnover + sold, Game.Mgr.GetTodayIncomeData().propsProfit);
		Assert.Equal((money + 500 + sold).ToString(), Game.Text("MainUI/txt_cash"));
		Assert.Equal(23, Game.Mgr.GetCurrHour());
		Assert.Null(BaseSingle<FairManager>.GetInstance().storeList);

		// The store day goes on: the day's report, then the next morning opens.
		Game.Wait(5);
		Assert.True(Game.Shown("DailyUI"));
		Game.Wait(10);
		Assert.Equal(Game.Mgr.GetTodayIncomeData().turnover.ToString(), Game.Text("DailyUI/panel/txt_num"));
		Game.Click("DailyUI/btn");
		for (int i = 0; i < 60 && !Game.Shown("PurchaseListUI"); i++)
		{
			Game.ClearPopups();
			foreach (string path in new[] { "FeedbackUI/Panel/btn_confirm", "ShowRankUpUI/panel/btn_confirm", "ShowNewPlanUI/panel/btn_confirm", "NewsUI/btn", "DialogUI/panel/btn_confirm" })
				Game.P.Click(path);
			Game.Wait(1);
		}
		Game.Click("PurchaseListUI/panel/btn_confirm");
		Game.Wait(1);
		Game.ClearPopups();
		Assert.Equal(1, Game.Mgr.GetCurrDay());
		string time = Game.Text("MainUI/txt_time");
		Game.Wait(3);
		Assert.NotEqual(time, Game.Text("MainUI/txt_time"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void PrepareNeedsAClerkAndListsEachClerkOnce()
	{
		Game.NewGame();
		ClerkData b = StaffTests.AddClerk();
		OpenFairDay();
		Game.ClearPopups();
		ClerkData a = Game.Mgr.GetClerk(0);
		List<ClerkData> attend = BaseSingle<FairManager>.GetInstance().attendClerkList;

		// No clerk: the fair can't be joined.
		Assert.EndsWith("not interactable", Game.P.Click("FairPrepareUI/panel/btn_corp"));
		PickClerk("clerk1", "ClerkListItemUI(Clone)");
		Assert.Equal(new[] { a }, attend);
		Assert.Equal("<color=#00deff>" + a.name + "</color>", Game.Text(Prepare + "clerk1/stat_name/txt_name"));
		// The list for the other slot leaves out the clerk already sent.
		Game.Click(Prepare + "clerk2");
		Game.Wait(0.5f);
		Assert.Contains(b.name, Game.Text("ClerkListUI/panel/itemCon/ClerkListItemUI(Clone)/txt_name"));
		Assert.Null(Game.Text("ClerkListUI/panel/itemCon/ClerkListItemUI(Clone)#2/txt_name"));
		Game.Click("ClerkListUI/panel/itemCon/ClerkListItemUI(Clone)");
		Game.Click("ClerkListUI/panel/btn_confirm");
		Game.Wait(0.5f);
		// Both slots filled: the list follows the slots, and both clerks travel.
		Assert.Equal(new[] { a, b }, attend);
		Game.Click("FairPrepareUI/panel/btn_corp");
		Game.Wait(7);
		// The loading screen shows the second clerk too (the test ends before the fair opens).
		Assert.True(Game.Shown("FairLoadingUI"));
		Assert.True(Game.UI<FairLoadingUI>("FairLoadingUI").transfrom.Find("clerk2").gameObject.activeSelf);
		Game.AssertNoErrors();
	}
}
