using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The clerks' work as the dispatcher hands it out.</summary>
public class ClerkWorkTests
{
	/// <summary>The existing child named so (Find on a placeholder would create it).</summary>
	static Transform Child(Transform t, string name)
	{
		for (int i = 0; t != null && i < t.childCount; i++)
			if (t.GetChild(i).name == name) return t.GetChild(i);
		return null;
	}

	[Fact]
	public void ATiredClerkRestsInTheLounge()
	{
		Game.NewGame();
		GoodsTests.Clear();
		// Setup: a staff lounge in storage (bought as in CaseTests), and the clerk's stamina
		// all but spent in its own data (tired is hp 0).
		Game.Mgr.GetStoreCaseInfoData(6).storeCount = 1;
		StoreClerkEntity clerk = GoodsTests.Clerk();
		clerk.data.hp = 1;
		GoodsTests.PlaceCase(2, 2, 1);
		StoreInsideCaseEntityData lounge = Game.Mgr.GetStoreFloorEtyList()[0].caseEtyList[1];
		Assert.Equal(6, lounge.caseID);

		// The work spends the rest; with no lounge built yet the tired clerk works on.
		bool restedEarly = false;
		Assert.True(GoodsTests.WaitFor(() => {
			restedEarly |= !lounge.IsActivity && clerk.GetCurrBehaviorType() == StoreClerkBehaviorType.tired;
			return clerk.GetCurrBehaviorType() == StoreClerkBehaviorType.tired;
		}, 200));
		Assert.False(restedEarly);

		// Once the lounge is built the tired clerk stops, the tired mark over its head and the
		// secretary says so; then it goes to rest in the lounge: its seat shows the clerk's head
		// and the clerk is not drawn.
		System.Collections.Generic.List<string> talks = new System.Collections.Generic.List<string>();
		Assert.True(GoodsTests.WaitFor(() => Game.Shown("ConversationUI"), 2));
		for (int i = 0; i < 20 && Game.Shown("ConversationUI"); i++)
		{
			Game.P.Click("ConversationUI/UI_mask");
			Game.Wait(0.2f);
			talks.Add(Game.Text("ConversationUI/content/txt_content"));
		}
		Assert.Contains("店员累坏了，需要休息一下。", talks);
		Assert.True(lounge.IsActivity);
		Assert.True(clerk.data.IsTired);
		Assert.NotNull(Child(clerk.transform, "TipsTired(Clone)"));
		Assert.True(GoodsTests.WaitFor(() => clerk.GetCurrBehaviorType() == StoreClerkBehaviorType.rest && !clerk.assets.gameObject.activeSelf, 30));
		Transform seat = Child(Child(lounge.itemUI.transfrom, "StoreCaseVisitorSlotUI(Clone)"), "StoreCaseVisitorSlotItemUI(Clone)");
		Assert.Equal(clerk.data.headAssets, seat.GetComponentInChildren<Image>().sprite.name);
		Assert.Null(Child(clerk.transform, "TipsTired(Clone)"));

		// Rested: the stamina is back and the clerk goes back to work.
		Assert.True(GoodsTests.WaitFor(() => clerk.GetCurrBehaviorType() != StoreClerkBehaviorType.rest, 30));
		Assert.Equal(100, clerk.data.hp);
		Assert.True(clerk.assets.gameObject.activeSelf);
		Assert.False(seat.gameObject.activeSelf);
		Game.AssertNoErrors();
	}
}
