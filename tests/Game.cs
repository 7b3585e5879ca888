using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using Xunit;

// The singletons live as long as the process: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the player runs it: booted once through the main behaviour, then driven by clicks
/// and frames. Each test starts its own new game.
/// </summary>
public static class Game
{
	static Player player;

	public static Player P
	{
		get
		{
			if (player == null)
			{
				player = new Player();
				player.Boot();
			}
			return player;
		}
	}

	public static GameManager Mgr { get { return BaseSingle<GameManager>.GetInstance(); } }
	public static MyStoreManager Store { get { return BaseSingle<MyStoreManager>.GetInstance(); } }

	/// <summary>Back to the login screen the way the day-15 end goes, then a new game from its buttons.</summary>
	public static void NewGame()
	{
		if (!Shown("LoginUI"))
		{
			StoreUI storeUI = UI<StoreUI>("StoreUI");
			if (storeUI != null && storeUI.isShow)
			{
				storeUI.StopStore();
				storeUI.CleanStoreData();
			}
			foreach (string name in P.Ui()) BaseSingle<UIManager>.GetInstance().HideUI(name);
			EventData eda = new EventData("ENTER_SCENE");
			eda.SetParameter("name", "Login");
			eda.Send();
			eda.CleanUp();
			P.Frames(1);
		}
		Click("LoginUI/btn_start");
		Click("LoginUI/selectMode/btn_normal");
		P.Frames(5);
	}

	public static void Wait(float seconds) { P.Frames(seconds); }

	public static bool Shown(string screen) { return P.Ui().Contains(screen); }

	public static T UI<T>(string name) where T : BaseUI
	{
		return BaseSingle<UIManager>.GetInstance().GetUIByName(name) as T;
	}

	public static void Click(string path)
	{
		string r = P.Click(path);
		Assert.True(r.StartsWith("clicked"), r);
	}

	/// <summary>The text at PATH (first segment the screen), as `look` prints it.</summary>
	public static string Text(string path)
	{
		string screen = path.Split('/')[0];
		foreach (string line in P.Look(screen))
			if (line.StartsWith("text   " + path + " = ")) return line.Substring(("text   " + path + " = ").Length);
		return null;
	}

	/// <summary>Clicks through the tutorial talks and guide pop-ups until none is shown.</summary>
	public static void SkipTalks()
	{
		for (int i = 0; i < 200 && Shown("ConversationUI"); i++)
		{
			P.Click("ConversationUI/UI_mask");
			P.Frames(0.5f);
		}
	}
}
