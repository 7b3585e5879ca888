/*
 * Shows the store information screen as a row of tab buttons, each opening one lazily created sub
 * page inside panelCon. A tab button's GameObject name chooses its page in GetSubUI. SetSelectBtn
 * hides the previously selected tab's page before showing the new one, so tab clicks switch pages
 * rather than stack them. Opening pauses the game and hides the guide UI while guide data exists;
 * hiding resumes the game and shows the guide again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreInfoUI : BaseUI
{
  private static EventDispatcher<EventData> onHideDispatcher;

  //UI名称
  public const string UIName = "StoreInfoUI";
	
	private Button btn_back;
	private List<Button> btnList;
  /// <summary>
  /// Currently selected tab, kept across hide and show, so the next ShowUI first hides that tab's
  /// page before selecting the first tab.
  /// </summary>
  private Button selectBtn;
  private Button btn_set;

  private RectTransform panelCon;

  #region 子页面
  private StoreInfoIncomeUI incomeUI;
  private StoreInfoFloorUI floorUI;
  private StoreInfoClerkUI clerkUI;
  private StoreInfoStockUI stockUI;
  private StoreInfoVisitorUI visitorUI;
  private StoreInfoAboutUI aboutUI;
  private StoreInfoComboUI comboUI;
  #endregion

  /// <summary>
  /// Text color of the selected tab; a deselected tab is reset to white.
  /// </summary>
  private Color selectCO = new Color(1f, 0.8f, 0, 1f);

  public static EventDispatcher<EventData> OnHide {
    get {
      if (onHideDispatcher == null) {
        onHideDispatcher = new EventDispatcher<EventData>();
      }
      return onHideDispatcher;
    }
  }


  public StoreInfoUI(GameObject _assets) : base(_assets)
  {
  }
	
  protected override void InitUI()
	{
    base.InitUI ();

    RectTransform optionBar = base.GetComponentByChild<RectTransform>("optionBar");
    this.btn_back = optionBar.GetComponentByChild<Button>("btn_back");

    RectTransform btnCon = base.GetComponentByChild<RectTransform>("btnCon");
    this.btnList = new List<Button>();
	this.btnList.Add(btnCon.GetComponentByChild<Button>("btn_income"));
	this.btnList.Add(btnCon.GetComponentByChild<Button>("btn_floor"));
	this.btnList.Add(btnCon.GetComponentByChild<Button>("btn_clerk"));
	this.btnList.Add(btnCon.GetComponentByChild<Button>("btn_stock"));
	this.btnList.Add(btnCon.GetComponentByChild<Button>("btn_visitor"));
    this.btnList.Add(btnCon.GetComponentByChild<Button>("btn_combo"));
    // This button opens StoreInfoAboutUI through GetSubUI.
    this.btnList.Add(btnCon.GetComponentByChild<Button>("btn_set"));

    this.panelCon = base.GetComponentByChild<RectTransform>("panelCon");
    
    this.selectBtn = null;
	}

	public override void ShowUI()
	{
		base.ShowUI();

		this.AddListener();
		// Every opening starts on the first tab, btn_income.
		this.SetSelectBtn(this.btnList[0]);

    EventData eda = new EventData("PAUSE_GAME");
    eda.SetParameter("ui", this);
    eda.Send();
    eda.CleanUp();

    // 如果新手引导Data不为空
    if(BaseSingle<GameManager>.GetInstance().CurrGuideData != null)
    {
      // 隐藏引导
      BaseSingle<UIManager>.GetInstance().HideUI("GuideUI");
    }
	}

	public override void HideUI()
	{
		base.HideUI();

		this.RemoveListener();
		
		//派发自定义消息
		if (onHideDispatcher != null) {
			// Fires with null and then drops all listeners, so subscribers must register again for
			// each opening.
			onHideDispatcher.Dispatcher(null);
			onHideDispatcher.RemoveAllListener();
		}

    EventData eda = new EventData("PLAY_GAME");
    eda.SetParameter("ui", this);
    eda.Send();
    eda.CleanUp();

    // 如果新手引导Data不为空
    if(BaseSingle<GameManager>.GetInstance().CurrGuideData != null)
    {
      // 显示引导
      BaseSingle<UIManager>.GetInstance().ShowUI("GuideUI", BaseSingle<UIManager>.GetInstance().PopLayer);
    }
	}
	
	protected override void AddListener()
	{
    this.RemoveListener();

		this.btn_back.onClick.AddListener(this.OnBtnBackClickHandle);
		foreach (Button b in this.btnList) {
			AddBtnListener(b);
		}
	}
	
	protected override void RemoveListener()
	{
    this.btn_back.onClick.RemoveListener(this.OnBtnBackClickHandle);
		
		foreach (Button b in this.btnList) {
			// Tab listeners are lambdas from AddBtnListener, so every listener on each tab is
			// cleared instead of removing a single handler.
			b.onClick.RemoveAllListeners();
		}
	}

  private void OnBtnSetClickHandle()
  {
    BaseSingle<UIManager>.GetInstance().ShowUI("GoldFingerUI", UITools.PopLayer);
  }
	
	private void OnBtnBackClickHandle()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		
		BlackUI.SetDefaultColor(Color.black);
		// Fades the black overlay out over 0.25 seconds after this UI is hidden.
		BlackUI.FadeOut (0.25f);
		//底层移除黑
		BlackUI.OnFadeComplete.AddListener((EventData eda3) => {
			// The handler removes itself along with any other fade listeners, so it runs once and
			// BlackUI is hidden only when the fade ends.
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}

	private void AddBtnListener(Button btn)
	{
		btn.onClick.AddListener(() => {
			this.SetSelectBtn(btn);
		});
	}
	
  private void SetSelectBtn(Button btn)
	{
    BaseUI subUI;

    //SELECT
    if (selectBtn != null) {
      subUI = GetSubUI(selectBtn.name);
      subUI.HideUI();
      selectBtn.transform.Find("select").gameObject.SetActive(false);
      selectBtn.transform.GetComponentByChild<Text>("Text").color = Color.white;

      selectBtn = null;
    }

    selectBtn = btn;

    if (selectBtn != null) {
      subUI = GetSubUI(selectBtn.name);
      subUI.ShowUI();

		selectBtn.transform.Find("select").gameObject.SetActive(true);
      selectBtn.transform.GetComponentByChild<Text>("Text").color = selectCO;
    }
	}

  /// <summary>
  /// Maps a tab name to its page, creating the page and parenting it to panelCon on first use and
  /// reusing it afterwards; names outside the listed cases return null.
  /// </summary>
  private BaseUI GetSubUI(string str)
  {
    switch (str) {
    case "btn_income":
      if (this.incomeUI == null) {
        this.incomeUI = StoreInfoIncomeUI.GetNewEntity();
        this.incomeUI.SetParent(this.panelCon);
      }
      return this.incomeUI;

    case "btn_floor":
      if (this.floorUI == null) {
        this.floorUI = StoreInfoFloorUI.GetNewEntity();
        this.floorUI.SetParent(this.panelCon);
      }
      return this.floorUI;

    case "btn_clerk":
      if (this.clerkUI == null) {
        this.clerkUI = StoreInfoClerkUI.GetNewEntity();
        this.clerkUI.SetParent(this.panelCon);
      }
      return this.clerkUI;

    case "btn_stock":
      if (this.stockUI == null) {
        this.stockUI = StoreInfoStockUI.GetNewEntity();
        this.stockUI.SetParent(this.panelCon);
      }
      return this.stockUI;

    case "btn_visitor":
      if (this.visitorUI == null) {
        this.visitorUI = StoreInfoVisitorUI.GetNewEntity();
        this.visitorUI.SetParent(this.panelCon);
      }
      return this.visitorUI;

    case "btn_combo":
      if (this.comboUI == null) {
        this.comboUI = StoreInfoComboUI.GetNewEntity();
        this.comboUI.SetParent(this.panelCon);
      }
      return this.comboUI;
    
    case "btn_set":
      if (this.aboutUI == null) {
        this.aboutUI = StoreInfoAboutUI.GetNewEntity();
        this.aboutUI.SetParent(this.panelCon);
      }
      return this.aboutUI;
    }
    return null;
  }
}
