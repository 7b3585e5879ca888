/*
 * Shows one owned item in a selectable list. SetData fills in the name, stock, heat bar and icon
 * from a StorePropsInfoData, and counts how many combos containing this item are complete against
 * a list of ids passed in. SetNew, SetSelect and SetCombo toggle overlays. Clicks reach the owner
 * through OnClick, which enables the root Button and wires it up on first read. spiDA is public
 * for the owner and is cleared on HideUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StorePropsListItemUI : BaseUI {
    /// <summary>
    /// 用来转生成描述信息详情
    /// </summary>
    private EventDispatcher<EventData> onClickDispatcher;
    private GameObject img_select;
    private Text txt_name;
    private Text txt_combo;
    private Text txt_stock;
    private Image img_icon;
    private PopProcessUI popUI;
    private Button btn;
    private GameObject ani_new;
    private GameObject img_combo;

    public StorePropsInfoData spiDA;

    public StorePropsListItemUI(GameObject _assets)
        : base(_assets) {
    }

    public static StorePropsListItemUI GetNewEntity() {
        StorePropsListItemUI item = new StorePropsListItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StorePropsListItemUI")));
        return item;
    }

    /// <summary>
    /// 选中该选项调用
    /// </summary>
    public EventDispatcher<EventData> OnClick {
        get {
            // If the root has no Button, OnClick returns null and the row cannot be clicked.
            if (btn == null) {
                return null;
            }
            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.interactable = true;
                btn.onClick.AddListener(
                    delegate() {
                        onClickDispatcher.Dispatcher();
                    }
                    );
            }
            return onClickDispatcher;
        }
    }

    protected override void InitUI() {
        base.InitUI();
        img_select = transfrom.Find("img_select").gameObject;
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_combo = GetComponentByChild<Text>("txt_combo");
        txt_stock = GetComponentByChild<Text>("txt_stock");
        img_icon = GetComponentByChild<Image>("img_icon");
        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);
        btn=this.gameObject.GetComponent<Button>();
        // When the root has a Button, it stays disabled until OnClick is read.
        if(btn!=null)
        btn.interactable = false;
        ani_new = transfrom.Find("ani_new").gameObject;
        img_combo = transfrom.Find("img_combo").gameObject;
    }

    public override void HideUI() {
        base.HideUI();
        spiDA = null;
    }

    public void SetData(StorePropsInfoData _spiDA,List<int> signList) {
        spiDA = _spiDA;
        PropsVO pvo = _spiDA.pVO;
        txt_name.text = pvo.ColorName;
        txt_stock.text = spiDA.storeCount + string.Empty;

        // On-sale items read the current Heat of their case box. Other items add the NewsManager
        // value for their supplier to their base heat.
        if (spiDA.IsOnSell)
        {
            popUI.SetPop(BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos).Heat);
        }
        else
        {
            popUI.SetPop(spiDA.pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(pvo.supplierID));
        }

        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pvo.icon);
        img_icon.SetNativeSize();

        int comboCnt = 0;
        // A null comboDic leaves the combo count at 0.
        Dictionary<string, PropsComboVO> comboDic = BaseSingle<ConfigManager>.GetInstance().GetPropsComboDicWithPID(pvo.id);
        if (comboDic != null)
        {
            foreach (PropsComboVO pcVO in comboDic.Values)
            {
                List<int> comboIDList = pcVO.comboIDList;
                // A combo counts only when every id in its comboIDList appears in signList. For
                // example, {3,7} against {3,7,9} counts, but {3,8} does not; an empty comboIDList
                // counts as complete.
                bool isComplete = true;
                foreach (int pID in comboIDList)
                {
                    if (!signList.Contains(pID))
                    {
                        isComplete = false;
                        break;
                    }
                }
                if (isComplete)
                {
                    comboCnt++;
                }
            }
        }
        // Only the number of completed combos is written here. The combo badge is toggled
        // separately through SetCombo.
        txt_combo.text = comboCnt + string.Empty;
    }

    /// <summary>
    /// 是否是新添加的
    /// </summary>
    /// <param name="boo"></param>
    public void SetNew(bool boo)
    {
        ani_new.SetActive(boo);
    }

    /// <summary>
    /// 设置是否选中
    /// </summary>
    public void SetSelect(bool boo) {
        img_select.SetActive(boo);
    }

    /// <summary>
    /// 设置是否有组合
    /// </summary>
    public void SetCombo(bool boo)
    {
        img_combo.SetActive(boo);
    }
}
