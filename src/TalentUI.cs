/*
 * Research screen. InitUI places one item view per configured talent at the child named by its pos
 * and wires each click to selection. RenderPanel then fills those views from GameManager's stored
 * talent data. Selecting an item shows its name, up to three description lines, a large item view
 * chosen by type, and one of four states: finished, in progress with a bar, startable with price
 * and time, or locked. Confirm spends the talent cost, sets the completion time and the current
 * research, then plays a three-second confirmation during which item clicks are ignored. Showing
 * pauses the game and hides the guide view; hiding resumes the game, fires OnHide and restores the
 * guide view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 研发UI界面
/// </summary>
public class TalentUI : BaseUI
{
	public const string UIName = "TalentUI";
	private static EventDispatcher<EventData> onHideDispatcher;

	//--------------------Top--------------------
	private Button btn_back;

	//--------------------InfoCon--------------------
	private GameObject infoCon;
	private Text txt_name;
	private List<Text> contentList;

	private Button btn_confirm;
	private Text txt_price;
	private Text txt_time;

	private Image sld_progress;
	private Text txt_progress;

	// confirm
	private GameObject ani_obj;
	private Text txt_tips;

	// TalentItemUI
	private TalentItemUI infoItem1;
	private TalentItemUI infoItem2;

	//--------------------itemCon--------------------
	// 研发item
	private Dictionary<string, TalentItemUI> mapItemDic;

	/// <summary>
	/// Item whose details fill infoCon. A null value means nothing is selected and infoCon is
	/// hidden.
	/// </summary>
	private TalentItemUI selectItem;

	public TalentUI(GameObject _assets)
		: base(_assets)
	{
	}

	public static EventDispatcher<EventData> OnHide
	{
		get
		{
			// Created lazily. HideUI removes every listener right after dispatching, so each
			// subscription lasts for a single hide.
			if (onHideDispatcher == null)
				onHideDispatcher = new EventDispatcher<EventData>();
			return onHideDispatcher;
		}
	}

	protected override void InitUI()
	{
		base.InitUI();

		RectTransform tmpRtf;

		// infoCon
		RectTransform infoConRtf = this.GetComponentByChild<RectTransform>("infoCon");
		infoCon = infoConRtf.gameObject;

		txt_name = infoConRtf.GetComponentByChild<Text>("txt_name");

		contentList = new List<Text>();
		RectTransform contentRtf = infoConRtf.GetComponentByChild<RectTransform>("contentCon");
		tmpRtf = contentRtf.GetComponentByChild<RectTransform>("content1");
		contentList.Add(tmpRtf.GetComponentByChild<Text>("txt_content1"));
		tmpRtf = contentRtf.GetComponentByChild<RectTransform>("content2");
		contentList.Add(tmpRtf.GetComponentByChild<Text>("txt_content2"));
		tmpRtf = contentRtf.GetComponentByChild<RectTransform>("content3");
		contentList.Add(tmpRtf.GetComponentByChild<Text>("txt_content3"));

		btn_confirm = infoConRtf.GetComponentByChild<Button>("btn_confirm");
		txt_price = infoConRtf.GetComponentByChild<Text>("txt_price");
		txt_time = infoConRtf.GetComponentByChild<Text>("txt_time");

		// confirm
		ani_obj = infoConRtf.Find("ani_obj").gameObject;
		txt_tips = infoConRtf.GetComponentByChild<Text>("txt_tips");

		// TalentItemUI
		infoItem1 = TalentItemUI.GetNewEntity(1);
		infoItem2 = TalentItemUI.GetNewEntity(2);
		RectTransform itemRtf = infoConRtf.GetComponentByChild<RectTransform>("TalentItemCon");
		infoItem1.SetParent(infoConRtf);
		infoItem2.SetParent(infoConRtf);
		// The TalentItemCon child only supplies a position for both detail views and is destroyed
		// afterwards.
		infoItem1.transfrom.anchoredPosition = itemRtf.anchoredPosition;
		infoItem2.transfrom.anchoredPosition = itemRtf.anchoredPosition;
		Object.Destroy(itemRtf.gameObject);

		// sld
		RectTransform pgsRtf = infoConRtf.GetComponentByChild<RectTransform>("sld");
		sld_progress = pgsRtf.GetComponentByChild<Image>("img_sld");
		txt_progress = pgsRtf.GetComponentByChild<Text>("txt_progress");

		//--------------------Top--------------------
		infoConRtf = this.GetComponentByChild<RectTransform>("optionBar");
		btn_back = infoConRtf.GetComponentByChild<Button>("btn_back");

		//--------------------itemCon--------------------
		mapItemDic = new Dictionary<string, TalentItemUI>();
		infoConRtf = this.GetComponentByChild<RectTransform>("itemCon");
		Dictionary<string, TalentVO> tmpDic = BaseSingle<ConfigManager>.GetInstance().talentWithPosDic;
		TalentItemUI talentItem;
		foreach (TalentVO tVO in tmpDic.Values)
		{
			talentItem = TalentItemUI.GetNewEntity(tVO.type);
			itemRtf = infoConRtf.GetComponentByChild<RectTransform>(tVO.pos);
			talentItem.SetParent(itemRtf);
			talentItem.transfrom.anchoredPosition = Vector2.zero;

			// Keyed by pos so RenderPanel can find each view. Add throws if two configs share a
			// pos.
			mapItemDic.Add(tVO.pos, talentItem);

			AddItemClickListener(talentItem);
		}

		infoCon.SetActive(false);
		// Moving ani_obj to the last sibling draws the confirmation animation over the other
		// infoCon children.
		ani_obj.transform.SetAsLastSibling();
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();

		RenderPanel();

		// Starts hidden on every show, so item clicks are accepted.
		ani_obj.SetActive(false);

		EventData e = new EventData("PAUSE_GAME");
		e.SetParameter("ui", this);
		e.Send();
		e.CleanUp();

		// 如果是引导,隐藏引导
		if(BaseSingle<GameManager>.GetInstance().CurrGuideData != null)
		{
			// The guide view is hidden while this screen is open, and HideUI shows it again on the
			// pop layer.
			BaseSingle<UIManager>.GetInstance().HideUI("GuideUI");
		}
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();

		if(onHideDispatcher != null)
		{
			onHideDispatcher.Dispatcher(null);
			onHideDispatcher.RemoveAllListener();
		}

		EventData e = new EventData("PLAY_GAME");
		e.SetParameter("ui", this);
		e.Send();
		e.CleanUp();

		// 如果是引导,显示弹出层
		if (BaseSingle<GameManager>.GetInstance().CurrGuideData != null)
		{
			BaseSingle<UIManager>.GetInstance().ShowUI("GuideUI", BaseSingle<UIManager>.GetInstance().PopLayer);
		}
	}

	protected override void AddListener()
	{
		btn_back.onClick.AddListener(OnBtnBackClickHandle);
		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
	}

	protected override void RemoveListener()
	{
		btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}

	private void OnBtnBackClickHandle()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);

		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		// Once the black fade finishes, the handler clears all fade listeners, itself included,
		// and hides BlackUI.
		BlackUI.OnFadeComplete.AddListener((EventData eda3) =>
		{
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}

	private void OnBtnConfirmClickHandle()
	{
		if(selectItem != null)
		{
			int cost = GameFormulaUtility.GetTalentCost();
			// Nothing happens when nothing is selected or when Money is below the cost.
			if(BaseSingle<GameManager>.GetInstance().Money >= cost)
			{
				BaseSingle<GameManager>.GetInstance().Money -= cost;

				// Example: a GameTime of 300 and a talent time of 120 give a completeTime of 420.
				selectItem.tDA.completeTime = BaseSingle<GameManager>.GetInstance().GameTime + selectItem.tDA.tVO.time;
				BaseSingle<GameManager>.GetInstance().CurrTalentData = selectItem.tDA;
				selectItem.SetData(selectItem.tDA);

				BaseSingle<EventManager>.GetInstance().Send("START_STPRE_PLANNING");

				// Runs on the coroutine host of GameRunner.CurrMainRunner.
				GameRunner.CurrMainRunner.StartCoroutine(ShowComfirmAnima());
			}
		}
	}

	private IEnumerator ShowComfirmAnima()
	{
		ani_obj.SetActive(true);

		yield return new WaitForSeconds(1);

		// Re-rendering after one second shows the progress state, because CurrTalentData now
		// matches the selected talent.
		RenderTalentInfo(selectItem.tDA);

		yield return new WaitForSeconds(2);

		ani_obj.SetActive(false);
	}

	// 渲染面板
	private void RenderPanel()
	{
		Dictionary<string, TalentData> tDic = BaseSingle<GameManager>.GetInstance().GetStoreTalentDic();

		TalentItemUI talentItem;
		foreach (TalentData tda in tDic.Values)
		{
			// Each stored talent's pos must be a key created in InitUI, or the lookup throws.
			talentItem = mapItemDic[tda.tVO.pos];
			talentItem.SetData(tda);
		}

		// Clears the selection each time the panel renders, which hides infoCon.
		SetSelectItem(null);
	}

	// 添加组件点击监听
	private void AddItemClickListener(TalentItemUI item)
	{
		item.OnClick.AddListener((EventData e) =>
		{
			// Clicks are ignored while the confirmation animation is visible.
			if (ani_obj.activeSelf) return;

			SetSelectItem(item);
		});
	}

	// 设置选择组建
	private void SetSelectItem(TalentItemUI item)
	{
		// Selecting the same item again does nothing, so its details are not re-rendered.
		if (item == selectItem) return;

		// 恢复旧的
		if (selectItem != null)
		{
			selectItem.SetSelect(false);
		}

		selectItem = item;

		// 使用新的
		if (selectItem != null)
		{
			selectItem.SetSelect(true);
			RenderTalentInfo(selectItem.tDA);
		}
		else
		{
			infoCon.SetActive(false);
		}
	}

	// 渲染Talent信息
	private void RenderTalentInfo(TalentData da)
	{
		infoCon.SetActive(true);

		TalentVO tVO = da.tVO;
		txt_name.text = tVO.name;

		// There are three text slots. Descriptions past the third are not shown, and unused slots
		// are blanked.
		for (int i = 0; i < contentList.Count; i++)
		{
			if(i < tVO.desc.Count)
			{
				contentList[i].text = tVO.desc[i];
			}
			else
			{
				contentList[i].text = string.Empty;
			}
		}

		// Type 1 uses the first detail view; every other type uses the second.
		if (tVO.type == 1)
		{
			infoItem1.ShowUI();
			infoItem1.SetData(da);
			infoItem2.HideUI();
		}
		else
		{
			infoItem2.ShowUI();
			infoItem2.SetData(da);
			infoItem1.HideUI();
		}

		// All state widgets start hidden, and each branch below turns on only its own.
		btn_confirm.gameObject.SetActive(false);
		txt_price.gameObject.SetActive(false);
		txt_time.gameObject.SetActive(false);
		txt_tips.gameObject.SetActive(false);
		sld_progress.transform.parent.gameObject.SetActive(false);
		if (!da.isActivity)
		{
			TalentData alreadyTDa = BaseSingle<GameManager>.GetInstance().CurrTalentData;
			if(alreadyTDa == da)
			{
				sld_progress.transform.parent.gameObject.SetActive(true);
				// 进度
				float rate = tVO.time;
				// Example: a time of 100 with 25 left gives 1 - 25/100 = 0.75, shown as 75%. The
				// value is taken once, at render time.
				rate = (da.completeTime - BaseSingle<GameManager>.GetInstance().GameTime) / rate;
				rate = 1 - rate;
				sld_progress.fillAmount = rate;
				// 进度数值
				txt_progress.text = "研究中：" + (int)(rate * 100) + "%";
			}
			else if(da.isOpen)
			{
				btn_confirm.gameObject.SetActive(true);
				txt_price.gameObject.SetActive(true);
				txt_time.gameObject.SetActive(true);

				int cost = GameFormulaUtility.GetTalentCost();
				txt_price.text = cost + string.Empty;
				if (BaseSingle<GameManager>.GetInstance().Money >= cost) txt_price.color = Color.green;
				else txt_price.color = Color.red;
				txt_time.text = "需要<color=#00ff00>" + DateTimeUtility.FormatTime6(tVO.time) + "</color>";

				// Starting is allowed only when no research is running and Money covers the cost.
				if (alreadyTDa == null && BaseSingle<GameManager>.GetInstance().Money >= cost)
					btn_confirm.interactable = true;
				else
					btn_confirm.interactable = false;
			}
			else
			{
				// A talent that is not open shows a disabled confirm button with a red notice.
				btn_confirm.gameObject.SetActive(true);
				btn_confirm.interactable = false;
				txt_tips.gameObject.SetActive(true);
				txt_tips.color = Color.red;
				txt_tips.text = "暂时无法研究";
			}
		}
		else
		{
			// A finished talent shows a green notice and a disabled confirm button.
			txt_tips.gameObject.SetActive(true);
			txt_tips.color = Color.green;
			txt_tips.text = "已经研究完成";
			btn_confirm.gameObject.SetActive(true);
			btn_confirm.interactable = false;
		}
	}
}
