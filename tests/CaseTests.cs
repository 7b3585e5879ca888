using UnityEngine;
using Xunit;

/// <summary>Buy, place, replace, remove and inspect display cases.</summary>
public class CaseTests
{
	const string Slot1 = "StoreUI/FloorCon/0层/StoreCaseItemUI(Clone)";
	const string Slot2 = "StoreUI/FloorCon/0层/StoreCaseItemUI(Clone)#2";
	const string Counter = "StoreUI/FrontCon/counterCon/StoreFrontCaseItemUI(Clone)#3/btn";
	const string ListItem = "StoreCaseListUI/panel/itemCon/StoreCaseListItemUI(Clone)";

	static readonly string[] MorePopups = { "ShowRelationLVUPUI/panel/btn_confirm", "ShowSaleLvUPUI/panel/btn_confirm" };

	/// <summary>Game.ClearPopups, also confirming the level-up pop-ups that the open store brings.</summary>
	static void Clear()
	{
		for (int i = 0; i < 50; i++)
		{
			Game.ClearPopups();
			bool clicked = false;
			foreach (string path in MorePopups)
				if (Game.P.Click(path).StartsWith("clicked")) { clicked = true; Game.Wait(0.5f); }
			if (!clicked) return;
		}
	}

	/// <summary>Selects a store object, then taps it again to open its list or info screen.</summary>
	static void Open(string path)
	{
		Game.Click(path);
		Game.Wait(0.5f);
		Game.ClearPopups();
		Game.Click(path);
		Game.Wait(0.5f);
		Game.ClearPopups();
	}

	/// <summary>Out of the store to the furniture street (the tutorial reward that opens "go out" is given).</summary>
	static void GoToCaseSupplier()
	{
		Game.GoOut();
		Game.ClearPopups();
		Game.Click("CityUI/buildingCon/10");
		Game.Wait(1);
		Game.ClearPopups();
		Assert.Equal("家具城", Game.Text("StreetUI/txt_title"));
		Assert.Equal("宜家家具", Game.Text("StreetUI/npcCon/NpcHeadItemUI(Clone)/txt_nickname"));
		Game.Click("StreetUI/npcCon/NpcHeadItemUI(Clone)");
	}

