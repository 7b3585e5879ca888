/*
 * Runs a supplier conversation first, and only when that conversation completes opens this panel
 * to show the supplier's head and name. The completion callback hides the conversation, clears
 * every listener on ConversationUI.OnComplete, shows the panel through UIManager and renders it
 * through Instance, which InitUI sets. The confirm button hides the panel and fires the shared
 * OnConfirm dispatcher, so callers subscribe to OnConfirm to learn that the signing was confirmed.
 * Button listeners are attached on show and detached on hide.
 */
using UnityEngine;
using UnityEngine.UI;

//完成签约供应商
public class SignSupplierDoneUI : BaseUI
{
    private static SignSupplierDoneUI Instance;
    public const string UIName = "SignSupplierDoneUI";

    private Button btn_confirm;
    private Text txt_name;
    private NpcHeadItemUI npcItem;

    private static EventDispatcher<EventData> onConfirmDispatcher;

    public static void ShowSignSupplierDoneUI(SupplierVO supplierVO)
    {
        ConversationUI.ShowConversationUI(supplierVO, 108);
        // RemoveAllListener inside the callback drops every subscriber on
        // ConversationUI.OnComplete, so this callback runs once per call.
        ConversationUI.OnComplete.AddListener((EventData eda2) =>
            {
                BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                ConversationUI.OnComplete.RemoveAllListener();
                BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
                Instance.RenderPanel(supplierVO);
            });
    }

	public static EventDispatcher<EventData> OnConfirm
	{
		get
		{
			// Created on first access so callers can subscribe before the panel has ever been
			// shown.
			if (onConfirmDispatcher == null)
				onConfirmDispatcher = new EventDispatcher<EventData>();
			return onConfirmDispatcher;
		}
	}

    public SignSupplierDoneUI(GameObject _assets) : base(_assets)
    { }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        txt_name = UIUtility.GetComponentByChild<Text>(panel, "txt_name");

        RectTransform npc = UIUtility.GetComponentByChild<RectTransform>(panel, "NPC");
        npcItem = NpcHeadItemUI.GetNewEntity();
        npcItem.SetParent(npc);
        npcItem.transfrom.anchoredPosition = Vector2.zero;
        npcItem.SetNew();

        // The static entry point renders through this reference.
        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from registering the click handler twice.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		// The dispatcher exists only if something has read OnConfirm; otherwise the click just
		// closes the panel.
		if (onConfirmDispatcher != null)
			onConfirmDispatcher.Dispatcher(null);
    }

    public void RenderPanel(SupplierVO supplierVO)
    {
        npcItem.SetData(supplierVO);
        txt_name.text = supplierVO.npcName;
    }

}
