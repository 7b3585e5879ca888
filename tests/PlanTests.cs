using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Planning and research, tutorial and news.</summary>
public class PlanTests
{
	const string Theme = "StorePlanUI/panelCon/StorePlanFloorThemeUI(Clone)/";

	static object Private(object o, string name)
	{
		return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	}

	/// <summary>
	/// Game.NewGame, with the store closed first as it is at the day-15 end: the visitors of a game
	/// left mid-day otherwise keep walking (and paying at counters whose clerk is gone) in the next.
	/// </summary>
	static void NewGame()
	{
		StoreUI store = Game.UI<StoreUI>("StoreUI");
		if (store != null) store.CloseStore();
		Game.NewGame();
	}

	/// <summary>Setup: opens a game function (its store button) as its reward or talent does.</summary>
	static void Unlock(GameFunctionType type)
	{
		Game.Mgr.AddGameFunction(type);
		BaseSingle<EventManager>.GetInstance().Send("REFRESH_GAME_FUNCTION");
	}

	/// <summary>The screens of the running game, never confirmed by RunTo.</summary>
	static readonly string[] Base = { "StoreUI", "MainUI", "GuideUI", "CityUI", "StreetUI" };

	/// <summary>Confirms one pop-up the game shows on its own (its btn_confirm, btn or talk mask).</summary>
	static void ConfirmPopup()
	{
		foreach (string screen in Game.P.Ui())
		{
			if (System.Array.IndexOf(Base, screen) >= 0) continue;
			foreach (string line in Game.P.Look(screen))
				if (line.StartsWith("button ") && (line.EndsWith("/btn_confirm") || line.EndsWith("/btn") || line.EndsWith("/UI_mask")))
					if (Game.P.Click(line.Substring(7)).StartsWith("clicked")) return;
		}
	}

	/// <summary>Lets the game run, confirming its other pop-ups, until one of SCREENS shows.</summary>
	static string RunTo(params string[] screens)
	{
		for (int i = 0; i < 600; i++)
		{
			foreach (string screen in Game.P.Ui())
				if (System.Array.IndexOf(screens, screen) >= 0) return screen;
			ConfirmPopup();
			Game.Wait(0.5f);
		}
		Assert.Fail(string.Join(",", screens) + " never came: " + string.Join(",", Game.P.Ui()));
		return null;
	}

	/// <summary>A new game with the tutorial talk confirmed and the plan function opened.</summary>
	static StoreFloorEntityData OpenPlan()
	{
		NewGame();
		Game.ClearPopups();
		Unlock(GameFunctionType.企划);
		Game.Click("StoreUI/btnCon/btn_plan");
		Game.Wait(0.5f);
		// The screen keeps its theme page between showings (and games): back to the first theme.
		while (Game.P.Click(Theme + "bottomCon/btn_prePage").StartsWith("clicked")) { }
		return Game.Mgr.GetStoreFloorEtyList()[0];
	}

