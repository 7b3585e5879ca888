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

	[Fact]
	public void QueuedNoticesShowOneAfterAnother()
	{
		Game.NewGame();
		Game.ClearPopups();
		// Three new cases queued at once (as a mission or a quest reward queues them) each show in turn.
		for (int i = 0; i < 3; i++)
		{
			EventData e = new EventData("ADD_GAME_FUNCTION_BUFFER");
			e.SetParameter("type", GameFunctionBufferType.newCase);
			e.SetParameter("caseVO", BaseSingle<ConfigManager>.GetInstance().GetCaseVO(1));
			e.Send();
		}
		for (int i = 0; i < 3; i++)
		{
			Game.Wait(2);
			Game.Click("ShowTipEffUI/btn");
		}
		Game.Wait(2);
		Assert.False(Game.Shown("ShowTipEffUI"));
		Game.AssertNoErrors();
	}
}
