using UnityEngine;
using Xunit;

/// <summary>
/// Hiring on the street and from résumés, a clerk's profile, pay and firing,
/// missions from the station, and the clerks' stamina, mood and pay demands.
/// </summary>
public class StaffTests
{
	static readonly string[] StoreScreens = { "StoreUI", "MainUI", "GuideUI" };

	/// <summary>Waits (up to 10 s) until the button at PATH can be clicked, then clicks it.</summary>
	static void Confirm(string path)
	{
		string r = "";
		for (int i = 0; i < 20 && !(r = Game.P.Click(path)).StartsWith("clicked"); i++) Game.Wait(0.5f);
		Assert.StartsWith("clicked", r);
		Game.Wait(1);
	}

	/// <summary>Confirms one pop-up the game shows on its own (a talk, or a screen's btn_confirm / btn).</summary>
	static bool ConfirmOne()
	{
		foreach (string screen in Game.P.Ui())
		{
			if (System.Array.IndexOf(StoreScreens, screen) >= 0) continue;
			if (screen == "ConversationUI") return Game.P.Click("ConversationUI/UI_mask").StartsWith("clicked");
			foreach (string line in Game.P.Look(screen))
				if (line.StartsWith("button ") && (line.EndsWith("/btn_confirm") || line.EndsWith("/btn")))
					return Game.P.Click(line.Substring(7)).StartsWith("clicked");
		}
		return false;
	}