	[Fact]
	public void FloorThemeIsSetAndUnsetFromTheStorePlan()
	{
		StoreFloorEntityData floor = OpenPlan();

		Assert.True(Game.Shown("StorePlanUI"));
		Assert.False(Game.Shown("StoreUI"));
		Assert.False(Game.Shown("GuideUI"));
		Assert.Equal("楼层:1层", Game.Text(Theme + "panelHead/txt_floorIndex"));
		Assert.Equal("1/3", Game.Text(Theme + "bottomCon/txt_page"));
		Assert.Equal("<color=#ffcc00>人气卖场</color>", Game.Text(Theme + "img_themeFrame/txt_name"));
		Assert.Equal("楼层人气大于等于50", Game.Text(Theme + "itemCon/StorePlanFloorThemeItemUI(Clone)/txt_content"));
		Assert.Equal("(<color=#00ff00>70</color>/50)", Game.Text(Theme + "itemCon/StorePlanFloorThemeItemUI(Clone)/txt_target"));

		Game.Click(Theme + "btn_set");
		Assert.Equal(1, floor.themeID);
		Assert.Equal(90, floor.Pop);
		Assert.True(Game.Shown("ani_firstThemeDone(Clone)"));
		Assert.Equal("(<color=#00ff00>90</color>/50)", Game.Text(Theme + "itemCon/StorePlanFloorThemeItemUI(Clone)/txt_target"));
		Assert.Equal("no active button " + Theme + "btn_set", Game.P.Click(Theme + "btn_set"));
		Game.Wait(2.5f);
		Assert.False(Game.Shown("ani_firstThemeDone(Clone)"));

		Game.Click(Theme + "btn_unset");
		Assert.Equal(-1, floor.themeID);
		Assert.Equal(70, floor.Pop);
		Game.Click(Theme + "btn_set");

		Game.Click("StorePlanUI/optionBar/btn_back");
		Game.Wait(1);
		Assert.True(Game.Shown("StoreUI"));
		Assert.True(Game.Shown("GuideUI"));
		Assert.Equal(1, floor.themeID);
		Game.AssertNoErrors();
	}

	[Fact]
	public void FloorThemeNeedsItsConditions()
	{
		StoreFloorEntityData floor = OpenPlan();
		// Theme 2 needs a bench on the floor: set is refused, the row shows 0 of 1 in red.
		Game.Click(Theme + "bottomCon/btn_nextPage");
		Assert.Equal("<color=#ffcc00>休闲广场</color>", Game.Text(Theme + "img_themeFrame/txt_name"));
		Assert.Equal("休息长椅数量大于等于1", Game.Text(Theme + "itemCon/StorePlanFloorThemeItemUI(Clone)/txt_content"));
		Assert.Equal("(<color=#ff0000>0</color>/1)", Game.Text(Theme + "itemCon/StorePlanFloorThemeItemUI(Clone)/txt_target"));
		Assert.Equal(Theme + "btn_set is not interactable", Game.P.Click(Theme + "btn_set"));
		Assert.Equal(-1, floor.themeID);
		// Floors not built yet can't be chosen.
		Assert.StartsWith("<color=#aaaaaa>未", Game.Text(Theme + "floorCon/1/Text"));
		Assert.Equal(Theme + "floorCon/1 is not interactable", Game.P.Click(Theme + "floorCon/1"));

		// With a bench built (setup) the floor meets it; the theme makes the bench draw visitors
		// too, and the shelf still counts: (2+30)/2, (2+40)/2, (2+20)/2, (2+20)/2.
		StoreInsideCaseEntityData bench = floor.caseEtyList[1];
		bench.SetCase(102);
		bench.buildTime = 0f;
		bench.BuildingCase(0f);
		Assert.Equal(new[] { 2, 2, 2, 2 }, floor.Audience.Values);
		Game.Click(Theme + "floorCon/0");
		Assert.Equal("(<color=#00ff00>1</color>/1)", Game.Text(Theme + "itemCon/StorePlanFloorThemeItemUI(Clone)/txt_target"));
		Game.Click(Theme + "btn_set");
		Assert.Equal(2, floor.themeID);
		Assert.Equal(new[] { 16, 21, 11, 11 }, floor.Audience.Values);
		// The bench removed (what the case info's remove button does): the theme drops by itself.
		bench.UnSetCase();
		Assert.Equal(-1, floor.themeID);
		Assert.Equal(new[] { 2, 2, 2, 2 }, floor.Audience.Values);

		// Theme 3 on a shelf of level-2 goods (setup): each product's popularity gets +10 as the
		// floor-theme part, leaving the case-combo part alone.
		SCBaseShelfFunctionData shelf = floor.caseEtyList[0].function as SCBaseShelfFunctionData;
		shelf.boxList[1].UnSetProps();
		for (int b = 1; b <= 2; b++)
		{
			shelf.boxList[b].SetProps(8 - b);
			shelf.boxList[b].openTime = 0f;
			shelf.boxList[b].OpenBox(0f);
		}
		Game.Click(Theme + "bottomCon/btn_nextPage");
		Game.Click(Theme + "floorCon/0");
		Assert.Equal("(<color=#00ff00>2</color>/2)", Game.Text(Theme + "itemCon/StorePlanFloorThemeItemUI(Clone)/txt_target"));
		Assert.Equal("(<color=#00ff00>28</color>/20)", Game.Text(Theme + "itemCon/StorePlanFloorThemeItemUI(Clone)#2/txt_target"));
		Game.Click(Theme + "btn_set");
		Assert.Equal(3, floor.themeID);
		foreach (StoreCaseBoxEntityData box in shelf.boxList)
		{
			Assert.Equal(box.spiDA.pVO.pop + 10, box.Pop);
			Assert.Equal(10, Private(box, "FCPop"));
			Assert.Equal(0, Private(box, "CCPop"));
		}
		Game.AssertNoErrors();
	}

