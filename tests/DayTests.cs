using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The store's day: HUD and clock, floors, the day's end and the next morning, the day-15 end.</summary>
public class DayTests
{
	/// <summary>The screens of the running store, never confirmed.</summary>
	static readonly string[] Store = { "StoreUI", "MainUI", "GuideUI" };

	/// <summary>
	/// Confirms the pop-ups the game shows on its own (Game.ClearPopups, then the btn_confirm or btn
	/// of any other: the daily report, the settlement, rewards, news, the purchase list), KEEP aside.
	/// </summary>
	static void ConfirmPopups(string keep)
	{
		Game.ClearPopups();
		foreach (string screen in Game.P.Ui())
		{
			if (screen == keep || Store.Contains(screen)) continue;
			foreach (string line in Game.P.Look(screen))
				if (line.StartsWith("button ") && (line.EndsWith("/btn_confirm") || line.EndsWith("/btn")))
				{
					Game.P.Click(line.Substring(7));
					return;
				}
		}
	}

	/// <summary>Lets the game run, confirming its pop-ups, until SCREEN is shown (left up).</summary>
	static void RunTo(string screen)
	{
		for (int i = 0; i < 2500 && Game.Errors.GetStringBuilder().Length == 0; i++)
		{
			ConfirmPopups(screen);
			if (Game.Shown(screen)) return;
			Game.Wait(1);
		}
		Assert.Fail(screen + " never came: " + string.Join(",", Game.P.Ui()) + " " + Game.Mgr.GetCurrTime() + "\n" + Game.Errors);
	}

	/// <summary>Lets the game run SECONDS, confirming its pop-ups.</summary>
	static void RunFor(float seconds)
	{
		for (float t = 0; t < seconds; t += 1)
		{
			ConfirmPopups(null);
			Game.Wait(1);
		}
	}

	static string Clock() { return Game.Text("MainUI/txt_time").Replace(' ', ':'); }

	/// <summary>The satisfaction LEVEL lights that many red (below 0) or green pips, the others gray.</summary>
	static void AssertPips(Transform feedbackCon, int level)
	{
		for (int i = 1; i <= 5; i++)
		{
			Assert.Equal(i <= -level ? Color.red : Color.gray, feedbackCon.Find("bad" + i).GetComponent<Image>().color);
			Assert.Equal(i <= level ? Color.green : Color.gray, feedbackCon.Find("good" + i).GetComponent<Image>().color);
		}
	}

	[Fact]
	public void HudShowsTheRunningDay()
	{
		Game.NewGame();
		Game.ClearPopups();
		Assert.Equal("06:00", Clock());
		Assert.Equal("50", Game.Text("MainUI/txt_coin"));
		Assert.Equal("1/3", Game.Text("MainUI/txt_clerk"));
		// No feedback yet: satisfaction 0, every pip gray.
		AssertPips(Game.UI<MainUI>("MainUI").transfrom.Find("feedbackCon"), 0);

		// Six seconds a game hour; visitors buy and pay at the counter.
		RunFor(36);
		Assert.Equal("第1日", Game.Text("MainUI/txt_date"));
		Assert.Equal(Game.Mgr.GetCurrTime(), Clock());
		Assert.True(Game.Mgr.GetCurrHour() >= 10, Game.Mgr.GetCurrTime());
		Assert.True(Game.Mgr.Money > 5000);
		Assert.Equal(Game.Mgr.Money.ToString(), Game.Text("MainUI/txt_cash"));
		Assert.Equal(Color.green, Game.UI<MainUI>("MainUI").transfrom.Find("txt_cash").GetComponent<Text>().color);
		Game.AssertNoErrors();
	}

