/*
 * Runs the store screen. It builds the floor, storefront, skin, tips and talent-button panels,
 * wires buttons and named events, and drives the day cycle through one game-time runner whose tick
 * calls the multicast delegate gameFun. Day phases are added to and removed from gameFun in turn:
 * RunningTimeFun while open, WaitToCloseStore, WaitToOpenStore, and on fair days WaitToGotoFair,
 * GotoFair and WaitToComeBackFair, all sharing the gamePassTime accumulator. popUIList holds the
 * open popups, and the runner only starts while it is empty. InitUI must run before the other
 * methods, since it assigns every field they use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreUI : BaseUI {

	/// <summary>
	/// 界面名称
	/// </summary>
	public const string UIName = "StoreUI";

	///<summary>
	///离开按钮
	///</summary>
	private Button btn_goOut;
	///<summary>
	///企划按钮
	///</summary>
	private Button btn_plan;
	///<summary>
	///才艺按钮
	///</summary>
	private Button btn_talent;
	///<summary>
	///更多按钮
	///</summary>
	private Button btn_more;
	///<summary>
	///彩板按钮
	///</summary>
	private Button btn_board;
	///<summary>
	///楼层GameObject
	///</summary>
	private GameObject floorObj;
	///<summary>
	///楼层主题边框
	///</summary>
	private Image img_themeFrame;
	///<summary>
	///楼层文本
	///</summary>
	private Text txt_floor;
	///<summary>
	///下一层按钮
	///</summary>
	private Button btn_nextFloor;
	///<summary>
	///上一层按钮
	///</summary>
	private Button btn_prevFloor;

	/// <summary>
	/// 皮肤界面
	/// </summary>
	public StoreSkinUI skinUI;
	/// <summary>
	/// 楼层界面
	/// </summary>
	public StoreFloorUI floorUI;
	/// <summary>
	/// 门面界面
	/// </summary>
	public StorefrontUI frontUI;
	/// <summary>
	/// 提示界面
	/// </summary>
	public StoreTipsUI tipsUI;
	/// <summary>
	/// 左下角才艺按钮事件界面
	/// </summary>
	private StoreButtonTalentUI btnTalentUI;

	/// <summary>
	/// 操作栏
	/// </summary>
	private RectTransform optionBar;
	/// <summary>
	/// 操作栏提示
	/// </summary>
	private Text txt_optionBar;
	/// <summary>
	/// 操作栏移动按钮
	/// </summary>
	private Button btn_move;
	/// <summary>
	/// 操作栏返回按钮
	/// </summary>
	private Button btn_back;

	/// <summary>
	///游戏计时器运行
	/// </summary>
	private GameRunner gameTimeRunner;
	/// <summary>
	/// 游戏计时器执行函数
	/// </summary>
	private Action gameFun;
	/// <summary>
	/// 店铺计时
	/// </summary>
	private float gamePassTime = 0;
	/// <summary>
	/// 选择店铺对象
	/// </summary>
	private BaseUI selectStoreObject;

	/// <summary>
	/// 弹出的所有界面
	/// </summary>
	private List<BaseUI> popUIList;

	/// <summary>
	/// 我的店铺管理器
	/// </summary>
	private MyStoreManager myStoreMgr;
	/// <summary>
	/// 游戏管理器
	/// </summary>
	private GameManager gameMgr;

	/// <summary>
	/// 初始化界面
	/// </summary>
	/// <param name="_assets"></param>
	public StoreUI(GameObject _assets) : base(_assets) { }

	/// <summary>
	/// 初始化
	/// </summary>
	protected override void InitUI() {
		base.InitUI();

		// Every control is found by child name under these containers, so the prefab hierarchy has
		// to keep these exact names.
		RectTransform frontCon = GetComponentByChild<RectTransform>("FrontCon");
		RectTransform rtf_btn = GetComponentByChild<RectTransform>("btnCon");
		btn_goOut = rtf_btn.GetComponentByChild<Button>("btn_goOut");
		btn_plan = rtf_btn.GetComponentByChild<Button>("btn_plan");
		btn_talent = rtf_btn.GetComponentByChild<Button>("btn_talent");
		btn_more = rtf_btn.GetComponentByChild<Button>("btn_more");

		RectTransform rtf_floor = frontCon.GetComponentByChild<RectTransform>("floor");
		floorObj = rtf_floor.gameObject;
		img_themeFrame = rtf_floor.GetComponentByChild<Image>("img_themeFrame");
		// txt_floor sits under the theme frame, so SetFloor and OnFloorThemeChangeHandle update
		// the frame sprite and its caption together.
		txt_floor = img_themeFrame.transform.GetComponentByChild<Text>("txt_floor");

		RectTransform rtfSelect = rtf_floor.GetComponentByChild<RectTransform>("select");
		btn_nextFloor = rtfSelect.GetComponentByChild<Button>("btn_next");
		btn_prevFloor = rtfSelect.GetComponentByChild<Button>("btn_prev");

		// Each sub-panel is built on its own child object and hidden straight away; ShowUI shows
		// them all again.
		floorUI = new StoreFloorUI(transfrom.Find("FloorCon").gameObject);
		floorUI.HideUI();

		frontUI = new StorefrontUI(frontCon.gameObject);
		frontUI.HideUI();

		skinUI = new StoreSkinUI(transfrom.Find("SkinCon").gameObject);
		skinUI.HideUI();

		tipsUI = new StoreTipsUI(transfrom.Find("TipsCon").gameObject);
		tipsUI.HideUI();

		// btnTalentUI wraps the talent button object itself and is opened and closed together with
		// the store in OpenStore and CloseStore.
		btnTalentUI = new StoreButtonTalentUI(btn_talent.gameObject);
		btnTalentUI.HideUI();

		// The board button lives inside the storefront panel, so it can only be looked up after
		// frontUI has been built.
		btn_board = frontUI.transfrom.GetComponentByChild<Button>("board");

		optionBar = GetComponentByChild<RectTransform>("optionBar");
		txt_optionBar = optionBar.GetComponentByChild<RectTransform>("content").GetComponentByChild<Text>("txt0");
		btn_move = optionBar.GetComponentByChild<Button>("btn_move");
		btn_back = optionBar.GetComponentByChild<Button>("btn_back");

		// The runner calls OnGameTimeRunnerHandle while running; it is created stopped here and
		// only StartGameTimeRunning starts it.
		gameTimeRunner = new GameRunner(OnGameTimeRunnerHandle, 0f, 0f);

		popUIList = new List<BaseUI>();

		btn_move.gameObject.SetActive(false);

		gameMgr = BaseSingle<GameManager>.GetInstance();
		myStoreMgr = BaseSingle<MyStoreManager>.GetInstance();
		myStoreMgr.storeUI = this;
	}

	/// <summary>
	/// 初始化店铺数据
	/// </summary>
	public void InitStoreData() {
		frontUI.InitStoreData();

		floorUI.InitStoreData();

		// Always starts on the first floor, so the floor list from GameManager needs at least one
		// entry for the index 0 lookup in SetFloor.
		SetFloor(0);

		// Resets the shared accumulator so the first phase function counts from zero.
		gamePassTime = 0;

		selectStoreObject = null;

		// Clearing popUIList lets the next StartGameTimeRunning start the runner even if popups
		// were recorded earlier.
		popUIList.Clear();
	}
	/// <summary>
	/// 清除店铺数据
	/// </summary>
	public void CleanStoreData() {
		frontUI.CleanStoreData();

		floorUI.CleanStoreData();
	}
	/// <summary>
	/// 开始营业
	/// </summary>
	public void StartStore() {
		// The runner stays stopped here if any popup is still listed in popUIList.
		StartGameTimeRunning();

		//操作栏隐藏
		optionBar.gameObject.SetActive(false);

		// ActivityFun keeps frontUI.Update running on every tick for as long as the store runs,
		// beside whichever day-phase function is present.
		gameFun += ActivityFun;

		frontUI.StartStore();

		floorUI.StartStore();
	}
	/// <summary>
	/// 停止营业
	/// </summary>
	public void StopStore() {
		StopGameTimeRunning();

		// Setting gameFun to null drops every phase function at once, so ticks do nothing until
		// StartStore or OpenStore adds functions again.
		gameFun = null;

		frontUI.StopStore();

		floorUI.StopStore();
	}
	/// <summary>
	/// 开店
	/// </summary>
	public void OpenStore() {
		// While guide data is present the floor switcher stays hidden; OnGuideCompleteHandle shows
		// it again when GUIDE_COMPLETE arrives.
		if (BaseSingle<GameManager>.GetInstance().CurrGuideData != null) {
			floorObj.SetActive(false);
		} else {
			floorObj.SetActive(true);
		}
		int currWeekDay = BaseSingle<GameManager>.GetInstance().GetCurrWeekDay();
		// The value 99 takes the fair branch, which never adds RunningTimeFun, so the normal
		// open-hours clock does not run that day.
		if (currWeekDay == 99) {
			//是展销会天数
			ChooseFairClerk();
		} else {
			// RunningTimeFun advances the game clock from here until closing time, where it swaps
			// itself for WaitToCloseStore.
			gameFun += RunningTimeFun;

			frontUI.OpenStore();
			btnTalentUI.OpenStore();

			// AddListener clears the button handlers first, so calling it here after ShowUI does
			// not stack them.
			AddListener();

			//是周二开店
			if (currWeekDay == 2) {
				BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(7);
			}

			//新标签刷新
			myStoreMgr.InitStoreInfoInNewDay();
		}
	}
	/// <summary>
	/// 关店
	/// </summary>
	public void CloseStore() {
		// Called from WaitToCloseStore once the store is empty; removing listeners means button
		// clicks and store events are ignored until OpenStore or ShowUI adds them again.
		frontUI.CloseStore();
		btnTalentUI.CloseStore();

		RemoveListener();
	}
	/// <summary>
	/// 显示界面
	/// </summary>
	public override void ShowUI() {
		// Shows the sub-panels, then restarts the runner if no popup is open, rewires listeners
		// and refreshes which feature buttons are unlocked.
		base.ShowUI();

		frontUI.ShowUI();
		floorUI.ShowUI();
		skinUI.ShowUI();
		tipsUI.ShowUI();
		btnTalentUI.ShowUI();

		// The select marker on the more button is reset whenever the screen is shown or the runner
		// stops.
		btn_more.transform.Find("select").gameObject.SetActive(false);

		StartGameTimeRunning();

		AddListener();

		CheckGameFunctionState();
	}
	/// <summary>
	/// 隐藏界面
	/// </summary>
	public override void HideUI() {
		// Stops the runner and drops listeners along with the panels; the more, plan and talent
		// buttons and the fair flow toggle the root object or call base.HideUI instead, which
		// leaves the runner and listeners as they are.
		base.HideUI();

		frontUI.HideUI();
		floorUI.HideUI();
		skinUI.HideUI();
		tipsUI.HideUI();
		btnTalentUI.HideUI();

		StopGameTimeRunning();

		RemoveListener();
	}
	/// <summary>
	/// 开始游戏计时器运行
	/// </summary>
	public void StartGameTimeRunning() {
		//尝试开始计时器运行
		if (popUIList.Count <= 0 && !gameTimeRunner.IsRunning) {
			// Both conditions must hold: any entry in popUIList, including this screen while a
			// store object is selected, keeps the clock paused, and the IsRunning check prevents a
			// second Start.
			gameTimeRunner.Start();
		}
	}
	/// <summary>
	/// 停止游戏计时器运行
	/// </summary>
	public void StopGameTimeRunning() {
		btn_more.transform.Find("select").gameObject.SetActive(false);

		//尝试停止计时器运行
		if (gameTimeRunner.IsRunning) {
			// The IsRunning check makes repeated stops harmless, since pause events, selection and
			// hiding all call this.
			gameTimeRunner.Stop();
		}
	}
	/// <summary>
	/// 添加事件监听
	/// </summary>
	protected override void AddListener() {
		// Removing first means UnityEvent.RemoveListener drops the same method group before it is
		// added again, so each button keeps one registration per handler however often this runs.
		RemoveListener();

		btn_goOut.onClick.AddListener(OnBtnGoOutClickHandle);
		btn_plan.onClick.AddListener(OnBtnPlanClickHandle);
		btn_talent.onClick.AddListener(OnBtnTalentClickHandle);
		btn_more.onClick.AddListener(OnBtnMoreClickHandle);
		btn_move.onClick.AddListener(OnBtnMoveClickHandle);
		btn_back.onClick.AddListener(OnBtnBackClickHandle);
		btn_nextFloor.onClick.AddListener(OnBtnNextFloorClickHandle);
		btn_prevFloor.onClick.AddListener(OnBtnPrevFloorClickHandle);

		//彩板点击
		btn_board.onClick.AddListener(OnBtnBoardClickHandle);

		// STORE_OBJECT_CLICK carries the clicked panel under the key "UI" and drives the selection
		// logic in OnStoreObjectClickHandle.
		eventMgr.AddListener("STORE_OBJECT_CLICK", OnStoreObjectClickHandle);

		// PLAY_GAME and PAUSE_GAME carry a popup under "ui"; they resume or pause the runner by
		// removing it from or adding it to popUIList.
		eventMgr.AddListener("PLAY_GAME", OnPlayGameHandle);
		eventMgr.AddListener("PAUSE_GAME", OnPauseGameHandle);

		//新楼层
		eventMgr.AddListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);

		//引导完成
		eventMgr.AddListener("GUIDE_COMPLETE", OnGuideCompleteHandle);

		eventMgr.AddListener("REFRESH_GAME_FUNCTION", OnRefreshGameFunctionHandle);

		eventMgr.AddListener("STORE_FLOOR_THEME_CHANGE", OnFloorThemeChangeHandle);
	}
	/// <summary>
	/// 移除事件监听
	/// </summary>
	protected override void RemoveListener() {
		// Must remove exactly the handlers AddListener adds, because AddListener relies on this to
		// clear earlier button registrations.
		btn_goOut.onClick.RemoveListener(OnBtnGoOutClickHandle);
		btn_plan.onClick.RemoveListener(OnBtnPlanClickHandle);
		btn_talent.onClick.RemoveListener(OnBtnTalentClickHandle);
		btn_more.onClick.RemoveListener(OnBtnMoreClickHandle);
		btn_move.onClick.RemoveListener(OnBtnMoveClickHandle);
		btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
		btn_nextFloor.onClick.RemoveListener(OnBtnNextFloorClickHandle);
		btn_prevFloor.onClick.RemoveListener(OnBtnPrevFloorClickHandle);

		//彩板点击
		btn_board.onClick.RemoveListener(OnBtnBoardClickHandle);

		eventMgr.RemoveListener("STORE_OBJECT_CLICK", OnStoreObjectClickHandle);

		eventMgr.RemoveListener("PLAY_GAME", OnPlayGameHandle);
		eventMgr.RemoveListener("PAUSE_GAME", OnPauseGameHandle);

		//新楼层
		eventMgr.RemoveListener("ADD_NEW_FLOOR", OnAddNewFloorHandle);

		//引导完成
		eventMgr.RemoveListener("GUIDE_COMPLETE", OnGuideCompleteHandle);

		eventMgr.RemoveListener("REFRESH_GAME_FUNCTION", OnRefreshGameFunctionHandle);

		eventMgr.RemoveListener("STORE_FLOOR_THEME_CHANGE", OnFloorThemeChangeHandle);
	}
	/// <summary>
	/// 楼层主题变化
	/// </summary>
	/// <param name="e"></param>
	private void OnFloorThemeChangeHandle(EventData e) {
		// Refreshes only the caption and frame of the current floor by the same rule as SetFloor,
		// without changing floors, arrows or panels.
		List<StoreFloorEntityData> floorEDList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
		StoreFloorEntityData sfEntityData = floorEDList[myStoreMgr.CurrFloorIndex];
		if (sfEntityData.HasTheme()) {
			txt_floor.text = "<color=#ffcc00>" + sfEntityData.themeVO.name + "</color>";
			img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + sfEntityData.themeVO.assets);
		} else {
			// Floors without a theme show a one-based number: CurrFloorIndex 0 reads 第1层.
			txt_floor.text = "第" + (myStoreMgr.CurrFloorIndex + 1) + "层";
			img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/0");
		}
	}
	/// <summary>
	/// 刷新游戏功能开放
	/// </summary>
	/// <param name="e"></param>
	private void OnRefreshGameFunctionHandle(EventData e) {
		CheckGameFunctionState();
	}
	/// <summary>
	/// 检查功能开放状态
	/// </summary>
	private void CheckGameFunctionState() {
		//企划功能开放
		if (gameMgr.HasGameFunction(GameFunctionType.企划)) {
			// The unlock effect plays only on the change from locked to unlocked, while the button
			// is still non-interactable from the last check; an already unlocked button gets no
			// new effect on later refreshes.
			if (!btn_plan.interactable) {
				btn_plan.transform.Find("ani_new").gameObject.SetActive(true);

				// The effect is parented to the button, centred on it, and destroyed after one
				// second.
				GameObject goAni = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/ani_unlock"));
				goAni.transform.SetParent(btn_plan.transform);
				(goAni.transform as RectTransform).anchoredPosition = Vector2.zero;

				UnityEngine.Object.Destroy(goAni, 1);
			}

			// Unlocked state: interactable, lock icon hidden, label shown; the else branch sets
			// the reverse.
			btn_plan.interactable = true;
			btn_plan.transform.Find("img_lock").gameObject.SetActive(false);
			btn_plan.transform.Find("Text").gameObject.SetActive(true);
		} else {
			btn_plan.interactable = false;
			btn_plan.transform.Find("img_lock").gameObject.SetActive(true);
			btn_plan.transform.Find("Text").gameObject.SetActive(false);
		}

		//才艺功能开放
		if (gameMgr.HasGameFunction(GameFunctionType.店铺路线)) {
			// The talent button follows GameFunctionType.店铺路线 and otherwise repeats the
			// plan-button steps; the go-out block below does the same for 外出.
			if (!btn_talent.interactable) {
				btn_talent.transform.Find("ani_new").gameObject.SetActive(true);

				GameObject goAni = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/ani_unlock"));
				goAni.transform.SetParent(btn_talent.transform);
				(goAni.transform as RectTransform).anchoredPosition = Vector2.zero;

				UnityEngine.Object.Destroy(goAni, 1);
			}

			btn_talent.interactable = true;
			btn_talent.transform.Find("img_lock").gameObject.SetActive(false);
			btn_talent.transform.Find("Text").gameObject.SetActive(true);
		} else {
			btn_talent.interactable = false;
			btn_talent.transform.Find("img_lock").gameObject.SetActive(true);
			btn_talent.transform.Find("Text").gameObject.SetActive(false);
		}

		//外出功能开放
		if (gameMgr.HasGameFunction(GameFunctionType.外出)) {
			if (!btn_goOut.interactable) {
				btn_goOut.transform.Find("ani_new").gameObject.SetActive(true);

				GameObject goAni = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/ani_unlock"));
				goAni.transform.SetParent(btn_goOut.transform);
				(goAni.transform as RectTransform).anchoredPosition = Vector2.zero;

				UnityEngine.Object.Destroy(goAni, 1);
			}

			btn_goOut.interactable = true;
			btn_goOut.transform.Find("img_lock").gameObject.SetActive(false);
			btn_goOut.transform.Find("Text").gameObject.SetActive(true);
		} else {
			btn_goOut.interactable = false;
			btn_goOut.transform.Find("img_lock").gameObject.SetActive(true);
			btn_goOut.transform.Find("Text").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// 引导完成
	/// </summary>
	/// <param name="e"></param>
	private void OnGuideCompleteHandle(EventData e) {
		floorObj.SetActive(true);
	}
	/// <summary>
	/// 更多——按钮点击
	/// </summary>
	private void OnBtnMoreClickHandle() {
		// Only the root object is deactivated, not HideUI, so the runner and listeners keep their
		// state while StoreInfoUI is up; its OnHide listener reactivates the screen.
		base.gameObject.SetActive(false);

		//显示面板展示界面
		BaseSingle<UIManager>.GetInstance().ShowUI("StoreInfoUI");
		StoreInfoUI.OnHide.AddListener(delegate (EventData e2) {
			base.gameObject.SetActive(true);
		});
		// BlackUI fades out over 0.25 seconds, and its completion listener removes all listeners
		// before hiding, so the next fade starts with an empty listener list.
		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		BlackUI.OnFadeComplete.AddListener(delegate (EventData eda3) {
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}

	/// <summary>
	/// 设置楼层
	/// </summary>
	/// <param name="floorIndex">楼层缎</param>
	private void SetFloor(int floorIndex) {
		// floorIndex must be a valid index into the floor list; the arrows below are hidden at
		// both ends, so clicks cannot step outside it.
		myStoreMgr.CurrFloorIndex = floorIndex;

		List<StoreFloorEntityData> floorEDList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
		StoreFloorEntityData sfEntityData = floorEDList[floorIndex];
		//显示主题提示
		if (sfEntityData.HasTheme()) {
			txt_floor.text = "<color=#ffcc00>" + sfEntityData.themeVO.name + "</color>";
			img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + sfEntityData.themeVO.assets);
		} else {
			txt_floor.text = "第" + (floorIndex + 1) + "层";
			img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/0");
		}

		// Example with three floors: index 0 hides prev and shows next, index 1 shows both, and
		// index 2 shows prev and hides next.
		if (floorIndex <= 0) {
			btn_prevFloor.gameObject.SetActive(false);
		} else {
			btn_prevFloor.gameObject.SetActive(true);
		}

		if (floorIndex >= floorEDList.Count - 1) {
			btn_nextFloor.gameObject.SetActive(false);
		} else {
			btn_nextFloor.gameObject.SetActive(true);
		}

		// The panels switch to the new floor data after the header, so the header and both panels
		// show the floor now stored in CurrFloorIndex.
		frontUI.ChangeFloor(sfEntityData);

		floorUI.ChangeFloor(sfEntityData);
	}
	/// <summary>
	/// 彩板按钮点击事件
	/// </summary>
	private void OnBtnBoardClickHandle() {
	}
	/// <summary>
	/// 新楼层
	/// </summary>
	/// <param name="e"></param>
	private void OnAddNewFloorHandle(EventData e) {
		// Re-applies the current floor so the next arrow is checked against the longer list; for
		// example, on floor index 1 of two floors, a third floor makes next visible.
		SetFloor(myStoreMgr.CurrFloorIndex);
	}
	/// <summary>
	/// 下一楼层点击
	/// </summary>
	private void OnBtnNextFloorClickHandle() {
		BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(11);
		// The index is not range-checked here; SetFloor hides this button on the last floor.
		SetFloor(myStoreMgr.CurrFloorIndex + 1);
	}
	/// <summary>
	/// 上一楼层点击
	/// </summary>
	private void OnBtnPrevFloorClickHandle() {
		SetFloor(myStoreMgr.CurrFloorIndex - 1);
	}
	/// <summary>
	/// 游戏开始事件
	/// </summary>
	/// <param name="e"></param>
	private void OnPlayGameHandle(EventData e) {
		BaseUI ui = e.GetParameter<BaseUI>("ui");
		// Removing a popup that was never added leaves the list unchanged, and the runner starts
		// only once the list is empty.
		popUIList.Remove(ui);

		StartGameTimeRunning();
	}
	/// <summary>
	/// 游戏暂停事件
	/// </summary>
	/// <param name="e"></param>
	private void OnPauseGameHandle(EventData e) {
		BaseUI ui = e.GetParameter<BaseUI>("ui");
		// A popup shown again while up (two new visitors at once) is hidden once: it counts once.
		if (!popUIList.Contains(ui)) popUIList.Add(ui);

		StopGameTimeRunning();
	}
	/// <summary>
	/// 店铺物件点击事件
	/// </summary>
	/// <param name="e"></param>
	private void OnStoreObjectClickHandle(EventData e) {
		//新手对话
		BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(4);

		//点击的ui
		BaseUI ui = e.GetParameter<BaseUI>("UI");
		//相同ui
		if (selectStoreObject == ui) {
			// A second click on the selected object acts on it: an empty slot opens the matching
			// picker, and a filled one opens its info panel, whose reset and remove actions lead
			// to the picker or clear the slot.
			if (selectStoreObject is StoreCaseItemUI) {
				StoreCaseItemUI sciItem = selectStoreObject as StoreCaseItemUI;

				//格子上无物品的情况
				if (!sciItem.caseEtyDA.HasCase()) {
					ChangeStoreCase(sciItem);
				} else {
					//格子信息界面
					StoreCaseInfoUI.ShowStoreCaseInfoUI(sciItem.caseEtyDA);
					// The reset path hides the info panel before opening the case list, so only
					// one of the two popups is up at a time.
					StoreCaseInfoUI.OnCaseReset.AddListener(delegate (EventData e2) {
						BaseSingle<UIManager>.GetInstance().HideUI("StoreCaseInfoUI");

						//二级弹窗问题
						ChangeStoreCase(sciItem);
					});
					StoreCaseInfoUI.OnCaseRemove.AddListener(delegate (EventData e2) {
						BaseSingle<UIManager>.GetInstance().HideUI("StoreCaseInfoUI");

						sciItem.caseEtyDA.UnSetCase();
					});

					// The option bar is hidden while the info panel is up and shown again from its
					// OnHide event.
					optionBar.gameObject.SetActive(false);
					StoreCaseInfoUI.OnHide.AddListener(delegate (EventData e2) {
						optionBar.gameObject.SetActive(true);
					});
				}
			} else if (selectStoreObject is StoreCaseBoxItemUI) {
				StoreCaseBoxItemUI scbItem = selectStoreObject as StoreCaseBoxItemUI;

				//格子上无物品的情况
				if (!scbItem.boxEtyDA.HasProps()) {
					ChangeProps(scbItem);
				} else {
					//格子信息界面
					StorePropsInfoUI.ShowPropsOnCaseInfoUI(scbItem.boxEtyDA);
					StorePropsInfoUI.OnCaseReset.AddListener(delegate (EventData e3) {
						BaseSingle<UIManager>.GetInstance().HideUI("StorePropsInfoUI");
						ChangeProps(scbItem);
					});
					StorePropsInfoUI.OnRemoveProps.AddListener(delegate (EventData e3) {
						BaseSingle<UIManager>.GetInstance().HideUI("StorePropsInfoUI");

						// Removal and the combo refresh happen only if the box still holds props
						// when the remove action fires.
						if (scbItem.boxEtyDA.HasProps()) {
							scbItem.boxEtyDA.UnSetProps();

							//道具组合生效
							myStoreMgr.RefreshPropsToPropsComboEffect(scbItem.boxEtyDA.floorIndex, scbItem.boxEtyDA.caseIndex);
						}
					});

					optionBar.gameObject.SetActive(false);
					StorePropsInfoUI.OnHide.AddListener(delegate (EventData e2) {
						optionBar.gameObject.SetActive(true);
					});
				}
			} else if (selectStoreObject is StoreFrontCaseItemUI) {
				StoreFrontCaseItemUI sfciItem = selectStoreObject as StoreFrontCaseItemUI;

				//格子上无物品的情况
				if (!sfciItem.sfcEtyDA.HasCase()) {
					ChangeFrontStoreCase(sfciItem);
				} else {
					//格子信息界面
					StoreCaseInfoUI.ShowStoreCaseInfoUI(sfciItem.sfcEtyDA);
					StoreCaseInfoUI.OnCaseReset.AddListener(delegate (EventData e2) {
						BaseSingle<UIManager>.GetInstance().HideUI("StoreCaseInfoUI");

						//二级弹窗问题
						ChangeFrontStoreCase(sfciItem);
					});
					StoreCaseInfoUI.OnCaseRemove.AddListener(delegate (EventData e2) {
						BaseSingle<UIManager>.GetInstance().HideUI("StoreCaseInfoUI");
						// Front cases are cleared only when CheckCanRemoveFrontCase allows it;
						// otherwise the panel just closes.
						if (myStoreMgr.CheckCanRemoveFrontCase(sfciItem.sfcEtyDA)) {
							sfciItem.sfcEtyDA.UnSetCase();
						}
					});
				}
			}
		} else {
			// The first selection enters edit mode: the option bar appears, storefront entities
			// are hidden, and this screen joins popUIList, so the runner stays stopped until
			// OnBtnBackClickHandle removes it.
			if (selectStoreObject == null) {
				optionBar.gameObject.SetActive(true);
				optionBar.Find("TipsBar").gameObject.SetActive(true);
				txt_optionBar.text = string.Empty;

				frontUI.HideEntity();

				popUIList.Add(this);
				StopGameTimeRunning();

				//所有店铺对象显示操作显示
				eventMgr.Send("STORE_OBJECT_SHOW_ACTIVE");
			} else if (selectStoreObject is StoreCaseItemUI) {
				(selectStoreObject as StoreCaseItemUI).SetStoreObjectSelect(false);
			} else if (selectStoreObject is StoreCaseBoxItemUI) {
				(selectStoreObject as StoreCaseBoxItemUI).SetStoreObjectSelect(false);
			} else if (selectStoreObject is StoreFrontCaseItemUI) {
				(selectStoreObject as StoreFrontCaseItemUI).SetStoreObjectSelect(false);
			}

			// Switching to another object only clears the old highlight; edit mode stays on and
			// popUIList is not touched again.
			selectStoreObject = ui;

			//操作栏提示
			txt_optionBar.text = string.Empty;

			//设置操作栏文字
			if (selectStoreObject is StoreCaseItemUI) {
				// The bar shows the coloured name of what the slot holds and stays empty for an
				// empty slot; boxes and front cases look up their config by id, while store cases
				// read caseVO directly.
				StoreCaseItemUI temp = selectStoreObject as StoreCaseItemUI;
				temp.SetStoreObjectSelect(true);
				if (temp.caseEtyDA.HasCase()) {
					CaseVO caseVO = temp.caseEtyDA.caseVO;
					txt_optionBar.text = caseVO.ColorName;
				}
			} else if (selectStoreObject is StoreCaseBoxItemUI) {
				StoreCaseBoxItemUI temp = selectStoreObject as StoreCaseBoxItemUI;
				temp.SetStoreObjectSelect(true);
				if (temp.boxEtyDA.HasProps()) {
					PropsVO propsVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(temp.boxEtyDA.propsID);
					txt_optionBar.text = propsVO.ColorName;
				}
			} else if (selectStoreObject is StoreFrontCaseItemUI) {
				StoreFrontCaseItemUI temp = selectStoreObject as StoreFrontCaseItemUI;
				temp.SetStoreObjectSelect(true);
				if (temp.sfcEtyDA.HasCase()) {
					CaseVO caseVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(temp.sfcEtyDA.caseID);
					txt_optionBar.text = caseVO.ColorName;
				}
			}
		}
	}
	/// <summary>
	/// 修改道具
	/// </summary>
	/// <param name="ui"></param>
	private void ChangeProps(StoreCaseBoxItemUI ui) {
		// Opens the props list for this box; the chosen entry arrives through OnSelectProps under
		// the key "spiDA".
		StorePropsListUI.ShowStoreCaseSetProps(ui.boxEtyDA);
		StorePropsListUI.OnSelectProps.AddListener(delegate (EventData e2) {
			//新手对话
			BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(12);

			// The selection listener removes itself, so each opening of the list handles one pick.
			StorePropsListUI.OnSelectProps.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("StorePropsListUI");

			//选择的道具列表队列
			StorePropsInfoData spiDA = e2.GetParameter<StorePropsInfoData>("spiDA");
			// An item already on sale sits in some box: picking it for the same box does nothing,
			// otherwise that box is emptied first so the item moves instead of appearing in both.
			if (spiDA.IsOnSell) {
				//销售上柜台点击的物品
				StoreCaseBoxEntityData casePos = myStoreMgr.GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
				//如果该物品在同一个格子上
				if (casePos == ui.boxEtyDA) {
					//直接略过
					return;
				}
				//不在同一个格子上，格子道具置空
				casePos.UnSetProps();
			}

			// ReSetProps replaces existing props; SetProps fills an empty box.
			if (ui.boxEtyDA.HasProps()) {
				//换道具
				ui.boxEtyDA.ReSetProps(spiDA.id);
			} else {
				//格子放置
				ui.boxEtyDA.SetProps(spiDA.id);
			}

			// The Contains check keeps each box panel in emptyCaseBoxList at most once.
			if (!myStoreMgr.emptyCaseBoxList.Contains(ui)) {
				myStoreMgr.emptyCaseBoxList.Add(ui);
			}

			eventMgr.Send("STORE_CASE_PROPS_CHANGE");

			//道具组合生效
			myStoreMgr.RefreshPropsToPropsComboEffect(ui.boxEtyDA.floorIndex, ui.boxEtyDA.caseIndex);

			// Leaves edit mode after a successful change, which lets the runner restart.
			OnBtnBackClickHandle();
		});

		optionBar.gameObject.SetActive(false);
		StorePropsListUI.OnHide.AddListener(delegate (EventData e2) {
			optionBar.gameObject.SetActive(true);
		});
	}
	/// <summary>
	/// 修改格子
	/// </summary>
	/// <param name="ui"></param>
	private void ChangeStoreCase(StoreCaseItemUI ui) {
		// The second argument, 1 here and 3 for front cases, is passed unchanged to
		// StoreCaseListUI.
		StoreCaseListUI.ShowStoreCaseListUI(ui, 1);
		StoreCaseListUI.OnSelect.AddListener(delegate (EventData e) {
			// The list is hidden and its listener removed before the stock check, so a pick with
			// no stock closes the list, shows the tip and leaves the object selected; only a pick
			// with stock updates the case, adds it to buildingCaseList and leaves edit mode.
			BaseSingle<UIManager>.GetInstance().HideUI("StoreCaseListUI");
			StoreCaseListUI.OnSelect.RemoveAllListener();

			//得到选择的要修改格子信息
			StoreCaseInfoData scfDA = e.GetParameter<StoreCaseInfoData>("sciDA");

			//库存足够
			if (scfDA.RemainCount > 0) {
				//解除当前格子
				ui.caseEtyDA.UnSetCase();
				//重置格子
				ui.caseEtyDA.SetCase(scfDA.id);
				//加入正在建造列表
				myStoreMgr.buildingCaseList.Add(ui);
				//格子变更
				eventMgr.Send("STORE_CASE_CHANGE");

				OnBtnBackClickHandle();
			} else {
				//提示：没库存
				TipsUI.ShowTips("存量不足");
			}
		});

		optionBar.gameObject.SetActive(false);
		StoreCaseListUI.OnHide.AddListener(delegate (EventData e2) {
			optionBar.gameObject.SetActive(true);
		});
	}
	/// <summary>
	/// 修改陈列区格子
	/// </summary>
	/// <param name="ui"></param>
	private void ChangeFrontStoreCase(StoreFrontCaseItemUI ui) {
		//检查能否更改陈列区格子
		if (!myStoreMgr.CheckCanRemoveFrontCase(ui.sfcEtyDA)) {
			// Returns before any list opens when the front case cannot be removed, so the click
			// has no visible effect here.
			return;
		}

		// Same flow as ChangeStoreCase, using list mode 3 and buildingFrontCaseList.
		StoreCaseListUI.ShowStoreCaseListUI(ui, 3);
		StoreCaseListUI.OnSelect.AddListener(delegate (EventData e) {
			BaseSingle<UIManager>.GetInstance().HideUI("StoreCaseListUI");
			StoreCaseListUI.OnSelect.RemoveAllListener();

			//得到选择的要修改格子信息
			StoreCaseInfoData scfDA = e.GetParameter<StoreCaseInfoData>("sciDA");

			//库存足够
			if (scfDA.RemainCount > 0) {
				//解除当前格子
				ui.sfcEtyDA.UnSetCase();
				//重置格子
				ui.sfcEtyDA.SetCase(scfDA.id);
				//加入正在建造列表
				myStoreMgr.buildingFrontCaseList.Add(ui);
				//格子变更
				eventMgr.Send("STORE_CASE_CHANGE");

				OnBtnBackClickHandle();
			} else {
				//提示：没库存
				TipsUI.ShowTips("存量不足");
			}
		});

		optionBar.gameObject.SetActive(false);
		StoreCaseListUI.OnHide.AddListener(delegate (EventData e2) {
			optionBar.gameObject.SetActive(true);
		});
	}
	/// <summary>
	/// 移动点击
	/// </summary>
	private void OnBtnMoveClickHandle() {

	}
	/// <summary>
	/// 返回点击
	/// </summary>
	private void OnBtnBackClickHandle() {
		// Leaves edit mode by undoing the first-selection steps: bar hidden, entities shown,
		// highlights cleared through STORE_OBJECT_HIDE_ACTIVE, selection reset and this screen
		// removed from popUIList so the runner can restart.
		optionBar.gameObject.SetActive(false);

		frontUI.ShowEntity();

		//所有店铺对象隐藏操作显示
		eventMgr.Send("STORE_OBJECT_HIDE_ACTIVE");

		selectStoreObject = null;

		popUIList.Remove(this);
		StartGameTimeRunning();
	}
	/// <summary>
	/// 企划按钮点击事件
	/// </summary>
	private void OnBtnPlanClickHandle() {
		// Hiding ani_new ends the unlock hint; as with the more button, only the root is
		// deactivated, and StorePlanUI.OnHide reactivates it.
		btn_plan.transform.Find("ani_new").gameObject.SetActive(false);

		//脚本界面弹出类型为普通隐藏本身
		base.gameObject.SetActive(false);

		BaseSingle<UIManager>.GetInstance().ShowUI("StorePlanUI");
		StorePlanUI.OnHide.AddListener(delegate (EventData e2) {
			base.gameObject.SetActive(true);
		});
		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		BlackUI.OnFadeComplete.AddListener(delegate (EventData eda3) {
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}
	/// <summary>
	/// 才艺按钮点击事件
	/// </summary>
	private void OnBtnTalentClickHandle() {
		// Same pattern as the plan button, with TalentUI as the screen that reactivates the root
		// on hide.
		btn_talent.transform.Find("ani_new").gameObject.SetActive(false);

		//脚本界面弹出类型为普通隐藏本身
		base.gameObject.SetActive(false);

		BaseSingle<UIManager>.GetInstance().ShowUI("TalentUI");
		TalentUI.OnHide.AddListener(delegate (EventData e2) {
			base.gameObject.SetActive(true);
		});
		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		BlackUI.OnFadeComplete.AddListener(delegate (EventData eda3) {
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}

	/// <summary>
	/// 离开点击
	/// </summary>
	private void OnBtnGoOutClickHandle() {
		btn_goOut.transform.Find("ani_new").gameObject.SetActive(false);

		// The event data is cleaned up right after Send and is not reused.
		EventData eGameManager = new EventData("ENTER_SCENE");
		eGameManager.SetParameter("name", "City");
		eGameManager.Send();
		eGameManager.CleanUp();
	}
	/// <summary>
	/// 游戏计时器执行
	/// </summary>
	/// <param name="t"></param>
	private void OnGameTimeRunnerHandle(float t) {
		// The float argument is unused; each phase reads Time.deltaTime itself, and a null gameFun
		// after StopStore makes the tick do nothing.
		if (gameFun != null) {
			gameFun();
		}
	}
	/// <summary>
	/// 活动执行
	/// </summary>
	private void ActivityFun() {
		frontUI.Update();
	}
	/// <summary>
	/// 运营时间执行
	/// </summary>
	private void RunningTimeFun() {
		//运营时间加
		int passTime = 600;
		//今日已经过去的时间
		int thisDayPassTime = BaseSingle<GameManager>.GetInstance().GamePassTime % GameConst.OneDaySec;
		// Each whole real second of accumulated deltaTime advances game time by 600 seconds;
		// subtracting 1 keeps the remainder, so 1.02 becomes 0.02.
		gamePassTime += Time.deltaTime;
		if (gamePassTime >= 1) {
			thisDayPassTime += passTime;
			//关店阶段
			if (thisDayPassTime >= GameConst.storeCloseTime) {
				// Trims the last step so the clock lands exactly on storeCloseTime: if day time
				// plus 600 is 200 past closing, passTime becomes 400. The same tick clears today's
				// leftover lists, removes visitors at the front and swaps in WaitToCloseStore.
				passTime -= thisDayPassTime - GameConst.storeCloseTime;
				CleanThisDaySurplusData();

				frontUI.CleanStoreVisitor();

				gameFun -= RunningTimeFun;
				gameFun += WaitToCloseStore;
			}
			// AddGameTime runs once per whole second, after any trim.
			BaseSingle<GameManager>.GetInstance().AddGameTime(passTime);
			gamePassTime -= 1;
		}


		//店铺人流计时
		if (thisDayPassTime < 79200) {
			// Crowd time advances every frame, not once per second: passTime times deltaTime,
			// truncated to an int, so 600 × 0.016 = 9.6 gives 9. On a frame that took a step,
			// thisDayPassTime includes the extra 600, and on the closing frame passTime is the
			// trimmed value.
			myStoreMgr.AddStoreCrowdPassTime((int)(passTime * Time.deltaTime * 1));
		}
	}
	/// <summary>
	/// 等待关闭店铺
	/// </summary>
	private void WaitToCloseStore() {
		//所有顾客都结账完并无客在店内，所有门外小票已被捡走
		if (myStoreMgr.waitToPaymentVisitorList.Count == 0 && myStoreMgr.existenceVisitor.Count == 0 && myStoreMgr.existenceTruckList.Count == 0) {
			// Closing waits until all three store-manager lists are empty, and this is checked
			// again on every tick until they are.
			CloseStore();
			gameFun -= WaitToCloseStore;

			// Once the daily summary is confirmed, one hour is added and WaitToOpenStore takes
			// over; gamePassTime still holds any remainder left by RunningTimeFun.
			DailyUI.ShowDailyUI();
			DailyUI.OnComplete.AddListener(delegate (EventData e) {
				DailyUI.OnComplete.RemoveAllListener();
				BaseSingle<GameManager>.GetInstance().AddGameTime(GameConst.OneHourSec);
				gameFun += WaitToOpenStore;
			});
		}
	}
	/// <summary>
	/// 等待开启店铺
	/// </summary>
	private void WaitToOpenStore() {
		// Fast-forwards 600 game seconds every 0.05 real seconds until storeOpenTime, trimming the
		// last step the same way as closing: 300 seconds before opening, the step becomes 300.
		gamePassTime += Time.deltaTime;
		if (gamePassTime >= 0.05f) {
			//运营时间加
			int passTime = 600;
			//今日已经过去的时间
			int thisDayPassTime = BaseSingle<GameManager>.GetInstance().GamePassTime % GameConst.OneDaySec;

			thisDayPassTime += passTime;
			//开店阶段
			if (thisDayPassTime >= GameConst.storeOpenTime) {
				passTime -= thisDayPassTime - GameConst.storeOpenTime;
				BaseSingle<GameManager>.GetInstance().AddGameTime(passTime);
				// Removes itself on the tick the clock reaches opening time, so the branches below
				// run once per cycle.
				gameFun -= WaitToOpenStore;

				//最后一天打开小节点
				if (gameMgr.GetCurrDay() + 1 == 15) {
					// When GetCurrDay() + 1 equals 15, the announcement is shown instead of
					// opening; on its hide the store is stopped, its data cleaned and the Login
					// scene entered.
					BaseSingle<UIManager>.GetInstance().ShowUI("AnnouncementUI", UITools.BlackScreenLayer);
					AnnouncementUI.OnHide.AddListener(delegate (EventData e) {

						//等待店铺停止游戏
						StopStore();

						CleanStoreData();

						BaseSingle<UIManager>.GetInstance().HideUI("MainUI");
						BaseSingle<UIManager>.GetInstance().HideUI("GuideUI");

						EventData eda = new EventData("ENTER_SCENE");
						eda.SetParameter("name", "Login");
						eda.Send();
						eda.CleanUp();
					});
				} else {
					//开店铺
					int caseRent = myStoreMgr.GetStoreCaseRent();
					int clerkSalary = myStoreMgr.GetStoreClerkSalary();
					// Rent and salary are read before they are spent, and the captured values
					// appear in the tips after opening.
					myStoreMgr.CostStoreCaseRent(caseRent);
					myStoreMgr.CostStoreClerkSalary(clerkSalary);

					BaseSingle<ClerkManager>.GetInstance().RecoveryClerkHp();
					BaseSingle<ClerkManager>.GetInstance().RefreshClerkState();

					BaseSingle<NewsManager>.GetInstance().CheckGameNews();

					// Two buffered functions are queued in order, the purchase list and then store
					// opening; each calls fun() when done so the buffer can go on.
					EventData ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
					ed.SetParameter("type", GameFunctionBufferType.bufferFun);
					ed.SetParameter("fun", (GameFunctionBufferExecuteDelegate)((Action fun) => {

						//采购清单UI,商品包场时候显示
						BaseSingle<UIManager>.GetInstance().ShowUI("PurchaseListUI", BaseSingle<UIManager>.GetInstance().PopLayer);
						PurchaseListUI.OnHide.AddListener(delegate (EventData e) {
							//下一个事件
							fun();
						});
					}));
					ed.Send();

					// The second lambda reuses the outer ed variable: when run, it replaces ed
					// with an ADD_STORE_TIPS event and sends it twice, overwriting the tips
					// parameter between sends.
					ed = new EventData("ADD_GAME_FUNCTION_BUFFER");
					ed.SetParameter("type", GameFunctionBufferType.bufferFun);
					ed.SetParameter("fun", (GameFunctionBufferExecuteDelegate)((Action fun) => {
						OpenStore();

						ed = new EventData("ADD_STORE_TIPS");
						ed.SetParameter("tips", "设施维护花费<color=#ff0000> " + caseRent + " </color>元!");
						ed.Send();

						ed.SetParameter("tips", "员工薪资花费<color=#ff0000> " + clerkSalary + " </color>元!");
						ed.Send();

						ed.CleanUp();

						//下一个事件
						fun();
					}));
					ed.Send();
				}

			} else {
				// Before opening time, each step adds the full 600 seconds.
				BaseSingle<GameManager>.GetInstance().AddGameTime(passTime);
			}
			// Subtracting 0.05 instead of resetting keeps frame-time leftovers, so the pace stays
			// near 20 steps per real second.
			gamePassTime -= 0.05f;
		}
	}
	/// <summary>
	/// 清除当天剩余数据
	/// </summary>
	private void CleanThisDaySurplusData() {
		// Runs on the closing step, so the ready-visitor and pending-order lists start empty for
		// the next open day.
		myStoreMgr.readyVisitorList.Clear();
		myStoreMgr.needPlaceAnOrderProps.Clear();
	}

	/// <summary>
	/// 低保展销会提示
	/// </summary>
	private void ChooseFairClerk() {

		// Fair days chain three steps: the conversation, then FairPrepareUI, then
		// frontUI.StartFair with WaitToGotoFair added to gameFun; each step removes its own
		// listeners before moving on.
		ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, 120);
		ConversationUI.OnComplete.AddListener(delegate (EventData e) {
			BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
			ConversationUI.OnComplete.RemoveAllListener();


			BaseSingle<UIManager>.GetInstance().ShowUI("FairPrepareUI");
			FairPrepareUI.OnSelectComplete.AddListener(delegate (EventData e2) {
				BaseSingle<UIManager>.GetInstance().HideUI("FairPrepareUI");
				FairPrepareUI.OnSelectComplete.RemoveAllListener();

				frontUI.StartFair();
				gameFun += WaitToGotoFair;
			});
		});
	}

	/// <summary>
	/// 等待去展销会
	/// </summary>
	private void WaitToGotoFair() {
		// After 5 real seconds it swaps itself for GotoFair and resets the accumulator, so
		// GotoFair counts its 7 seconds from zero.
		gamePassTime += Time.deltaTime;
		if (gamePassTime >= 5) {
			gameFun -= WaitToGotoFair;
			//换成去展会的执行函数
			gameFun += GotoFair;
			//清除游戏时间
			gamePassTime = 0;
			//屏幕黑幕
			BlackUI.FadeIn(1);
			BlackUI.OnFadeComplete.AddListener(delegate (EventData e) {
				BlackUI.OnFadeComplete.RemoveAllListener();

				// base.HideUI bypasses this class's HideUI, so the runner keeps ticking and
				// GotoFair still runs while FairLoadingUI is shown.
				base.HideUI();

				BaseSingle<UIManager>.GetInstance().ShowUI("FairLoadingUI", UITools.BlackScreenLayer);
			});
		}
	}
	/// <summary>
	/// 去展销会
	/// </summary>
	private void GotoFair() {
		gamePassTime += Time.deltaTime;
		// After 7 seconds the runner stops and FairUI takes over; the store clock stays stopped
		// until the fair completes and StartGameTimeRunning runs again.
		if (gamePassTime >= 7) {
			gameFun -= GotoFair;
			gamePassTime = 0;

			StopGameTimeRunning();

			BaseSingle<UIManager>.GetInstance().HideUI("MainUI");
			BaseSingle<UIManager>.GetInstance().HideUI("FairLoadingUI");
			BaseSingle<UIManager>.GetInstance().ShowUI("FairUI");
			(BaseSingle<UIManager>.GetInstance().GetUIByName("FairUI") as FairUI).InitFairData();
			// On fair completion: fade in over 2 seconds, show the store root, restart the runner,
			// add 7200 game seconds, bring MainUI to the front, then fade out, end the fair and
			// add WaitToComeBackFair.
			FairUI.OnComplete.AddListener(delegate (EventData e2) {
				FairUI.OnComplete.RemoveAllListener();
				BlackUI.FadeIn(2);
				BlackUI.OnFadeComplete.AddListener(delegate (EventData e3) {
					BlackUI.OnFadeComplete.RemoveAllListener();

					base.ShowUI();

					StartGameTimeRunning();

					//展销会结束
					BaseSingle<UIManager>.GetInstance().HideUI("FairUI");
					BaseSingle<UIManager>.GetInstance().ShowUI("MainUI", BaseSingle<UIManager>.GetInstance().PopLayer);
					(BaseSingle<UIManager>.GetInstance().GetUIByName("MainUI") as MainUI).transfrom.SetAsLastSibling();
					BaseSingle<GameManager>.GetInstance().AddGameTime(7200);

					BlackUI.FadeOut(0.5f);
					BlackUI.OnFadeComplete.AddListener(delegate (EventData e4) {
						BlackUI.OnFadeComplete.RemoveAllListener();
						BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");

						eventMgr.AddListener("PLAY_GAME", OnPlayGameHandle);
						eventMgr.AddListener("PAUSE_GAME", OnPauseGameHandle);

						frontUI.StopFair();

						//刷新所有人气和客户数据
						BaseSingle<FairManager>.GetInstance().ConfirmFairReward();

						(BaseSingle<UIManager>.GetInstance().GetUIByName("FairUI") as FairUI).CleanFairData();
						gameFun += WaitToComeBackFair;
					});
				});
			});
			// This fade-out runs right away, on entering the fair; its listener hides BlackUI and
			// calls EnterFair, while the completion chain above starts only later from
			// FairUI.OnComplete.
			BlackUI.FadeOut(2);
			BlackUI.OnFadeComplete.AddListener(delegate (EventData e6) {
				BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
				BlackUI.OnFadeComplete.RemoveAllListener();
				(BaseSingle<UIManager>.GetInstance().GetUIByName("FairUI") as FairUI).EnterFair();
			});
		}
	}
	/// <summary>
	/// 等待回归展销会
	/// </summary>
	private void WaitToComeBackFair() {
		gamePassTime += Time.deltaTime;
		// Five seconds after returning, it shows the daily summary and then rejoins the normal
		// cycle: one hour is added and WaitToOpenStore takes over, as after a regular close.
		if (gamePassTime >= 5) {
			gamePassTime = 0;
			gameFun -= WaitToComeBackFair;

			DailyUI.ShowDailyUI();
			DailyUI.OnComplete.AddListener(delegate (EventData e5) {
				DailyUI.OnComplete.RemoveAllListener();
				gameFun += WaitToOpenStore;
				BaseSingle<GameManager>.GetInstance().AddGameTime(GameConst.OneHourSec);
			});
		}
	}
}
