/*
 * Modal popup saying that a special product was unlocked by beating someone in the fair event.
 * ShowShowUnlockSpecPropsUI opens the panel through UIManager and then renders it on Instance,
 * which InitUI sets, so InitUI must have run by then. While shown the game is paused with
 * PAUSE_GAME, and PLAY_GAME resumes it on hide. The confirm button only fires OnComplete; the
 * panel does not hide itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class ShowUnlockSpecPropsUI : BaseUI
{
    private static ShowUnlockSpecPropsUI Instance;
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public const string UIName = "ShowUnlockSpecPropsUI";

    private Button btn_confirm;
    private Text txt_desc;
    private Text txt_unlock;
    private NpcHeadItemUI npcUI;
    private Text txt_name;

    public ShowUnlockSpecPropsUI(GameObject _assets)
        : base(_assets)
    {

    }

    /// <summary>
    /// data must hold a pID that parses as an int and a name for the defeated party.
    /// </summary>
    public static void ShowShowUnlockSpecPropsUI(Dictionary<string, string> data)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.RenderPanel(data);
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            // Created on first access, so every subscriber shares one static dispatcher.
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform root = GetComponentByChild<RectTransform>("panel");

        btn_confirm = UIUtility.GetComponentByChild<Button>(root, "btn_confirm");
        npcUI = new NpcHeadItemUI(root.Find("supplier").gameObject);

        root = UIUtility.GetComponentByChild<RectTransform>(root, "pnl_content");
        root = UIUtility.GetComponentByChild<RectTransform>(root, "ani_mask");
        txt_desc = UIUtility.GetComponentByChild<Text>(root, "txt_desc");
        txt_unlock = UIUtility.GetComponentByChild<Text>(root, "txt_unlock");
        txt_name = UIUtility.GetComponentByChild<Text>(npcUI.transfrom, "txt_name");

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        EventData ed = new EventData("PAUSE_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        EventData ed = new EventData("PLAY_GAME");
        ed.SetParameter("ui", this);
        ed.Send();
        ed.CleanUp();
    }

    override protected void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from attaching the click handler twice.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    override protected void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        // Reads the field rather than OnComplete, so a click with no earlier subscription creates
        // no dispatcher and does nothing.
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    private void RenderPanel(Dictionary<string, string> data)
    {
        // The prop's supplierID selects the supplier whose icon and name head the panel.
        PropsVO pVO = BaseSingle<ConfigManager>.GetInstance().GetPropsVO(int.Parse(data["pID"]));
        SupplierVO sVO = BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(pVO.supplierID);
        npcUI.SetIcon(sVO.icon);
        npcUI.SetName("供应商");

        txt_name.text = sVO.name;
        txt_desc.text = "你在 <color=#00ff00>剁手节</color> 中击败了" + data["name"] + "，解锁了特约商品！";
        txt_unlock.text = pVO.ColorName + " 解锁！";
    }
}