	[Fact]
	public void PopupsPauseTheClockAndTheStoreClosesAt23()
	{
		Game.NewGame();
		// The first tutorial talk holds the clock at the opening hour.
		Game.Wait(12);
		Assert.Equal("06:00", Clock());
		Game.ClearPopups();
		Game.Wait(6);
		string time = Clock();
		Assert.NotEqual("06:00", time);

		// The satisfaction sheet is a pop-up too: the clock stands while it is open.
		Game.Click("MainUI/btn_feedback");
		Game.Wait(12);
		Assert.Equal(time, Clock());
		Game.Click("FeedbackUI/Panel/btn_confirm");
		Game.Wait(6);
		Assert.NotEqual(time, Clock());

		// At 23:00 the clock stops and, with the store empty, the daily report comes.
		RunTo("DailyUI");
		Assert.Equal("23:00", Clock());
		Assert.Equal(23 * 3600, Game.Mgr.GamePassTime % 86400);
		Assert.Empty(Game.Store.existenceVisitor);
		Game.Wait(30);
		Assert.Equal(23 * 3600, Game.Mgr.GamePassTime % 86400);
		// The report's plans and rewards are confirmed, not left queued in DailyUI for the next game.
		RunTo("PurchaseListUI");
		Game.Click("PurchaseListUI/panel/btn_confirm");
		Game.AssertNoErrors();
	}

