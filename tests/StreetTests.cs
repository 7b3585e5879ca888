using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Travel, the street's suppliers and NPCs, and the unlocks.</summary>
public class StreetTests
{
	const string Box = "StoreUI/FloorCon/0层/StoreCaseItemUI(Clone)/propsCon/StoreCaseBoxItemUI(Clone)#3";
	const string Head = "StreetUI/npcCon/NpcHeadItemUI(Clone)";
	const string Item = "SupplierUI/panel/list/ItemCon/SupplierItemUI(Clone)";

	static readonly string[] MorePopups = {
		"ShowRelationLVUPUI/panel/btn_confirm", "ShowSaleLvUPUI/panel/btn_confirm", "SignSupplierDoneUI/panel/btn_confirm",
	};

	/// <summary>
	/// Game.ClearPopups, also confirming the level-up pop-ups and waiting for pop-ups whose button
	/// comes late, until none is left.
	/// </summary>
	static void Clear()
	{
		for (int i = 0; i < 100; i++)
		{
			Game.ClearPopups();
			foreach (string path in MorePopups)
				if (Game.P.Click(path).StartsWith("clicked")) Game.Wait(0.5f);
			if (!Game.P.Ui().Exists(s => s == "ConversationUI" || s.StartsWith("Show") || s.StartsWith("Sign"))) return;
			Game.Wait(0.5f);
		}
	}

	/// <summary>The whole current line of the talk shown (the text types itself out).</summary>
	static string Talk()
	{
		Game.Wait(2);
		return Game.Text("ConversationUI/content/txt_content");
	}

	static void Enter(string building)
	{
		Game.Click("CityUI/buildingCon/" + building);
		Game.Wait(1);
		Clear();
	}

	static void Leave()
	{
		Game.Click("StreetUI/btn_out");
		Game.Wait(1);
	}

	/// <summary>Plays the first guide: a product put on a shelf, until its reward opens the go-out button.</summary>
	static void PlayGuide1()
	{
		Clear();
		Game.Click(Box); Game.Wait(1); Clear();
		Game.Click(Box); Game.Wait(1); Clear();
		Game.Click("StorePropsListUI/btnCon/btn_Onsale"); Game.Wait(1);
		Game.Click("StorePropsListUI/panel/itemCon/StorePropsListItemUI(Clone)"); Game.Wait(1);
		Game.Click("StorePropsListUI/panel/btn_setting"); Game.Wait(1);
		// A clerk opens the box (the guide's step), then the reward screen comes.
		for (int i = 0; i < 120 && !Game.Mgr.HasGameFunction(GameFunctionType.外出); i++) { Clear(); Game.Wait(1); }
		Assert.True(Game.Mgr.HasGameFunction(GameFunctionType.外出), string.Join(",", Game.P.Ui()) + " " + Game.Mgr.GetCurrTime() + " " + Game.Errors);
	}

	/// <summary>Hires the first job seeker: the bargain is clicked when the moving line is on the target.</summary>
	static void Hire()
	{
		Game.Click(Head); Game.Wait(1);
		Game.Click("InterviewUI/btn_sign"); Game.Wait(1);
		Game.Click("MiniGameRuleUI/panel/btn"); Game.Wait(3);
		Game.WinBargain();
		Game.Wait(1);
	}

	/// <summary>The lit stars of the relation level-up pop-up (its clones of the star image).</summary>
	static int LitStars()
	{
		Transform con = Game.UI<ShowRelationLVUPUI>("ShowRelationLVUPUI").transfrom.Find("panel/starCon");
		int lit = 0;
		for (int i = 0; i < con.childCount; i++)
			if (con.GetChild(i).name == "star(Clone)" && con.GetChild(i).GetComponent<Image>().material == null) lit++;
		return lit;
	}

