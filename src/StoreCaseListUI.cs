/*
 * Shows a paged, tabbed picker of the store cases the player holds, for one case slot.
 * ShowStoreCaseListUI opens the UI through UIManager, possibly after a novice conversation, then
 * calls RanderPanel on the Instance that InitUI assigns. RanderPanel groups case data by subtype
 * into sciDic. SetCurrType and SetCurrPage then fill five pooled item views, and SetSelectItem
 * tracks the highlighted view and its tip panel. Confirm reports the selected data through the
 * static OnSelect dispatcher, and hiding fires OnHide and then drops its listeners, so callers
 * subscribe again for each opening.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseListUI : BaseUI
{
	//---------------------static-----------------------------------
	static StoreCaseListUI Instance;

	public const string UIName = "StoreCaseListUI";

	static EventDispatcher<EventData> onSelectDispatcher;
	static EventDispatcher<EventData> onHideDispatcher;

	/// <summary>
	/// Shows the store case list UI.
	/// </summary>
	/// <param name="caseUI">Case slot the list is opened for.</param>
	/// <param name="type">Category tab to show first.</param>
	public static void ShowStoreCaseListUI(BaseUI caseUI, int type = 1)
	{
		// When conversation 6 is shown, opening waits for ConversationUI.OnComplete; Instance is
		// assigned only in InitUI, so RanderPanel relies on that having run.
		if (BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConv (6)) {
			ConversationUI.OnComplete.AddListener ((EventData e) => {
				BaseSingle<UIManager>.GetInstance ().ShowUI (UIName, BaseSingle<UIManager>.GetInstance ().PopLayer);
				Instance.RanderPanel (caseUI, type);
			});
		} else {
			BaseSingle<UIManager>.GetInstance ().ShowUI (UIName, BaseSingle<UIManager>.GetInstance ().PopLayer);
			Instance.RanderPanel (caseUI, type);
		}
	}

	/// <summary>
	/// Created on first read, so onSelectDispatcher stays null until a caller subscribes; confirm
	/// and back check for that null.
	/// </summary>
	public static EventDispatcher<EventData> OnSelect {
		get {
			if (onSelectDispatcher == null) {
				onSelectDispatcher = new EventDispatcher<EventData>();
			}
			return onSelectDispatcher;
		}
	}

	public static EventDispatcher<EventData> OnHide {
		get {
			if (onHideDispatcher == null) {
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}

	//------------------------------------------------------
	Dictionary<int, List<StoreCaseInfoData>> sciDic;

	//------------------------------------------------------
	Button btn_nextPage, btn_prePage;
	/// <summary>
	/// btn_setting acts as the confirm button; it is interactable only for a selectable case.
	/// </summary>
	Button btn_setting, btn_back, btn_detail;
	Text txt_title;
	Button btn_type1, btn_type2, btn_type3;
	RectTransform itemCon;

	//------------------------------------------------------
    int pageCount = 5;
	/// <summary>
	/// Pool of pageCount views reused for every page and tab.
	/// </summary>
	List<StoreCaseListItemUI> itemList;

	/// <summary>
	/// Floor of the slot the list was opened for, or -1 for a front case slot; passed to the
	/// per-floor count check.
	/// </summary>
	int currFloor;
	/// <summary>
	/// "n" or "s", compared with cVO.size to lock cases that do not fit the slot.
	/// </summary>
	string currSize;
	int currType;
	int currPage;
	/// <summary>
	/// Ceiling of list size over pageCount; 0 for an empty tab.
	/// </summary>
	int totalPage;

	public StoreCaseListUI (GameObject _assets) : base (_assets)
	{
	}

	protected override void InitUI ()
	{
		base.InitUI ();

		RectTransform rect;

		btn_nextPage = GetComponentByChild<Button> ("btn_nextPage");
		btn_prePage = GetComponentByChild<Button> ("btn_prePage");

		rect = GetComponentByChild<RectTransform> ("panel");
		btn_setting = rect.GetComponentByChild<Button> ("btn_setting");
		txt_title = rect.GetComponentByChild<Text> ("txt_title");
		itemCon = rect.GetComponentByChild<RectTransform> ("itemCon");

		rect = GetComponentByChild<RectTransform> ("optionBar");
		btn_back = rect.GetComponentByChild<Button> ("btn_back");
		btn_detail = rect.GetComponentByChild<Button> ("btn_detail");

		rect = GetComponentByChild<RectTransform> ("btnCon");
		btn_type1 = rect.GetComponentByChild<Button> ("btn_type1");
		btn_type2 = rect.GetComponentByChild<Button> ("btn_type2");
		btn_type3 = rect.GetComponentByChild<Button> ("btn_type3");

		// Both tip panels sit at the same spot; SetSelectItem shows at most one of them.
		tipUI = StoreCaseListTipsUI.GetNewEntity ();
		tipUI.SetParent (transfrom);
		tipUI.transfrom.anchoredPosition = new Vector2 (-61, 440);
		tipUI.transfrom.localScale = Vector3.one;

        tipUI2 = StoreCaseListTipsUI2.GetNewEntity();
        tipUI2.SetParent(transfrom);
        tipUI2.transfrom.anchoredPosition = new Vector2(-61, 440);
        tipUI2.transfrom.localScale = Vector3.one;

		itemList = new List<StoreCaseListItemUI>();
		StoreCaseListItemUI item;
		// Click listeners are attached once here, not in AddListener, so repeated shows do not
		// stack them.
		for (int i = 0; i < pageCount; i++) {
			item = StoreCaseListItemUI.GetNewEntity ();
			item.SetParent (itemCon);
			item.HideUI ();
			itemList.Add (item);

			AddItemClickListener (item);
		}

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
		// Clearing the selection also hides both tip panels.
		SetSelectItem (null);
		if (onHideDispatcher != null) {
			// OnHide gets null data and its listeners are then cleared, making them one-shot per
			// opening.
			onHideDispatcher.Dispatcher (null);
			onHideDispatcher.RemoveAllListener ();
		}
	}

	protected override void AddListener ()
	{
		// Removing first keeps a second ShowUI from registering each handler twice.
		RemoveListener ();

		btn_nextPage.onClick.AddListener (OnBtnNextPageClickHandle);
		btn_prePage.onClick.AddListener (OnBtnPrePageClickHandle);
		btn_back.onClick.AddListener (OnBtnBackPageClickHandle);
		btn_setting.onClick.AddListener (OnBtnConfirmPageClickHandle);
		btn_detail.onClick.AddListener (OnBtnDetailClickHandle);
		btn_type1.onClick.AddListener (OnBtnType1ClickHandle);
		btn_type2.onClick.AddListener (OnBtnType2ClickHandle);
		btn_type3.onClick.AddListener (OnBtnType3ClickHandle);
	}

	protected override void RemoveListener ()
	{
		btn_nextPage.onClick.RemoveListener (OnBtnNextPageClickHandle);
		btn_prePage.onClick.RemoveListener (OnBtnPrePageClickHandle);
		btn_back.onClick.RemoveListener (OnBtnBackPageClickHandle);
		btn_setting.onClick.RemoveListener (OnBtnConfirmPageClickHandle);
		btn_detail.onClick.RemoveListener (OnBtnDetailClickHandle);
		btn_type1.onClick.RemoveListener (OnBtnType1ClickHandle);
		btn_type2.onClick.RemoveListener (OnBtnType2ClickHandle);
		btn_type3.onClick.RemoveListener (OnBtnType3ClickHandle);
	}

	StoreCaseListTipsUI tipUI;
    StoreCaseListTipsUI2 tipUI2;
    void OnBtnDetailClickHandle()
	{
		// The list is hidden while the info UI is up and reactivated when that UI fires OnHide.
		gameObject.SetActive (false);

		StoreCaseInfoUI.ShowCaseInfoUI (selectItem.sciDA.cVO);
		StoreCaseInfoUI.OnHide.AddListener ((EventData e) => {
			gameObject.SetActive (true);
		});
	}

	void OnBtnType3ClickHandle()
	{
		if (currType != 3) {
			SetCurrType (3);
		}
	}

	void OnBtnType2ClickHandle()
	{
		if (currType != 2) {
			SetCurrType (2);
		}
	}

	void OnBtnType1ClickHandle()
	{
		if (currType != 1) {
			SetCurrType (1);
		}
	}

	void OnBtnNextPageClickHandle ()
	{
		// Paging is bounded to 1..totalPage by these checks.
		if (currPage < totalPage) {
			SetCurrPage (currPage + 1);
		}
	}

	void OnBtnPrePageClickHandle ()
	{
		if (currPage > 1) {
			SetCurrPage (currPage - 1);
		}	
	}

	void OnBtnBackPageClickHandle ()
	{
		if (onSelectDispatcher != null) {
			onSelectDispatcher.RemoveAllListener ();
			BaseSingle<UIManager>.GetInstance ().HideUI (UIName);
		}
	}

	void OnBtnConfirmPageClickHandle ()
	{
		if (selectItem != null && onSelectDispatcher != null) {
			StoreCaseInfoData sciDA = selectItem.sciDA;

			EventData e = new EventData ();
			e.SetParameter ("sciDA", sciDA);
			// CleanUp runs right after dispatch, so listeners must read "sciDA" during the call.
			onSelectDispatcher.Dispatcher (e);
			e.CleanUp ();
		}
	}

	public void RanderPanel (BaseUI caseUI, int type)
	{
		// Default "n"; for a caller that is neither slot type, currFloor keeps its previous value.
		currSize = "n";
		if (caseUI is StoreCaseItemUI) {
			currSize = "n";
			var caseItem = caseUI as StoreCaseItemUI;
			currFloor = caseItem.caseEtyDA.floorIndex;
		} else if (caseUI is StoreFrontCaseItemUI) {
			currSize = "s";
			currFloor = -1;
		}

		// The list is a copy of the dictionary values, so grouping does not touch GameManager's
		// collection.
		List<StoreCaseInfoData> list = new List<StoreCaseInfoData> (BaseSingle<GameManager>.GetInstance ().GetStoreCaseInfoDic ().Values);

		sciDic = new Dictionary<int, List<StoreCaseInfoData>> ();

		List<StoreCaseInfoData> subList;
		foreach (var sci in list) {
			// Every subtype gets a key even with nothing stored, so its tab maps to an empty list.
			if (!sciDic.TryGetValue (sci.cVO.subtype, out subList)) {
				subList = new List<StoreCaseInfoData> ();
				sciDic.Add (sci.cVO.subtype, subList);
			}

			// Only cases with storeCount above zero are listed.
			if (sci.storeCount > 0) {
				subList.Add (sci);
			}
		}

		SetCurrType (type);
	}

	/// <summary>
	/// Sets each tab's "ani_new" badge when any case in that tab still has isNew set.
	/// </summary>
	void CheckNewCaseWithType() {
		List<StoreCaseInfoData> list;

		list = GetCaseList (1);
		bool isNew = false;
		foreach (var sci in list) {
			if (sci.isNew) {
				isNew = true;
				break;
			}
		}
		btn_type1.transform.Find("ani_new").gameObject.SetActive(isNew);

		list = GetCaseList (2);
		isNew = false;
		foreach (var sci in list) {
			if (sci.isNew) {
				isNew = true;
				break;
			}
		}
		btn_type2.transform.Find("ani_new").gameObject.SetActive(isNew);


		list = GetCaseList (3);
		isNew = false;
		foreach (var sci in list) {
			if (sci.isNew) {
				isNew = true;
				break;
			}
		}
		btn_type3.transform.Find("ani_new").gameObject.SetActive(isNew);
	}

	/// <summary>
	/// Missing types are added as empty lists so callers never get null; sciDic must already be
	/// built by RanderPanel.
	/// </summary>
	List<StoreCaseInfoData> GetCaseList(int type) {
		List<StoreCaseInfoData> list;
		if (!sciDic.TryGetValue(type, out list)) {
			list = new List<StoreCaseInfoData>();
			sciDic.Add(type, list);
		}

		return list;
	}

	void SetCurrType (int type)
	{
		// Badges are computed before SetCurrPage clears isNew on the cases it displays.
		CheckNewCaseWithType ();

		currType = type;

		List<StoreCaseInfoData> list = GetCaseList (currType);
		// For example, 12 cases give ceil(12 / 5) = 3 pages, and 0 cases give 0.
		totalPage = Mathf.CeilToInt ((float)list.Count / (float)pageCount);

		// Types other than 1 to 3 leave all tab sprites unchanged.
		if (type == 1) {
			btn_type1.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab-d");
			btn_type2.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab");
			btn_type3.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab");
		} else if (type == 2) {
			btn_type1.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab");
			btn_type2.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab-d");
			btn_type3.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab");
		} else if (type == 3) {
			btn_type1.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab");
			btn_type2.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab");
			btn_type3.image.sprite = Resources.Load<Sprite> ("Image/Icon/btnTab-d");
		}

		// Every tab change restarts at page 1.
		SetCurrPage (1);
	}

	void SetCurrPage (int p)
	{
		currPage = p;

		var store = BaseSingle<MyStoreManager>.GetInstance ();

		List<StoreCaseInfoData> list = GetCaseList (currType);
		// Page 2 gives start 5, so views 0 to 4 show list entries 5 to 9; views past the list end
		// are hidden.
		int start = (currPage - 1) * pageCount;

		StoreCaseInfoData caseDA;
		bool isLock;
		int count;
		for (int i = 0; i < pageCount; i++) {
			if (list.Count > i + start) {
				caseDA = list [i + start];
				itemList [i].ShowUI ();
				itemList [i].SetData (caseDA);
				if (caseDA.isNew) {
					itemList [i].SetNew (true);
					// isNew is cleared once shown, so the NEW mark appears only on the first
					// display.
					caseDA.isNew = false;
				} else {
					itemList [i].SetNew (false);
				}

				isLock = false;
				// A size mismatch locks the case.
				if (currSize != caseDA.cVO.size) {
					isLock = true;
				}

				// A positive maxCount caps how many of this case can be on the current floor;
				// reaching it locks the case.
				if (caseDA.cVO.maxCount > 0) {
					count = store.GetStoreCaseCountInFloor (currFloor, caseDA.id);
					if (count >= caseDA.cVO.maxCount) {
						isLock = true;
					}
				}
				itemList [i].SetLock (isLock);
			} else {
				itemList [i].HideUI ();
			}
		}

		// With one page or none, the paging buttons are hidden and the title has no counter.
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
			txt_title.text = "设备列表(" + currPage + "/" + totalPage + ")";
		} else {
			btn_prePage.gameObject.SetActive (false);
			btn_nextPage.gameObject.SetActive (false);
			txt_title.text = "设备列表";
		}

		// SetSelectItem returns early for the same view, and itemList[0] is the same object on
		// every page, so clearing first makes the new data refresh the tips and confirm state.
		SetSelectItem (null);

		// A non-empty list means the current page has an entry in view 0, which becomes the
		// default selection.
		if (list.Count > 0) {
			SetSelectItem (itemList [0]);
			btn_detail.interactable = true;
		} else {
			btn_detail.interactable = false;
		}
	}

	StoreCaseListItemUI selectItem;

	void SetSelectItem (StoreCaseListItemUI item)
	{
		// Reselecting the current view changes nothing.
		if (selectItem == item) {
			return;
		}

		if (selectItem != null) {
			selectItem.SetSelect (false);
		}

		selectItem = item;

		// Confirm is enabled only when the sizes match and RemainCount is above zero.
		btn_setting.interactable = false;
		if (selectItem != null) {
			selectItem.SetSelect (true);

			if (currSize == selectItem.sciDA.cVO.size) {
				if (selectItem.sciDA.RemainCount > 0) {
					btn_setting.interactable = true;
				}
			}

            // Cases with a non-empty audience list use tipUI; all others use tipUI2.
            if (selectItem.sciDA.cVO.audience.Count > 0)
            {
                tipUI2.HideUI();
                tipUI.ShowUI();
                tipUI.SetData(selectItem.sciDA.cVO);
            }
            else
            {
                tipUI.HideUI();
                tipUI2.ShowUI();
                tipUI2.SetData(selectItem.sciDA.cVO);
            }
        } else {
			tipUI.HideUI ();
			tipUI2.HideUI();
		}
	}

	void AddItemClickListener (StoreCaseListItemUI ui)
	{
		// Each lambda captures its own view, so a click selects that view.
		ui.OnClick.AddListener ((EventData e) => {
			SetSelectItem (ui);
		});
	}
}
