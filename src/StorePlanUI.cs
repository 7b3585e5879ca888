/*
 * Shows the store plan screen, which holds one sub page, StorePlanFloorThemeUI, created once in
 * InitUI and shown and hidden together with the screen. Opening pauses the game and hides the
 * guide UI while guide data exists; hiding resumes the game, fires OnHide and restores the guide.
 * The back button closes the screen and fades the black overlay out, hiding BlackUI when the fade
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePlanUI : BaseUI
{
  private static EventDispatcher<EventData> onHideDispatcher;

  //UI名称
  public const string UIName = "StorePlanUI";
	
	private Button btn_back;

  private RectTransform panelCon;

  #region 子页面
  private StorePlanFloorThemeUI floorThemeUI;
  #endregion

  private Color selectCO = new Color(1f, 0.8f, 0, 1f);

  public static EventDispatcher<EventData> OnHide {
    get {
      if (onHideDispatcher == null) {
        onHideDispatcher = new EventDispatcher<EventData>();
      }
      return onHideDispatcher;
    }
  }

  public StorePlanUI(GameObject _assets) : base(_assets)
  {
  }
	
  protected override void InitUI()
	{
    base.InitUI ();

    RectTransform optionBar = base.GetComponentByChild<RectTransform>("optionBar");
    this.btn_back = optionBar.GetComponentByChild<Button>("btn_back");

    RectTransform btnCon = base.GetComponentByChild<RectTransform>("btnCon");

    this.panelCon = base.GetComponentByChild<RectTransform>("panelCon");

    this.floorThemeUI = StorePlanFloorThemeUI.GetNewEntity();
    // Created once here, so ShowUI and HideUI reuse the same page on every opening.
    this.floorThemeUI.SetParent(this.panelCon);
	}

	public override void ShowUI()
	{
		base.ShowUI();

    this.floorThemeUI.ShowUI();

		this.AddListener();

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

    this.floorThemeUI.HideUI();

		this.RemoveListener();
		
		//派发自定义消息
		if (onHideDispatcher != null) {
			// Fires with null, then drops all listeners, so subscribers must register again for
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
    // Clearing first stops a repeated ShowUI from adding the back handler twice.
    this.RemoveListener();

		this.btn_back.onClick.AddListener(this.OnBtnBackClickHandle);
	}
	
	protected override void RemoveListener()
	{
    this.btn_back.onClick.RemoveListener(this.OnBtnBackClickHandle);
	}
	
	private void OnBtnBackClickHandle()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		
		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut (0.25f);
		//底层移除黑
		BlackUI.OnFadeComplete.AddListener((EventData eda3) => {
			// The handler removes all fade listeners, itself included, so BlackUI is hidden once
			// when the fade ends.
			BlackUI.OnFadeComplete.RemoveAllListener();
			BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
		});
	}
}
