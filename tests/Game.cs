using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using Xunit;
using Xunit.Abstractions;

// The singletons live as long as the process: the tests run one at a time, in a fixed order.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("ByNameOrderer", "Tests")]

public class ByNameOrderer : ITestCollectionOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		List<ITestCollection> list = new List<ITestCollection>(collections);
		list.Sort((a, b) => string.CompareOrdinal(a.DisplayName, b.DisplayName));
		return list;
	}
}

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
				// The engine stand-in prints the game's exceptions on standard error and goes on.
				System.Console.SetError(Errors);
				UnityEngine.Random.InitState(0);
				player = new Player();
				player.Boot();
			}
			return player;
		}
	}

	/// <summary>What the game's frames threw since the last new game.</summary>
	public static readonly System.IO.StringWriter Errors = new System.IO.StringWriter();

	public static void AssertNoErrors()
	{
		Assert.Equal("", Errors.ToString());
	}

	public static GameManager Mgr { get { return BaseSingle<GameManager>.GetInstance(); } }
	public static MyStoreManager Store { get { return BaseSingle<MyStoreManager>.GetInstance(); } }

	/// <summary>
	/// Back to the login screen the way the day-15 end goes (StoreUI.WaitToOpenStore), with the
	/// pop-up queue left idle as it is there, then a new game from the login buttons.
	/// </summary>
	public static void NewGame(int seed = 1)
	{
		// The login scenery draws from Random too: seeded before the scene is entered.
		UnityEngine.Random.InitState(seed);
		if (!Shown("LoginUI"))
		{
			// Nothing queued runs on when the pop-ups close; the store is closed as at night.
			object buffer = GameFunctionBufferExecuteController.GetInstance();
			Field(buffer, "eventBuffer").SetValue(buffer, new List<EventData>());
			Field(buffer, "isRunner").SetValue(buffer, false);
			StoreUI storeUI = UI<StoreUI>("StoreUI");
			storeUI.CloseStore();
			storeUI.StopStore();
			storeUI.CleanStoreData();
			foreach (string name in P.Ui()) BaseSingle<UIManager>.GetInstance().HideUI(name);
			ConversationUI.OnComplete.RemoveAllListener();
			EventData eda = new EventData("ENTER_SCENE");
			eda.SetParameter("name", "Login");
			eda.Send();
			eda.CleanUp();
			P.Frames(1);
		}
		Errors.GetStringBuilder().Clear();
		Click("LoginUI/btn_start");
		Click("LoginUI/selectMode/btn_normal");
		P.Frames(5);
	}

	static System.Reflection.FieldInfo Field(object o, string name)
	{
		return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
	}

	/// <summary>The confirm button of each pop-up that the game queues on its own.</summary>
	static readonly string[] PopupButtons = {
		"ConversationUI/UI_mask", "ShowGuideTipsUI/panel/btn_confirm", "ShowTipEffUI/btn",
		"ShowNewVisitorUI/panel/btn_confirm", "ShowTipGuideDoneUI/panel/btn", "ShowNewSceneUI/panel/btn_confirm",
	};

	/// <summary>Confirms the pop-ups the game shows on its own (talks, tips, rewards) until none is left.</summary>
	public static void ClearPopups()
	{
		for (int i = 0; i < 300; i++)
		{
			bool clicked = false;
			foreach (string path in PopupButtons)
				if (P.Click(path).StartsWith("clicked"))
				{
					clicked = true;
					break;
				}
			if (!clicked) return;
			P.Frames(0.5f);
		}
	}

	public static void Wait(float seconds) { P.Frames(seconds); }

	/// <summary>Wins the bargaining mini-game (type 1): bargains when the bouncing line stands in the target.</summary>
	public static void WinBargain()
	{
		Transform bar = UI<MiniGameUI_type1>("MiniGameUI_type1").transfrom.Find("Panel/Panel/sld_bargain");
		RectTransform line = (RectTransform)bar.Find("img_line"), target = (RectTransform)bar.Find("img_target");
		for (int i = 0; i < 300 && Mathf.Abs(line.anchoredPosition.x - target.anchoredPosition.x) >= target.sizeDelta.x * 0.25f; i++)
			P.Frames(0);
		Click("MiniGameUI_type1/Panel/btn_bargain");
	}

	/// <summary>Setup: opens the go-out function as the first guide's reward does, and goes out to the city.</summary>
	public static void GoOut()
	{
		Mgr.AddGameFunction(GameFunctionType.外出);
		BaseSingle<EventManager>.GetInstance().Send("REFRESH_GAME_FUNCTION");
		Click("StoreUI/btnCon/btn_goOut");
		Wait(1);
	}

	public static bool Shown(string screen) { return P.Ui().Contains(screen); }

	/// <summary>The shown screens are these, in any order (a layer's order follows the first show).</summary>
	public static void AssertScreens(params string[] screens)
	{
		List<string> shown = P.Ui();
		shown.Sort(System.StringComparer.Ordinal);
		System.Array.Sort(screens, System.StringComparer.Ordinal);
		Assert.Equal(screens, shown);
	}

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
}