	/// <summary>Lets the store run, confirming its pop-ups, until DONE holds.</summary>
	static void RunUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 800 && !done(); i++) Game.Wait(ConfirmOne() ? 0.5f : 1);
		Assert.True(done(), "never came: " + string.Join(",", Game.P.Ui()) + " " + Game.Mgr.GetCurrTime() + "\n" + Game.Errors);
		Game.Wait(1);
	}

	static bool Talk(string text) { return Game.Shown("ConversationUI") && Game.Text("ConversationUI/content/txt_content").Contains(text); }

	/// <summary>A new game, at the street of job seekers (scene 101).</summary>
	static void ToJobMarket()
	{
		Game.NewGame();
		Game.ClearPopups();
		Game.GoOut();
		Game.Click("CityUI/buildingCon/101");
		Game.Wait(1);
		Game.ClearPopups();
	}

	/// <summary>Signs with the interviewed seeker: the bargaining game (type 1) is won by stopping the line inside the target, lost by letting the time run out.</summary>
	static void Bargain(bool win)
	{
		Game.Click("InterviewUI/btn_sign");
		Game.Wait(1);
		Assert.True(Game.Shown("MiniGameUI_type1"));
		Assert.False(Game.Shown("InterviewUI"));
		if (Game.Shown("MiniGameRuleUI")) Game.Click("MiniGameRuleUI/panel/btn");
		Game.Wait(3.5f);
		if (win) Game.WinBargain();
		Game.Wait(win ? 2 : 12);
		Assert.False(Game.Shown("MiniGameUI_type1"));
	}

	/// <summary>Setup: a second clerk joins the store, as a hire does (AddNewClerk, GET_NEW_CLERK).</summary>
	public static ClerkData AddClerk()
	{
		ClerkData cDA = ClerkFormulaUtility.CreateClerkDataWithEduType(2);
		cDA.bodyAssets = "mb1";
		Game.Mgr.AddNewClerk(cDA);
		EventData e = new EventData("GET_NEW_CLERK");
		e.SetParameter("clerkDA", cDA);
		e.Send();
		e.CleanUp();
		Game.Wait(1);
		Game.ClearPopups();
		return cDA;
	}

	static int StoredCases()
	{
		int n = 0;
		foreach (StoreCaseInfoData c in Game.Mgr.GetStoreCaseInfoDic().Values) n += c.storeCount;
		return n;
	}

	static int Heads() { return Game.P.Look("StreetUI").FindAll(l => l.Contains("/txt_nickname = ")).Count; }

	[Fact]
	public void HireAJobSeekerOnTheStreet()
	{
		ToJobMarket();
		int seekers = Game.Mgr.GetOutClerkList().Count, heads = Heads();
		string name = Game.Text("StreetUI/npcCon/NpcHeadItemUI(Clone)/txt_nickname");
		Game.Click("StreetUI/npcCon/NpcHeadItemUI(Clone)");
		Game.Wait(1);
		Assert.Equal(name, Game.Text("InterviewUI/panel/txt_name"));
		string salary = Game.Text("InterviewUI/panel/txt_salary");

		Bargain(true);
		Assert.Equal("新员工", Game.Text("ShowTipEffUI/txt_title"));
		Assert.Equal(name, Game.Text("ShowTipEffUI/item/NpcHeadItemUI(Clone)/txt_nickname"));
		Confirm("ShowTipEffUI/btn");
		Assert.True(Talk("老板，以后请多多关照！") || Talk("太好了，我一定好好干！"));
		Game.ClearPopups();

		ClerkData hired = Game.Mgr.GetClerk(1);
		Assert.Equal(name, hired.ColorName);
		Assert.Equal(salary, hired.salary.ToString());
		Assert.Equal(2, Game.Mgr.GetClerkDic().Count);
		Assert.Equal("2/3", Game.Text("MainUI/txt_clerk"));
		// The seeker leaves the pool and the street.
		Assert.Equal(seekers - 1, Game.Mgr.GetOutClerkList().Count);
		Assert.DoesNotContain(hired, Game.Mgr.GetOutClerkList());
		Assert.Equal(heads - 1, Heads());
		Game.AssertNoErrors();
	}

	[Fact]
	public void ASeekerIsNotHiredWhenTheBargainFailsOrNoStaffSlotIsFree()
	{
		ToJobMarket();
		int seekers = Game.Mgr.GetOutClerkList().Count;
		Game.Click("StreetUI/npcCon/NpcHeadItemUI(Clone)");
		Game.Wait(1);
		// The time runs out: the seeker declines and stays on the street.
		Bargain(false);
		Assert.True(Talk("这个工资……我还是再考虑一下吧。") || Talk("不好意思，我觉得不太合适。"));
		Game.ClearPopups();
		Assert.Single(Game.Mgr.GetClerkDic());
		Assert.Equal(seekers, Game.Mgr.GetOutClerkList().Count);

		// Every staff slot taken: signing is refused.
		Game.Mgr.MaxClerkCount = 1;
		Game.Click("StreetUI/npcCon/NpcHeadItemUI(Clone)#2");
		Game.Wait(1);
		Assert.Equal("InterviewUI/btn_sign is not interactable", Game.P.Click("InterviewUI/btn_sign"));
		Game.Wait(1);
		Assert.False(Game.Shown("MiniGameUI_type1"));
		Assert.Single(Game.Mgr.GetClerkDic());
		Assert.Equal("1/1", Game.Text("MainUI/txt_clerk"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void HireFromAStackOfResumes()
	{
		Game.NewGame();
		Game.ClearPopups();
		// Setup: a résumé queued as a successful talent-hunting mission (挖掘优秀人才) queues it.
		ClerkData cDA = ClerkFormulaUtility.CreateClerkDataWithEduType(3);
		EventData e = new EventData("ADD_GAME_FUNCTION_BUFFER");
		e.SetParameter("type", GameFunctionBufferType.newClerk);
		e.SetParameter("clerkDA", cDA);
		e.Send();
		Game.Wait(1);

		Assert.Equal("求职简历(1/1)", Game.Text("RecruitInterviewUI/panel/txt_title"));
		Assert.Equal(cDA.ColorName, Game.Text("RecruitInterviewUI/panel/txt_name"));
		Assert.Equal(cDA.salary.ToString(), Game.Text("RecruitInterviewUI/panel/txt_salary"));
		Assert.Contains("物流", Game.Text("RecruitInterviewUI/panel/item/txt_edu"));
		Game.Click("RecruitInterviewUI/btn_sign");
		Game.Wait(1);
		Assert.Equal(cDA.name, Game.Text("ConversationUI/content/txt_name"));
		Game.ClearPopups();

		Assert.False(Game.Shown("RecruitInterviewUI"));
		Assert.Same(cDA, Game.Mgr.GetClerk(1));
		Assert.Equal("2/3", Game.Text("MainUI/txt_clerk"));
		Game.AssertNoErrors();
	}

	/// <summary>Opens the profile of the clerk at row ROW (1 first) of the store report's clerk tab.</summary>
	static void OpenProfile(int row)
	{
		Game.Click("StoreUI/btnCon/btn_more");
		Game.Wait(1);
		Game.Click("StoreInfoUI/btnCon/btn_clerk");
		Game.Wait(1);
		Game.Click("StoreInfoUI/panelCon/StoreInfoClerkUI(Clone)/itemCon/StoreInfoClerkChartItemUI(Clone)" + (row > 1 ? "#" + row : "") + "/btn");
		Game.Wait(1);
		Assert.True(Game.Shown("ClerkInfoUI"));
	}

	[Fact]
	public void ViewAClerkRaiseTheSalaryAndFire()
	{
		Game.NewGame();
		Game.ClearPopups();
		ClerkData a = Game.Mgr.GetClerk(0), b = AddClerk();
		int salary = b.salary;
		OpenProfile(2);
		Assert.Equal("员工信息(2/2)", Game.Text("ClerkInfoUI/panel/txt_title"));
		Assert.Equal(b.ColorName, Game.Text("ClerkInfoUI/panel/txt_nameName"));
		Assert.Equal(salary.ToString(), Game.Text("ClerkInfoUI/panel/txt_salary"));
		Assert.Equal("ClerkInfoUI/btn_nextPage is not interactable", Game.P.Click("ClerkInfoUI/btn_nextPage"));
		Game.Click("ClerkInfoUI/btn_prePage");
		Assert.Equal("员工信息(1/2)", Game.Text("ClerkInfoUI/panel/txt_title"));
		Assert.Equal(a.ColorName, Game.Text("ClerkInfoUI/panel/txt_nameName"));
		Game.Click("ClerkInfoUI/btn_nextPage");

		// A raise: the plus button held down repeats, its release clicks once more.
		Game.Click("ClerkInfoUI/ctrlCon/btn_upgrade");
		Game.Wait(1);
		Assert.Equal(salary.ToString(), Game.Text("ClerkSalaryUI/panel/stat/txt_salaryBefore"));
		Assert.Equal((salary + a.salary) + "", Game.Text("ClerkSalaryUI/panel/stat/txt_costBefore"));
		GameObject plus = Game.UI<ClerkSalaryUI>("ClerkSalaryUI").transfrom.Find("panel/sld_ctrl/btn_Plus").gameObject;
		UIEventListener.Get(plus).OnPointerDown(null);
		Game.Wait(1);
		UIEventListener.Get(plus).OnPointerUp(null);
		Game.Click("ClerkSalaryUI/panel/sld_ctrl/btn_Plus");
		int raise = int.Parse(Game.Text("ClerkSalaryUI/panel/sld_ctrl/img_target/txt_count"));
		Assert.True(raise > 5, raise + "");
		Assert.Equal((salary + raise) + "(+" + raise + ")", Game.Text("ClerkSalaryUI/panel/stat/txt_salaryAfter"));
		Game.Click("ClerkSalaryUI/ctrlCon/btn_confirm");
		Game.Wait(1);
		Assert.Equal(salary + raise, b.salary);
		Assert.Equal(b.salary.ToString(), Game.Text("ClerkInfoUI/panel/txt_salary"));
		Assert.Equal("人力成本：" + (b.salary + a.salary) + "/日", Game.Text("StoreInfoUI/panelCon/StoreInfoClerkUI(Clone)/headInfo/txt_salaryPerDay"));

		// Firing costs three days' pay.
		int money = Game.Mgr.Money;
		Game.Click("ClerkInfoUI/optionBar/btn_fire");
		Game.Wait(1);
		Assert.False(Game.Shown("ClerkInfoUI"));
		Assert.Equal(money - 3 * b.salary, Game.Mgr.Money);
		Assert.Single(Game.Mgr.GetClerkDic());
		Assert.Equal("店员总数：1/3", Game.Text("StoreInfoUI/panelCon/StoreInfoClerkUI(Clone)/headInfo/txt_clerknum"));
		Assert.Equal("1/3", Game.Text("MainUI/txt_clerk"));
		Game.AssertNoErrors();
	}

	[Fact]
	public void TheLastFreeClerkCannotBeFired()
	{
		Game.NewGame();
		Game.ClearPopups();
		OpenProfile(1);
		Assert.Equal("员工信息", Game.Text("ClerkInfoUI/panel/txt_title"));
		Assert.Equal("ClerkInfoUI/optionBar/btn_fire is not interactable", Game.P.Click("ClerkInfoUI/optionBar/btn_fire"));
		Game.Click("ClerkInfoUI/optionBar/btn_back");
		Game.Click("StoreInfoUI/optionBar/btn_back");
		Game.Wait(1);

		// Two clerks, one of them away on a mission (sent as the station sends one).
		ClerkData b = AddClerk();
		ClerkData a = Game.Mgr.GetClerk(0);
		a.missionTime = Game.Mgr.GamePassTime + 2 * 86400;
		a.missionId = 4;
		EventData e = new EventData("MISSION_CLERK");
		e.SetParameter("clerkDA", a);
		e.Send();
		Game.Wait(1);
		OpenProfile(2);
		Assert.Equal(b.ColorName, Game.Text("ClerkInfoUI/panel/txt_nameName"));
		Assert.Equal("ClerkInfoUI/optionBar/btn_fire is not interactable", Game.P.Click("ClerkInfoUI/optionBar/btn_fire"));
		Game.Click("ClerkInfoUI/btn_prePage");
		Assert.Equal(a.ColorName, Game.Text("ClerkInfoUI/panel/txt_nameName"));
		Assert.Equal("ClerkInfoUI/optionBar/btn_fire is not interactable", Game.P.Click("ClerkInfoUI/optionBar/btn_fire"));
		Assert.Equal("no active button ClerkInfoUI/ctrlCon/btn_upgrade", Game.P.Click("ClerkInfoUI/ctrlCon/btn_upgrade"));
		Assert.Equal(2, Game.Mgr.GetClerkDic().Count);
		Game.AssertNoErrors();
	}

	/// <summary>
	/// Sends clerk B (the second in the list) on the mission to find better facilities (track 4,
	/// the one open in this build) from the station, then goes back to the store.
	/// </summary>
	static void SendOnMission(ClerkData b)
	{
		// Setup: the station is open, as the guide's reward opens it.
		Game.Mgr.GetOpenSceneList().Add(12);
		Game.GoOut();
		Game.Click("CityUI/buildingCon/12");
		Game.Wait(1);
		Game.ClearPopups();
		Assert.Equal("需要2天", Game.Text("StationUI/ItemCon/track4/txt_time"));
		Game.Click("StationUI/ItemCon/track4/btn");
		Assert.Equal("300", Game.Text("StationUI/infoCon/costCon/txt_costCash"));
		Game.Click("StationUI/infoCon/btn_select");
		Game.Wait(1);
		Assert.Equal("派遣员工的<color=#00ff00>[建造]</color>越好，获得的收益越高哦！", Game.Text("ClerkListUI/TipsBar/txt"));
		Assert.Equal(b.ColorName, Game.Text("ClerkListUI/panel/itemCon/ClerkListItemUI(Clone)#2/txt_name"));
		Game.Click("ClerkListUI/panel/itemCon/ClerkListItemUI(Clone)#2");
		int money = Game.Mgr.Money, start = Game.Mgr.GamePassTime;
		Game.Click("ClerkListUI/panel/btn_confirm");
		Game.Wait(1);
		Assert.Equal(money - 300, Game.Mgr.Money);
		Assert.Equal(4, b.missionId);
		Assert.Equal(start + 2 * 86400, b.missionTime);
		Assert.True(Talk("我出发了，老板等我的好消息！") || Talk("交给我吧！"));
		Game.ClearPopups();
		Game.Click("StationUI/optionBar/btn_back");
		Game.Wait(1);
		Game.Click("CityUI/buildingCon/1");
		Game.Wait(1);
		// The clerk walks out of the store, its head shows while away; two days later it is back.
		RunUntil(() => Game.Shown("CityClerkMissionHeadUI"));
		RunUntil(() => Talk("完成外派任务回来了！"));
		Assert.Equal(b.ColorName + "完成外派任务回来了！", Game.Text("ConversationUI/content/txt_content"));
		Assert.True(Game.Mgr.GamePassTime >= b.missionTime);
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		Assert.False(Game.Shown("CityClerkMissionHeadUI"));
	}

	/// <summary>The level-up screen of the level-1 clerk B: confirm answers once its animation has run.</summary>
	static void LevelUp(ClerkData b)
	{
		Assert.Equal(b.ColorName, Game.Text("ShowClerkLvUPUI/panel/txt_name"));
		Game.Wait(4);
		Assert.Equal(2, b.lv);
		Assert.Equal(b.salary.ToString(), Game.Text("ShowClerkLvUPUI/panel/txt_salary"));
		Game.Click("ShowClerkLvUPUI/panel/btn_confirm");
		Game.Wait(1);
		Assert.False(Game.Shown("ShowClerkLvUPUI"));
	}

	[Fact]
	public void SendAClerkOnAMission()
	{
		Game.NewGame();
		Game.ClearPopups();
		ClerkData b = AddClerk();
		// Setup: a builder strong enough that the roll of this mission always finds a case.
		b.arrange = 2000;
		int cases = StoredCases();
		SendOnMission(b);

		Assert.Equal(b.ColorName + "从<color=#00ff00>寻找高级设施</color>出差归来！", Game.Text("ShowMissionSuccessUI/panel/pnl_content/ani_mask/txt_content1"));
		Confirm("ShowMissionSuccessUI/panel/btn_confirm");
		Assert.Equal("获得设备", Game.Text("ShowTipEffUI/txt_title"));
		Assert.Equal(cases + 1, StoredCases());
		Confirm("ShowTipEffUI/btn");

		// The mission's experience makes the level-1 clerk level 2.
		Assert.True(Talk("我升级了！"));
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		LevelUp(b);
		Assert.Equal(-1, b.missionId);
		Game.AssertNoErrors();
	}

	[Fact]
	public void AFailedMissionBringsNoReward()
	{
		Game.NewGame();
		Game.ClearPopups();
		ClerkData b = AddClerk();
		// Setup: a clerk with no building skill, whose roll of this mission always fails.
		b.arrange = 0;
		int cases = StoredCases();
		SendOnMission(b);

		Assert.Equal(b.ColorName + "从<color=#00ff00>寻找高级设施</color>出差归来！", Game.Text("ShowMissionFailUI/panel/pnl_content/ani_mask/txt_content1"));
		Confirm("ShowMissionFailUI/panel/btn_confirm");
		Assert.False(Game.Shown("ShowTipEffUI"));
		Assert.Equal(cases, StoredCases());
		Assert.Equal(-1, b.missionId);
		// The experience is earned all the same.
		Assert.True(Talk("我升级了！"));
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		LevelUp(b);
		Game.AssertNoErrors();
	}

	/// <summary>
	/// Setup: clerk A spent two nights worn out (hp 0), clerk B is underpaid for the third morning.
	/// The store then runs into the next morning, until B asks for a raise.
	/// </summary>
	static void ToPayDemand(ClerkData a, ClerkData b)
	{
		a.hp = 0;
		a.tiredFeedback = -2;
		b.salary = b.defaultSalary / 2;
		b.salaryFeedback = -2;
		RunUntil(() => Talk("工资"));
		Assert.Equal("老板，我的工资好久没涨了，" + b.defaultSalary + "块才合理吧？", Game.Text("ConversationUI/content/txt_content"));
		Game.Click("ConversationUI/UI_mask");
		Game.Wait(1);
		Assert.Equal("消息", Game.Text("DialogUI/panel/txt_title"));
		Assert.Equal("你的员工" + b.ColorName + "要求加薪:" + b.salary + "→<color=#00ff00>" + b.defaultSalary + "</color>", Game.Text("DialogUI/panel/txt_info"));
		Assert.Equal("同意加薪|滚！", Game.Text("DialogUI/panel/btn_confirm/Text") + "|" + Game.Text("DialogUI/panel/btn_cancel/Text"));
	}

	[Fact]
	public void StaminaRecoversOvernightAndAPayDemandIsGranted()
	{
		Game.NewGame();
		Game.ClearPopups();
		ClerkData a = Game.Mgr.GetClerk(0), b = AddClerk();
		ToPayDemand(a, b);
		// The night restored A's stamina; a third night worn out is a fatigue complaint.
		Assert.InRange(a.hp, 250, 1000);
		Assert.Contains(Game.Mgr.TodayFeedbackList, f => f.type == FeedBackType.员工疲劳 && f.score == -5);

		Game.Click("DialogUI/panel/btn_confirm");
		Game.Wait(2);
		Assert.True(Talk("谢谢老板！我会更加努力的！"));
		Game.ClearPopups();
		Assert.Equal(b.defaultSalary, b.salary);
		Assert.Equal("2/3", Game.Text("MainUI/txt_clerk"));
		Game.Click("MainUI/btn_feedback");
		Game.Wait(1);
		Assert.Contains(Game.P.Look("FeedbackUI"), l => l.EndsWith("/TalkUI/txt_talk = 黑心老板不招人，想累死我啊！"));
		Game.Click("FeedbackUI/Panel/btn_confirm");
		Game.Wait(1);
		while (ConfirmOne()) Game.Wait(1);

		// A's profile: a pip for each 100 stamina, the mood's icon.
		OpenProfile(1);
		Transform panel = Game.UI<ClerkInfoUI>("ClerkInfoUI").transfrom.Find("panel");
		int pips = 0;
		Transform bar = panel.Find("StaProcessUI/bgCon");
		for (int i = 0; i < bar.childCount; i++) if (bar.GetChild(i).gameObject.activeSelf) pips++;
		Assert.Equal(Mathf.CeilToInt(a.hp / 100f), pips);
		Assert.Equal(Mathf.CeilToInt(a.mood / 20f) + "", panel.Find("icon_state").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Game.AssertNoErrors();
	}

	[Fact]
	public void ARefusedPayDemandMakesTheClerkQuit()
	{
		Game.NewGame();
		Game.ClearPopups();
		ClerkData a = Game.Mgr.GetClerk(0), b = AddClerk();
		ToPayDemand(a, b);
		Game.Click("DialogUI/panel/btn_cancel");
		Game.Wait(2);
		Assert.True(Talk("哼，这活我不干了！"));
		Game.ClearPopups();
		Assert.Null(Game.Mgr.GetClerk(b.id));
		Assert.Equal("1/3", Game.Text("MainUI/txt_clerk"));
		Game.AssertNoErrors();
	}
}
