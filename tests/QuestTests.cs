using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Feedback quests, a visitor's task played as a mini-game and its reward.</summary>
public class QuestTests
{
	/// <summary>The object at PATH under the shown screens (first segment the screen), active or not.</summary>
	public static Transform Node(string path)
	{
		string[] parts = path.Split('/');
		Transform t = Game.P.Screens().Find(s => s.name == parts[0]);
		for (int i = 1; i < parts.Length && t != null; i++)
		{
			Transform next = null;
			for (int j = 0; j < t.childCount && next == null; j++)
				if (t.GetChild(j).name == parts[i]) next = t.GetChild(j);
			t = next;
		}
		return t;
	}

	public static List<Transform> Children(string path)
	{
		Transform t = Node(path);
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++) list.Add(t.GetChild(i));
		return list;
	}

	static Vector2 Pos(string path) { return ((RectTransform)Node(path)).anchoredPosition; }

	/// <summary>The sprite names of the active images under SCREEN, by path, as `look` prints them.</summary>
	static Dictionary<string, string> Images(string screen)
	{
		Dictionary<string, string> images = new Dictionary<string, string>();
		foreach (string line in Game.P.Look(screen))
			if (line.StartsWith("image  ")) images[line.Substring(7, line.IndexOf(" = ") - 7)] = line.Substring(line.IndexOf(" = ") + 3, line.LastIndexOf(" at ") - line.IndexOf(" = ") - 3);
		return images;
	}

	/// <summary>Opens the quest tab of the feedback sheet from the main screen.</summary>
	static void OpenQuests()
	{
		Game.Click("MainUI/btn_feedback");
		Game.Wait(1);
		Game.Click("FeedbackUI/Panel/btn_quest");
	}

	/// <summary>The quest rows shown: visitor name and task text.</summary>
	static List<string> Rows()
	{
		List<string> rows = new List<string>();
		foreach (string line in Game.P.Look("FeedbackUI"))
			if (line.Contains("/txt_name = ")) rows.Add(line.Substring(line.IndexOf(" = ") + 3));
			else if (line.Contains("/txt_desc = ")) rows[rows.Count - 1] += " " + line.Substring(line.IndexOf(" = ") + 3);
		return rows;
	}

	/// <summary>Clicks "start" on the quest row of that visitor, then through the rules and the start count.</summary>
	static void StartQuest(string visitor)
	{
		foreach (string line in Game.P.Look("FeedbackUI"))
			if (line.Contains("/txt_name = ") && line.Contains(visitor))
				Game.Click(line.Substring(7, line.IndexOf("/txt_name") - 7) + "/btn_start");
		Game.Wait(0.5f);
		Game.P.Click("MiniGameRuleUI/panel/btn");
		Game.Wait(3f);
	}

	/// <summary>Waits out the result ("win"/"lose"), confirms the queued talks and pop-ups until the
	/// quest panel is back; returns what was shown.</summary>
	static List<string> Finish()
	{
		for (int i = 0; i < 900 && !Game.Shown("ShowMiniGameResaultUI"); i++) Game.P.Frames(0);
		List<string> seen = new List<string> { Node("ShowMiniGameResaultUI/bg/win").gameObject.activeSelf ? "win" : "lose" };
		for (int i = 0; i < 40 && (i < 2 || !Node("FeedbackUI/Panel").gameObject.activeSelf); i++)
		{
			Game.Wait(0.5f);
			foreach (string screen in new[] { "ConversationUI", "ShowTaskSuccess", "ShowTaskFail", "VisitorDictUI", "ShowTipEffUI" })
				if (Game.Shown(screen))
				{
					List<string> shown = Game.P.Look(screen).FindAll(l => l.StartsWith("text") && !l.Contains("txt_content"));
					shown = shown.ConvertAll(l => l.Substring(l.IndexOf(" = ") + 3));
					shown.Insert(0, screen);
					seen.AddRange(shown.FindAll(s => !seen.Contains(s)));
				}
			Game.P.Click("VisitorDictUI/panel/btn_confirm");
			Game.ClearPopups();
		}
		return seen;
	}

	// 打架: presses, round after round, the button of each thief in the row as `look` shows it (a copy
	// of passItemUI N); returns the number of rows.
	static int PlayFight()
	{
		string panel = "MiniGameUI_type3/Panel/Panel/";
		int rounds = 0;
		for (; !Game.Shown("ShowMiniGameResaultUI"); rounds++)
		{
			foreach (string path in Images("MiniGameUI_type3").Keys)
				if (path.Contains("/passCon/passItemUI")) Game.Click(panel + "btn_" + path.Substring(path.IndexOf("passItemUI") + 10, 1));
			Game.Wait(0.7f);
		}
		return rounds;
	}

	// 打地鼠 (send leaflets): taps a slot when its icon has stopped (shown in white) on the target.
	static void PlayLeaflets(string target)
	{
		string panel = "MiniGameUI_type4/Panel/Panel/";
		while (!Game.Shown("ShowMiniGameResaultUI"))
		{
			for (int i = 1; i <= 3; i++)
				foreach (Transform icon in Children(panel + "item" + i))
				{
					Image img = icon.GetComponent<Image>();
					if (icon.name != "fail" && ((RectTransform)icon).anchoredPosition.y == 0 && img.color == Color.white && img.sprite.name == target)
						Game.P.Click(panel + "btn_" + i);
				}
			Game.P.Frames(0);
		}
	}

	// 翻牌: remembers the nine cards `look` shows, then picks the one each question asks for.
	static void PlayCards()
	{
		string panel = "MiniGameUI_type5/Panel/Panel/";
		// The cards turn up one by one.
		List<string> cards = new List<string>();
		for (int i = 0; i < 300 && cards.Count < 9; i++)
		{
			Game.P.Frames(0);
			cards = Images("MiniGameUI_type5").Where(p => p.Key.Contains("/part1/tileCon/") && p.Key.EndsWith("/obj/img_icon")).Select(p => p.Value).ToList();
		}
		while (!Game.Shown("ShowMiniGameResaultUI"))
		{
			Game.Wait(0.5f);
			if (!Node(panel + "part2").gameObject.activeSelf || !Node(panel + "btn_1").GetComponent<Button>().interactable) continue;
			string ask = Game.Text(panel + "part2/txt_desc");
			Dictionary<string, string> images = Images("MiniGameUI_type5");
			for (int i = 1; i <= 3; i++)
			{
				int n = cards.FindAll(c => c == images[panel + "part2/miniGame5Item" + i + "/obj/img_icon"]).Count;
				if (ask.Contains("没有出现过") ? n == 0 : ask.Contains("重复出现") ? n == 2 : n > 0)
				{
					Game.Click(panel + "btn_" + i);
					break;
				}
			}
		}
	}

	[Fact]
	public void QuestMiniGamesWonPayTheirRewards()
	{
		Game.NewGame();
		Game.ClearPopups();
		// The visitors' feedback reaches their first tasks.
		for (int id = 1; id <= 4; id++) Game.Mgr.GetStoreVisitorInfoData(id).AddFeedback(3);
		int money = Game.Mgr.Money;
		int benches = Game.Mgr.GetStoreCaseInfoData(102).storeCount;
		OpenQuests();
		Assert.Equal("4", Game.Text("FeedbackUI/Panel/btn_quest/redDot/txt_num"));

		StartQuest("小学生");
		Game.WinBargain();
		Assert.Equal(new List<string> { "win", "ConversationUI", "小学生", "顾客", "ShowTaskSuccess", "200" }, Finish());
		Assert.Equal(money + 200, Game.Mgr.Money);
		// Its next task waits for more feedback: the row is gone.
		Assert.Equal("3", Game.Text("FeedbackUI/Panel/btn_quest/redDot/txt_num"));
		Assert.DoesNotContain(Rows(), r => r.Contains("小学生"));

		// Seeded so that the first draw, the rounds, takes the low end: two rows from the round
		// range 2^4; from the icon range 3^5 it would be three.
		UnityEngine.Random.InitState(1);
		StartQuest("白领姐姐");
		Assert.Equal(2, PlayFight());
		List<string> seen = Finish();
		Assert.Equal("win", seen[0]);
		Assert.Contains("<color=#00deff>休息长椅</color>×1", seen);
		Assert.Contains("获得设备", seen);
		Assert.Equal(benches + 1, Game.Mgr.GetStoreCaseInfoData(102).storeCount);
		Assert.True(Game.Mgr.GetStoreCaseInfoData(102).isNew);

		StartQuest("大叔");
		PlayLeaflets("1");
		seen = Finish();
		Assert.Equal("win", seen[0]);
		Assert.Contains("大叔的顾客图鉴已解锁", seen);
		Assert.Contains("喜欢买饮料和数码产品。", seen);
		Assert.True(Game.Mgr.GetStoreVisitorInfoData(4).isGet);
		Assert.Equal(new List<string> { "<color=#00ff00>老大爷</color> 陪老大爷钓鱼。" }, Rows());

		// More feedback opens the schoolboy's second task.
		Game.Click("FeedbackUI/Panel/btn_confirm");
		Game.Wait(1);
		Game.Mgr.GetStoreVisitorInfoData(1).AddFeedback(7);
		OpenQuests();
		Assert.Contains("<color=#00ff00>小学生</color> 和小学生玩翻牌游戏。", Rows());
		StartQuest("小学生");
		PlayCards();
		seen = Finish();
		Assert.Equal("win", seen[0]);
		Assert.Contains("小学生从", seen);
		Assert.Equal(2, Game.Mgr.GetStoreVisitorInfoData(1).level);
		Assert.Empty(Game.Mgr.GetStoreVisitorInfoData(1).taskList);
		Game.AssertNoErrors();
	}

	[Fact]
	public void OnlyTheFirstOpenTaskPlaysAndALostGamePaysNothing()
	{
		Game.NewGame();
		Game.ClearPopups();
		// The schoolboy's feedback passes both his tasks' marks, the office lady's stays below her first.
		Game.Mgr.GetStoreVisitorInfoData(1).AddFeedback(10);
		Game.Mgr.GetStoreVisitorInfoData(2).AddFeedback(3);
		Game.Mgr.GetStoreVisitorInfoData(3).AddFeedback(2);
		int coin = Game.Mgr.Coin;
		OpenQuests();
		Assert.Equal(new List<string> { "<color=#00ff00>小学生</color> 帮小学生砍价买零食。", "<color=#00ff00>老大爷</color> 陪老大爷钓鱼。" }, Rows());
		Assert.Equal(3, Game.Mgr.GetStoreVisitorInfoData(1).feedback);

		// 上下浮标: holding the button raises the marker, letting go drops it; time runs out.
		StartQuest("老大爷");
		string peddle = "MiniGameUI_type2/Panel/Panel/sld_peddle/img_peddle", target = "MiniGameUI_type2/Panel/Panel/sld_peddle/img_target";
		float y = Pos(peddle).y;
		Assert.Equal("pressed MiniGameUI_type2/Panel/btn_anli", Game.P.Run("press MiniGameUI_type2/Panel/btn_anli")[0]);
		Game.Wait(0.5f);
		Assert.True(Pos(peddle).y > y + 90);
		Game.P.Run("release MiniGameUI_type2/Panel/btn_anli");
		Game.Wait(0.5f);
		Assert.True(Pos(peddle).y < y + 30);
		List<string> seen = Finish();
		Assert.Equal("lose", seen[0]);
		Assert.Contains("ShowTaskFail", seen);
		Assert.DoesNotContain("ShowTaskSuccess", seen);
		Assert.Equal(coin, Game.Mgr.Coin);
		Assert.Equal(2, Game.Mgr.GetStoreVisitorInfoData(2).taskList[0].id);
		Assert.Equal("2", Game.Text("FeedbackUI/Panel/btn_quest/redDot/txt_num"));
		Assert.Contains("<color=#00ff00>老大爷</color> 陪老大爷钓鱼。", Rows());

		// Played again, the marker held over the drifting target: won, and the task's 5 coins paid.
		StartQuest("老大爷");
		for (int i = 0; i < 900 && !Game.Shown("ShowMiniGameResaultUI"); i++)
		{
			Game.P.Run((Pos(peddle).y < Pos(target).y ? "press" : "release") + " MiniGameUI_type2/Panel/btn_anli");
			Game.P.Frames(0);
		}
		seen = Finish();
		Assert.Equal("win", seen[0]);
		Assert.Contains("ShowTaskSuccess", seen);
		Assert.Equal(coin + 5, Game.Mgr.Coin);
		Assert.DoesNotContain(Rows(), r => r.Contains("老大爷"));
		Game.AssertNoErrors();
	}
}
