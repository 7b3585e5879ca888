/*
 * Shows one visitor's dictionary entry, with head icon, coloured name and description, on the pop
 * layer until the confirm button closes it. ShowVisitorDictUI opens the panel and then fills it
 * through the static Instance set in InitUI. The confirm handler is added in ShowUI and removed in
 * HideUI. HideUI also fires OnHide once and clears its listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisitorDictUI : BaseUI
{
    static VisitorDictUI Instance;
    static EventDispatcher<EventData> onHideDispatcher;
    public const string UIName = "VisitorDictUI";
    NpcHeadItemUI npcUI;
    Text txt_name;
    Text txt_desc;

    Button btn_confirm;
    public VisitorDictUI(GameObject _assets) : base(_assets) { }

    public static void ShowVisitorDictUI(StoreVisitorInfoData sviDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel(sviDA);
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

        var trans = GetComponentByChild<RectTransform>("panel");
        var npc = UIUtility.GetComponentByChild<RectTransform>(trans, "NpcHeadItemUI");
        // A fresh NpcHeadItemUI is placed under the NpcHeadItemUI child and centred on it with a
        // zero anchored position.
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(npc);
        npcUI.transfrom.anchoredPosition = Vector2.zero;
        
        var name = UIUtility.GetComponentByChild<RectTransform>(trans, "name");
        txt_name = UIUtility.GetComponentByChild<Text>(name, "txt_name");

        var desc = UIUtility.GetComponentByChild<RectTransform>(trans, "desc");
        txt_desc = UIUtility.GetComponentByChild<Text>(desc, "txt_desc");

        btn_confirm = UIUtility.GetComponentByChild<Button>(trans, "btn_confirm");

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

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }


    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from adding the handler twice.
        RemoveListener();
        this.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        this.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    void RenderPanel(StoreVisitorInfoData sviDA)
    {
        this.npcUI.SetData(sviDA);
        this.txt_name.text = sviDA.ColorName;
        // Name and head icon always show. The description appears only when isGet is true;
        // otherwise a grey placeholder padded with leading spaces is shown.
        if (sviDA.isGet)
        {
            this.txt_desc.text = sviDA.vVO.desc;
        }
        else
        {
            this.txt_desc.text = "             <color=#aaaaaa>(获得后才能查看)</color>";
        }
    }
}
