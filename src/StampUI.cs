/*
 * Shows a shop panel listing the coin balance and three stamp levels with their costs. Each buy
 * button is enabled only while the balance covers that level's cost. A purchase checks the balance
 * again and writes the reduced balance back to GameManager. While the panel is shown it listens to
 * GameManager's onCoinChange and refreshes the count and buttons. A static helper moves a pointer
 * arrow to one of four positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class StampUI :BaseUI {
    /// <summary>
    /// Private and set only in InitUI, so SetPos can be used only after the panel has been
    /// initialised.
    /// </summary>
    private static StampUI Instance;

    public const string UIName = "StampUI";

    private RectTransform panel;
    private Button btn_back;
    private Text txt_stampnum;

    private Button btn_buy1;
    private Button btn_buy2;
    private Button btn_buy3;

    private Text txt_price1;
    private Text txt_price2;
    private Text txt_price3;

    private RectTransform img_arrow;

    public StampUI(GameObject _assets) : base(_assets) {

    }

    public static void ShowStampUI(){
        UIManager.GetInstance().ShowUI(UIName);
    }

    public static void SetPos(int pos) {
        // Passes pos to SetDialogArrow on the stored instance.
        Instance.SetDialogArrow(pos);
    }

    protected override void InitUI() {
        base.InitUI();

        panel = GetComponentByChild<RectTransform>("panel");
        btn_back = UIUtility.GetComponentByChild<Button>(panel, "btn_back");
        txt_stampnum = UIUtility.GetComponentByChild<Text>(panel, "txt_stampnum");

        btn_buy1 = UIUtility.GetComponentByChild<Button>(panel, "btn_buy1");
        btn_buy2 = UIUtility.GetComponentByChild<Button>(panel, "btn_buy2");
        btn_buy3 = UIUtility.GetComponentByChild<Button>(panel, "btn_buy3");

        txt_price1 = UIUtility.GetComponentByChild<Text>(panel, "txt_price1");
        txt_price2 = UIUtility.GetComponentByChild<Text>(panel, "txt_price2");
        txt_price3 = UIUtility.GetComponentByChild<Text>(panel, "txt_price3");

        img_arrow = UIUtility.GetComponentByChild<RectTransform>(panel, "img_arrow");

        // Price labels are filled once here, while RefreshPanel asks for the costs again each
        // time.
        txt_price1.text = GameFormulaUtility.StampLevel1Cost()+"";
        txt_price2.text = GameFormulaUtility.StampLevel2Cost()+"";
        txt_price3.text = GameFormulaUtility.StampLevel3Cost()+"";

        Instance = this;
    }

    public override void ShowUI() {
        base.ShowUI();
        // Listeners are attached before the refresh, so the panel shows the balance at the moment
        // it opens and follows later changes.
        AddListener();
        RefreshPanel();
    }

    public override void HideUI() {
        base.HideUI();
        // Removing the listeners also drops the onCoinChange subscription, so a hidden panel stops
        // refreshing.
        RemoveListener();
    }

    protected override void AddListener() {
        // Clearing first means a second ShowUI does not register every handler twice.
        RemoveListener();

        btn_back.onClick.AddListener(OnBtnBackClickHandle);
        btn_buy1.onClick.AddListener(OnBtnBuy1ClickHandle);
        btn_buy2.onClick.AddListener(OnBtnBuy2ClickHandle);
        btn_buy3.onClick.AddListener(OnBtnBuy3ClickHandle);

        GameManager.GetInstance().onCoinChange.AddListener(OnStampChangeHandle);
    }

    protected override void RemoveListener()
    {
        btn_back.onClick.RemoveListener(OnBtnBackClickHandle);
        btn_buy1.onClick.RemoveListener(OnBtnBuy1ClickHandle);
        btn_buy2.onClick.RemoveListener(OnBtnBuy2ClickHandle);
        btn_buy3.onClick.RemoveListener(OnBtnBuy3ClickHandle);

        GameManager.GetInstance().onCoinChange.RemoveListener(OnStampChangeHandle);
    }

    private void OnStampChangeHandle(EventData e) {
        RefreshPanel();
    }

    /// <summary>
    /// Reads the balance and sets each buy button to whether it is at least that level's cost; for
    /// example a balance of 50 against costs of 30 and 60 enables only the first.
    /// </summary>
    private void RefreshPanel() {
        int num = GameManager.GetInstance().Coin;
        txt_stampnum.text = num+"";

        btn_buy1.interactable = (num >= GameFormulaUtility.StampLevel1Cost()) ? true : false;
        btn_buy2.interactable = (num >= GameFormulaUtility.StampLevel2Cost()) ? true : false;
        btn_buy3.interactable = (num >= GameFormulaUtility.StampLevel3Cost()) ? true : false;
    }

    private void OnBtnBackClickHandle() {
        UIManager.GetInstance().HideUI(UIName);
    }

    private void OnBtnBuy1ClickHandle() {
        int coin = GameManager.GetInstance().Coin;
        int cost = GameFormulaUtility.StampLevel1Cost();
        // The balance is checked again at click time rather than relying on the button state, so
        // it is changed only when it covers the cost.
        if (coin >= cost)
        {
            GetNewWidget();
            coin -= cost;
            GameManager.GetInstance().Coin = coin;
        }
    }

    private void OnBtnBuy2ClickHandle() {
        int coin = GameManager.GetInstance().Coin;
        int cost = GameFormulaUtility.StampLevel2Cost();
        if (coin >= cost)
        {
            GetNewWidget();
            coin -= cost;
            GameManager.GetInstance().Coin = coin;
        }
    }

    private void OnBtnBuy3ClickHandle() {
        int coin = GameManager.GetInstance().Coin;
        int cost = GameFormulaUtility.StampLevel3Cost();
        if (coin >= cost)
        {
            GetNewWidget();
            coin -= cost;
            GameManager.GetInstance().Coin = coin;
        }
    }

    private void GetNewWidget() {
       
    }

    /// <summary>
    /// Moves the arrow to one of four fixed x positions on the same row; any pos outside 0 to 3
    /// leaves it where it is.
    /// </summary>
    public void SetDialogArrow(int pos) {
        switch (pos) {
            case 0:
                (img_arrow.transform as RectTransform).anchoredPosition = new Vector2(-219, -456);
                break;
            case 1:
                (img_arrow.transform as RectTransform).anchoredPosition = new Vector2(-90, -456);
                break;
            case 2:
                (img_arrow.transform as RectTransform).anchoredPosition = new Vector2(65, -456);
                break;
            case 3:
                (img_arrow.transform as RectTransform).anchoredPosition = new Vector2(200, -456);
                break;
        }
    }
}
