/*
 * Drives one purchase-list row. SetData binds a StorePropsInfoData, fills in the name, cost, icon
 * and heat bar, then calls RefreshPurchaseState to lay out the count text and choose whether the
 * Minus or the Stop button shows. The Minus, Plus and Stop handlers change spiDA.purchaseCount
 * directly, fire OnChange so the owner can react, and redraw. The owner pushes supplier and
 * popularity state in through SetStopProvidePre, SetStopProvide, SetPop and SetMaxStorage, and
 * RefreshTextTips turns those flags plus IsStopPurchase into a single tip image. spiDA is the
 * caller's own object and HideUI clears it, so the handlers depend on SetData having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseListItemUI : BaseUI
{
    /// <summary>
    /// 数据改变后发送委托
    /// </summary>
    private EventDispatcher<EventData> onChangeDispatcher;
    private Text txt_name;
    private Text txt_cost;
    private Image img_icon;
    private GameObject img_nosupply;
    private Button btn_Minus;
    public Button btn_Plus;
    private Button btn_Stop;
    private Text txt_count;
    private PopProcessUI popUI;
    private Image img_tips;
    /// <summary>
    /// 采购上的商品数据
    /// </summary>
    private StorePropsInfoData spiDA;
    /// <summary>
    /// 是否要停止供应商供货（下单数）
    /// </summary>
    private bool isStopSupplierPre;
    /// <summary>
    /// 是否要停止供应商供货（实际数）
    /// </summary>
    private bool isStopSupplier;
    /// <summary>
    /// 是否流行
    /// </summary>
    private bool isPop;

    public PurchaseListItemUI(GameObject _assets)
        : base(_assets)
    {
        
    }

    public static PurchaseListItemUI GetNewEntity()
    {
        PurchaseListItemUI item = new PurchaseListItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/PurchaseListItemUI")));
        return item;
    }

    /// <summary>
    /// The dispatcher is created on first read. The click handlers call the field directly, so the
    /// owner has to read OnChange before any button can be pressed.
    /// </summary>
    public EventDispatcher<EventData> OnChange
    {
        get
        {
            if (onChangeDispatcher == null)
            {
                onChangeDispatcher = new EventDispatcher<EventData>();
            }
            return onChangeDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        Transform itemInfo = GetComponentByChild<RectTransform>("itemInfo");
        txt_name = UIUtility.GetComponentByChild<Text>(itemInfo, "txt_name");
        txt_cost = UIUtility.GetComponentByChild<Text>(itemInfo, "txt_cost");

        Transform item = GetComponentByChild<RectTransform>("item");
        img_icon = UIUtility.GetComponentByChild<Image>(item, "img_icon");
        img_nosupply = item.Find("img_nosupply").gameObject;

        btn_Minus = GetComponentByChild<Button>("btn_Minus");
        btn_Plus = GetComponentByChild<Button>("btn_Plus");
        btn_Stop = GetComponentByChild<Button>("btn_Stop");
        txt_count = GetComponentByChild<Text>("txt_count");
        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);
        img_tips = GetComponentByChild<Image>("img_tips");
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
        // Drops the data reference so the hidden row no longer points at the item.
        spiDA = null;
    }

    protected override void AddListener()
    {
        // Removing the handlers first keeps repeated ShowUI calls from attaching each handler
        // twice.
        RemoveListener();

        btn_Minus.onClick.AddListener(OnBtnMinusClickHanlde);
        btn_Plus.onClick.AddListener(OnBtnPlusClickHanlde);
        btn_Stop.onClick.AddListener(OnBtnStopClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_Minus.onClick.RemoveListener(OnBtnMinusClickHanlde);
        btn_Plus.onClick.RemoveListener(OnBtnPlusClickHanlde);
        btn_Stop.onClick.RemoveListener(OnBtnStopClickHandle);
    }

    /// <summary>
    /// 直接显示为停止进货
    /// </summary>
    private void OnBtnStopClickHandle()
    {
        // A value of -1 marks the item as stopped. For any storeCount of 0 or more, this sends
        // RefreshPurchaseState into its "at or below stock" layout, and Plus treats -1 as a
        // restart from storeCount + 1.
        spiDA.purchaseCount = -1;
        onChangeDispatcher.Dispatcher();
        RefreshPurchaseState();
    }

    /// <summary>
    /// -按钮点击
    /// </summary>
    private void OnBtnMinusClickHanlde()
    {
        int pcount = spiDA.purchaseCount - 1;
        // The count never drops below stock. With storeCount 3, a purchaseCount of 5 becomes 4, a
        // purchaseCount of 3 stays 3, and a stopped -1 (which gives -2) is lifted back to 3.
        pcount = Mathf.Max(pcount, spiDA.storeCount);

        spiDA.purchaseCount = pcount;
        onChangeDispatcher.Dispatcher();
        RefreshPurchaseState();
    }

    /// <summary>
    /// +按钮点击
    /// </summary>
    private void OnBtnPlusClickHanlde()
    {
        int pcount = spiDA.purchaseCount;
        // When the supplier has stopped, Plus only restores purchaseCount to storeCount. This
        // clears a -1 stop without ordering anything extra.
        if (isStopSupplier)//如果停止供货了（基于现在库存）
        {
            pcount = spiDA.storeCount;
        }
        else if (spiDA.purchaseCount == -1)
        {
            // Restarting from a stop jumps straight to one above stock. For example, storeCount 3
            // gives 4 rather than 0.
            pcount = spiDA.storeCount + 1;
        }
        else
        {
            pcount = spiDA.purchaseCount + 1;
        }

        spiDA.purchaseCount = pcount;
        onChangeDispatcher.Dispatcher();
        RefreshPurchaseState();
    }

    public void SetData(StorePropsInfoData _spiDA)
    {
        spiDA = _spiDA;
        PropsVO pvo = spiDA.pVO;
        txt_name.text = pvo.ColorName;
        txt_cost.text = pvo.cost + string.Empty;

        txt_count.color = Color.white;

        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pvo.icon);
        img_icon.SetNativeSize();
        int pHeat = 0;
        // Items on sale take their heat from their case box, which is refreshed first with
        // RefershValue. Other items use their base heat plus the NewsManager value for their
        // supplierID.
        if (spiDA.IsOnSell)
        {
            StoreCaseBoxEntityData boxItem = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
            boxItem.RefershValue();
            pHeat = boxItem.Heat;
        }
        else
        {
            pHeat = spiDA.pVO.heat + BaseSingle<NewsManager>.GetInstance().Get供应商流行热度(pvo.supplierID);
        }
        popUI.SetPop(pHeat);
        img_tips.gameObject.SetActive(false);
        img_nosupply.gameObject.SetActive(false);
        RefreshPurchaseState();
        //新数据，重置文本提示提示
        isStopSupplierPre = false;
        isPop = false;
        isStopSupplier = false;
    }

    public void SetStopProvidePre()
    {
        isStopSupplierPre = true;
        RefreshTextTips();
    }

    public void SetStopProvide(bool boo)
    {
        isStopSupplier = boo;
        RefreshPurchaseState();
    }

    public void SetMaxStorage(bool boo)
    {
        // While the supplier is stopped, RefreshPurchaseState controls whether Plus is
        // interactable, so the storage cap is ignored here.
        if (isStopSupplier)
        {
            return;
        }
        btn_Plus.interactable = !boo;
    }

    public void SetPop()
    {
        isPop = true;
        RefreshTextTips();
    }

    private void RefreshPurchaseState()
    {
        string ctext = string.Empty;
        // offOffset is read from the PurchaseCount property, not from the purchaseCount field that
        // the rest of this method uses.
        int offOffset = spiDA.PurchaseCount;
        // There are three layouts: supplier stopped, count at or below stock (which includes the
        // -1 stop), and count above stock. In the first two, Minus is hidden and Stop is shown.
        // Grey stock text means the item is already stopped and Stop is disabled; green means Stop
        // can still be pressed.
        if (isStopSupplier)
        {
            btn_Minus.gameObject.SetActive(false);
            btn_Stop.gameObject.SetActive(true);

            if (spiDA.IsStopPurchase)
            {
                ctext = "<color=#666666>" + spiDA.storeCount + "</color>";
                btn_Stop.interactable = false;
                // With the supplier stopped, Plus is enabled only so the player can lift a stop.
                // Otherwise it is disabled, because nothing more can be ordered.
                btn_Plus.interactable = true;
            }
            else
            {
                ctext = "<color=#00ff00>" + spiDA.storeCount + "</color>";
                btn_Stop.interactable = true;
                btn_Plus.interactable = false;
            }
        }
        else if (spiDA.purchaseCount <= spiDA.storeCount)
        {
            btn_Minus.gameObject.SetActive(false);
            btn_Stop.gameObject.SetActive(true);

            if (spiDA.IsStopPurchase)
            {
                ctext = "<color=#666666>" + spiDA.storeCount + "</color>";
                btn_Stop.interactable = false;
            }
            else
            {
                ctext = "<color=#00ff00>" + spiDA.storeCount + "</color>";
                btn_Stop.interactable = true;
            }
        }
        else
        {
            btn_Minus.gameObject.SetActive(true);
            btn_Stop.gameObject.SetActive(false);

            // For example, purchaseCount 6 with offOffset 2 shows "6(+2)" with the +2 in green. An
            // offOffset of zero or less shows the stock in white instead.
            if (offOffset > 0)
            {
                ctext = spiDA.purchaseCount + "(<color=#00ff00>+" + offOffset + "</color>)";
            }
            else
            {
                ctext = "<color=#ffffff>" + spiDA.storeCount + "</color>";
            }
        }
        txt_count.text = ctext;
        RefreshTextTips();
    }

    private void RefreshTextTips()
    {
        string spriteUrl = string.Empty;
        // Only the first matching tip shows, in this priority: stopped purchase, supplier stopping
        // (the Pre flag), supplier stopped, then popular. If none is set, the image is hidden.
        if (spiDA.IsStopPurchase)
        {
            spriteUrl = "Image/Icon/tips_stopText";
        }
        else if (isStopSupplierPre)
        {
            spriteUrl = "Image/Icon/tips_nosupplynextdayText";
        }
        else if (isStopSupplier)
        {
            spriteUrl = "Image/Icon/tips_nosupplyText";
        }
        else if(isPop)
        {
            spriteUrl = "Image/Icon/tips_popText";
        }
        if (spriteUrl != string.Empty)
        {
            img_tips.sprite = Resources.Load<Sprite>(spriteUrl);
            img_tips.SetNativeSize();
            img_tips.gameObject.SetActive(true);
        }
        else
        {
            img_tips.gameObject.SetActive(false);
        }
    }
}
