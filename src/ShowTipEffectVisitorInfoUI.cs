/*
 * Shows a visitor's type and purchase level. The type picks a combo_support icon, the same sprite
 * set the props combo effect uses, and a name from VisitorTypeString. The level picks a
 * visitor_pLv icon and a purchase description.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTipEffectVisitorInfoUI : BaseUI {

    private Text txt_ctype;
    private Image icon_ctype;
    private Image icon_plv;
    
    private Text txt_purchase;

    public ShowTipEffectVisitorInfoUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();

        RectTransform ctypewTRF = GetComponentByChild<RectTransform>("ctype");
        txt_ctype = ctypewTRF.GetComponentByChild<Text>("txt_ctype");
        icon_ctype = ctypewTRF.GetComponentByChild<Image>("icon_ctype");
        
        
        RectTransform purchaseRTF = GetComponentByChild<RectTransform>("purchase");
        txt_purchase = purchaseRTF.GetComponentByChild<Text>("txt_purchase");
        icon_plv = purchaseRTF.GetComponentByChild<Image>("icon_plv");
    }

    public void SetData(VisitorVO vVO) {
        icon_ctype.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/combo_support" + vVO.type);
        txt_ctype.text = GameFormulaUtility.VisitorTypeString(vVO.type);
        
        // Only the level icon is resized to its native size; the type icon keeps its layout size.
        icon_plv.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv" + vVO.level);
        icon_plv.SetNativeSize();
        txt_purchase.text = GameFormulaUtility.VisitorPurchaseString(vVO.level);
    }
}
