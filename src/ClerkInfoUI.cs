/*
 * Shows a pop-up with one clerk at a time from the game's clerk dictionary, with previous/next
 * paging and actions to fire the clerk or open the salary screen. InitUI stores the live object in
 * the static Instance, so the static helpers only work after the UI manager has created it. ShowUI
 * takes a snapshot of the clerks into clerkList, renders page 0 and sends PAUSE_GAME. HideUI sends
 * PLAY_GAME and notifies OnHide subscribers. SetCurrPage is the one place that refreshes every
 * widget for the current clerk, so paging, returning from the salary screen and jumping to a clerk
 * all go through it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ClerkInfoUI : BaseUI
{	
	private static ClerkInfoUI Instance;
	private static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "ClerkInfoUI";

	/// <summary>
	/// Asks the UI manager to show the pop-up on its pop layer, then jumps to the given clerk's
	/// page. This relies on Instance being set and on clerkList already holding that clerk.
	/// </summary>
	public static void ShowClerkInfoUI(ClerkData data){
		BaseSingle<UIManager>.GetInstance ().ShowUI (UIName, BaseSingle<UIManager>.GetInstance ().PopLayer);
		Instance.SetClerkInfo (data);
	}

	public static void ShowClerkCtrl(bool boo){
		Instance.ShowCtrl (boo);
	}

	/// <summary>
	/// Created lazily on first access, so HideUI dispatches only if something has asked for this
	/// dispatcher. Subscribers receive null as the event data.
	/// </summary>
	public static EventDispatcher<EventData> OnHide { 
		get{ 
			if (onHideDispatcher == null) {
				onHideDispatcher = new EventDispatcher<EventData>();
			}			
			return onHideDispatcher;
		}
	}

	private Button btn_nextPage,btn_prePage,btn_fire,btn_back,btn_upgrade;
	private Text txt_title,txt_nameName,txt_salary,txt_desc,
		txt_exp,txt_edu,txt_year,
		txt_speedScore,txt_speedRank,
		txt_cashierScore,txt_cashierRank,
		txt_eloqScore,txt_eloqRank,
		txt_arrangeScore,txt_arrangeRank,
		txt_carryScore,txt_carryRank,
		txt_restockScore,txt_restockRank;
	private NpcHeadItemUI clerkUI;
	private Image icon_state;
	private GameObject ctrlCon;
	private GameObject TipsBar;
	private Text txt_tips;
	private RectTransform sld_exp,sld_mission;
	private List<Image> hpItemList;

	private RectTransform skillCon;
	private ClerkSkillTipsUI tipUI;
	private List<ClerkSkillItemUI> skillList;

	public ClerkInfoUI(GameObject _assets) : base(_assets)
	{
    }
    
	
	protected override void InitUI()
    {
		base.InitUI();
		
		btn_nextPage = GetComponentByChild<Button> ("btn_nextPage");
		btn_prePage = GetComponentByChild<Button> ("btn_prePage");

		RectTransform panel = GetComponentByChild<RectTransform>("panel");

		txt_title = UIUtility.GetComponentByChild<Text> (panel,"txt_title");
		txt_nameName = UIUtility.GetComponentByChild<Text> (panel,"txt_nameName");
		txt_salary = UIUtility.GetComponentByChild<Text> (panel,"txt_salary");
		icon_state = UIUtility.GetComponentByChild<Image> (panel,"icon_state");

		RectTransform t = UIUtility.GetComponentByChild<RectTransform> (panel,"StaProcessUI");
		t = UIUtility.GetComponentByChild<RectTransform> (t,"bgCon");
		hpItemList = new List<Image> ();
		Transform item = t.Find("item");
		// Clones the template "item" ten times into bgCon and then destroys the template, leaving
		// exactly ten hp pips. SetCurrPage shows ceil(hp / 100) of them, so hp is expected to stay
		// within 0–1000.
		for (int i = 0; i < 10; i++) {
			Image img = GameObject.Instantiate(item.gameObject,t).GetComponent<Image>();	
			hpItemList.Add(img);
 		}
		GameObject.Destroy (item.gameObject);

		ctrlCon = GetComponentByChild<RectTransform> ("ctrlCon").gameObject;

		btn_upgrade = UIUtility.GetComponentByChild<Button> (ctrlCon.transform, "btn_upgrade");
		sld_mission = UIUtility.GetComponentByChild<RectTransform> (ctrlCon.transform, "sld_mission");
		// sld_mission is re-pointed at its inner fill image. Its parent, the whole bar, is what
		// SetCurrPage shows or hides.
		sld_mission = UIUtility.GetComponentByChild<RectTransform> (sld_mission, "img_progress");

		t = UIUtility.GetComponentByChild<RectTransform> (panel,"item");
		// The prefab's NpcHeadItemUI only supplies a position. A fresh entity is created, given
		// centred anchors, placed at the placeholder's anchoredPosition, and the placeholder is
		// destroyed.
		RectTransform temp = t.Find ("NpcHeadItemUI") as RectTransform;
		clerkUI = NpcHeadItemUI.GetNewEntity ();
		clerkUI.transfrom.SetParent (t);
		clerkUI.transfrom.anchorMin = clerkUI.transfrom.anchorMax = Vector2.one * 0.5f;
		clerkUI.transfrom.anchoredPosition = temp.anchoredPosition;
		GameObject.Destroy (temp.gameObject);

		txt_edu = UIUtility.GetComponentByChild<Text> (t, "txt_edu");
		txt_year = UIUtility.GetComponentByChild<Text> (t, "txt_year");

		sld_exp = UIUtility.GetComponentByChild<RectTransform> (t, "exp");
		txt_exp = UIUtility.GetComponentByChild<Text> (sld_exp, "txt_exp");
		// From here sld_exp is the fill image, and its x scale is set to the experience fraction.
		sld_exp = UIUtility.GetComponentByChild<RectTransform> (sld_exp, "img_progress");
		txt_exp.gameObject.SetActive (false);

		t = UIUtility.GetComponentByChild<RectTransform> (panel,"stat_ability");          

		txt_desc = UIUtility.GetComponentByChild<Text>(t,"txt_desc");
        
		temp = UIUtility.GetComponentByChild<RectTransform> (t, "speed");
		txt_speedRank = UIUtility.GetComponentByChild<Text>(temp,"txt_rank");
		txt_speedScore = UIUtility.GetComponentByChild<Text>(temp,"txt_score");

		temp = UIUtility.GetComponentByChild<RectTransform> (t, "cashier");
		txt_cashierRank = UIUtility.GetComponentByChild<Text>(temp,"txt_rank");
		txt_cashierScore = UIUtility.GetComponentByChild<Text>(temp,"txt_score");

		temp = UIUtility.GetComponentByChild<RectTransform> (t, "eloq");
		txt_eloqRank = UIUtility.GetComponentByChild<Text>(temp,"txt_rank");
		txt_eloqScore = UIUtility.GetComponentByChild<Text>(temp,"txt_score");

		temp = UIUtility.GetComponentByChild<RectTransform> (t, "arrange");
		txt_arrangeRank = UIUtility.GetComponentByChild<Text>(temp,"txt_rank");
		txt_arrangeScore = UIUtility.GetComponentByChild<Text>(temp,"txt_score");

		temp = UIUtility.GetComponentByChild<RectTransform> (t, "carry");
		txt_carryRank = UIUtility.GetComponentByChild<Text>(temp,"txt_rank");
		txt_carryScore = UIUtility.GetComponentByChild<Text>(temp,"txt_score");
  
		temp = UIUtility.GetComponentByChild<RectTransform> (t, "restock");
		txt_restockRank = UIUtility.GetComponentByChild<Text>(temp,"txt_rank");
		txt_restockScore = UIUtility.GetComponentByChild<Text>(temp,"txt_score");

		t = UIUtility.GetComponentByChild<RectTransform> (panel,"skills");
        
        skillCon = UIUtility.GetComponentByChild<RectTransform> (t, "content");
		// The tip is parented to this UI's root rather than the skills list, so it floats over the
		// panel at a fixed offset instead of being laid out with the slots.
		tipUI = ClerkSkillTipsUI.GetNewEntity ();
		tipUI.SetParent (transfrom);
		tipUI.transfrom.anchoredPosition = new Vector2 (-61,499);
		tipUI.transfrom.localScale = Vector3.one;

		panel = GetComponentByChild<RectTransform> ("optionBar");

		btn_fire = UIUtility.GetComponentByChild<Button> (panel, "btn_fire");
		btn_back = UIUtility.GetComponentByChild<Button> (panel, "btn_back");

		t = UIUtility.GetComponentByChild<RectTransform> (panel, "content");

		TipsBar = GetComponentByChild<RectTransform> ("TipsBar").gameObject;
		txt_tips = UIUtility.GetComponentByChild<Text> (TipsBar.transform, "txt");

		skillList = new List<ClerkSkillItemUI> ();
		// Six skill slots are created once and hidden. SetCurrPage shows only as many as the
		// current clerk's skillMaxCount, capped at six.
		for (int i = 0; i < 6; i++) {
			ClerkSkillItemUI item2 = ClerkSkillItemUI.GetNewEntity ();
			item2.SetParent (skillCon);
			item2.HideUI();
			AddItemListener(item2);
			skillList.Add (item2);
		}

		// Set last, after every widget lookup, because the static helpers call straight into this
		// instance.
		Instance = this;
	}

    public override void ShowUI()
    {
        base.ShowUI();
		AddListener ();
		RenderPanel();
		TipsBar.SetActive (true);

		// Broadcasts PAUSE_GAME with this UI attached while the pop-up is open. HideUI sends the
		// matching PLAY_GAME.
		EventData e = new EventData ("PAUSE_GAME");
		e.SetParameter ("ui", this);
		e.Send ();
		e.CleanUp ();
    }

    public override void HideUI()
    {
        base.HideUI();
		RemoveListener ();

		EventData e = new EventData ("PLAY_GAME");
		e.SetParameter ("ui", this);
		e.Send ();
		e.CleanUp ();

		if (onHideDispatcher != null) {
			onHideDispatcher.Dispatcher(null);
		}
    }

	protected override void AddListener(){
		// Removing first keeps repeated ShowUI calls from stacking duplicate click handlers.
		RemoveListener ();
		btn_back.onClick.AddListener (OnBtnBackClickHandle);
		btn_fire.onClick.AddListener (OnBtnFireClickHandle);
		btn_nextPage.onClick.AddListener (OnBtnNextPageClickHandle);
		btn_prePage.onClick.AddListener (OnBtnPrePageClickHandle);
		btn_upgrade.onClick.AddListener (OnBtnUpgradeClickHnalde);
	}

	protected override void RemoveListener(){
		btn_back.onClick.RemoveListener (OnBtnBackClickHandle);
		btn_fire.onClick.RemoveListener (OnBtnFireClickHandle);
		btn_nextPage.onClick.RemoveListener (OnBtnNextPageClickHandle);
		btn_prePage.onClick.RemoveListener (OnBtnPrePageClickHandle);
		btn_upgrade.onClick.RemoveListener (OnBtnUpgradeClickHnalde);
	}

	private void OnBtnBackClickHandle(){
		BaseSingle<UIManager>.GetInstance ().HideUI (UIName);
	}

	private void OnBtnFireClickHandle(){
		// Refuses when only one clerk is in the list. The button's interactable state, set in
		// SetCurrPage, is stricter and needs at least two clerks without missions.
		if (clerkList.Count <= 1) {
			return;
		}
		ClerkData clerkDA = clerkList [currPage];
		// Marks the clerk, broadcasts FIRE_CLERK, then charges three times the salary (salary 200
		// costs 600) before removing the clerk and closing the pop-up.
		clerkDA.isFire = true;

		EventData e = new EventData ("FIRE_CLERK");
		e.SetParameter ("clerkDA",clerkDA);
		e.Send ();
		e.CleanUp ();

		BaseSingle<GameManager>.GetInstance ().Money -= clerkDA.salary * 3;
		BaseSingle<GameManager>.GetInstance ().RemoveClerk (clerkDA);
		BaseSingle<UIManager>.GetInstance ().HideUI (UIName);
	}

	private void OnBtnNextPageClickHandle(){
		// No bounds check is done here; SetCurrPage disables the prev/next buttons at the first
		// and last page to keep the index in range.
		SetCurrPage (currPage + 1);
	}

	private void OnBtnPrePageClickHandle(){
		SetCurrPage (currPage - 1);
	}

	private void OnBtnUpgradeClickHnalde(){
		// Only the GameObject is deactivated, not HideUI, so PLAY_GAME and OnHide are not sent
		// while the salary screen is open. When that screen hides, the pop-up reactivates and
		// re-renders the same clerk.
		base.gameObject.SetActive (false);
		ClerkData clerkDA = clerkList [currPage];

		ClerkSalaryUI.ShowClerkSalaryUI (clerkDA);
		ClerkSalaryUI.OnHide.AddListener ((e)=>{
			base.gameObject.SetActive(true);
			SetClerkInfo(clerkDA);
		});
	}

	#region panel

	/// <summary>
	/// Snapshot of the dictionary's Values taken in RenderPanel. Page numbers index into it, and
	/// changes to the dictionary appear only on the next ShowUI.
	/// </summary>
	private List<ClerkData> clerkList;
	private int currPage;

	private void RenderPanel(){
		clerkList = new List<ClerkData> (BaseSingle<GameManager>.GetInstance ().GetClerkDic ().Values);
		SetCurrPage (0);
	}

	/// <summary>
	/// Matches by reference. If the clerk is not in the snapshot, the current page is left as it
	/// is.
	/// </summary>
	private void SetClerkInfo(ClerkData cDA){
		for (int i = 0;i < clerkList.Count;i++) {
			if(clerkList[i] == cDA){
				SetCurrPage(i);
				return;
			}	
		}	
	}

	private void SetCurrPage(int page){
		// page must lie in 0..clerkList.Count-1; it is used as an index without checking.
		currPage = page;
		ClerkData clerkDA = clerkList [currPage];
		ClerkAttribVO vo = BaseSingle<ConfigManager>.GetInstance ().GetClerkAttribVO (clerkDA.eduType);

		clerkUI.SetData (clerkDA);
		txt_nameName.text = clerkDA.ColorName;
		txt_edu.text = ClerkFormulaUtility.EduToString (clerkDA) + vo.major;
		txt_desc.text = vo.desc;

		// Level 1 shows the fresh-graduate label; any other level shows the level followed by the
		// years-of-experience text.
		if (clerkDA.baseLV == 1) {
			txt_year.text = "应届生";
		} else {
			txt_year.text = clerkDA.baseLV + "年经验";
		}

		txt_tips.text = "这是 " + clerkDA.ColorName + " 的个人信息。";

		Vector3 v = sld_exp.localScale;

		int lv = clerkDA.lv;
		// Level 6 and above shows a full bar. Otherwise the bar is exp over that level's level-up
		// requirement, for example 30 of 120 gives 0.25.
		if (lv >= 6) {
			v.x = 1;
		} else {
			v.x = clerkDA.exp / (float)ClerkFormulaUtility.GetLevelUpExp (clerkDA.lv);
		}
		sld_exp.localScale = v;
		txt_salary.text = "" + clerkDA.salary;


		// Each of the six stats follows the same pattern: the base value is coloured by its rank,
		// a positive bonus is appended in green with a "+", and a negative bonus is appended in
		// blue with its own minus sign. A zero bonus adds nothing.
		string str = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.speed,""+clerkDA.speed);
		if(clerkDA.addSpeed > 0){
			str +="<color=#00ff00>+"+clerkDA.addSpeed+"</color>";
		}else if(clerkDA.addSpeed < 0){
			str +="<color=#0000ff>"+clerkDA.addSpeed+"</color>";
		}
		txt_speedScore.text = str;
		
		// Widens the text box to the rendered width of the rich text so that the appended bonus is
		// not cut off.
		v = txt_speedScore.rectTransform.sizeDelta;
		v.x = txt_speedScore.preferredWidth;
		txt_speedScore.rectTransform.sizeDelta = v;

		txt_speedRank.text = ClerkFormulaUtility.ClerkScoreRank(clerkDA.speed);
		
		str = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.cashier,""+clerkDA.cashier);
		if(clerkDA.addCashier > 0){
			str +="<color=#00ff00>+"+clerkDA.addCashier+"</color>";
		}else if(clerkDA.addCashier < 0){
			str +="<color=#0000ff>"+clerkDA.addCashier+"</color>";
		}
		txt_cashierScore.text = str;

		v = txt_cashierScore.rectTransform.sizeDelta;
		v.x = txt_cashierScore.preferredWidth;
		txt_cashierScore.rectTransform.sizeDelta = v;
		
		txt_cashierRank.text = ClerkFormulaUtility.ClerkScoreRank(clerkDA.cashier);
		
		str = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.eloq,""+clerkDA.eloq);
		if(clerkDA.addEloq > 0){
			str +="<color=#00ff00>+"+clerkDA.addEloq+"</color>";
		}else if(clerkDA.addEloq < 0){
			str +="<color=#0000ff>"+clerkDA.addEloq+"</color>";
		}
		txt_eloqScore.text = str;
		v = txt_eloqScore.rectTransform.sizeDelta;
		v.x = txt_eloqScore.preferredWidth;
		txt_eloqScore.rectTransform.sizeDelta = v;
		txt_eloqRank.text = ClerkFormulaUtility.ClerkScoreRank(clerkDA.eloq);
		
		str = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.arrange,""+clerkDA.arrange);
		if(clerkDA.addArrange > 0){
			str +="<color=#00ff00>+"+clerkDA.addArrange+"</color>";
		}else if(clerkDA.addArrange < 0){
			str +="<color=#0000ff>"+clerkDA.addArrange+"</color>";
		}
		txt_arrangeScore.text = str;
		v = txt_arrangeScore.rectTransform.sizeDelta;
		v.x = txt_arrangeScore.preferredWidth;
		txt_arrangeScore.rectTransform.sizeDelta = v;
		txt_arrangeRank.text = ClerkFormulaUtility.ClerkScoreRank(clerkDA.arrange);
		
		str = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.carry,""+clerkDA.carry);
		if(clerkDA.addCarry > 0){
			str +="<color=#00ff00>+"+clerkDA.addCarry+"</color>";
		}else if(clerkDA.addCarry < 0){
			str +="<color=#0000ff>"+clerkDA.addCarry+"</color>";
		}
		txt_carryScore.text = str;
		
		v = txt_carryScore.rectTransform.sizeDelta;
		v.x = txt_carryScore.preferredWidth;
		txt_carryScore.rectTransform.sizeDelta = v;

		txt_carryRank.text = ClerkFormulaUtility.ClerkScoreRank(clerkDA.carry);
		
		str = ClerkFormulaUtility.AddClerkScoreRankColor(clerkDA.restock,""+clerkDA.restock);
		if(clerkDA.addRestock > 0){
			str +="<color=#00ff00>+"+clerkDA.addRestock+"</color>";
		}else if(clerkDA.addRestock < 0){
			str +="<color=#0000ff>"+clerkDA.addRestock+"</color>";
		}
		txt_restockScore.text = str;
		v = txt_restockScore.rectTransform.sizeDelta;
		v.x = txt_restockScore.preferredWidth;
		txt_restockScore.rectTransform.sizeDelta = v;
		
		txt_restockRank.text = ClerkFormulaUtility.ClerkScoreRank(clerkDA.restock);

		// Counts the whole snapshot, including the clerk on this page.
		int free = GetFreeClerkCount ();
		if (clerkDA.HasMission ()) {
			sld_mission.parent.gameObject.SetActive (true);
			btn_upgrade.gameObject.SetActive (false);
			ClerkMissionVO missionVO = BaseSingle<ConfigManager>.GetInstance ().GetClerkMissionVO (clerkDA.missionId);
			v = sld_mission.localScale;
			// Progress is one minus the clamped remaining fraction. For a 3-day mission (259200 s)
			// with 64800 s left, the fraction is 0.25 and the bar shows 0.75.
			v.x = (clerkDA.missionTime - BaseSingle<GameManager>.GetInstance ().GamePassTime) / (float)(missionVO.time * 24 * 60 * 60);
			v.x = 1 - Mathf.Clamp01 (v.x);
			sld_mission.localScale = v;
			// A clerk on a mission cannot be fired, and the upgrade button is hidden while the
			// mission bar is shown.
			btn_fire.interactable = false;
		} else {
			sld_mission.parent.gameObject.SetActive (false);
			btn_upgrade.gameObject.SetActive (true);

			// This clerk is itself free here, so firing is allowed only when at least one other
			// clerk without a mission remains.
			if (free >= 2) {
				btn_fire.interactable = true;
			} else {
				btn_fire.interactable = false;
			}
		}

		for (int i = 0; i < 6; i++) {
			ClerkSkillItemUI item = skillList[i];
			// Unlocked slots beyond the clerk's learned skills get -1 as an empty slot. Slots
			// beyond skillMaxCount are hidden. Every shown slot starts unselected.
			if (i < clerkDA.skillMaxCount) {

				if (i < clerkDA.skills.Count) {
					item.setData(clerkDA.skills[i]);
				} else {
					item.setData(-1);
				}
				item.ShowUI();
				item.SetSelect(false);
			} else {
				item.HideUI();
			}
		}

		// The selection and tip belong to the previous page, so both are cleared.
		selectItem = null;
		tipUI.HideUI ();

		// Mood picks the face sprite in steps of 20: mood 45 gives ceil(2.25) = 3, and mood 0
		// gives 0.
		icon_state.sprite = Resources.Load<Sprite> ("Image/ClerkState/"+Mathf.CeilToInt(clerkDA.mood / 20.0f));
		// hp 350 gives ceil(3.5) = 4 visible pips; the remaining pips up to ten are hidden.
		int hp = Mathf.CeilToInt (clerkDA.hp * 0.01f);
		for (int i = 0; i < hp; i++) {
			hpItemList [i].gameObject.SetActive (true);
		}
		for (int i = hp; i < 10; i++) {
			hpItemList [i].gameObject.SetActive (false);
		}

		// With one clerk, the paging buttons are hidden and the title drops the "(n/total)"
		// counter.
		if (clerkList.Count > 1) {
			btn_prePage.gameObject.SetActive(true);
			btn_nextPage.gameObject.SetActive(true);
			btn_prePage.interactable = true;
			btn_nextPage.interactable = true;
			if (currPage <= 0) {
				btn_prePage.interactable = false;
			} 
			if (currPage >= clerkList.Count - 1) {
				btn_nextPage.interactable = false;
			} 
			txt_title.text = "员工信息(" + (currPage +1)+ "/" + clerkList.Count + ")";
		} else {
			btn_prePage.gameObject.SetActive(false);
			btn_nextPage.gameObject.SetActive(false);
			txt_title.text = "员工信息";
		}
	}

	#endregion

	/// <summary>
	/// Counts clerks in the current snapshot that have no mission; SetCurrPage uses it to enable
	/// firing.
	/// </summary>
	public int GetFreeClerkCount(){
		int count = 0;
		foreach (ClerkData item in clerkList) {
			if(!item.HasMission()){
				count ++;
			}
		}
		return count;
	}

	private ClerkSkillItemUI selectItem;
	private void AddItemListener(ClerkSkillItemUI item){
		// Clicking the selected slot deselects it and hides the tip. Clicking another slot moves
		// the selection there and shows the tip with that slot's skill data.
		item.OnClick.AddListener ((e) => {
			if(selectItem == item){
				item.SetSelect(false);
				selectItem = null;
				tipUI.HideUI();
			} else {
				if(selectItem != null){
					selectItem.SetSelect(false);
				}
				selectItem = item;
				selectItem.SetSelect(true);
				tipUI.ShowUI();
				tipUI.SetData(item.cpVO);
			}
		});
	}

	public void ShowCtrl(bool boo){
		// Toggles the tips bar, control area and fire button together. ShowUI turns only the tips
		// bar back on, so ctrlCon and the fire button keep whatever this call last set.
		TipsBar.SetActive (boo);
		ctrlCon.SetActive (boo);
		btn_fire.gameObject.SetActive (boo);
	}
}
