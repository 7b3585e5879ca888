/*
 * Shows an interview panel for a clerk candidate and runs the signing flow. InitUI looks up the
 * panel's widgets, builds a pool of six skill slots and a skill tip, fixes the mini game settings,
 * and stores the static Instance; the static ShowInterviewUI and SetPos go through that Instance,
 * so InitUI must have run first. RenderData fills the panel from a ClerkData, and the sign button
 * then spends coins and starts a mini game. Its result either adds the clerk and chains a tip, a
 * conversation and events, or shows a different conversation; in both cases the panel is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
///  关于InterviewUI的功能逻辑处理
/// </summary>
public class InterviewUI : BaseUI
{
	/// <summary>
	/// Assigned at the end of InitUI; the static ShowInterviewUI and SetPos dereference it.
	/// </summary>
	static private InterviewUI Instance;
	/// <summary>
	/// 对话UI名字(全局唯一)
	/// </summary>
	public const string UIName = "InterviewUI";

	private Button btn_sign;//签约
	private Text txt_name;//名字
	private Text txt_edu;//教育程度
	private Text txt_year;//工作年限
	private Text txt_salary;//工资

	/// <summary>
	/// Head portrait widget created in InitUI and centred inside the "NpcHeadItemUI" child of the
	/// item container.
	/// </summary>
	private NpcHeadItemUI npcUI;

	private RectTransform img_arrow;//气泡尖头

	private Text txt_desc;//属性描述
	private Text txt_speedScore;//拉完速度
	private Text txt_speedRank;//拉完速度等级
	private Text txt_cashierScore;//收银操作
	private Text txt_cashierRank;//收银操作等级
	private Text txt_eloqScore;//口才
	private Text txt_eloqRank;//口才等级
	private Text txt_arrangeScore;//整理陈列
	private Text txt_arrangeRank;//整理陈列
	private Text txt_carryScore;//搬运货品
	private Text txt_carryRank;//搬运货品等级
	private Text txt_restockScore;//理货排面
	private Text txt_restockRank;//理货排面等级

	private RectTransform skillCon;//ui容器

	private ClerkSkillTipsUI tipUI;//技能tips
	/// <summary>
	/// The candidate shown; set by RenderData and cleared to null by HideUI, so the sign handler
	/// needs RenderData to have run since the last hide.
	/// </summary>
	private ClerkData clerkDA;//店员数据
	/// <summary>
	/// Last value passed to SetDialogArrow, stored even when it matches no arrow position.
	/// </summary>
	private int posIndex;//气泡位置
	/// <summary>
	/// Fixed pool of six slots, built once in InitUI and reused for every candidate.
	/// </summary>
	private List<ClerkSkillItemUI> skillList;
	/// <summary>
	/// Slot whose tip is open, or null; click handlers toggle it and RenderClerkData resets it.
	/// </summary>
	private ClerkSkillItemUI selectItem;
	/// <summary>
	/// Built once in InitUI; only npcDA is overwritten before each game starts.
	/// </summary>
	private MiniGameSettingData_type1 gameSettingDA;
	public InterviewUI (GameObject _assets) : base (_assets)
	{
	}

	static public void ShowInterviewUI(ClerkData data) {
		// ShowUI must come before RenderData here, because Instance is only set once InitUI has
		// run.
		BaseSingle<UIManager>.GetInstance ().ShowUI (UIName);
		Instance.RenderData (data);
	}

	static public void SetPos(int pos) {
		Instance.SetDialogArrow (pos);
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		btn_sign = GetComponentByChild<Button> ("btn_sign");
		RectTransform panel = GetComponentByChild<RectTransform> ("panel");
		img_arrow = UIUtility.GetComponentByChild<RectTransform> (panel,"img_arrow");
		txt_salary = UIUtility.GetComponentByChild<Text> (panel,"txt_salary");
		txt_name = UIUtility.GetComponentByChild<Text> (panel,"txt_name");
		RectTransform topCon = UIUtility.GetComponentByChild<RectTransform> (panel,"item");
		txt_edu = UIUtility.GetComponentByChild<Text> (topCon,"txt_edu");
		txt_year = UIUtility.GetComponentByChild<Text> (topCon,"txt_year");
		// topCon is reused as a cursor: first the "item" row, then its head slot, then
		// "stat_ability", then "skills".
		topCon = topCon.Find ("NpcHeadItemUI") as RectTransform;
		npcUI = NpcHeadItemUI.GetNewEntity ();
		npcUI.transfrom.SetParent (topCon);
		// Both anchors are set to the centre and the position is zeroed, which centres the head in
		// its slot.
		npcUI.transfrom.anchorMax = npcUI.transfrom.anchorMin = Vector2.one * 0.5f;
		npcUI.transfrom.anchoredPosition = Vector2.zero;
		topCon = UIUtility.GetComponentByChild<RectTransform> (panel,"stat_ability");
		txt_desc = UIUtility.GetComponentByChild<Text> (topCon,"txt_desc");
		RectTransform subCon = UIUtility.GetComponentByChild<RectTransform> (topCon,"speed");
		txt_speedRank = UIUtility.GetComponentByChild<Text> (subCon,"txt_rank");
		txt_speedScore = UIUtility.GetComponentByChild<Text> (subCon,"txt_score");
		subCon = UIUtility.GetComponentByChild<RectTransform> (topCon,"cashier");
		txt_cashierRank = UIUtility.GetComponentByChild<Text> (subCon,"txt_rank");
		txt_cashierScore = UIUtility.GetComponentByChild<Text> (subCon,"txt_score");
		subCon = UIUtility.GetComponentByChild<RectTransform> (topCon,"eloq");
		txt_eloqRank = UIUtility.GetComponentByChild<Text> (subCon,"txt_rank");
		txt_eloqScore = UIUtility.GetComponentByChild<Text> (subCon,"txt_score");
		subCon = UIUtility.GetComponentByChild<RectTransform> (topCon,"arrange");
		txt_arrangeRank = UIUtility.GetComponentByChild<Text> (subCon,"txt_rank");
		txt_arrangeScore = UIUtility.GetComponentByChild<Text> (subCon,"txt_score");
		subCon = UIUtility.GetComponentByChild<RectTransform> (topCon,"carry");
		txt_carryRank = UIUtility.GetComponentByChild<Text> (subCon,"txt_rank");
		txt_carryScore = UIUtility.GetComponentByChild<Text> (subCon,"txt_score");
		subCon = UIUtility.GetComponentByChild<RectTransform> (topCon,"restock");
		txt_restockRank = UIUtility.GetComponentByChild<Text> (subCon,"txt_rank");
		txt_restockScore = UIUtility.GetComponentByChild<Text> (subCon,"txt_score");
		topCon = UIUtility.GetComponentByChild<RectTransform> (panel,"skills");
		skillCon = UIUtility.GetComponentByChild<RectTransform> (topCon,"content");
		tipUI = ClerkSkillTipsUI.GetNewEntity ();
		// The tip is parented to the whole UI rather than to the skill list, so it is positioned
		// by absolute offsets on this panel.
		tipUI.SetParent (transfrom);
		tipUI.transfrom.anchoredPosition = new Vector2 (-61,499);
		tipUI.transfrom.localScale = Vector3.one;
		skillList = new List<ClerkSkillItemUI> ();
		// Each slot starts hidden with its click handler attached once; RenderClerkData only shows
		// or hides slots and does not add listeners again.
		for (int i = 0; i < 6; i++) {
			ClerkSkillItemUI itemUI = ClerkSkillItemUI.GetNewEntity ();
			itemUI.SetParent (skillCon);
			itemUI.HideUI ();
			AddItemListener (itemUI);
			skillList.Add (itemUI);
		}
		// The signing game always uses a 10 limit time, 600 speed and a response range with min
		// and max both 72; only the NPC changes per candidate.
		gameSettingDA = new MiniGameSettingData_type1 ();
		gameSettingDA.limitTime = 10;
		gameSettingDA.speed = 600;
		gameSettingDA.respondRangeMax = 72;
		gameSettingDA.respondRangeMin = 72;
		Instance = this;
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();
	}

	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();
		clerkDA = null;
	}

	protected override void AddListener ()
	{
		// Removing before adding keeps repeated ShowUI calls from registering the click handler
		// twice, since UnityEvent accepts duplicates.
		RemoveListener ();
		btn_sign.onClick.AddListener (OnBtnSignClickHandle);
	}

	protected override void RemoveListener ()
	{
		btn_sign.onClick.RemoveListener (OnBtnSignClickHandle);
	}

	/// <summary>
	/// Runs the same coin and clerk-count check that RenderClerkData uses for interactable. The
	/// cost is deducted before the game starts, so it is spent whatever the result. The panel is
	/// deactivated while the game runs and reactivated in the completion callback.
	/// </summary>
	void OnBtnSignClickHandle() {
		int cost = ClerkFormulaUtility.GetClerkSignCost (clerkDA);
		if (BaseSingle<GameManager>.GetInstance ().Coin >= cost && BaseSingle<GameManager>.GetInstance().MaxClerkCount > BaseSingle<GameManager>.GetInstance().GetClerkDic().Count) {
			BaseSingle<GameManager>.GetInstance ().Coin -= cost;
			gameObject.SetActive (false);
			BaseMiniGameUI ui = BaseMiniGameUI.ShowMiniGame (MiniGameType.左右浮标);
			gameSettingDA.npcDA = clerkDA;
			ui.InitGame (gameSettingDA);
			// The listener captures clerkDA as a field, and HideUI later nulls that field. The
			// success branch therefore sets up everything that reads clerkDA before it calls
			// HideUI(UIName) at the end.
			ui.OnComplete.AddListener (delegate (MiniGameResultEventData resEda) {
				gameObject.SetActive(true);
				if (resEda.res == ResultType.Success) {
					clerkDA.bodyAssets = "mb1";
					BaseSingle<GameManager>.GetInstance().AddNewClerk(clerkDA);
					//弹出提示
					ShowTipEffUI.ShowNewClerk(clerkDA);
					EventData eda = new EventData();
					// The same clerk is stored under both "clerkDA" and "npcDA", so a receiver of
					// either event can read it by either key.
					eda.SetParameter("clerkDA",clerkDA);
					eda.SetParameter("npcDA",clerkDA);
					// Deferred until the new-clerk tip closes: conversation 101 opens, then
					// REMOVE_NPC and GET_NEW_CLERK are sent in that order with the same EventData,
					// which is cleaned up after.
					ShowTipEffUI.OnHide.AddListener(delegate(EventData e) {
						//弹出对话框
						ConversationUI.ShowConversationUI(eda.GetParameter<ClerkData>("clerkDA"),101);
						// Clears every ConversationUI completion listener when it fires, so the
						// shared dispatcher carries nothing into the next conversation;
						// SIGN_NEW_CLERK is sent only after the dialogue ends.
						ConversationUI.OnComplete.AddListener(delegate(EventData eda2) {
							BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
							ConversationUI.OnComplete.RemoveAllListener();
							eventMgr.Send("SIGN_NEW_CLERK");
						});
						
						eda.eventName = "REMOVE_NPC";
						eda.Send();
						eda.eventName = "GET_NEW_CLERK";
						eda.Send();
						eda.CleanUp();
					});

					BaseSingle<UIManager>.GetInstance().HideUI(UIName);

				} else {
					// A failed game shows conversation 102 with the same self-clearing completion
					// listener, and adds no clerk.
					ConversationUI.ShowConversationUI(clerkDA,102);
					ConversationUI.OnComplete.AddListener(delegate(EventData eda) {
						BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
						ConversationUI.OnComplete.RemoveAllListener();
					});
					BaseSingle<UIManager>.GetInstance().HideUI(UIName);
				}
			});
			ui.StartGame ();

		}
	}

	/// <summary>
	/// 渲染NPC数据
	/// </summary>
	public void RenderData(ClerkData cDA) {
		clerkDA = cDA;
		RenderClerkData ();
	}

	/// <summary>
	/// 渲染店员数据
	/// </summary>
	private void RenderClerkData() {
		npcUI.SetData (clerkDA);
		txt_name.text = clerkDA.ColorName;
		ClerkAttribVO cVO = BaseSingle<ConfigManager>.GetInstance ().GetClerkAttribVO (clerkDA.eduType);
		txt_edu.text = ClerkFormulaUtility.EduToString (clerkDA) + cVO.major;
		txt_desc.text = cVO.desc;
		// baseLV 1 shows the fresh-graduate label; any other value shows it as years of
		// experience, e.g. baseLV 3 gives "3年经验".
		if (clerkDA.baseLV == 1) {
			txt_year.text = "应届生";
		} else {
			txt_year.text = clerkDA.baseLV + "年经验";
		}
		txt_salary.text = clerkDA.salary + "";
		// Each of the six stats follows the same steps. The base score is coloured by its rank, a
		// positive bonus is appended in green with an explicit "+", and a negative one in blue
		// using its own minus sign. For example, speed 50 with addSpeed 5 becomes the coloured
		// "50" followed by "+5" in green; a zero bonus appends nothing.
		string temp = ClerkFormulaUtility.AddClerkScoreRankColor (clerkDA.speed,clerkDA.speed+"");
		if (clerkDA.addSpeed > 0) {
			temp = temp + "<color=#00ff00>+" + clerkDA.addSpeed + "</color>";
		} else if (clerkDA.addSpeed < 0) {
			temp = temp + "<color=#0000ff>" + clerkDA.addSpeed + "</color>";
		}
		txt_speedScore.text = temp;
		Vector3 newSize = txt_speedScore.rectTransform.sizeDelta;
		// Width is set to the text's preferred width, so the rect grows or shrinks with the
		// rich-text content.
		newSize.x = txt_speedScore.preferredWidth;
		txt_speedScore.rectTransform.sizeDelta = newSize;
		txt_speedRank.text = ClerkFormulaUtility.ClerkScoreRank (clerkDA.speed);
		temp = ClerkFormulaUtility.AddClerkScoreRankColor (clerkDA.cashier,clerkDA.cashier+"");
		if (clerkDA.addCashier > 0) {
			temp = temp + "<color=#00ff00>+" + clerkDA.addCashier + "</color>";
		} else if (clerkDA.addCashier < 0) {
			temp = temp + "<color=#0000ff>" + clerkDA.addCashier + "</color>";
		}
		txt_cashierScore.text = temp;
		newSize = txt_cashierScore.rectTransform.sizeDelta;
		newSize.x = txt_cashierScore.preferredWidth;
		txt_cashierScore.rectTransform.sizeDelta = newSize;
		txt_cashierRank.text = ClerkFormulaUtility.ClerkScoreRank (clerkDA.cashier);
		temp = ClerkFormulaUtility.AddClerkScoreRankColor (clerkDA.eloq,clerkDA.eloq+"");
		if (clerkDA.addEloq > 0) {
			temp = temp + "<color=#00ff00>+" + clerkDA.addEloq + "</color>";
		} else if (clerkDA.addEloq < 0) {
			temp = temp + "<color=#0000ff>" + clerkDA.addEloq + "</color>";
		}
		txt_eloqScore.text = temp;
		newSize = txt_eloqScore.rectTransform.sizeDelta;
		newSize.x = txt_eloqScore.preferredWidth;
		txt_eloqScore.rectTransform.sizeDelta = newSize;
		txt_eloqRank.text = ClerkFormulaUtility.ClerkScoreRank (clerkDA.eloq);
		temp = ClerkFormulaUtility.AddClerkScoreRankColor (clerkDA.arrange,clerkDA.arrange+"");
		if (clerkDA.addArrange > 0) {
			temp = temp + "<color=#00ff00>+" + clerkDA.addArrange + "</color>";
		} else if (clerkDA.addArrange < 0) {
			temp = temp + "<color=#0000ff>" + clerkDA.addArrange + "</color>";
		}
		txt_arrangeScore.text = temp;
		newSize = txt_arrangeScore.rectTransform.sizeDelta;
		newSize.x = txt_arrangeScore.preferredWidth;
		txt_arrangeScore.rectTransform.sizeDelta = newSize;
		txt_arrangeRank.text = ClerkFormulaUtility.ClerkScoreRank (clerkDA.arrange);
		temp = ClerkFormulaUtility.AddClerkScoreRankColor (clerkDA.carry,clerkDA.carry+"");
		if (clerkDA.addCarry > 0) {
			temp = temp + "<color=#00ff00>+" + clerkDA.addCarry + "</color>";
		} else if (clerkDA.addCarry < 0) {
			temp = temp + "<color=#0000ff>" + clerkDA.addCarry + "</color>";
		}
		txt_carryScore.text = temp;
		newSize = txt_carryScore.rectTransform.sizeDelta;
		newSize.x = txt_carryScore.preferredWidth;
		txt_carryScore.rectTransform.sizeDelta = newSize;
		txt_carryRank.text = ClerkFormulaUtility.ClerkScoreRank (clerkDA.carry);
		temp = ClerkFormulaUtility.AddClerkScoreRankColor (clerkDA.restock,clerkDA.restock+"");
		if (clerkDA.addRestock > 0) {
			temp = temp + "<color=#00ff00>+" + clerkDA.addRestock + "</color>";
		} else if (clerkDA.addRestock < 0) {
			temp = temp + "<color=#0000ff>" + clerkDA.addRestock + "</color>";
		}
		txt_restockScore.text = temp;
		newSize = txt_restockScore.rectTransform.sizeDelta;
		newSize.x = txt_restockScore.preferredWidth;
		txt_restockScore.rectTransform.sizeDelta = newSize;
		txt_restockRank.text = ClerkFormulaUtility.ClerkScoreRank (clerkDA.restock);
		int total = ClerkFormulaUtility.GetClerkSignCost (clerkDA);
		// Same check as in OnBtnSignClickHandle: enough coins and fewer clerks than MaxClerkCount.
		// It is evaluated only at render time, so it does not update if coins change while the
		// panel is open.
		if (BaseSingle<GameManager>.GetInstance ().Coin >= total && BaseSingle<GameManager>.GetInstance().MaxClerkCount > BaseSingle<GameManager>.GetInstance().GetClerkDic().Count) {
			btn_sign.interactable = true;
		} else {
			btn_sign.interactable = false;
		}

		ClerkSkillItemUI item;
		// Slots below skillMaxCount are shown, and those past the learned skills get -1. For
		// example, skillMaxCount 4 with 2 skills fills slots 0 and 1, sets 2 and 3 to -1 and hides
		// 4 and 5. Indexing stops at 6, the pool size.
		for (int i = 0; i < 6; i++) {
			item = skillList [i];
			if (i < clerkDA.skillMaxCount) {
				if (i < clerkDA.skills.Count) {
					item.setData (clerkDA.skills [i]);
				} else {
					item.setData (-1);
				}
				item.ShowUI ();
				item.SetSelect (false);
			} else {
				item.HideUI ();
			}
		}
		// Clears the selection and hides the tip, so no tip from a previous candidate stays open.
		selectItem = null;
		tipUI.HideUI ();
	}

	private void AddItemListener(ClerkSkillItemUI item) {
		item.OnClick.AddListener (delegate (EventData e) {
			// Clicking the selected slot again closes its tip. Clicking another slot deselects the
			// old one, selects the new one and shows that slot's cpVO in the shared tip.
			if(selectItem == item) {
				item.SetSelect(false);
				tipUI.HideUI();
				selectItem = null;
			} else {
				if(selectItem != null) {
					selectItem.SetSelect(false);
				}
				selectItem = item;
				selectItem.SetSelect(true);
				tipUI.ShowUI();
				tipUI.SetData(item.cpVO);
			}
		});
	}

	/// <summary>
	/// 设置对话的ui箭头位置
	/// </summary>
	public void SetDialogArrow(int pos) {
		posIndex = pos;
		// Values 0 to 3 move the arrow to fixed x offsets at y -410; any other value leaves the
		// arrow where it is.
		switch (pos) {
		case 0:
			(img_arrow.transform as RectTransform).anchoredPosition = new Vector2 (-219,-410);
			break;
		case 1:
			(img_arrow.transform as RectTransform).anchoredPosition = new Vector2 (-90,-410);
			break;
		case 2:
			(img_arrow.transform as RectTransform).anchoredPosition = new Vector2 (65,-410);
			break;
		case 3:
			(img_arrow.transform as RectTransform).anchoredPosition = new Vector2 (200,-410);
			break;
		}
	}
	

}
