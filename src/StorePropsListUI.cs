/*
 * Pop-up list for choosing a store item, in one of two modes: picking an item to put into a
 * particular case box (the box is kept in scbEtyDA) or picking an item with no box attached. The
 * static Show methods open the UI on the UIManager pop layer and then configure the instance kept
 * in Instance. Configuring it runs InitPageInfo, which sorts the signed items into not-on-sale and
 * on-sale lists. SetCurrType then chooses which list to show, and SetCurrPage fills seven pooled
 * item views and selects the first one. The choice goes out through the static OnSelectProps
 * dispatcher, and hiding the UI clears its state, fires OnHide and removes all subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// 选择商品的界面
/// </summary>
public class StorePropsListUI : BaseUI
{
	/// <summary>
	/// Set in InitUI, so the static Show methods depend on ShowUI having created and initialized
	/// the instance before they call it.
	/// </summary>
	static private StorePropsListUI Instance;
	/// <summary>
	/// Created on first access; its listeners are removed in HideUI, so callers must subscribe
	/// again each time they open the list.
	/// </summary>
	static private EventDispatcher<EventData> onSelectPropsDispatcher;
	static public EventDispatcher<EventData> OnSelectProps{
		get { 
			if(onSelectPropsDispatcher == null) {
				onSelectPropsDispatcher = new EventDispatcher<EventData> ();
			} 
			return onSelectPropsDispatcher;
		}
	}
	/// <summary>
	/// Fired once with null data when the UI hides, then emptied, so each subscriber is called at
	/// most once.
	/// </summary>
	static private EventDispatcher<EventData> onHideDispatcher;
	static public EventDispatcher<EventData> OnHide {
		get {
			if (onHideDispatcher == null) {
				onHideDispatcher = new EventDispatcher<EventData> ();
			} 
			return onHideDispatcher;
		}
	}
	static public void ShowStoreCaseSetProps(StoreCaseBoxEntityData scbEtyDA)
	{
		// If the tutorial conversation is shown, opening is put off until that conversation
		// completes; otherwise the list opens at once.
		if (BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConv (5)) {
			ConversationUI.OnComplete.AddListener ((EventData e) => {
				BaseSingle<UIManager>.GetInstance ().ShowUI (UIName,BaseSingle<UIManager>.GetInstance ().PopLayer);
				// The mode is set after ShowUI because ShowUI's AddListener clears btn_setting,
				// which would remove the listener the mode adds.
				Instance.SetSelectCasePropsMode(scbEtyDA);
			});
		} else {
			BaseSingle<UIManager>.GetInstance ().ShowUI (UIName, BaseSingle<UIManager>.GetInstance ().PopLayer);
			Instance.SetSelectCasePropsMode (scbEtyDA);
		}
	}

	static public void ShowStoreSelectProps()
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName,BaseSingle<UIManager>.GetInstance().PopLayer);
		Instance.SetSelectPropsMode();
	}

	public StorePropsListUI (GameObject _assets):base(_assets){}

	public const string UIName = "StorePropsListUI";
	/// <summary>
	/// Number of pooled item views, and so the number of rows on each page.
	/// </summary>
	private int pageCount = 7;

	private Button btn_nextPage;
	private Button btn_prePage;
	private Button btn_setting;
	private Button btn_info;
	private Button btn_back;

	private RectTransform itemCom;
	private GameObject optionBar;
	private Text txt_title;

	private Button btn_notOnsale;
	private Button btn_Onsale;

	private PropsListTipsUI tipUI;

	private List<StorePropsListItemUI> itemList;
	private List<StorePropsInfoData> unSaleList;
	private List<StorePropsInfoData> onSaleList;
	private List<StorePropsInfoData> propsList;
	private List<int> signList;

	private int currPage;
	private int totalPage;

	private StorePropsListItemUI selectItem;
	private StoreCaseBoxEntityData scbEtyDA;

	protected override void InitUI ()
	{
		base.InitUI ();

		btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
		btn_prePage = GetComponentByChild<Button>("btn_prePage");

		var tempTran = GetComponentByChild<RectTransform> ("panel");
		txt_title = tempTran.GetComponentByChild<Text> ("txt_title");
		btn_setting = tempTran.GetComponentByChild<Button> ("btn_setting");
		itemCom = tempTran.GetComponentByChild<RectTransform> ("itemCon");

		tempTran = GetComponentByChild<RectTransform> ("btnCon");
		btn_notOnsale = tempTran.GetComponentByChild<Button> ("btn_notOnsale");
		btn_Onsale = tempTran.GetComponentByChild<Button> ("btn_Onsale");

		optionBar = GetComponentByChild<RectTransform> ("optionBar").gameObject;
		btn_info = optionBar.transform.GetComponentByChild<Button> ("btn_info");
		btn_back = optionBar.transform.GetComponentByChild<Button> ("btn_back");

		// A single tip panel sits at a fixed position inside this UI and shows the details of
		// whichever row is selected.
		tipUI = PropsListTipsUI.GetNewEntity ();
		tipUI.SetParent (this.transfrom);
		tipUI.transfrom.anchoredPosition = new Vector2 (-61f,440f);
		tipUI.transfrom.localScale = Vector3.one;

		// Builds the pool of row views once; they are reused for every page and mode, and each one
		// selects itself when clicked.
		itemList = new List<StorePropsListItemUI> ();
		for (int i = 0; i < pageCount; i++) {
			var temp = StorePropsListItemUI.GetNewEntity ();
			temp.SetParent (itemCom);
			temp.HideUI ();
			temp.SetSelect (false);
			AddItemClickListener (temp);
			itemList.Add (temp);
		}

		unSaleList = new List<StorePropsInfoData> ();
		onSaleList = new List<StorePropsInfoData> ();
		signList = new List<int> ();

		Instance = this;
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();
		// Tells listeners to pause the game while the list is open; HideUI sends the matching
		// PLAY_GAME event.
		var e = new EventData ("PAUSE_GAME");
		e.SetParameter ("ui", this);
		e.Send ();
		e.CleanUp ();
	}

	public override void HideUI ()
	{
		base.HideUI ();
		// Clears the box, so the next opening in the no-box mode shows no combo markers and hides
		// no item.
		scbEtyDA = null;
		RemoveListener ();
		SetSelectItem (null);
		if (onSelectPropsDispatcher != null) {
			onSelectPropsDispatcher.RemoveAllListener ();
		}

		var e = new EventData ("PLAY_GAME");
		e.SetParameter ("ui", this);
		e.Send ();
		e.CleanUp ();

		if (onHideDispatcher != null) {
			onHideDispatcher.Dispatcher (null);
			onHideDispatcher.RemoveAllListener ();
		}
	}

	protected override void AddListener ()
	{
		// Clearing first keeps repeated ShowUI calls from registering a handler twice.
		RemoveListener ();
		btn_nextPage.onClick.AddListener (OnBtnNextPageClickHandle);
		btn_prePage.onClick.AddListener (OnBtnPrePageClickHandle);
		btn_info.onClick.AddListener (OnBtnDetailPageClickHandle);
		btn_back.onClick.AddListener (OnBtnBackClickHandle);
		btn_notOnsale.onClick.AddListener (OnBtnNotOnsaleClickHandle);
		btn_Onsale.onClick.AddListener (OnBtnOnSaleClickHandle);
	}

	protected override void RemoveListener ()
	{
		btn_nextPage.onClick.RemoveListener (OnBtnNextPageClickHandle);
		btn_prePage.onClick.RemoveListener (OnBtnPrePageClickHandle);
		// All btn_setting listeners are removed, because its handler depends on the mode and is
		// added by the SetSelect...Mode methods.
		btn_setting.onClick.RemoveAllListeners ();
		btn_info.onClick.RemoveListener (OnBtnDetailPageClickHandle);
		btn_back.onClick.RemoveListener (OnBtnBackClickHandle);
		btn_notOnsale.onClick.RemoveListener (OnBtnNotOnsaleClickHandle);
		btn_Onsale.onClick.RemoveListener (OnBtnOnSaleClickHandle);
	}

	void OnBtnNotOnsaleClickHandle ()
	{
		SetCurrType (1);
	}

	void OnBtnOnSaleClickHandle ()
	{
		SetCurrType (2);
	}

	void OnBtnBackClickHandle ()
	{
		BaseSingle<UIManager>.GetInstance ().HideUI (UIName);
	}

	void OnBtnDetailPageClickHandle ()
	{
		//商品详情页
		StorePropsInfoUI.ShowPropsOnCaseInfoUI(selectItem.spiDA.id);
		// Hides this list while the detail page is open and shows it again when that page reports
		// it has closed.
		this.gameObject.SetActive (false);
		StorePropsInfoUI.OnHide.AddListener ((EventData e2) => {
			this.gameObject.SetActive (true);
		});
	}

	void OnBtnSettingSellPropsClickHandle ()
	{
		if (onSelectPropsDispatcher != null) {
			var e = new EventData ();
			// Box mode sends the whole item data under the key "spiDA"; the no-box handler below
			// sends only its pVO under "pVO".
			e.SetParameter ("spiDA", selectItem.spiDA);
			onSelectPropsDispatcher.Dispatcher (e);
			e.CleanUp ();
		}
	}

	void OnBtnSettingPropsClickHandle ()
	{
		if (onSelectPropsDispatcher != null) {
			var e = new EventData ();
			e.SetParameter ("pVO", selectItem.spiDA.pVO);
			onSelectPropsDispatcher.Dispatcher (e);
			e.CleanUp ();
		}
	}

	void OnBtnSettingPropsOrderClickHandle ()
	{
		//商品购买页
		StorePropsInfoUI.ShowPropsOrderInfoUI (selectItem.spiDA.id);
		this.gameObject.SetActive (false);
		StorePropsInfoUI.OnHide.AddListener ((EventData e2) => {
			this.gameObject.SetActive (true);
		});
	}

	void OnBtnPrePageClickHandle ()
	{
		// Paging stays within 1..totalPage; the buttons are also made non-interactable at the
		// ends.
		if (currPage > 1) {
			SetCurrPage (currPage - 1);
		}
	}

	void OnBtnNextPageClickHandle ()
	{
		if (currPage < totalPage) {
			SetCurrPage (currPage + 1);
		}
	}

	public void SetSelectCasePropsMode(StoreCaseBoxEntityData _scbEtyDA)
	{
		btn_setting.onClick.AddListener (OnBtnSettingSellPropsClickHandle);
		btn_setting.transform.GetComponentByChild<Text> ("Text").text = "上架商品";
		scbEtyDA = _scbEtyDA;
		InitPageInfo ();
	}

	public void SetSelectPropsMode()
	{
		btn_setting.onClick.AddListener (OnBtnSettingPropsClickHandle);
		btn_setting.transform.GetComponentByChild<Text> ("Text").text = "选择商品";
		InitPageInfo ();
	}

	private void InitPageInfo()
	{
		unSaleList.Clear ();
		onSaleList.Clear ();
		signList.Clear ();

		GameManager gM = BaseSingle<GameManager>.GetInstance ();

		var spiDic = gM.GetStorePropsInfoDic ();

		int pID = 0;
		// pID stays 0 unless the box already holds an item.
		if (scbEtyDA != null && scbEtyDA.HasProps ()) {
			pID = scbEtyDA.propsID;
		}

		// Only signed items are listed. signList keeps every signed id, including the one already
		// in the box, while that item is left out of both tab lists. Example: items 3 (signed, on
		// sale), 4 (signed, not on sale) and 5 (unsigned), with the box holding 4, give signList
		// [3,4], onSale [3] and unSale [].
		foreach (var spiDA in spiDic.Values) {
			if (spiDA.isSign) {
				signList.Add (spiDA.id);
				if (spiDA.id != pID) {
					if (spiDA.IsOnSell) {
						onSaleList.Add (spiDA);
					} else {
						unSaleList.Add (spiDA);
					}
				}
			}
		}

		CheckNewCaseWithType ();
		SetCurrType (1);
	}

	private void SetCurrType(int type)
	{
		// A type other than 1 or 2 leaves propsList unchanged.
		if (type == 1) {
			btn_notOnsale.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab-d");
			btn_Onsale.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab");
			propsList = unSaleList;
		} else if (type == 2) {
			btn_notOnsale.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab");
			btn_Onsale.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab-d");
			propsList = onSaleList;
		}

		// Rounds up: 15 items make ceil(15/7) = 3 pages, and 0 items make 0 pages.
		totalPage = Mathf.CeilToInt((float)propsList.Count / (float)pageCount);

		if (propsList.Count <= 0) {
			btn_setting.interactable = false;
		} else {
			btn_setting.interactable = true;
		}

		SetCurrPage (1);
	}

	private void SetCurrPage(int p)
	{
		currPage = p;
		// Page 3 of 15 items gives an offset of 14, so slot 0 shows item 14 and slots 1 to 6 are
		// hidden.
		int offset = (currPage - 1) * 7;

		for (int i = 0; i < 7; i++) {
			if (propsList.Count > i+offset) {
				var spiDA = propsList[i+offset];
				itemList [i].ShowUI ();
				itemList [i].SetData (spiDA,signList);
				itemList [i].SetCombo (false);
				// Combo markers appear only in box mode, because CheckHasCombo reads the box's
				// shelf position.
				if ((scbEtyDA != null) && (CheckHasCombo (spiDA.id))) {
					itemList [i].SetCombo (true);
				}
				if (propsList == unSaleList && spiDA.isNew) {
					itemList [i].SetNew (true);
				} else {
					itemList [i].SetNew (false);
				}
			} else {
				itemList [i].HideUI ();
			}
		}

		// With 0 or 1 pages the paging buttons are hidden and the title shows no page count.
		if (totalPage > 1) {
			btn_prePage.gameObject.SetActive (true);
			btn_nextPage.gameObject.SetActive (true);
			btn_prePage.interactable = true;
			btn_nextPage.interactable = true;
			if (currPage <= 1) {
				btn_prePage.interactable = false;
			}
			if (currPage >= totalPage) {
				btn_nextPage.interactable = false;
			}
			txt_title.text = "选择商品(" + currPage + "/" + totalPage + ")";
		} else {
			btn_prePage.gameObject.SetActive (false);
			btn_nextPage.gameObject.SetActive (false);
			txt_title.text = "选择商品";
		}

		// Clearing first defeats SetSelectItem's same-item early return, because slot 0 is the
		// same view on every page; without it the tip panel would keep the previous page's data.
		SetSelectItem (null);
		if (propsList.Count > 0) {
			SetSelectItem(itemList[0]);
			btn_info.interactable = true;
		} else {
			btn_info.interactable = false;
		}
	}

	private void SetSelectItem(StorePropsListItemUI item)
	{
		// Reselecting the current row does nothing, so the tip panel is not refreshed.
		if (selectItem == item) {
			return;
		}
		if (selectItem != null) {
			selectItem.SetSelect (false);
		}
		selectItem = item;
		if (selectItem != null) {
			selectItem.SetSelect (true);
			var spiDA = selectItem.spiDA;
			tipUI.ShowUI ();
			tipUI.SetData (spiDA);
		} else {
			tipUI.HideUI ();
		}
	}

	private void AddItemClickListener(StorePropsListItemUI ui)
	{
		ui.OnClick.AddListener ((EventData e) => {
			SetSelectItem(ui);
		});
	}

	/// <summary>
	/// Reports whether putting item pID into the target box would complete a combo with its
	/// neighbours on the same shelf. Windows of up to three consecutive boxes start at most two
	/// boxes before the target. The target box counts as holding pID, and other boxes already
	/// holding pID are skipped or end a window.
	/// </summary>
	private bool CheckHasCombo(int pID){
		var isoEtyDA = BaseSingle<MyStoreManager>.GetInstance ().GetStoreInsideCaseEtyData (scbEtyDA.floorIndex,scbEtyDA.caseIndex);
		if (!isoEtyDA.IsShelf) {
			return false;
		}
		var scbfDA = isoEtyDA.function as SCBaseShelfFunctionData;
		var bM = BaseSingle<ConfigManager>.GetInstance ();
		var boxList = scbfDA.boxList;
		// Worked example: target boxIndex 3, pID 9, boxes 1 and 2 holding 4 and 6. At i=1 the list
		// becomes [4,6]; then box 3 adds 9, so "4,6,9" is looked up among the combos of item 4.
		int startIndex = Mathf.Max (0, scbEtyDA.boxIndex-2);
		for(int i=startIndex;i<boxList.Count;i++){
			// A new list for each starting box, so each window is checked on its own.
			var pIDList = new List<int> ();
			var scbAEtyDA = boxList [i];
			int tempID;
			if (scbAEtyDA == scbEtyDA) {
				tempID = pID;
			} else if (scbAEtyDA.propsID == pID) {
				tempID = -1;
			} else {
				tempID = scbAEtyDA.propsID;
			}
			if (tempID != -1) {
				pIDList.Add (tempID);
				var bDic = bM.GetPropsComboDicWithPID (tempID); 
				for (int a = 1; a <= 2; a++) {
					if (i + a >= boxList.Count) {
						break;
					}
					var scbBEtyDA = boxList [i + a];
					if (scbBEtyDA == scbEtyDA) {
						tempID = pID;
					} else if (!scbBEtyDA.HasProps () || scbBEtyDA.propsID == pID) {
						break;
					} else {
						tempID = scbBEtyDA.propsID;
					}
					pIDList.Add (tempID);
					// Only windows that include the candidate count. The ids are sorted and joined
					// with commas to form the key in the combo dictionary of the window's first
					// item.
					if (pIDList.IndexOf (pID) != -1) {
						pIDList.Sort ();
						var str = BaseVO.ListToString<int> (pIDList, ",");
						PropsComboVO bVO = null;
						if (bDic.TryGetValue (str, out bVO)) {
							return true;
						}
					}
				}
			}
		} 
		return false;
	}

	private void CheckNewCaseWithType()
	{
		bool isNew = false;
		foreach (StorePropsInfoData spiDA in unSaleList) {
			if (spiDA.isNew) {
				isNew = true;
				break;
			}
		}
		// Shows the "new" animation on the not-on-sale tab if any item on that tab is marked new.
		btn_notOnsale.transform.Find ("ani_new").gameObject.SetActive (isNew);
	}
}