	[Fact]
	public void BuyACaseFromTheFurnitureSupplier()
	{
		Game.NewGame();
		Game.ClearPopups();
		GoToCaseSupplier();
		Assert.Equal("购买设备(1/2)", Game.Text("BuyCaseUI/panel/txt_title"));
		Game.Click("BuyCaseUI/panel/itemCon/BuyCaseItemUI(Clone)#2");
		Assert.Equal("800", Game.Text("BuyCaseUI/panel/btn_buy/txt_price"));
		int money = Game.Mgr.Money;
		Game.Click("BuyCaseUI/panel/btn_buy");

		StoreCaseInfoData sci = Game.Mgr.GetStoreCaseInfoData(2);
		Assert.Equal(money - 800, Game.Mgr.Money);
		Assert.Equal(1, sci.storeCount);
		Assert.True(sci.isNew);
		Game.Wait(2);
		Assert.Equal("获得设备", Game.Text("ShowTipEffUI/txt_title"));
		Assert.Equal("<color=#00deff>双层货架</color>x1", Game.Text("ShowTipEffUI/name/txt_name"));
		Game.Click("ShowTipEffUI/btn");
		Game.Wait(0.5f);
		Assert.True(Game.Shown("BuyCaseUI"));
		Assert.Equal("<color=#ffcc00>1/1件</color>", Game.Text("BuyCaseUI/BuyCaseTipsUI(Clone)/txt_remain"));
		Assert.Equal(Game.Mgr.Money.ToString(), Game.Text("MainUI/txt_cash"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void BuyingPastTheMoneyIsRefused()
	{
		Game.NewGame();
		Game.ClearPopups();
		Game.Mgr.Money = 500;
		GoToCaseSupplier();
		// 双层货架 costs 800: the button is off and the price red.
		Game.Click("BuyCaseUI/panel/itemCon/BuyCaseItemUI(Clone)#2");
		Assert.Equal("BuyCaseUI/panel/btn_buy is not interactable", Game.P.Click("BuyCaseUI/panel/btn_buy"));
		Assert.Equal(Color.red, Game.UI<BuyCaseUI>("BuyCaseUI").transfrom.Find("panel/btn_buy/txt_price").GetComponent<UnityEngine.UI.Text>().color);
		// 普通货架 (300) was affordable when picked; the money spent meanwhile is checked again at the click.
		Game.Click("BuyCaseUI/panel/itemCon/BuyCaseItemUI(Clone)");
		Game.Mgr.Money = 200;
		Game.Click("BuyCaseUI/panel/btn_buy");

		Assert.Equal(200, Game.Mgr.Money);
		Assert.Equal(0, Game.Mgr.GetStoreCaseInfoData(2).storeCount);
		Assert.Equal(1, Game.Mgr.GetStoreCaseInfoData(1).storeCount);
		Assert.False(Game.Shown("ShowTipEffUI"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void PlaceReplaceAndRemoveCasesThatAClerkBuilds()
	{
		Game.NewGame();
		Game.ClearPopups();
		Game.Mgr.GetStoreCaseInfoData(2).storeCount = 2; // bought at the furniture street
		StoreInsideCaseEntityData slot1 = Game.Mgr.GetStoreFloorEtyList()[0].caseEtyList[0];
		StoreInsideCaseEntityData slot2 = Game.Mgr.GetStoreFloorEtyList()[0].caseEtyList[1];

		// Place: an empty slot opens the list of cases in storage.
		Open(Slot2);
		Assert.Equal("剩余:2/2", Game.Text(ListItem + "#2/info/txt_remain"));
		Game.Click(ListItem + "#2");
		Game.Click("StoreCaseListUI/panel/btn_setting");
		Assert.Equal(2, slot2.caseID);
		Assert.True(slot2.IsBuilding);
		Assert.Equal(1, Game.Mgr.GetStoreCaseInfoData(2).RemainCount);

		// Replace: the first shelf's info switches it for the other one (before the first visitors).
		Open(Slot1);
		Game.Click("StoreCaseInfoUI/panel/btnCon/btn_switch");
		Assert.True(Game.Shown("StoreCaseListUI"));
		Game.Click(ListItem + "#2");
		Game.Click("StoreCaseListUI/panel/btn_setting");
		Assert.Equal(2, slot1.caseID);
		Assert.True(slot1.IsBuilding);
		Assert.Equal(1, Game.Mgr.GetStoreCaseInfoData(1).RemainCount);
		Assert.Equal(0, Game.Mgr.GetStoreCaseInfoData(2).RemainCount);

		// The clerk comes and builds both.
		for (int i = 0; i < 300 && (slot1.IsBuilding || slot2.IsBuilding); i++)
		{
			Game.Wait(1);
			Clear();
		}
		Assert.False(slot1.IsBuilding || slot2.IsBuilding);
		Assert.Equal("1层的<color=#00deff>双层货架</color>建造完成！", Game.Text("StoreUI/TipsCon/itemCon/StoreTipsItemUI(Clone)/txt"));
		Assert.Contains("button " + Slot2 + "/propsCon/StoreCaseBoxItemUI(Clone)#4", Game.P.Look("StoreUI"));

		// Remove: the info screen of a built case.
		Open(Slot2);
		Assert.Equal("<color=#00deff>双层货架</color>", Game.Text("StoreCaseInfoUI/panel/pnl_content/txt_name"));
		Game.Click("StoreCaseInfoUI/optionBar/btn_remove");
		Assert.False(slot2.HasCase());
		Assert.False(Game.Shown("StoreCaseInfoUI"));
		Assert.Equal(1, Game.Mgr.GetStoreCaseInfoData(2).RemainCount);
		Assert.DoesNotContain("button " + Slot2 + "/propsCon/StoreCaseBoxItemUI(Clone)", Game.P.Look("StoreUI"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void CasesThatDoNotFitOrAreUsedUpAndTheLastCounterAreRefused()
	{
		Game.NewGame();
		Game.ClearPopups();
		Game.Mgr.GetStoreCaseInfoData(10).storeCount = 2; // one counter in storage

		// Inside slot: the only shelf is used up, a counter is the wrong size.
		Open(Slot2);
		Assert.Equal("剩余:0/1", Game.Text(ListItem + "/info/txt_remain"));
		Assert.Equal("StoreCaseListUI/panel/btn_setting is not interactable", Game.P.Click("StoreCaseListUI/panel/btn_setting"));
		Game.Click("StoreCaseListUI/btnCon/btn_type3");
		Assert.Equal("剩余:1/2", Game.Text(ListItem + "/info/txt_remain"));
		Assert.Equal("StoreCaseListUI/panel/btn_setting is not interactable", Game.P.Click("StoreCaseListUI/panel/btn_setting"));
		Game.Click("StoreCaseListUI/optionBar/btn_back");
		Assert.False(Game.Mgr.GetStoreFloorEtyList()[0].caseEtyList[1].HasCase());

		// The last counter can be neither removed nor switched.
		Game.Click("StoreUI/optionBar/btn_back");
		Open(Counter);
		Assert.Equal("<color=#00ff00>收银台</color>", Game.Text("StoreCaseInfoUI/panel/pnl_content/txt_name"));
		Assert.Equal("StoreCaseInfoUI/optionBar/btn_remove is not interactable", Game.P.Click("StoreCaseInfoUI/optionBar/btn_remove"));
		Assert.Equal("StoreCaseInfoUI/panel/btnCon/btn_switch is not interactable", Game.P.Click("StoreCaseInfoUI/panel/btnCon/btn_switch"));
		Assert.Equal(10, Game.Mgr.GetStoreFrontCaseEtyList()[2].caseID);
		// A shelf's info after it still offers both.
		Game.Click("StoreCaseInfoUI/optionBar/btn_back");
		Game.Click("StoreUI/optionBar/btn_back");
		Open(Slot1);
		Assert.Contains("button StoreCaseInfoUI/optionBar/btn_remove", Game.P.Look("StoreCaseInfoUI"));
		Assert.Contains("button StoreCaseInfoUI/panel/btnCon/btn_switch", Game.P.Look("StoreCaseInfoUI"));

		// The stocked shelf removed in the open store while a visitor still means to shop at it:
		// he shops elsewhere or leaves, and the day runs on to 23:00.
		Game.Click("StoreCaseInfoUI/optionBar/btn_back");
		Game.Click("StoreUI/optionBar/btn_back");
		var boxes = ((SCBaseShelfFunctionData)Game.Mgr.GetStoreFloorEtyList()[0].caseEtyList[0].function).boxList;
		StoreVisitorEntityData visitor = null;
		for (int i = 0; i < 600 && visitor == null; i++)
		{
			Clear();
			Game.Wait(0.1f);
			visitor = Game.Store.existenceVisitor.Find(v => v.targetDic != null && boxes.Exists(v.targetDic.ContainsKey));
		}
		Open(Slot1);
		Game.Click("StoreCaseInfoUI/optionBar/btn_remove");
		Game.Click("StoreUI/optionBar/btn_back");
		for (int i = 0; i < 200 && Game.Mgr.GetCurrHour() < 23; i++)
		{
			Clear();
			Game.Wait(1);
		}
		Assert.Equal("23:00", Game.Mgr.GetCurrTime());
		Assert.DoesNotContain(visitor, Game.Store.existenceVisitor);
		Game.AssertNoErrors();
	}

	[Fact]
	public void InspectACaseAProductAndTheComboDictionary()
	{
		Game.NewGame();
		Game.ClearPopups();

		// The first shelf.
		Open(Slot1);
		Assert.Equal("<color=#00ff00>普通货架</color>", Game.Text("StoreCaseInfoUI/panel/pnl_content/txt_name"));
		Assert.Equal("5", Game.Text("StoreCaseInfoUI/panel/pnl_content/statCon/stat_salary/txt_price"));
		Assert.Equal("10", Game.Text("StoreCaseInfoUI/panel/pnl_content/statCon/stat_stock/txt_content"));
		Assert.Equal("最常见的货架，可以摆放3种商品。", Game.Text("StoreCaseInfoUI/panel/pnl_content/statCon2/stat_desc/txt_content"));
		Game.Click("StoreCaseInfoUI/optionBar/btn_back");
		Assert.False(Game.Shown("StoreCaseInfoUI"));

		// The tissues on its second box.
		Open(Slot1 + "/propsCon/StoreCaseBoxItemUI(Clone)#2");
		Assert.Equal("<color=#00ff00>纸巾</color>", Game.Text("StorePropsInfoUI/panel/txt_propsName"));
		Assert.Equal("7", Game.Text("StorePropsInfoUI/panel/stat_sellPrice/txt_content"));
		Assert.Equal("3", Game.Text("StorePropsInfoUI/panel/stat_buyPrice/txt_content"));
		Assert.Equal("5/10 件", Game.Text("StorePropsInfoUI/panel/stat_onCaseNum/txt_content"));
		Assert.Equal("<color=#00ff00>0/2</color>", Game.Text("StorePropsInfoUI/panel/stat_combo/txt_content"));

		// Its two combos; the partners not signed yet stay hidden.
		Game.Click("StorePropsInfoUI/optionBar/btn_combo");
		Assert.True(Game.Shown("PropsComboDicUI"));
		Assert.False(Game.Shown("StorePropsInfoUI"));
		Assert.Equal("组合列表", Game.Text("PropsComboDicUI/panel/txt_title"));
		string item = "PropsComboDicUI/panel/itemCon/PropsComboDicItemUI(Clone)";
		Assert.Equal("<color=#00ff00>纸巾</color>", Game.Text(item + "/itemCon/comboItem1/txt_name"));
		Assert.Equal("???", Game.Text(item + "/itemCon/comboItem2/txt_name"));
		Assert.Equal("<color=#00ff00>矿泉水</color>", Game.Text(item + "#2/itemCon/comboItem1/txt_name"));
		Assert.Equal("???", Game.Text(item + "#2/effect/txt_effect"));
		Game.Click("PropsComboDicUI/optionBar/btn_back");
		Assert.True(Game.Shown("StorePropsInfoUI"));
		Game.AssertNoErrors();
	}
}
