/*
 * Shows one visitor card in the visitor dictionary grid. SetData switches the card between an
 * unlocked look and a locked look: the unlocked look shows the name plus either the obtained badge
 * or a feedback percentage, and the locked look turns the nested NPC head grey with one material.
 * The head widget is created once in InitUI and restyled on each SetData. ShowUI attaches the
 * button handler, HideUI drops it and the held data, and a click passes the current data to
 * VisitorDictUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoVisitorDictItemUI : BaseUI
{
    private GameObject img_defaultBG;
    private GameObject img_lockingBG;
    private GameObject ani_get;

    /// <summary>
    /// NPCUI
    /// </summary>
    private NpcHeadItemUI npcUI;
    /// <summary>
    /// 按钮
    /// </summary>
    private Button btn;
    /// <summary>
    /// 名称
    /// </summary>
    private Text txt_name;
    /// <summary>
    /// 提示
    /// </summary>
    private Text txt_tip;

    /// <summary>
    /// Data of the card shown now. SetData sets it, the click handler reads it, and HideUI clears
    /// it.
    /// </summary>
    private StoreVisitorInfoData sviDA;

    public StoreInfoVisitorDictItemUI(GameObject _assets) : base(_assets) { }

    public static StoreInfoVisitorDictItemUI GetNewEntity()
    {
        GameObject uiAssets = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreInfoVisitorDictItemUI"));
        return new StoreInfoVisitorDictItemUI(uiAssets);
    }

    protected override void InitUI()
    {
        base.InitUI();

        img_defaultBG = transfrom.Find("img_defaultBG").gameObject;
        img_lockingBG = transfrom.Find("img_lockingBG").gameObject;
        ani_get= transfrom.Find("ani_get").gameObject;

        btn = GetComponentByChild<Button>("btn");
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_tip = GetComponentByChild<Text>("txt_tip");

        // The head is created once per card and anchored at the centre of the VisitorItemUI slot,
        // so later SetData calls only restyle it.
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(GetComponentByChild<RectTransform>("VisitorItemUI"));
        npcUI.transfrom.anchoredPosition = Vector2.zero;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();

        sviDA = null; 

        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from stacking a second handler on the button.
        RemoveListener();

        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    public void SetData(StoreVisitorInfoData _sviDA)
    {
        sviDA = _sviDA;

        npcUI.SetData(sviDA);

        if (sviDA.isOpen)
        {//解锁了
            btn.interactable = true;
            img_defaultBG.SetActive(true);
            img_lockingBG.SetActive(false);
            txt_name.text = sviDA.ColorName;
            if (sviDA.isGet)
            {
                txt_tip.text = "<color=#ffcc00>已获得图鉴</color>";
                ani_get.SetActive(true);
            }
            else
            {
                ani_get.SetActive(false);
                // The float cast avoids integer division, and the result is truncated. For
                // example, feedback 37 of topFeedback 120 gives 30.83, which shows as 30%.
                txt_tip.text= (int)(((float)sviDA.feedback /sviDA.vVO.topFeedback)*100)+"%";
            }

            // Clearing the materials and restoring white undoes a grey look the reused card may
            // carry from an earlier locked entry.
            npcUI.img_bg.material = null;
            npcUI.img_icon.color = Color.white;
            npcUI.img_banner.material = null;
            npcUI.img_visitor.material = null;
        }
        else
        {//没有解锁
            btn.interactable = false;
            img_defaultBG.SetActive(false);
            img_lockingBG.SetActive(true);
            ani_get.SetActive(false);
            txt_tip.text = "<color=#aaaaaa>未解锁</color>";
            txt_name.text = "<color=#aaaaaa>???</color>";

            // This material goes on the background, banner, visitor image and each level image,
            // while the icon is tinted black instead.
            Material graphMat = Resources.Load<Material>("Shader/DefaultGray");

            npcUI.img_bg.material = graphMat;
            npcUI.img_icon.color = Color.black;
            npcUI.img_banner.material = graphMat;
            npcUI.img_visitor.material = graphMat;

            Image[] levelImgs = npcUI.levelObj.GetComponentsInChildren<Image>();
            foreach (Image lImg in levelImgs)
            {
                lImg.material = graphMat;
            }
        }
    }

    private void OnBtnClickHandle()
    {
        VisitorDictUI.ShowVisitorDictUI(sviDA);
    }
}
