/*
 * A hiring screen that pages through candidate clerk résumés and lets the player sign the one on
 * the current page. Its two static entry points take either a list, which first plays a
 * conversation with the count filled in, or a single record, which is shown directly. Both call
 * through the static Instance that InitUI assigns. clerkList is the shared state: SetClerkInfo
 * sets it, currPage indexes it, signing removes from it, and HideUI moves any leftovers into the
 * game's résumé pool, capped at ten, before clearing it. Showing and hiding send PAUSE_GAME and
 * PLAY_GAME so other screens can pause and resume.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 招聘面试界面
/// </summary>
public class RecruitInterviewUI : BaseUI {

	/// <summary>
	/// Assigned at the end of InitUI; the static Show methods dereference it, so it is null until
	/// the UI has been initialised.
	/// </summary>
	private static RecruitInterviewUI Instance;

	public const string UIName = "RecruitInterviewUI";

	private UnityEngine.UI.Button btn_nextPage;

	private UnityEngine.UI.Button btn_prePage;

	private UnityEngine.UI.Button btn_back;

	private UnityEngine.UI.Button btn_sign;

	private UnityEngine.UI.Text txt_title;

	/// <summary>
	/// Created once in InitUI and refilled by SetCurrPage for each candidate.
	/// </summary>
	private NpcHeadItemUI npcUI;

	private UnityEngine.UI.Text txt_name;

	private UnityEngine.UI.Text txt_edu;

	private UnityEngine.UI.Text txt_year;

	private UnityEngine.UI.Text txt_salary;

	private UnityEngine.UI.Text txt_exp;

	private UnityEngine.RectTransform sld_exp;

	private UnityEngine.UI.Text txt_desc;

	private UnityEngine.GameObject TipsBar;

	private UnityEngine.UI.Text txt_tipsName;

	private UnityEngine.UI.Text txt_speedScore;

	private UnityEngine.UI.Text txt_speedRank;

	private UnityEngine.UI.Text txt_cashierScore;

	private UnityEngine.UI.Text txt_cashierRank;

	private UnityEngine.UI.Text txt_eloqScore;

	private UnityEngine.UI.Text txt_eloqRank;

	private UnityEngine.UI.Text txt_arrangeScore;

	private UnityEngine.UI.Text txt_arrangeRank;

	private UnityEngine.UI.Text txt_carryScore;

	private UnityEngine.UI.Text txt_carryRank;

	private UnityEngine.UI.Text txt_restockScore;

	private UnityEngine.UI.Text txt_restockRank;

	private UnityEngine.RectTransform skillCon;

	/// <summary>
	/// Skill detail popup, shown or hidden by clicks on the skill slots and hidden again on every
	/// page change.
	/// </summary>
	private ClerkSkillTipsUI tipUI;

	/// <summary>
	/// Six pooled slot items built in InitUI and reused for every candidate; SetCurrPage indexes
	/// all six directly.
	/// </summary>
	List<ClerkSkillItemUI> skillList;

	/// <summary>
	/// Candidates still open in this session; set by SetClerkInfo and set to null at the end of
	/// HideUI.
	/// </summary>
	List<ClerkData> clerkList;

	/// <summary>
	/// Zero-based index into clerkList; the title shows it plus one.
	/// </summary>
	int currPage;

	/// <summary>
	/// Slot whose tip is open, or null; reset on every page render.
	/// </summary>
	ClerkSkillItemUI selectItem;

	public RecruitInterviewUI(UnityEngine.GameObject _assets) : base(_assets) {

	}

	public static void ShowRecruitInterviewUI(List<ClerkData> dataList) {
		// Conversation config 114 is the opening dialogue for a batch of résumés.
		ConvContentVO cVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(114);
		var convs = cVO.GetRandomConvContent();
		// The placeholder is replaced in a new list, so the list returned by the config keeps its
		// "[recruitCount]" token for later calls.
		convs = new  List<string>(convs);
		for (int i = 0; i < convs.Count; i++) {
			// With 3 résumés, "[recruitCount]" becomes "3".
			convs[i] = convs[i].Replace("[recruitCount]", dataList.Count + string.Empty);
		}
		ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, convs);
		// RemoveAllListener inside the handler stops handlers stacking across calls. The screen is
		// shown before SetClerkInfo so that Instance already exists when it is filled.
		ConversationUI.OnComplete.AddListener(delegate(EventData e) {
			BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);
			ConversationUI.OnComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().ShowUI(RecruitInterviewUI.UIName);
			Instance.SetClerkInfo(dataList);
		});
	}

	/// <summary>
	/// 展示一份简历
	/// </summary>
	public static void ShowRecruitInterviewUI(ClerkData data) {
		// A single résumé skips the opening conversation.
		BaseSingle<UIManager>.GetInstance().ShowUI(RecruitInterviewUI.UIName);
		Instance.SetClerkInfo(data);
	}
	private static EventDispatcher<EventData> onHideDispatcher;
	/// <summary>
	/// Created lazily; HideUI only dispatches when something has already read this property.
	/// </summary>
	public static EventDispatcher<EventData> OnHide { get { if (onHideDispatcher == null) { onHideDispatcher = new EventDispatcher<EventData>(); } return onHideDispatcher; } }

	protected override void InitUI() {
		base.InitUI();
		btn_nextPage = base.GetComponentByChild<UnityEngine.UI.Button>("btn_nextPage");
		btn_prePage = base.GetComponentByChild<UnityEngine.UI.Button>("btn_prePage");
		btn_sign = base.GetComponentByChild<UnityEngine.UI.Button>("btn_sign");

		UnityEngine.RectTransform pnl_panel = this.GetComponentByChild<UnityEngine.RectTransform>("panel");
		this.txt_title = pnl_panel.GetComponentByChild<UnityEngine.UI.Text>("txt_title");
		this.txt_salary = pnl_panel.GetComponentByChild<UnityEngine.UI.Text>("txt_salary");
		this.txt_name = pnl_panel.GetComponentByChild<UnityEngine.UI.Text>("txt_name");

		UnityEngine.RectTransform item = pnl_panel.GetComponentByChild<UnityEngine.RectTransform>("item");
		// The head item is parented to the named container and centred in it through its anchors
		// and a zero position.
		UnityEngine.RectTransform npcCon = item.Find("NpcHeadItemUI") as UnityEngine.RectTransform;
		npcUI = NpcHeadItemUI.GetNewEntity();
		this.npcUI.transfrom.SetParent(npcCon);
		npcUI.transfrom.anchorMin = npcUI.transfrom.anchorMax = Vector2.one * 0.5f;
		npcUI.transfrom.anchoredPosition = Vector2.zero;

		this.txt_edu = item.GetComponentByChild<UnityEngine.UI.Text>("txt_edu");
		this.txt_year = item.GetComponentByChild<UnityEngine.UI.Text>("txt_year");
		UnityEngine.RectTransform pro_exp = item.GetComponentByChild<UnityEngine.RectTransform>("exp");
		this.txt_exp = pro_exp.GetComponentByChild<UnityEngine.UI.Text>("txt_exp");
		this.sld_exp = pro_exp.GetComponentByChild<UnityEngine.RectTransform>("img_progress");

		UnityEngine.RectTransform pnl_ability = pnl_panel.GetComponentByChild<UnityEngine.RectTransform>("stat_ability");
		this.txt_desc = pnl_ability.GetComponentByChild<UnityEngine.UI.Text>("txt_desc");
		//速度
		UnityEngine.RectTransform pnl_speed = pnl_ability.GetComponentByChild<UnityEngine.RectTransform>("speed");
		this.txt_speedRank = pnl_speed.GetComponentByChild<UnityEngine.UI.Text>("txt_rank");
		this.txt_speedScore = pnl_speed.GetComponentByChild<UnityEngine.UI.Text>("txt_score");
		//收银
		UnityEngine.RectTransform pnl_cashier = pnl_ability.GetComponentByChild<UnityEngine.RectTransform>("cashier");
		this.txt_cashierRank = pnl_cashier.GetComponentByChild<UnityEngine.UI.Text>("txt_rank");
		this.txt_cashierScore = pnl_cashier.GetComponentByChild<UnityEngine.UI.Text>("txt_score");
		//话术
		UnityEngine.RectTransform pnl_eloq = pnl_ability.GetComponentByChild<UnityEngine.RectTransform>("eloq");
		this.txt_eloqRank = pnl_eloq.GetComponentByChild<UnityEngine.UI.Text>("txt_rank");
		this.txt_eloqScore = pnl_eloq.GetComponentByChild<UnityEngine.UI.Text>("txt_score");
		//整理
		UnityEngine.RectTransform pnl_arrange = pnl_ability.GetComponentByChild<UnityEngine.RectTransform>("arrange");
		this.txt_arrangeRank = pnl_arrange.GetComponentByChild<UnityEngine.UI.Text>("txt_rank");
		this.txt_arrangeScore = pnl_arrange.GetComponentByChild<UnityEngine.UI.Text>("txt_score");
		//搬运
		UnityEngine.RectTransform pnl_carry = pnl_ability.GetComponentByChild<UnityEngine.RectTransform>("carry");
		this.txt_carryRank = pnl_carry.GetComponentByChild<UnityEngine.UI.Text>("txt_rank");
		this.txt_carryScore = pnl_carry.GetComponentByChild<UnityEngine.UI.Text>("txt_score");
		//补货
		UnityEngine.RectTransform pnl_restock = pnl_ability.GetComponentByChild<UnityEngine.RectTransform>("restock");
		this.txt_restockRank = pnl_restock.GetComponentByChild<UnityEngine.UI.Text>("txt_rank");
		this.txt_restockScore = pnl_restock.GetComponentByChild<UnityEngine.UI.Text>("txt_score");

		UnityEngine.RectTransform skillPanel = pnl_panel.GetComponentByChild<UnityEngine.RectTransform>("skills");
		this.skillCon = skillPanel.GetComponentByChild<UnityEngine.RectTransform>("content");

		UnityEngine.RectTransform pnl_option = this.GetComponentByChild<UnityEngine.RectTransform>("optionBar");
		this.btn_back = pnl_option.GetComponentByChild<UnityEngine.UI.Button>("btn_back");

		TipsBar = this.GetComponentByChild<RectTransform>("TipsBar").gameObject;
		this.txt_tipsName = TipsBar.transform.GetComponentByChild<Text>("txt");

		this.tipUI = ClerkSkillTipsUI.GetNewEntity();
		this.tipUI.SetParent(base.transfrom);
		// The tip popup sits at a fixed offset inside this UI's own transform.
		this.tipUI.transfrom.anchoredPosition = new Vector2(-4, 405);
		this.tipUI.transfrom.localScale = Vector3.one;

		skillList = new List<ClerkSkillItemUI>();
		ClerkSkillItemUI skillItem;
		// Six slots match the fixed loop in SetCurrPage, so a candidate can show at most six
		// skills.
		for (int i = 0; i < 6; i++) {
			skillItem = ClerkSkillItemUI.GetNewEntity();
			skillItem.SetParent(skillCon);
			skillItem.HideUI();
			AddItemListener(skillItem);
			skillList.Add(skillItem);
		}

		// Set last so the static entry points only see a fully wired instance.
		Instance = this;
	}

	public override void ShowUI() {
		base.ShowUI();
		this.AddListener();

		// The résumé-count banner is shown again each time the screen opens.
		TipsBar.SetActive(true);

		//通知其他界面暂停
		EventData eventData = new EventData("PAUSE_GAME");
		eventData.SetParameter("ui", this);
		eventData.Send();
		eventData.CleanUp();
	}

	public override void HideUI() {
		// PLAY_GAME and OnHide go out before any leftover candidates are handled.
		base.HideUI();
		this.RemoveListener();


		//通知其他界面开启
		EventData eventData = new EventData("PLAY_GAME");
		eventData.SetParameter("ui", this);
		eventData.Send();
		eventData.CleanUp();

		if (onHideDispatcher != null) {
			onHideDispatcher.Dispatcher(null);
		}

		// This branch runs only when unsigned candidates remain: it plays conversation 113 and
		// keeps those résumés.
		if (clerkList.Count > 0) {
			ConvContentVO cVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(113);
			var convs = cVO.GetRandomConvContent();
			ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, convs);
			ConversationUI.OnComplete.AddListener(delegate(EventData e) {
				BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);
				ConversationUI.OnComplete.RemoveAllListener();
			});

			//增加到简历池中的缓存
			List<ClerkData> dataList = BaseSingle<GameManager>.GetInstance().GetOutClerkList();
			// Leftovers go to the end of the pool, and the oldest entries are removed from the
			// front until ten remain. For example, 8 stored plus 4 leftovers gives 12, so the
			// first two are cleaned up and dropped.
			dataList.AddRange(clerkList);
			while (dataList.Count > 10) {
				dataList[0].CleanUp();
				dataList.RemoveAt(0);
			}
		}

		clerkList = null;
	}

	protected override void AddListener() {
		// Removing first lets ShowUI run repeatedly without registering duplicate click handlers.
		this.RemoveListener();
		this.btn_back.onClick.AddListener(OnBtnBackClickHandle);
		this.btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
		this.btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
		this.btn_sign.onClick.AddListener(OnBtnSignClickHnalde);
	}

	protected override void RemoveListener() {
		this.btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
		this.btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
		this.btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
		this.btn_sign.onClick.RemoveListener(OnBtnSignClickHnalde);
	}

	private void OnBtnBackClickHandle() {
		BaseSingle<UIManager>.GetInstance().HideUI(RecruitInterviewUI.UIName);
	}

	private void OnBtnNextPageClickHandle() {
		// SetCurrPage disables next and previous at the ends, so button clicks keep the index
		// within clerkList.
		this.SetCurrPage(currPage + 1);
	}

	private void OnBtnPrePageClickHandle() {
		this.SetCurrPage(currPage - 1);
	}

	private void OnBtnSignClickHnalde() {
		// Roster space is checked again at click time; coin is only checked through the button's
		// interactable state set in SetCurrPage.
		if (BaseSingle<GameManager>.GetInstance().MaxClerkCount > BaseSingle<GameManager>.GetInstance().GetClerkDic().Count) {
			ClerkData cDA = clerkList[currPage];
			// Conversation 101 is played with the candidate before the hire takes effect.
			ConversationUI.ShowConversationUI(cDA, 101); //员工签约对话
			ConversationUI.OnComplete.AddListener(delegate(EventData eda2) {
				BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);
				ConversationUI.OnComplete.RemoveAllListener();

				// The body asset is assigned before the clerk is added and announced.
				cDA.bodyAssets = "mb1";
				BaseSingle<GameManager>.GetInstance().AddNewClerk(cDA);//添加新员工
				EventData eventData = new EventData("GET_NEW_CLERK");
				eventData.SetParameter("clerkDA", cDA);
				eventData.Send();
				eventData.CleanUp();
				// After removal the screen closes when no one is left, and HideUI then skips the
				// pool step; otherwise it returns to page 0 because the old index may now be past
				// the end.
				this.clerkList.Remove(cDA);
				if (this.clerkList.Count <= 0) {
					BaseSingle<UIManager>.GetInstance().HideUI(RecruitInterviewUI.UIName);
				}
				else {
					this.SetCurrPage(0);
				}
			});
		}
	}

	/// <summary>
	/// 设置员工列表
	/// </summary>
	void SetClerkInfo(List<ClerkData> dataList) {
		// The banner shows the batch size, e.g. "3" for three résumés.
		txt_tipsName.text = "一共收到 " + dataList.Count + " 份简历，想雇佣哪一位呢？";
		clerkList = dataList;
		SetCurrPage(0);
	}

	/// <summary>
	/// 设置员工数据
	/// </summary>
	void SetClerkInfo(ClerkData data) {
		txt_tipsName.text = string.Empty;
		// A single record is wrapped in a new list so the same paging code applies, and the title
		// reads (1/1).
		this.clerkList = new List<ClerkData>();
		this.clerkList.Add(data);
		SetCurrPage(0);
	}

	/// <summary>
	/// 设置页码
	/// </summary>
	void SetCurrPage(int page) {
		currPage = page;
		txt_title.text = "求职简历(" + (currPage + 1) + "/" + clerkList.Count + ")";
		// Previous is disabled on the first page and next on the last; with one candidate both are
		// disabled.
		if (currPage <= 0) {
			btn_prePage.interactable = false;
		}
		else {
			btn_prePage.interactable = true;
		}

		if (currPage >= clerkList.Count - 1) {
			btn_nextPage.interactable = false;
		}
		else {
			btn_nextPage.interactable = true;
		}

		ClerkData cData =  clerkList[currPage];
		npcUI.SetData(cData);
		txt_name.text = cData.ColorName;
		// Education text is built from the edu-type config's major appended to the degree string,
		// and the description comes from the same config.
		ClerkAttribVO cVO = BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO(cData.eduType);
		txt_edu.text =  ClerkFormulaUtility.EduToString(cData)+ cVO.major;
		txt_desc.text = cVO.desc;
		// A baseLV of 1 shows the fresh-graduate label; any other value shows the level as years
		// of experience.
		if (cData.baseLV == 1) {
			txt_year.text = "应届生";
		}
		else {
			txt_year.text = cData.baseLV + "年经验";
		}
		txt_salary.text = cData.salary+ "";
		//速度
		var txt = ClerkFormulaUtility.AddClerkScoreRankColor(cData.speed, cData.speed +"");
		if (cData.addSpeed > 0) {
			txt +="<color=#00ff00>+" +cData.addSpeed + "</color>";
		}
		else if (cData.addSpeed < 0) {
			txt += "<color=#0000ff>" + cData.addSpeed + "</color>";
		}
		txt_speedScore.text = txt;
		// The text box is resized to its preferred width so its width follows the rich text; the
		// Vector2-to-Vector3 round trip drops only z.
		Vector3 sizeDa = txt_speedScore.rectTransform.sizeDelta;
		sizeDa.x =  txt_speedScore.preferredWidth;
		txt_speedScore.rectTransform.sizeDelta = sizeDa;
		// The rank label uses the base score only, without the bonus.
		txt_speedRank.text = ClerkFormulaUtility.ClerkScoreRank( cData.speed);
		//收银
		txt = ClerkFormulaUtility.AddClerkScoreRankColor(cData.cashier, cData.cashier + "");
		if (cData.addCashier > 0) {
			txt += "<color=#00ff00>+" + cData.addCashier + "</color>";
		}
		else if (cData.addCashier < 0) {
			txt += "<color=#0000ff>" + cData.addCashier + "</color>";
		}
		txt_cashierScore.text = txt;
		sizeDa = txt_cashierScore.rectTransform.sizeDelta;
		sizeDa.x = txt_cashierScore.preferredWidth;
		txt_cashierScore.rectTransform.sizeDelta = sizeDa;
		txt_cashierRank.text = ClerkFormulaUtility.ClerkScoreRank(cData.cashier);
		//话术
		txt = ClerkFormulaUtility.AddClerkScoreRankColor(cData.eloq, cData.eloq + "");
		if (cData.addEloq > 0) {
			txt += "<color=#00ff00>+" + cData.addEloq + "</color>";
		}
		else if (cData.addEloq < 0) {
			txt += "<color=#0000ff>" + cData.addEloq + "</color>";
		}
		txt_eloqScore.text = txt;
		sizeDa = txt_eloqScore.rectTransform.sizeDelta;
		sizeDa.x = txt_eloqScore.preferredWidth;
		txt_eloqScore.rectTransform.sizeDelta = sizeDa;
		txt_eloqRank.text = ClerkFormulaUtility.ClerkScoreRank(cData.eloq);
		//整理
		txt = ClerkFormulaUtility.AddClerkScoreRankColor(cData.arrange, cData.arrange + "");
		if (cData.addArrange > 0) {
			txt += "<color=#00ff00>+" + cData.addArrange + "</color>";
		}
		else if (cData.addArrange < 0) {
			txt += "<color=#0000ff>" + cData.addArrange + "</color>";
		}
		txt_arrangeScore.text = txt;
		sizeDa = txt_arrangeScore.rectTransform.sizeDelta;
		sizeDa.x = txt_arrangeScore.preferredWidth;
		txt_arrangeScore.rectTransform.sizeDelta = sizeDa;
		txt_arrangeRank.text = ClerkFormulaUtility.ClerkScoreRank(cData.arrange);
		//搬运
		txt = ClerkFormulaUtility.AddClerkScoreRankColor(cData.carry, cData.carry + "");
		if (cData.addCarry > 0) {
			txt += "<color=#00ff00>+" + cData.addCarry + "</color>";
		}
		else if (cData.addCarry < 0) {
			txt += "<color=#0000ff>" + cData.addCarry + "</color>";
		}
		txt_carryScore.text = txt;
		sizeDa = txt_carryScore.rectTransform.sizeDelta;
		sizeDa.x = txt_carryScore.preferredWidth;
		txt_carryScore.rectTransform.sizeDelta = sizeDa;
		txt_carryRank.text = ClerkFormulaUtility.ClerkScoreRank(cData.carry);
		//补货
		txt = ClerkFormulaUtility.AddClerkScoreRankColor(cData.restock, cData.restock + "");
		if (cData.addRestock > 0) {
			txt += "<color=#00ff00>+" + cData.addRestock + "</color>";
		}
		else if (cData.addRestock < 0) {
			txt += "<color=#0000ff>" + cData.addRestock + "</color>";
		}
		txt_restockScore.text = txt;
		sizeDa = txt_restockScore.rectTransform.sizeDelta;
		sizeDa.x = txt_restockScore.preferredWidth;
		txt_restockScore.rectTransform.sizeDelta = sizeDa;
		txt_restockRank.text = ClerkFormulaUtility.ClerkScoreRank(cData.restock);
		//技能
		ClerkSkillItemUI skillItem;
		for (int i = 0; i < 6; i++) {
			skillItem = skillList[i];
			// Slots below skillMaxCount are shown, filled from skills or given -1 for an empty
			// slot, and the rest are hidden. With skillMaxCount 3 and one skill, slot 0 shows it,
			// slots 1–2 are empty and slots 3–5 are hidden.
			if (i < cData.skillMaxCount) {
				if (i < cData.skills.Count) {
					skillItem.setData(cData.skills[i]);
				}
				else {
					skillItem.setData(-1);
				}
				skillItem.ShowUI();
				skillItem.SetSelect(false);
			}
			else {
				skillItem.HideUI();
			}
		}

		// The previous candidate's selection and tip are cleared so they cannot refer to a slot's
		// old data.
		selectItem = null;
		tipUI.HideUI();

		//计算雇佣费用
		int signCost = ClerkFormulaUtility.GetClerkSignCost(cData);

		//雇佣按钮可用性
		if (signCost <= BaseSingle<GameManager>.GetInstance().Coin 
			&& BaseSingle<GameManager>.GetInstance().MaxClerkCount > BaseSingle<GameManager>.GetInstance().GetClerkDic().Count) {
			btn_sign.interactable = true;
		}
		else {
			btn_sign.interactable = false;
		}
	}

	private void AddItemListener(ClerkSkillItemUI item) {
		// Clicking the selected slot again closes the tip; clicking another slot moves the
		// highlight to it and opens the tip with its cpVO. The closure captures this particular
		// item.
		item.OnClick.AddListener(delegate(EventData e) {
			if (selectItem == item) {
				item.SetSelect(false);
				tipUI.HideUI();
				selectItem = null;
			}
			else {
				if (selectItem != null) {
					selectItem.SetSelect(false);
				}
				selectItem = item;
				selectItem.SetSelect(true);
				tipUI.ShowUI();
				tipUI.SetData(selectItem.cpVO);
			}
		});
	}
}
