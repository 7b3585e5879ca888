/*
 * Shows a short reward banner on the pop layer in one of five forms: plain text, a cash amount, a
 * coin amount, case text, or a purchase line with before and after icons. Each static Show method
 * first opens the panel, whose ShowUI hides all five sections and starts a 1.6 s auto-hide. Only
 * then does it call the matching Set method, which activates its section; reversing that order
 * would hide the section just set. Every Set method widens its text box to the text's preferred
 * width. HideUI fires OnHide once and removes its listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowTaskSuccess : BaseUI
{
    static ShowTaskSuccess Instance;
    static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "ShowTaskSuccess";

    GameObject cash;
    Text txt_cash;

    GameObject coin;
    Text txt_coin;

    GameObject caseObj;
    Text txt_case;

    GameObject purchase;
    Text txt_purchase;
    Image icon_before;
    Image icon_after;

    GameObject dict;
    /// <summary>
    /// Text of the dict section, found as child txt1; the purchase section has a separate txt1 of
    /// its own.
    /// </summary>
    Text txt;
    public ShowTaskSuccess(GameObject _assets) : base(_assets) { }

    public static void ShowDict(string str)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.SetDict(str);
    }

    public static void ShowCash(int value)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.SetCash(value);
    }

    public static void ShowCoin(int value)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.SetCoin(value);
    }

    public static void ShowCase(string str)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.SetCase(str);
    }

    public static void ShowPurchase(string name, int v1, int v2)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.SetPurchase(name, v1, v2);
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        var bg = GetComponentByChild<RectTransform>("bg");

        var dict = UIUtility.GetComponentByChild<RectTransform>(bg, "dict");
        this.dict = dict.gameObject;
        this.txt = UIUtility.GetComponentByChild<Text>(dict, "txt1");

        var cash = UIUtility.GetComponentByChild<RectTransform>(bg, "cash");
        this.cash = cash.gameObject;
        this.txt_cash = UIUtility.GetComponentByChild<Text>(cash, "txt_cash");

        var coin = UIUtility.GetComponentByChild<RectTransform>(bg, "coin");
        this.coin = coin.gameObject;
        this.txt_coin = UIUtility.GetComponentByChild<Text>(coin, "txt_coin");

        // The @ prefix lets the C# keyword case serve as a variable name.
        var @case = UIUtility.GetComponentByChild<RectTransform>(bg, "case");
        this.caseObj = @case.gameObject;
        this.txt_case = UIUtility.GetComponentByChild<Text>(@case, "txt_case");

        var purchase = UIUtility.GetComponentByChild<RectTransform>(bg, "purchase");
        this.purchase = purchase.gameObject;
        this.icon_before = UIUtility.GetComponentByChild<Image>(purchase, "icon_before");
        this.icon_after = UIUtility.GetComponentByChild<Image>(purchase, "icon_after");
        this.txt_purchase = UIUtility.GetComponentByChild<Text>(purchase, "txt1");

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // All sections start hidden; whichever Show method opened the panel turns one back on
        // afterwards.
        this.cash.SetActive(false);
        this.coin.SetActive(false);
        this.caseObj.SetActive(false);
        this.purchase.SetActive(false);
        this.dict.SetActive(false);

        GameRunner.CurrMainRunner.StartCoroutine(Runner());

    }

    public override void HideUI()
    {
        base.HideUI();
        if (onHideDispatcher != null)
        {
            // Dispatched with null data, then every listener is dropped, so an OnHide subscription
            // lasts one showing.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    void SetDict(string str)
    {
        this.txt.text = str;
        // Keeps the height and sets only the width to what the text needs, e.g. text preferring
        // 120 units becomes 120 wide.
        Vector2 size = this.txt.rectTransform.sizeDelta;
        size.x = this.txt.preferredWidth;
        this.txt.rectTransform.sizeDelta = size;
        this.dict.SetActive(true);
    }

    void SetCash(int value)
    {
        this.txt_cash.text = value + string.Empty;
        Vector2 size = this.txt_cash.rectTransform.sizeDelta;
        size.x = this.txt_cash.preferredWidth;
        this.txt_cash.rectTransform.sizeDelta = size;
        this.cash.SetActive(true);
    }

    void SetCoin(int value)
    {
        this.txt_coin.text = value + string.Empty;
        Vector2 size = this.txt_coin.rectTransform.sizeDelta;
        size.x = this.txt_coin.preferredWidth;
        this.txt_coin.rectTransform.sizeDelta = size;
        this.coin.SetActive(true);
    }

    void SetCase(string str)
    {
        // Appending string.Empty turns a null str into an empty string.
        this.txt_case.text = str + string.Empty;
        Vector2 size = this.txt_case.rectTransform.sizeDelta;
        size.x = this.txt_case.preferredWidth;
        this.txt_case.rectTransform.sizeDelta = size;
        this.caseObj.SetActive(true);
    }

    void SetPurchase(string name, int v1, int v2)
    {
        // The width is fitted to the name plus 从 only; the icons sit in their own images.
        this.txt_purchase.text = name + "从" ;
        Vector2 size = this.txt_purchase.rectTransform.sizeDelta;
        size.x = this.txt_purchase.preferredWidth;
        this.txt_purchase.rectTransform.sizeDelta = size;
        
        // Level icons load by appended number, e.g. v1 = 2 loads Image/Icon/visitor_pLv2 from
        // Resources.
        this.icon_before.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv" + v1);
        this.icon_after.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv" + v2);
        this.purchase.SetActive(true);
    }

    System.Collections.IEnumerator Runner()
    {
        // Each ShowUI starts its own timer, and the panel is closed by name through UIManager 1.6
        // s later.
        yield return new WaitForSeconds(1.6f);
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
}
