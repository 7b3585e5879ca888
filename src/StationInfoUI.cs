/*
 * Shows one mission's detail card: title, scene image, and money and coin costs, with a select
 * button that forwards clicks through an event dispatcher. ShowUI attaches the button listener;
 * HideUI removes it and clears the held mission. SetData compares each cost with the player's
 * current balances from GameManager, colours unaffordable costs red, and enables the button only
 * when both costs are covered.
 */
using UnityEngine;
using UnityEngine.UI;

public class StationInfoUI : BaseUI {
    
    private EventDispatcher<EventData> onClickDispatcher;

    private Text txt_title;

    private Image img_assets;

    private Button btn_select;
    
    private Text txt_costCash;
    private Text txt_costCoin;

    /// <summary>
    /// Set by SetData and cleared by HideUI, so it is null while the card is hidden.
    /// </summary>
    public ClerkMissionVO cmVO;

    public StationInfoUI(GameObject _assets) : base(_assets) {

    }

    /// <summary>
    /// Created on first access; clicks are forwarded only after some caller has read this property.
    /// </summary>
    public EventDispatcher<EventData> OnClick{
        get{
            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
                onClickDispatcher.Dispatcher(null);
            }
            return onClickDispatcher;
        }
    }

    protected override void InitUI() {
        base.InitUI();

        txt_title = GetComponentByChild<Text>("txt_title");

        img_assets = GetComponentByChild<Image>("img_assets");

        btn_select = GetComponentByChild<Button>("btn_select");
        
        RectTransform costRTF = GetComponentByChild<RectTransform>("costCon");
        txt_costCash = costRTF.GetComponentByChild<Text>("txt_costCash");
        txt_costCoin = costRTF.GetComponentByChild<Text>("txt_costCoin");
    }

    public override void ShowUI() {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        cmVO = null;
    }

    protected override void AddListener(){
        // Removing first stops a repeated ShowUI from registering the handler twice, which would
        // dispatch twice per click.
        RemoveListener();
        btn_select.onClick.AddListener(OnBtnSelectClickHandle);
    }

    protected override void RemoveListener(){
        btn_select.onClick.RemoveListener(OnBtnSelectClickHandle);
    }

    private void OnBtnSelectClickHandle() {
        if (onClickDispatcher != null) {
            onClickDispatcher.Dispatcher(null);
        }
    }

    public void SetData(ClerkMissionVO _cmVO) {
        cmVO = _cmVO;
        txt_title.text = cmVO.title;
        img_assets.sprite = Resources.Load<Sprite>("Image/MiniScene/" + cmVO.icon);
        
        // A cost of zero hides its label. Example: costMoney 0 and costCoin 50 show only the coin
        // label.
        if (cmVO.costMoney > 0) {
            txt_costCash.gameObject.SetActive(true);
            txt_costCash.text = cmVO.costMoney + string.Empty;
            if (GameManager.GetInstance().Money >= cmVO.costMoney) {
                txt_costCash.color = Color.white;
            } else {
                txt_costCash.color = Color.red;
            }
        } else {
            txt_costCash.gameObject.SetActive(false);
        }

        if (cmVO.costCoin > 0) {
            txt_costCoin.gameObject.SetActive(true);
            txt_costCoin.text = cmVO.costCoin + string.Empty;
            if (GameManager.GetInstance().Coin >= cmVO.costCoin) {
                txt_costCoin.color = Color.white;
            } else {
                txt_costCoin.color = Color.red;
            }
        } else {
            txt_costCoin.gameObject.SetActive(false);
        }

        // Example: costMoney 100 with Money 80 disables the button even when the coin cost is met;
        // a zero cost never blocks it while that balance is at least zero.
        if (GameManager.GetInstance().Money >= cmVO.costMoney && GameManager.GetInstance().Coin >= cmVO.costCoin) {
            btn_select.interactable = true;
        } else {
            btn_select.interactable = false;
        }
    }
}
