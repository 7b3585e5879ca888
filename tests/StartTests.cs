using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewGameFromLoginOpensTheStore()
	{
		Game.NewGame();

		Assert.True(Game.Shown("StoreUI"));
		Assert.True(Game.Shown("MainUI"));
		// The first tutorial talk is up and holds the clock at the opening hour.
		Assert.True(Game.Shown("ConversationUI"));
		Assert.False(Game.Shown("LoginUI"));
		Assert.Equal("1/3", Game.Text("MainUI/txt_clerk"));
		Assert.Equal(Game.Mgr.Money.ToString(), Game.Text("MainUI/txt_cash"));
		Assert.Single(Game.Mgr.GetClerkDic());
		Assert.Equal(5, Game.Mgr.GetStorePropsInfoData(1).storeCount);
		Assert.Equal(5, Game.Mgr.GetStorePropsInfoData(2).storeCount);
	}
}
