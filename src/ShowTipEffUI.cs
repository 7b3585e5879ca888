/*
 * Shows a popup that announces a newly gained product, facility, clerk or visitor. Each static
 * Show method asks UIManager to show the popup on the black-screen layer and then fills it through
 * the static Instance. This relies on InitUI having set Instance by the time ShowUI returns. Each
 * SetData overload shows one item widget and one info panel and hides the rest. ShowUI pauses the
 * game and reveals the close button after a delay; HideUI resumes the game and fires the OnHide
 * listeners once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShowTipEffUI : BaseUI
{
    /// <summary>
    /// This is the most recently initialised popup. The static Show methods dereference it, so it
    /// must not be null when they run.
    /// </summary>
    private static ShowTipEffUI Instance;

    /// <summary>
    /// Created on demand by OnHide and consumed and cleared by HideUI.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;

    public static void ShowNewProps(PropsVO pVO)
    {
        // A product with a supplier id above 0 first plays conversation 105 with that supplier.
        // The popup opens only when that conversation completes.
        if (pVO.supplierID > 0)
        {
            var supVO = BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(pVO.supplierID);
            ConversationUI.ShowConversationUI(supVO, 105);
            ConversationUI.OnComplete.AddListener((EventData eda2) =>
            {
                BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                // Clears every listener on ConversationUI.OnComplete, not only this one, before
                // opening the popup.
                ConversationUI.OnComplete.RemoveAllListener();
                BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
                Instance.SetData(pVO);
            });
        }
        else
        {
            BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
            Instance.SetData(pVO);
        }
        
    }

    /// <summary>
    /// count is used only in the name label, as a suffix such as "x3".
    /// </summary>
    public static void ShowNewCase(CaseVO caseVO,int count=1)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
        Instance.SetData(caseVO,count);
    }


    public static void ShowNewClerk(ClerkData clerkDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
        Instance.SetData(clerkDA);
    }

    public static void ShowNewVisitor(VisitorVO vVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
        Instance.SetData(vVO);
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            // Created on first access, so subscribing through OnHide always reaches the dispatcher
            // that the next HideUI will fire.
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    public const string UIName = "ShowTipEffUI";
    private Text txt_title;
    private Text txt_name;
    private Button btn;
    private Text txt_next;
    //商品描述
    private ShowTipEffectPropsInfoUI propsInfoUI;


    private PropsItemUI propUI;

    //设备描述
    private ShowTipEffectCaseInfoUI caseInfoUI;
    private CaseItemUI caseUI;
    //员工描述
    private ShowTipEffectClerkInfoUI clerkInfoUI;
    private ShowTipEffectVisitorInfoUI visitorInfoUI;
    
    private NpcHeadItemUI npcUI;

    public ShowTipEffUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_title = GetComponentByChild<Text>("txt_title");
        var rect_tr = GetComponentByChild<RectTransform>("name");
        // The name text is found under the "name" child rather than directly under the popup root.
        txt_name = rect_tr.GetComponentByChild<Text>("txt_name");

        btn = GetComponentByChild<Button>("btn");
        txt_next = GetComponentByChild<Text>("txt_next");
        var rec_item_tr = GetComponentByChild<RectTransform>("item");
        // The three item widgets share the "item" container at its origin, and only the one
        // matching the shown data is visible.
        propUI = PropsItemUI.GetNewEntity();
        propUI.SetParent(rec_item_tr);
        propUI.transfrom.anchoredPosition = Vector2.zero;

        caseUI = CaseItemUI.GetNewEntity();
        caseUI.SetParent(rec_item_tr);
        caseUI.transfrom.anchoredPosition = Vector2.zero;

        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(rec_item_tr);
        // The NPC head copies the container's anchors and pivot so that a zero anchored position
        // places it the same way as the container.
        npcUI.transfrom.anchorMax = rec_item_tr.anchorMax;
        npcUI.transfrom.anchorMin = rec_item_tr.anchorMin;
        npcUI.transfrom.pivot = rec_item_tr.pivot;
        npcUI.transfrom.anchoredPosition = Vector2.zero;
        var rec_tr = GetComponentByChild<RectTransform>("txt_desc");
        // All four info panels sit under "txt_desc" and start hidden until a SetData overload
        // shows one of them.
        propsInfoUI = new ShowTipEffectPropsInfoUI(rec_tr.Find("propsInfo").gameObject);
        propsInfoUI.HideUI();
        caseInfoUI = new ShowTipEffectCaseInfoUI(rec_tr.Find("caseInfo").gameObject);
        caseInfoUI.HideUI();
        clerkInfoUI = new ShowTipEffectClerkInfoUI(rec_tr.Find("clerkInfo").gameObject);
        clerkInfoUI.HideUI();
        visitorInfoUI = new ShowTipEffectVisitorInfoUI(rec_tr.Find("visitorInfo").gameObject);
        visitorInfoUI.HideUI();
        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // The button and its prompt are hidden until ShowBtn runs, so the popup cannot be closed
        // during the first 1.5 seconds.
        btn.gameObject.SetActive(false);
        txt_next.gameObject.SetActive(false);
        // The coroutine runs on GameRunner.CurrMainRunner, which acts as the coroutine host for
        // this UI object.
        GameRunner.CurrMainRunner.StartCoroutine(ShowBtn());

        // Sends PAUSE_GAME with this popup as the "ui" parameter; HideUI sends the matching
        // PLAY_GAME.
        var eda = new EventData("PAUSE_GAME");
        eda.SetParameter("ui", this);
        eda.Send();
        eda.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        if (onHideDispatcher != null)
        {
            // Listeners are dropped with the dispatcher, so each caller must subscribe again for the
            // next popup; one that a listener shows at once subscribes to a new dispatcher.
            EventDispatcher<EventData> dispatcher = onHideDispatcher;
            onHideDispatcher = null;
            dispatcher.Dispatcher();
        }
        // PLAY_GAME is sent after the OnHide listeners run, so anything they do happens while the
        // pause is still in effect.
        var eda = new EventData("PLAY_GAME");
        eda.SetParameter("ui", this);
        eda.Send();
        eda.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing the handler first stops a repeated ShowUI from registering the click handler
        // twice.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHnadle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHnadle);
    }

    void OnBtnClickHnadle()
    {
        // The popup closes by name through UIManager instead of calling its own HideUI directly.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    IEnumerator ShowBtn()
    {
        yield return new WaitForSeconds(1.5f);
        btn.gameObject.SetActive(true);
        txt_next.gameObject.SetActive(true);
    }

    private void SetData(PropsVO pVO)
    {
        propUI.SetData(pVO);
        propUI.ShowUI();
        propsInfoUI.SetData(pVO);
        propsInfoUI.ShowUI();
        txt_name.text = pVO.ColorName;
        // The title marks this popup as a product signing.
        txt_title.text = "签约商品";
        caseUI.HideUI();
        caseInfoUI.HideUI();
        npcUI.HideUI();
        clerkInfoUI.HideUI();
        visitorInfoUI.HideUI();
    }

    private void SetData(CaseVO caseVO,int count)
    {
        caseUI.SetData(caseVO);
        caseUI.ShowUI();
        caseInfoUI.SetData(caseVO);
        caseInfoUI.ShowUI();
        // For example, a count of 3 appends "x3" after the colored facility name.
        txt_name.text = caseVO.ColorName +"x"+ count;
        txt_title.text = "获得设备";
        propUI.HideUI();
        propsInfoUI.HideUI();
        npcUI.HideUI();
        clerkInfoUI.HideUI();
        visitorInfoUI.HideUI();
    }

    private void SetData(ClerkData clerkDA)
    {
        npcUI.SetData(clerkDA);
        npcUI.ShowUI();
        clerkInfoUI.SetData(clerkDA);
        clerkInfoUI.ShowUI();
        // A clerk's name label shows the graduate major from the education-type config, not the
        // clerk's own name.
        var cAttVO = BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO(clerkDA.eduType);
        this.txt_name.text = cAttVO.major + "毕业";
        this.txt_title.text = "新员工";
        propUI.HideUI();
        propsInfoUI.HideUI();
        caseUI.HideUI();
        caseInfoUI.HideUI();
        visitorInfoUI.HideUI();
    }

    private void SetData(VisitorVO vVO)
    {
        npcUI.SetData(vVO);
        npcUI.ShowUI();
        visitorInfoUI.SetData(vVO);
        visitorInfoUI.ShowUI();
        // Visitors use the NPC head widget shared with clerks, with the visitor info panel.
        this.txt_name.text = vVO.ColorName ;
        this.txt_title.text = "新顾客";
        propUI.HideUI();
        propsInfoUI.HideUI();
        caseUI.HideUI();
        caseInfoUI.HideUI();
        clerkInfoUI.HideUI();
    }
}