	const string Talent = "TalentUI/itemCon/";

	static float TalentFill()
	{
		return Game.UI<StoreUI>("StoreUI").gameObject.transform.Find("btnCon/btn_talent/sld/sld").GetComponent<UnityEngine.UI.Image>().fillAmount;
	}

	[Fact]
	public void TalentIsResearchedFromTheTalentScreen()
	{
		NewGame();
		Game.ClearPopups();
		Unlock(GameFunctionType.店铺路线);
		Assert.Equal("StoreUI/btnCon/btn_plan is not interactable", Game.P.Click("StoreUI/btnCon/btn_plan"));

		Game.Click("StoreUI/btnCon/btn_talent");
		Game.Wait(0.5f);
		Assert.True(Game.Shown("TalentUI"));
		Assert.False(Game.Shown("StoreUI"));
		Assert.False(Game.Shown("GuideUI"));
		Game.Click(Talent + "1d/TalentItemUI_type0(Clone)");
		Assert.Equal("开设企划部", Game.Text("TalentUI/infoCon/txt_name"));
		Assert.Equal("1000", Game.Text("TalentUI/infoCon/txt_price"));
		Assert.Equal("需要<color=#00ff00>1小时</color>", Game.Text("TalentUI/infoCon/txt_time"));
		Game.Click("TalentUI/infoCon/btn_confirm");
		Assert.Equal(4000, Game.Mgr.Money);
		Assert.Equal("4000", Game.Text("MainUI/txt_cash"));
		Game.Wait(1.5f);
		// The clock stands while the screen is open.
		Assert.Equal("研究中：0%", Game.Text("TalentUI/infoCon/sld/txt_progress"));
		Game.Click("TalentUI/optionBar/btn_back");
		// Then the store button's bar fills as the clock runs, and the research ends after an hour.
		for (int i = 0; i < 10 && TalentFill() == 0; i++) { Game.Wait(1f); Game.ClearPopups(); }
		Assert.InRange(TalentFill(), 0.1f, 0.9f);
		RunTo("ShowTalentDoneUI");
		Assert.Equal(1f, TalentFill());
		Assert.Equal("开设企划部", Game.Text("ShowTalentDoneUI/panel/name/txt_name"));
		Assert.Equal("开启企划功能\n可以给楼层设置主题", Game.Text("ShowTalentDoneUI/panel/pnl_content/txt_content"));
		Game.Click("ShowTalentDoneUI/panel/btn_confirm");
		Game.Wait(0.5f);
		Assert.Equal("经营计划<color=#ff0000> 开设企划部 </color>完成!", Game.Text("StoreUI/TipsCon/itemCon/StoreTipsItemUI(Clone)/txt"));
		Game.Click("StoreUI/btnCon/btn_plan");
		Game.Wait(0.5f);
		Assert.True(Game.Shown("StorePlanUI"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void TalentResearchRules()
	{
		NewGame();
		Game.ClearPopups();
		Unlock(GameFunctionType.店铺路线);
		Game.Click("StoreUI/btnCon/btn_talent");
		Game.Wait(0.5f);
		// A talent not opened yet can't be researched.
		Game.Click(Talent + "2d/TalentItemUI_type0(Clone)");
		Assert.Equal("暂时无法研究", Game.Text("TalentUI/infoCon/txt_tips"));
		Assert.Equal("TalentUI/infoCon/btn_confirm is not interactable", Game.P.Click("TalentUI/infoCon/btn_confirm"));

		// The money is checked again on the click: spent after the panel showed, nothing starts.
		Game.Click(Talent + "1d/TalentItemUI_type0(Clone)");
		Game.Mgr.Money = 500;
		Game.Click("TalentUI/infoCon/btn_confirm");
		Assert.Equal(500, Game.Mgr.Money);
		Assert.Null(Game.Mgr.CurrTalentData);
		Assert.Null(Game.Text("TalentUI/infoCon/sld/txt_progress"));
		Game.Click(Talent + "2d/TalentItemUI_type0(Clone)");
		Game.Click(Talent + "1d/TalentItemUI_type0(Clone)");
		Assert.Equal("TalentUI/infoCon/btn_confirm is not interactable", Game.P.Click("TalentUI/infoCon/btn_confirm"));

		// One at a time: with 1d researched (setup), 2d and 1c are open; while 2d runs, 1c waits.
		Game.Mgr.Money = 5000;
		Dictionary<string, TalentData> talents = Game.Mgr.GetStoreTalentDic();
		talents["1d"].isActivity = true;
		talents["2d"].isOpen = talents["1c"].isOpen = true;
		Game.Click("TalentUI/optionBar/btn_back");
		Game.Wait(0.5f);
		Game.Click("StoreUI/btnCon/btn_talent");
		Game.Wait(0.5f);
		Game.Click(Talent + "2d/TalentItemUI_type0(Clone)");
		Game.Click("TalentUI/infoCon/btn_confirm");
		// Clicks are ignored while the confirm animation plays.
		Game.Click(Talent + "1c/TalentItemUI_type0(Clone)");
		Assert.Equal("扩建二楼", Game.Text("TalentUI/infoCon/txt_name"));
		Game.Wait(3.5f);
		Game.Click(Talent + "1c/TalentItemUI_type0(Clone)");
		Assert.Equal("高端家具渠道", Game.Text("TalentUI/infoCon/txt_name"));
		Assert.Equal("TalentUI/infoCon/btn_confirm is not interactable", Game.P.Click("TalentUI/infoCon/btn_confirm"));
		Assert.Equal(4000, Game.Mgr.Money);

		// The new-floor talent: its pop-up, then the second floor.
		Game.Click("TalentUI/optionBar/btn_back");
		RunTo("ShowTalentDoneUI");
		Game.Click("ShowTalentDoneUI/panel/btn_confirm");
		Game.Wait(0.5f);
		Assert.Equal("第2层开放了！", Game.Text("ShowNewFloorTipsUI/txt_content"));
		Assert.Single(Game.Mgr.GetStoreFloorEtyList());
		Game.Click("ShowNewFloorTipsUI/btn");
		Game.Wait(0.5f);
		Assert.Equal(2, Game.Mgr.GetStoreFloorEtyList().Count);
		Game.AssertNoErrors();
	}

	const string Box = "StoreUI/FloorCon/0层/StoreCaseItemUI(Clone)/propsCon/StoreCaseBoxItemUI(Clone)#3";

	/// <summary>Whether each checklist line of the guide overlay is struck through.</summary>
	static List<bool> Ticks()
	{
		List<bool> ticks = new List<bool>();
		Transform con = Game.UI<GuideUI>("GuideUI").transfrom.Find("panel/itemCon");
		for (int i = 0; i < con.childCount; i++)
			if (con.GetChild(i).gameObject.activeSelf) ticks.Add(con.GetChild(i).Find("slot").gameObject.activeSelf);
		return ticks;
	}

	/// <summary>Confirms the tutorial talks up to the guide's tip picture.</summary>
	static void ConfirmTalks()
	{
		for (int i = 0; i < 20 && Game.P.Click("ConversationUI/UI_mask").StartsWith("clicked"); i++) Game.Wait(0.5f);
	}

	[Fact]
	public void GuideQuestIsRewardedAndTheNextFollows()
	{
		NewGame();
		// The secretary's welcome talk, the guide's pre-talk, its tip picture, then the checklist.
		Assert.Equal("喵秘书", Game.Text("ConversationUI/content/txt_name"));
		ConfirmTalks();
		Assert.Equal("点击货架上的箱子摆放商品", Game.Text("ShowGuideTipsUI/panel/pnl_content/desc/txt_desc"));
		Game.Click("ShowGuideTipsUI/panel/btn_confirm");
		Game.Wait(0.5f);
		Assert.Equal("在货架上摆放1次商品", Game.Text("GuideUI/panel/itemCon/GuideItemUI(Clone)/txt_content"));
		Assert.Equal(new[] { false }, Ticks());
		Assert.Equal("StoreUI/btnCon/btn_goOut is not interactable", Game.P.Click("StoreUI/btnCon/btn_goOut"));

		// The quest: a product put on a shelf. The first click on the store brings a one-time talk.
		Game.Click(Box);
		Game.Wait(2);
		Assert.Equal("点一下店里的东西就能选中它，再点一次可以查看详情。", Game.Text("ConversationUI/content/txt_content"));
		ConfirmTalks();
		Game.Click(Box);
		Game.Wait(0.5f);
		ConfirmTalks();
		Game.Click("StorePropsListUI/btnCon/btn_Onsale");
		Game.Click("StorePropsListUI/panel/itemCon/StorePropsListItemUI(Clone)");
		Game.Click("StorePropsListUI/panel/btn_setting");
		RunTo("ShowTipGuideDoneUI");

		// The reward screen lists the quest and pays 200 while the clock stands.
		int money = Game.Mgr.Money;
		Game.Wait(3);
		Assert.Equal("在货架上摆放1次商品", Game.Text("ShowTipGuideDoneUI/panel/itemCon/ShowTipGuideDoneItemUI(Clone)/txt_content"));
		Assert.Equal("200", Game.Text("ShowTipGuideDoneUI/panel/rewardCon/txt_costCash"));
		Assert.Equal(money + 200, Game.Mgr.Money);
		Game.Click("ShowTipGuideDoneUI/panel/btn");
		Game.Wait(1.5f);

		// The next guide: its pre-talk, tip picture and two-line checklist; the go-out button opened.
		Assert.Equal("现在可以外出了！", Game.Text("ConversationUI/content/txt_content"));
		ConfirmTalks();
		Assert.Equal("点击外出按钮前往城市", Game.Text("ShowGuideTipsUI/panel/pnl_content/desc/txt_desc"));
		Game.Click("ShowGuideTipsUI/panel/btn_confirm");
		Game.Wait(0.5f);
		Assert.Equal(2, Game.Mgr.CurrGuideData.id);
		Assert.Equal("签约1种新商品", Game.Text("GuideUI/panel/itemCon/GuideItemUI(Clone)/txt_content"));
		Assert.Equal("雇佣1名店员", Game.Text("GuideUI/panel/itemCon/GuideItemUI(Clone)#2/txt_content"));
		Assert.Equal(new[] { false, false }, Ticks());
		// The one-time talk doesn't come again.
		Game.Click(Box);
		Game.Wait(1);
		Assert.False(Game.Shown("ConversationUI"));

		// Signing a product at the market ticks the first line only.
		Game.Click("StoreUI/btnCon/btn_goOut");
		Game.Wait(1);
		Game.Click("CityUI/buildingCon/3");
		Game.Wait(1);
		ConfirmTalks();
		Game.Click("StreetUI/npcCon/NpcHeadItemUI(Clone)");
		Game.Wait(1);
		Game.Click("SupplierUI/panel/btn_order");
		Game.Wait(4);
		ConfirmTalks();
		Assert.Equal("签约商品", Game.Text("ShowTipEffUI/txt_title"));
		Assert.Equal(new[] { false, false }, Ticks());
		for (int i = 0; i < 10 && !Game.P.Click("ShowTipEffUI/btn").StartsWith("clicked"); i++) Game.Wait(0.5f);
		Game.Wait(0.5f);
		Assert.Equal(new[] { true, false }, Ticks());
		Assert.Equal(2, Game.Mgr.CurrGuideData.id);
		Game.AssertNoErrors();
	}


	[Fact]
	public void NewsIsDrawnInTheMorningAndShown()
	{
		NewGame();
		Game.ClearPopups();
		// The morning's 50% draw (seeded): nothing the first morning...
		Assert.Equal("PurchaseListUI", Morning(3, "NewsUI"));
		Assert.Null(Game.Mgr.CurrNewsData);
		Game.Click("PurchaseListUI/panel/btn_confirm");
		// ...news 1 the second.
		Assert.Equal("NewsUI", Morning(2, "NewsUI"));
		Assert.Equal("第3日", Game.Text("MainUI/txt_date"));
		Assert.Equal(1, Game.Mgr.CurrNewsData.id);
		// The paper types its lines; a click shows the whole line, the next goes on.
		Assert.Equal("家具城周年大促", Game.Text("NewsUI/txt_title"));
		Game.Wait(1);
		Assert.Equal("家具城迎来周年庆", Game.Text("NewsUI/txt_content"));
		Game.Click("NewsUI/btn");
		Game.Click("NewsUI/btn");
		Assert.Equal("全场设施八折出售", Game.Text("NewsUI/txt_content"));
		Game.Click("NewsUI/btn");
		// The dialog comes a second later.
		Game.Wait(1.5f);
		Assert.Equal("新闻", Game.Text("DialogUI/panel/txt_title"));
		Assert.Equal("家具城的设施打八折了！", Game.Text("DialogUI/panel/txt_info"));
		Game.Click("DialogUI/panel/btn_confirm");
		RunTo("PurchaseListUI");
		Game.Click("PurchaseListUI/panel/btn_confirm");
		Game.Wait(1);

		// The furniture street sells at 80%: the two-level shelf (800) for 640.
		Unlock(GameFunctionType.外出);
		Game.Click("StoreUI/btnCon/btn_goOut");
		Game.Wait(1);
		Game.Click("CityUI/buildingCon/10");
		Game.Wait(1);
		Game.ClearPopups();
		Game.Click("StreetUI/npcCon/NpcHeadItemUI(Clone)");
		Game.Wait(0.5f);
		Game.Click("BuyCaseUI/panel/itemCon/BuyCaseItemUI(Clone)#2");
		Assert.Equal("640", Game.Text("BuyCaseUI/panel/btn_buy/txt_price"));
		int money = Game.Mgr.Money;
		Game.Click("BuyCaseUI/panel/btn_buy");
		Assert.Equal(money - 640, Game.Mgr.Money);
		Game.AssertNoErrors();
	}

	[Fact]
	public void NewsLastsItsDaysOneAtATime()
	{
		NewGame();
		Game.ClearPopups();
		// Setup: turnover levels 2 and 3 open the partner suppliers (and their news) and the boutique street.
		Game.Mgr.TurnoverLevel = 2;
		Game.Mgr.TurnoverLevel = 3;
		Unlock(GameFunctionType.外出);
		// Seeded draw: the digital wholesaler stops for two days.
		Assert.Equal("DialogUI", Morning(624, "DialogUI"));
		Assert.Equal(4, Game.Mgr.CurrNewsData.id);
		Assert.Equal("数码批发行暂时停止供货。", Game.Text("DialogUI/panel/txt_info"));
		RunTo("PurchaseListUI");
		Game.Click("PurchaseListUI/panel/btn_confirm");
		Assert.Equal(new[] { "美妆批发行" }, StreetSuppliers());

		// The next morning it still runs: no other news is drawn, whatever the draw.
		Assert.Equal("PurchaseListUI", Morning(624, "NewsUI"));
		Assert.Equal(4, Game.Mgr.CurrNewsData.id);
		Game.Click("PurchaseListUI/panel/btn_confirm");
		// The morning after, it ends with its tips and the wholesaler is back.
		Assert.Equal("DialogUI", Morning(624, "DialogUI"));
		Assert.Equal("数码批发行恢复供货了。", Game.Text("DialogUI/panel/txt_info"));
		Assert.Null(Game.Mgr.CurrNewsData);
		RunTo("PurchaseListUI");
		Game.Click("PurchaseListUI/panel/btn_confirm");
		Assert.Equal(new[] { "美妆批发行", "数码批发行" }, StreetSuppliers());

		// Another draw: more elderly visitors, shown in the floor report's visitor mix.
		Assert.Equal("DialogUI", Morning(67, "DialogUI"));
		Assert.Equal("最近来店里的老人变多了。", Game.Text("DialogUI/panel/txt_info"));
		Assert.Equal(2, Game.Mgr.CurrNewsData.id);
		RunTo("PurchaseListUI");
		Game.Click("PurchaseListUI/panel/btn_confirm");
		Game.Wait(1);
		Game.ClearPopups();
		Game.Click("StoreUI/btnCon/btn_more");
		Game.Click("StoreInfoUI/btnCon/btn_floor");
		string mix = "StoreInfoUI/panelCon/StoreInfoFloorUI(Clone)/support/type";
		Assert.Equal("55%<color=#00ff00>(+30%)</color>", Game.Text(mix + "2/txt_score"));
		Assert.Equal("15%<color=#ff0000>(-10%)</color>", Game.Text(mix + "1/txt_score"));
		Assert.Equal(0.55f, Game.Mgr.GetStoreFloorEtyList()[0].AudProDic[2], 3);
		Game.AssertNoErrors();
	}

	/// <summary>
	/// Runs the day and the night; the morning's draw is seeded in the night's last minutes (just
	/// before it; the clerk's mood may be redrawn first, so the seeds give the same news either way).
	/// Then runs on (confirming the paper) until SCREEN or the purchase list shows.
	/// </summary>
	static string Morning(int seed, string screen)
	{
		RunTo("DailyUI");
		for (int i = 0; i < 3000 && (Game.Mgr.GamePassTime % 86400 < 6 * 3600 - 1200 || Game.Mgr.GamePassTime % 86400 >= 6 * 3600); i++)
		{
			ConfirmPopup();
			Game.P.Frames(0);
		}
		Random.InitState(seed);
		return RunTo(screen, "PurchaseListUI");
	}

	/// <summary>The suppliers at the boutique street (there and back to the store).</summary>
	static List<string> StreetSuppliers()
	{
		Game.Wait(1);
		Game.ClearPopups();
		Game.Click("StoreUI/btnCon/btn_goOut");
		Game.Wait(1);
		Game.Click("CityUI/buildingCon/5");
		Game.Wait(1);
		Game.ClearPopups();
		List<string> names = new List<string>();
		for (int i = 1; Game.Text("StreetUI/npcCon/NpcHeadItemUI(Clone)" + (i > 1 ? "#" + i : "") + "/txt_nickname") != null; i++)
			names.Add(Game.Text("StreetUI/npcCon/NpcHeadItemUI(Clone)" + (i > 1 ? "#" + i : "") + "/txt_nickname"));
		Game.Click("StreetUI/btn_out");
		Game.Wait(1);
		Game.Click("CityUI/buildingCon/1");
		Game.Wait(1);
		return names;
	}
}