	[Fact]
	public void BrowseTheFloors()
	{
		Game.NewGame();
		Game.ClearPopups();
		// Setup: a second floor (as the floor talent adds it) and the guide ended, which hides the
		// floor switcher while it runs.
		Assert.Null(Game.P.Look("StoreUI").FirstOrDefault(l => l.Contains("btn_next")));
		Game.Store.AddNewStoreFloor();
		Game.Mgr.CurrGuideData = null;
		BaseSingle<EventManager>.GetInstance().Send("GUIDE_COMPLETE");

		Assert.Equal("第1层", Game.Text("StoreUI/FrontCon/floor/img_themeFrame/txt_floor"));
		Assert.Equal("no active button StoreUI/FrontCon/floor/select/btn_prev", Game.P.Click("StoreUI/FrontCon/floor/select/btn_prev"));
		Game.Click("StoreUI/FrontCon/floor/select/btn_next");
		Assert.Equal(1, Game.Store.CurrFloorIndex);
		Assert.Equal("第2层", Game.Text("StoreUI/FrontCon/floor/img_themeFrame/txt_floor"));
		// The last floor has no "next"; the first "next" brings the secretary's talk.
		Assert.Equal("no active button StoreUI/FrontCon/floor/select/btn_next", Game.P.Click("StoreUI/FrontCon/floor/select/btn_next"));
		Game.Wait(0.5f);
		Assert.True(Game.Shown("ConversationUI"));
		Game.ClearPopups();

		Game.Click("StoreUI/FrontCon/floor/select/btn_prev");
		Assert.Equal(0, Game.Store.CurrFloorIndex);
		Assert.Equal("第1层", Game.Text("StoreUI/FrontCon/floor/img_themeFrame/txt_floor"));
		Assert.Equal("no active button StoreUI/FrontCon/floor/select/btn_prev", Game.P.Click("StoreUI/FrontCon/floor/select/btn_prev"));
		// The talk comes only once.
		Game.Click("StoreUI/FrontCon/floor/select/btn_next");
		Game.Wait(0.5f);
		Assert.False(Game.Shown("ConversationUI"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void UpkeepAndSalariesArePaidInTheMorning()
	{
		Game.NewGame();
		RunTo("ShowRankUpUI");
		Game.Click("ShowRankUpUI/panel/btn_confirm");
		int money = Game.Mgr.Money;
		RunTo("PurchaseListUI");
		// Shelf and counter cost 5 each a day, the one clerk 5.
		Assert.Equal(1, Game.Mgr.GetCurrDay());
		Assert.Equal(money - 10 - 5, Game.Mgr.Money);
		Assert.Equal(-10, Game.Mgr.GetTodayIncomeData().caseRent);
		Assert.Equal(-5, Game.Mgr.GetTodayIncomeData().clerkSalary);
		Game.Click("PurchaseListUI/panel/btn_confirm");
		Game.Wait(1);
		Assert.Equal("设施维护花费<color=#ff0000> 10 </color>元!", Game.Text("StoreUI/TipsCon/itemCon/StoreTipsItemUI(Clone)/txt"));
		Assert.Equal("员工薪资花费<color=#ff0000> 5 </color>元!", Game.Text("StoreUI/TipsCon/itemCon/StoreTipsItemUI(Clone)#2/txt"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void CloseTheDayWithReportSettlementAndRankUp()
	{
		Game.NewGame();
		RunTo("DailyUI");
		int turnover = Game.Mgr.GetTodayIncomeData().turnover;
		int score = Game.Mgr.TodayFeedbackList.Sum(f => f.score);
		int money = Game.Mgr.Money;
		Assert.True(turnover > 0);
		// The report counts up today's turnover, then the store's new rank (lower is better).
		Game.Wait(10);
		Assert.Equal(turnover.ToString(), Game.Text("DailyUI/panel/txt_num"));
		Assert.Equal("今天", Game.Text("DailyUI/panel/txtCon/txt9/txt"));
		Assert.True(Game.Mgr.StoreRank < 1000);
		Assert.Equal(Game.Mgr.StoreRank.ToString(), Game.Text("DailyUI/panel/txt_rank"));
		Game.Click("DailyUI/btn");
		Game.Wait(2);

		// Settlement: the day's feedback is now yesterday's and sets the satisfaction level.
		Assert.False(Game.Shown("DailyUI"));
		Assert.Equal("今日: <color=#ff0000>" + score + "</color>", Game.Text("FeedbackUI/Panel/panel_feedback/title/txt_score"));
		FeedbackVO band = BaseSingle<ConfigManager>.GetInstance().feedbackDic.Values.First(v => score >= v.minRange && score <= v.maxRange);
		Assert.Equal(band.level, BaseSingle<FeedbackManager>.GetInstance().GetFeedbackLevel());
		AssertPips(Game.UI<MainUI>("MainUI").transfrom.Find("feedbackCon"), band.level);
		Game.Click("FeedbackUI/Panel/btn_confirm");
		Game.Wait(1);

		// Rank 995 passed: a new plan, then the reward (cash paid with the report, a new case to buy).
		Assert.Equal("购置高级货架", Game.Text("ShowNewPlanUI/panel/pnl_content/newPlanItemUI/txt_name"));
		Game.Click("ShowNewPlanUI/panel/btn_confirm");
		Game.Wait(1);
		Assert.Equal("995", Game.Text("ShowRankUpUI/panel/img_bg/txt_lv"));
		Assert.Equal("200", Game.Text("ShowRankUpUI/panel/pnl_content/ani_mask/itemCon/reward/txt_costCash"));
		Assert.Equal(money + 200, Game.Mgr.Money);
		Assert.Contains(103, Game.Mgr.GetOpenBuyCaseList());
		Game.Click("ShowRankUpUI/panel/btn_confirm");

		// The night passes fast; the store opens at 06:00 of day 2 after the purchase list.
		RunTo("PurchaseListUI");
		Assert.Equal("第2日", Game.Text("MainUI/txt_date"));
		Assert.Equal("06:00", Clock());
		Game.Click("PurchaseListUI/panel/btn_confirm");
		RunFor(7);
		Assert.Equal(1, Game.Mgr.GetTodayIncomeData().date);
		Assert.True(Game.Mgr.GetCurrHour() >= 7, Game.Mgr.GetCurrTime());
		Game.AssertNoErrors();
	}

	[Fact]
	public void ARankUpRewardIsPaidOnlyOnce()
	{
		Game.NewGame();
		// Setup: rank 995 was reached, and its reward paid, on an earlier day.
		Game.Mgr.StoreRank = 995;
		RunTo("DailyUI");
		int money = Game.Mgr.Money;
		Game.Wait(10);
		// The store climbs past 995 again, and no reward is paid for it twice.
		Assert.True(Game.Mgr.StoreRank < 995);
		Assert.Equal(money, Game.Mgr.Money);
		Game.AssertNoErrors();
	}

	[Fact]
	public void SatisfactionSheet()
	{
		Game.NewGame();
		RunTo("PurchaseListUI");
		Game.Click("PurchaseListUI/panel/btn_confirm");
		// Setup: a bench in storage (bought as in CaseTests) placed for the day: its users praise it.
		Game.Mgr.GetStoreCaseInfoData(102).storeCount = 1;
		GoodsTests.PlaceCase(2, 2, 1);
		// The day runs until the bench has its praise.
		for (int i = 0; i < 120 && !Game.Mgr.TodayFeedbackList.Exists(f => f.type == FeedBackType.设施加成); i++) RunFor(1);
		int yesterday = Game.Mgr.YesterdayFeedbackList.Sum(f => f.score);
		int level = BaseSingle<FeedbackManager>.GetInstance().GetFeedbackLevel();
		Assert.True(yesterday < 0 && level < 0);

		Game.Click("MainUI/btn_feedback");
		Game.Wait(1);
		// Today's feedback in rows grouped by kind, yesterday's score, its level and popularity effect.
		var groups = Game.Mgr.TodayFeedbackList.GroupBy(f => f.type + "|" + f.icon + "|" + f.content + "|" + f.floorIndex).ToList();
		Assert.NotEmpty(groups);
		var rows = Game.P.Look("FeedbackUI").Where(l => l.Contains("/panel/eva/txt_rate = ")).Select(l => int.Parse(l.Split(" = ")[1]));
		Assert.Equal(groups.Select(g => g.Sum(f => f.score)).OrderBy(x => x), rows.OrderBy(x => x));
		Assert.Equal("昨日: <color=#ff0000>" + yesterday + "</color>", Game.Text("FeedbackUI/Panel/panel_feedback/title/txt_score"));
		// Level -3: the feedback table's band gives -15 %.
		Assert.Equal(-3, level);
		Assert.Equal("<color=#ff0000>所有楼层人气 -15%</color>", Game.Text("FeedbackUI/Panel/panel_feedback/title/txt_popUP"));
		AssertPips(Game.UI<FeedbackUI>("FeedbackUI").transfrom.Find("Panel/panel_feedback/title/feedbackCon"), level);
		Assert.Contains(Game.P.Look("FeedbackUI"), l => l.EndsWith("TalkUI/txt_talk = 坐下歇歇脚真舒服！"));

		// The quest tab and back, then closed.
		Game.Click("FeedbackUI/Panel/btn_quest");
		Assert.Null(Game.Text("FeedbackUI/Panel/panel_feedback/title/txt_score"));
		Game.Click("FeedbackUI/Panel/btn_feedback");
		Assert.NotNull(Game.Text("FeedbackUI/Panel/panel_feedback/title/txt_score"));
		Game.Click("FeedbackUI/Panel/btn_confirm");
		Game.Wait(1);
		Assert.False(Game.Shown("FeedbackUI"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void Day15EndsTheBuildAndANewGameStarts()
	{
		Game.NewGame();
		// Fourteen days, each closed with its report and opened with its purchase list.
		RunTo("AnnouncementUI");
		Assert.Equal(14, Game.Mgr.GetCurrDay());
		Assert.Equal("06:00", Clock());
		Assert.False(Game.Shown("PurchaseListUI"));
		Game.Click("AnnouncementUI/panel/btn_confirm");
		Game.Wait(2);
		Assert.True(Game.Shown("LoginUI"));
		Assert.False(Game.Shown("StoreUI"));
		Assert.False(Game.Shown("MainUI"));

		Game.Click("LoginUI/btn_start");
		Game.Click("LoginUI/selectMode/btn_normal");
		Game.Wait(5);
		Assert.True(Game.Shown("StoreUI"));
		Assert.Equal(0, Game.Mgr.GetCurrDay());
		Assert.Equal("5000", Game.Text("MainUI/txt_cash"));
		Assert.Equal("1/3", Game.Text("MainUI/txt_clerk"));
		Game.ClearPopups();
		Game.Wait(6);
		Assert.Equal("第1日", Game.Text("MainUI/txt_date"));
		Game.AssertNoErrors();
	}
}
