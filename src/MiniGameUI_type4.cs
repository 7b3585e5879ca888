/*
 * Runs a three-lane tapping mini game in which three buttons each trigger one of three
 * SendLeafletsItemUI items, and every OnResult an item raises adds one point and spawns a floating
 * score popup. InitGame loads the settings and resets state. RunningGame or PlayGame then start
 * the items, the button handlers and the GameRunner, and PauseGame stops all three. Each runner
 * tick advances elapsed time, shrinks the time bar and fades the popups. The round is settled once
 * the score reaches targetScore or elapsed time reaches lifeTime, and the result depends only on
 * the score.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MiniGameUI_type4 : BaseMiniGameUI
{
	/// <summary>
	/// Set to the most recently initialised instance in InitUI.
	/// </summary>
	public static MiniGameUI_type4 Instance;

	public const string UIName = "MiniGameUI_type4";

	private Button btn_1;

	private Button btn_2;

	private Button btn_3;

	private Text txt_score;

	private Image img_score;

	private List<SendLeafletsItemUI> itemList;

	private Text txt;

	private RectTransform sld_time;

	private GameRunner runner;

	/// <summary>
	/// Round length, in the same units as the tick value passed to RunnerHandle; InitGame
	/// overwrites it with limitTime.
	/// </summary>
	private float lifeTime = 10f;

	public int gameType;

	public int targetID;

	private int score;

	public int targetScore;

	private float failTime;

	private float passTime;

	/// <summary>
	/// Floating score popups still on screen; RunnerHandle fades and removes them, and settlement
	/// destroys any that remain.
	/// </summary>
	private List<Text> scoreList;

	public MiniGameUI_type4 (GameObject _assets) : base (_assets)
	{
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		RectTransform panel = GetComponentByChild<RectTransform> ("Panel");
		sld_time = UIUtility.GetComponentByChild<RectTransform> (panel, "sld_time");
		// Swaps the slider root for its img_progress child, whose x scale is what shows the
		// remaining time.
		sld_time = UIUtility.GetComponentByChild<RectTransform> (sld_time, "img_progress");
		// The buttons, score widgets and items sit in a Panel nested inside the outer one.
		panel = UIUtility.GetComponentByChild<RectTransform> (panel, "Panel");
		btn_1 = UIUtility.GetComponentByChild<Button> (panel, "btn_1");
		btn_2 = UIUtility.GetComponentByChild<Button> (panel, "btn_2");
		btn_3 = UIUtility.GetComponentByChild<Button> (panel, "btn_3");
		txt_score = UIUtility.GetComponentByChild<Text> (panel, "txt_score");
		img_score = UIUtility.GetComponentByChild<Image> (panel, "img_score");
		txt = UIUtility.GetComponentByChild<Text> (panel, "txt");
		itemList = new List<SendLeafletsItemUI> ();
		// Builds item1 to item3, so itemList indexes 0 to 2 line up with btn_1 to btn_3.
		for (int i = 1; i < 4; i++) {
			SendLeafletsItemUI item = new SendLeafletsItemUI (panel.Find ("item" + i).gameObject);
			AddSendLeafletsItemListener (item);
			itemList.Add (item);
		}
		// txt is only a hidden template that AddScore clones for each popup.
		txt.gameObject.SetActive (false);
		runner = new GameRunner (RunnerHandle, 0f, 0f);
		scoreList = new List<Text> ();
		miniGameType = MiniGameType.打地鼠;
		Instance = this;
	}

	public override void InitGame (EventData data)
	{
		base.InitGame (data);
		// The buttons stay unhooked until RunningGame or PlayGame runs.
		RemoveListener ();
		MiniGameSettingData_type4 gameData = data as MiniGameSettingData_type4;
		gameType = gameData.gameType;
		targetID = gameData.targetID;
		targetScore = gameData.targetScore;
		lifeTime = gameData.limitTime;
		// A gameType of 1 shows an NPC sprite as the target icon, and any other value shows a prop
		// sprite.
		if (gameType == 1) {
			img_score.sprite = Resources.Load<Sprite> ("Image/Npc/" + targetID);
		} else {
			img_score.sprite = Resources.Load<Sprite> ("Image/Props/" + targetID);
		}
		foreach (SendLeafletsItemUI item in itemList) {
			item.InitItem (gameType, targetID, gameData.failTime);
		}
		txt_score.text = "分数：0/" + targetScore;
		score = 0;
		passTime = 0;
		Vector3 vec = sld_time.localScale;
		// Starts each round with a full bar.
		vec.x = 1;
		sld_time.localScale = vec;
	}

	protected override void RunningGame ()
	{
		base.RunningGame ();
		foreach (SendLeafletsItemUI item in itemList) {
			item.StartRun ();
		}
		AddListener ();
		runner.Start ();
	}

	protected override void PlayGame ()
	{
		foreach (SendLeafletsItemUI item in itemList) {
			item.PlayGame ();
		}
		AddListener ();
		runner.Start ();
	}

	protected override void PauseGame ()
	{
		foreach (SendLeafletsItemUI item in itemList) {
			item.PauseGame ();
		}
		RemoveListener ();
		runner.Stop ();
	}

	protected override string GetUIName ()
	{
		return UIName;
	}

	protected override void AddListener ()
	{
		// Removing first keeps each handler registered once, because both RunningGame and PlayGame
		// call this.
		RemoveListener ();
		btn_1.onClick.AddListener (OnBtn1ClickHandle);
		btn_2.onClick.AddListener (OnBtn2ClickHandle);
		btn_3.onClick.AddListener (OnBtn3ClickHandle);
	}

	protected override void RemoveListener ()
	{
		btn_1.onClick.RemoveListener (OnBtn1ClickHandle);
		btn_2.onClick.RemoveListener (OnBtn2ClickHandle);
		btn_3.onClick.RemoveListener (OnBtn3ClickHandle);
	}

	private void OnBtn1ClickHandle ()
	{
		itemList [0].Trigger ();
	}

	private void OnBtn2ClickHandle ()
	{
		itemList [1].Trigger ();
	}

	private void OnBtn3ClickHandle ()
	{
		itemList [2].Trigger ();
	}

	private void AddSendLeafletsItemListener (SendLeafletsItemUI ui)
	{
		ui.OnResult.AddListener ((EventData e) => {
			// Every result from an item scores exactly one point, shown at that item's position.
			AddScore (1, ui.transfrom.anchoredPosition);
		});
	}

	private void RunnerHandle (float t)
	{
		passTime += t;
		if (passTime >= lifeTime)
		{
			SettlementGameRes ();
		}
		Vector3 vec = sld_time.localScale;
		// Gives the remaining fraction of time, so with lifeTime 10 and passTime 2.5 the bar's x
		// scale is 0.75.
		vec.x = (lifeTime - passTime) / lifeTime;
		sld_time.localScale = vec;
		Color _c;
		Text txt;
		// Runs backwards because finished popups are removed inside the loop. Each popup loses 0.5
		// alpha and rises 50 units per unit of t, so one that starts at alpha 1 is gone after 2
		// units, having risen 100.
		for (int i = scoreList.Count - 1; i >= 0; i--) {
			txt = scoreList [i];
			_c = txt.color;
			_c.a -= t * 0.5f;
			vec = txt.rectTransform.anchoredPosition;
			vec.y += t * 50;
			txt.color = _c;
			txt.rectTransform.anchoredPosition = vec;
			if (_c.a <= 0) {
				scoreList.Remove (txt);
				Object.Destroy (txt.gameObject);
			}
		}
	}

	public void AddScore (int count, Vector2 pos)
	{
		score += count;
		txt_score.text = "分数：" + score + "/" + targetScore;
		Text t = Object.Instantiate (txt.gameObject).GetComponent<Text> ();
		t.gameObject.SetActive (true);
		t.transform.SetParent (txt.transform.parent);
		t.rectTransform.anchoredPosition = pos;
		// Positive counts show in green with a plus sign, while zero or negative counts show in
		// red as they are.
		if (count > 0) {
			t.text = "<color=#00ff00>+" + count + "</color>";
		} else {
			t.text = "<color=#ff0000>" + count + "</color>";
		}
		scoreList.Add (t);
		// Reaching the target ends the round at once, without waiting for the timer.
		if (score >= targetScore) {
			SettlementGameRes ();
		}
	}

	private void SettlementGameRes ()
	{
		// Stops ticks, input and items before showing the result, and destroys the popups so none
		// stay over it.
		runner.Stop ();
		RemoveListener ();
		foreach (SendLeafletsItemUI item in itemList) {
			item.StopRun ();
		}
		foreach (Text txt in scoreList) {
			Object.Destroy (txt.gameObject);
		}
		scoreList.Clear ();
		// The outcome depends only on the score, whichever path led to settlement.
		if (score >= targetScore) {
			ShowResult (ResultType.Success);
		} else {
			ShowResult (ResultType.Fail);
		}
	}

}