	[Fact]
	public void TravelStoreCityStreetStationAndBack()
	{
		Game.NewGame();
		Assert.EndsWith("not interactable", Game.P.Click("StoreUI/btnCon/btn_goOut"));
		PlayGuide1();
		Clear();

		Game.Click("StoreUI/btnCon/btn_goOut");
		Game.Wait(1);
		Game.AssertScreens("CityUI", "MainUI", "GuideUI");
		Assert.Equal("批发市场", Game.Text("CityUI/buildingCon/3/txt_name"));
		// Only the open scenes are offered: no station yet.
		Assert.Null(Game.Text("CityUI/buildingCon/12/txt_name"));

		// The second guide: sign a product at the market, hire a clerk at the job market.
		Enter("3");
		Assert.Equal("批发市场", Game.Text("StreetUI/txt_title"));
		Game.Click(Head); Game.Wait(1);
		Game.Click("SupplierUI/panel/btn_order"); Game.Wait(4);
		Clear();
		Leave();
		Enter("101");
		Assert.Equal("人才市场", Game.Text("StreetUI/txt_title"));
		Hire();
		// Its reward opens the station with the new-scene pop-up.
		for (int i = 0; i < 30 && !Game.Shown("ShowNewSceneUI"); i++) { Game.P.Click("ConversationUI/UI_mask"); Game.P.Click("ShowTipEffUI/btn"); Game.P.Click("ShowTipGuideDoneUI/panel/btn"); Game.Wait(1); }
		Assert.Equal("火车站", Game.Text("ShowNewSceneUI/panel/name/txt_name"));
		Assert.Equal("火车站开通了！可以派店员外出执行任务。", Game.Text("ShowNewSceneUI/panel/pnl_content/ani_mask/txt_content"));
		Clear();

		Leave();
		Assert.True(Game.Shown("CityUI"));
		Assert.Equal("火车站", Game.Text("CityUI/buildingCon/12/txt_name"));
		Assert.True(Game.Mgr.HasGameFunction(GameFunctionType.新_火车站));
		Enter("12");
		Game.AssertScreens("StationUI", "MainUI");
		Assert.Equal("寻找高级设施", Game.Text("StationUI/ItemCon/track4/txt_name"));
		// The station is no longer new once seen: the train does not come in again.
		Assert.False(Game.Mgr.HasGameFunction(GameFunctionType.新_火车站));

		Game.Click("StationUI/optionBar/btn_back");
		Game.Wait(1);
		Game.AssertScreens("CityUI", "MainUI", "GuideUI");
		Enter("1");
		Game.AssertScreens("StoreUI", "MainUI", "GuideUI");
		// Back in the store the clock runs again.
		string time = Game.Text("MainUI/txt_time");
		Game.Wait(3);
		Assert.NotEqual(time, Game.Text("MainUI/txt_time"));
		Assert.Equal("2/3", Game.Text("MainUI/txt_clerk"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void PartnerSupplierSignProductAndRelationStarsGrow()
	{
		Game.NewGame();
		Clear();
		// Setup: the boutique street and its supplier open (turnover level 2), supplier 1 near its third star.
		Game.Mgr.TurnoverLevel = 2;
		Game.Mgr.GetSupplier(1).sellCount = 65;
		Game.GoOut();
		Enter("5");
		Assert.Equal("美妆批发行", Game.Text(Head + "/txt_nickname"));
		Game.Click(Head); Game.Wait(1);
		Assert.Equal("未合作", Game.Text("SupplierUI/panel/info/stat_relation/txt_relation"));
		Assert.Equal("1000", Game.Text("SupplierUI/panel/btn_corp/txt_price"));
		Assert.Equal("？？？？？", Game.Text(Item + "/txt_name"));

		int money = Game.Mgr.Money;
		Game.Click("SupplierUI/panel/btn_corp");
		Game.Wait(1);
		Assert.Equal("商谈合作中...", Game.Text("ProcessingUI/Panel/txt_desc"));
		Game.Wait(3);
		Assert.Equal("合作愉快！", Talk());
		Clear();
		Assert.Equal(money - 1000, Game.Mgr.Money);
		Assert.True(Game.Mgr.GetSupplier(2).isCorp);
		Assert.Equal("已合作", Game.Text("SupplierUI/panel/info/stat_relation/txt_relation"));
		Assert.Equal("<color=#00deff>口红</color>", Game.Text(Item + "/txt_name"));
		Assert.Equal("10", Game.Text(Item + "/txt_price"));

		// Sign the lipstick: paid in coins, five units in the store, gone from the list.
		int coin = Game.Mgr.Coin;
		Game.Click("SupplierUI/panel/btn_order");
		Game.Wait(1);
		Assert.Equal("商谈签约商品中...", Game.Text("ProcessingUI/Panel/txt_desc"));
		Game.Wait(3);
		Clear();
		Assert.Equal(coin - 10, Game.Mgr.Coin);
		StorePropsInfoData lipstick = Game.Mgr.GetStorePropsInfoData(6);
		Assert.True(lipstick.isSign);
		Assert.Equal(5, lipstick.storeCount);
		Assert.Equal("？？？？？", Game.Text(Item + "/txt_name"));
		Assert.Equal("(特约商品)", Game.Text(Item + "#2/txt_name"));
		Assert.Null(Game.Text(Item + "#3/txt_name"));

		// Back in the store, sales of supplier 1's goods raise its relation to the third star.
		Leave();
		Enter("1");
		for (int i = 0; i < 60 && !Game.Shown("ShowRelationLVUPUI"); i++) { Game.P.Click("ConversationUI/UI_mask"); Game.ClearPopups(); Game.Wait(1); }
		Assert.True(Game.Shown("ShowRelationLVUPUI"));
		Assert.Equal("百货批发行", Game.Text("ShowRelationLVUPUI/panel/pnl_content/txt_name"));
		Assert.Equal("累计销售 <color=#00ff00>" + Game.Mgr.GetSupplier(1).sellCount + "</color> 件商品，亲密度上升！",
			Game.Text("ShowRelationLVUPUI/panel/pnl_content/ani_mask/txt_desc"));
		Assert.True(Game.Mgr.GetSupplier(1).sellCount >= 70);
		// The new third star blinks; the first two stay lit, and all three are lit together.
		List<int> lit = new List<int>();
		for (int i = 0; i < 4; i++) { lit.Add(LitStars()); Game.Wait(0.25f); }
		Assert.Equal(2, lit.Min());
		Assert.Equal(3, lit.Max());
		Game.Click("ShowRelationLVUPUI/panel/btn_confirm");
		Assert.Equal("我们的合作越来越顺利了！", Talk());
		Game.Click("ConversationUI/UI_mask");
		Assert.Equal("批发市场的朋友们都在夸你的店呢。", Talk());
		Clear();
		Assert.False(Game.Shown("ShowRelationLVUPUI"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void SupplierRefusesWithoutMoneyOrCoinAndLockedOrSignedGoods()
	{
		Game.NewGame();
		Clear();
		Game.Mgr.TurnoverLevel = 2;
		Game.Mgr.Money = 999;
		Game.Mgr.Coin = 4;
		Game.GoOut();
		// Partnering costs 1000: refused with 999.
		Enter("5");
		Game.Click(Head); Game.Wait(1);
		Assert.EndsWith("not interactable", Game.P.Click("SupplierUI/panel/btn_corp"));
		Leave();

		// Signing the toothbrush costs 5 coins: refused with 4.
		Enter("3");
		Game.Click(Head); Game.Wait(1);
		Assert.Equal("<color=#00ff00>牙刷</color>", Game.Text(Item + "/txt_name"));
		Assert.EndsWith("not interactable", Game.P.Click("SupplierUI/panel/btn_order"));
		Game.Mgr.Coin = 50;
		Game.Click(Head); Game.Click(Head); Game.Wait(1);
		// A locked row (relation star 1 not reached) can't be chosen: the toothbrush stays selected.
		Assert.Equal("？？？？？", Game.Text(Item + "#3/txt_name"));
		Game.Click(Item + "#3");
		Game.Click("SupplierUI/panel/btn_order");
		Game.Wait(4);
		Clear();
		Assert.True(Game.Mgr.GetStorePropsInfoData(3).isSign);
		Assert.False(Game.Mgr.GetStorePropsInfoData(5).isSign);

		// Signing the last product left (the cola): the panel closes for good once the tip does.
		foreach (int id in new[] { 5, 12 }) Game.Mgr.GetStorePropsInfoData(id).isSign = true;
		Game.Click(Head); Game.Click(Head); Game.Wait(1);
		Game.Click("SupplierUI/panel/btn_order");
		Game.Wait(4);
		Clear();
		Assert.True(Game.Mgr.GetStorePropsInfoData(4).isSign);
		Assert.False(Game.Shown("SupplierUI"));

		// Once every product is signed the supplier only says so, and no panel opens.
		foreach (int id in new[] { 4, 5, 12 }) Game.Mgr.GetStorePropsInfoData(id).isSign = true;
		Game.Click(Head); Game.Click(Head); Game.Wait(1);
		Assert.Equal("你已经签下了我这里所有的商品啦。", Talk());
		Assert.False(Game.Shown("SupplierUI"));
		Clear();
		// The street can still be left.
		Leave();
		Assert.True(Game.Shown("CityUI"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void SellSpareCasesToTheJunkDealer()
	{
		Game.NewGame();
		Clear();
		// Setup: a second shelf and a bench in storage; the placed shelf and counter are not spare.
		Game.Mgr.GetStoreCaseInfoData(1).storeCount++;
		Game.Mgr.GetStoreCaseInfoData(102).storeCount++;
		Game.GoOut();
		Enter("10");
		Assert.Equal("废品回收", Game.Text(Head + "#2/txt_nickname"));
		Game.Click(Head + "#2"); Game.Wait(1);
		Assert.Equal("<color=#00ff00>普通货架</color>×1", Game.Text("SellCaseUI/panel/itemCon/SellCaseItemUI(Clone)/info/txt_name"));
		Assert.Equal("105", Game.Text("SellCaseUI/panel/itemCon/SellCaseItemUI(Clone)/info/txt_price"));
		Assert.Equal("<color=#00deff>休息长椅</color>×1", Game.Text("SellCaseUI/panel/itemCon/SellCaseItemUI(Clone)#2/info/txt_name"));
		Assert.Null(Game.Text("SellCaseUI/panel/itemCon/SellCaseItemUI(Clone)#3/info/txt_name"));

		// 35% of the price: 300 -> 105.
		int money = Game.Mgr.Money;
		Game.Click("SellCaseUI/panel/btn_sell");
		Game.Wait(0.5f);
		Assert.Equal(money + 105, Game.Mgr.Money);
		Assert.Equal(1, Game.Mgr.GetStoreCaseInfoData(1).storeCount);
		Assert.Equal("105", Game.Text("ani_sellcase(Clone)/bg/txt_content/txt_money"));
		Assert.Equal("<color=#00deff>休息长椅</color>×1", Game.Text("SellCaseUI/panel/itemCon/SellCaseItemUI(Clone)/info/txt_name"));
		Assert.Null(Game.Text("SellCaseUI/panel/itemCon/SellCaseItemUI(Clone)#2/info/txt_name"));

		// The last spare case sold: the dealer says so and the panel closes.
		Game.Click("SellCaseUI/panel/btn_sell");
		Assert.Equal(money + 105 + 140, Game.Mgr.Money);
		Assert.Equal(0, Game.Mgr.GetStoreCaseInfoData(102).storeCount);
		Assert.False(Game.Shown("SellCaseUI"));
		Assert.Equal("你没有多余的设施可以卖给我了。", Talk());
		Clear();
		Assert.False(Game.Shown("ani_sellcase(Clone)"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void TalkToTheStreetNpcs()
	{
		Game.NewGame();
		Clear();
		Game.GoOut();
		Enter("3");
		Assert.Equal("街头艺人", Game.Text(Head + "#2/txt_nickname"));
		Game.Click(Head + "#2");
		Assert.Equal("我是小马哥，这条街上的事问我就对了。", Talk());
		Assert.Equal("小马哥", Game.Text("ConversationUI/content/txt_name"));
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		Assert.False(Game.Shown("ConversationUI"));
		Leave();

		// The loan shark takes a head slot left free by the job seekers (four at most).
		List<ClerkData> seekers = Game.Mgr.GetOutClerkList();
		seekers.RemoveRange(3, seekers.Count - 3);
		Enter("101");
		Assert.Equal("钱庄", Game.Text(Head + "#4/txt_nickname"));
		Game.Click(Head + "#4");
		Assert.Contains(Talk(), new[] { "缺钱了吗？来找我大耳窿就对了。", "利息好商量，嘿嘿。" });
		Assert.Equal("大耳窿", Game.Text("ConversationUI/content/txt_name"));
		Clear();
		Assert.False(Game.Shown("ConversationUI"));
		Assert.True(Game.Shown("StreetUI"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void TurnoverLevelUpsOpenSuppliersAndScenesAndGuideRewardsUnlockButtons()
	{
		Game.NewGame();
		StoreUI store = Game.UI<StoreUI>("StoreUI");
		Assert.EndsWith("not interactable", Game.P.Click("StoreUI/btnCon/btn_goOut"));
		Assert.True(store.transfrom.Find("btnCon/btn_goOut/img_lock").gameObject.activeSelf);
		// The first guide's reward unlocks the go-out button with the "new" mark.
		PlayGuide1();
		Clear();
		Assert.False(store.transfrom.Find("btnCon/btn_goOut/img_lock").gameObject.activeSelf);
		Assert.True(store.transfrom.Find("btnCon/btn_goOut/ani_new").gameObject.activeSelf);
		Assert.EndsWith("not interactable", Game.P.Click("StoreUI/btnCon/btn_talent"));

		// A day's profit of 250 passes levels 2 (80) and 3 (250): each opens its supplier.
		Game.Mgr.AddStoreProfit += 250;
		Game.Wait(1);
		Assert.Equal("恭喜老板，营业额提升了！", Talk());
		Game.Click("ConversationUI/UI_mask");
		Assert.Equal("精品街的美妆批发行愿意和你合作了，快去看看吧。", Talk());
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		Assert.Equal("LV.2", Game.Text("ShowSaleLvUPUI/panel/pnl_content/ani_mask/txt_lv"));
		Assert.Equal("美妆批发行", Game.Text("ShowSaleLvUPUI/txt_name"));
		Game.Click("ShowSaleLvUPUI/panel/btn_confirm");
		Assert.Equal("恭喜老板，营业额提升了！", Talk());
		Game.Click("ConversationUI/UI_mask");
		Assert.Equal("精品街的数码批发行愿意和你合作了，快去看看吧。", Talk());
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		Assert.Equal("LV.3", Game.Text("ShowSaleLvUPUI/panel/pnl_content/ani_mask/txt_lv"));
		Clear();
		Assert.Equal(3, Game.Mgr.TurnoverLevel);
		Assert.Equal(new[] { 1, 2, 3 }, Game.Mgr.GetOpenSupplierList());
		// The boutique street (condition 2) is opened once, not again at level 3.
		Assert.Single(Game.Mgr.GetOpenSceneList(), 5);

		Game.Click("StoreUI/btnCon/btn_goOut");
		Game.Wait(1);
		Assert.Equal("精品街", Game.Text("CityUI/buildingCon/5/txt_name"));
		Enter("5");
		Assert.Equal("美妆批发行", Game.Text(Head + "/txt_nickname"));
		Assert.Equal("数码批发行", Game.Text(Head + "#2/txt_nickname"));
		Assert.Null(Game.Text(Head + "#3/txt_nickname"));
		Game.AssertNoErrors();
	}
}
