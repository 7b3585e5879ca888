/*
 * Renders one row of a store's stock table from a StorePropsInfoData. SetData fills the row in one
 * of two layouts: mode 1 shows stock, sales count, sales profit and a popularity bar, while any
 * other mode reuses the same four text fields for audience share percentages. Values come from the
 * display case box when the item is on sale, otherwise from the item definition. SetInfoMode
 * switches layouts and redraws the held data; InitItem and HideUI release it so the row stays
 * blank.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreInfoStockChartItemUI : BaseUI {

    private Text txt_name;
    private Text txt_stock;

    private PopProcessUI popUI;
    private Text txt_sellnum;
    private Text txt_profit;
    private Text txt_heat;

    /// <summary>
    /// Any value other than 1 selects the audience-share layout.
    /// </summary>
    private int infoMode = 0;//0表示显示产品信息
    /// <summary>
    /// Held so SetInfoMode can redraw the row; null means nothing to redraw.
    /// </summary>
    private StorePropsInfoData spiDA;

    /// <summary>
    /// 获取实体
    /// </summary>
    public static StoreInfoStockChartItemUI GetNewEntity()
    {
        GameObject asset = GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreInfoStockChartItemUI"));
        StoreInfoStockChartItemUI entity = new StoreInfoStockChartItemUI(asset);

        return entity;
    }

    public StoreInfoStockChartItemUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform tmpName = GetComponentByChild<RectTransform>("name");
        txt_name = UIUtility.GetComponentByChild<Text>(tmpName, "txt_name");

        tmpName = GetComponentByChild<RectTransform>("stock");
        txt_stock = UIUtility.GetComponentByChild<Text>(tmpName, "txt_stock");

        tmpName = GetComponentByChild<RectTransform>("sellnum");
        txt_sellnum = UIUtility.GetComponentByChild<Text>(tmpName, "txt_sellnum");

        tmpName = GetComponentByChild<RectTransform>("profit");
        txt_profit = UIUtility.GetComponentByChild<Text>(tmpName, "txt_profit");

        tmpName = GetComponentByChild<RectTransform>("heat");
        // The heat column's text is the child named "txt_tips"; the popularity bar sits under the
        // same node.
        txt_heat = UIUtility.GetComponentByChild<Text>(tmpName, "txt_tips");

        popUI = new PopProcessUI(tmpName.Find("PopProcessUI").gameObject);
    }

    public override void HideUI()
    {
        base.HideUI();
        spiDA = null;
    }

    public void SetData(StorePropsInfoData _spiDA)
    {
        this.spiDA = _spiDA;
        PropsVO pvo = spiDA.pVO;
        StoreCaseBoxEntityData caseData = null;
        // Only items on sale have a case box, so caseData stays null otherwise and the item
        // definition's values are used.
        if (spiDA.IsOnSell)
        {
            caseData = MyStoreManager.GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
        }
        txt_name.text = pvo.ColorName;
        if (infoMode == 1)
        {
            txt_sellnum.text = spiDA.saleCount + "";
            txt_profit.text = "<color=#00ff00>+" + spiDA.saleProfit + "</color>";
            txt_heat.text = "";
            popUI.ShowUI();
            if (caseData == null)
            {
                // Without a case, popularity is the item's own heat plus the supplier's value from
                // NewsManager.
                popUI.SetPop(pvo.heat + NewsManager.GetInstance().Get供应商流行热度(pvo.supplierID));
                txt_stock.text = "<color=#00ff00>" + spiDA.storeCount + "</color>";
            }
            else
            {
                popUI.SetPop(caseData.Heat);
                // Shows the case count followed by the store count in green, e.g. "3/12".
                txt_stock.text = spiDA.caseCount + "/<color=#00ff00>" + spiDA.storeCount + "</color>";
            }
        }
        else
        {
            // Audience layout: types 1 to 4 fill the stock, heat, sellnum and profit fields in
            // that order.
            popUI.HideUI();
            Dictionary<int,int> audienceD;
            int topType;
            if (caseData == null)
            {
                audienceD = pvo.audience;
                topType = pvo.topAudienceType;
            }
            else
            {
                audienceD = caseData.Audience;
                topType = caseData.TopAudienceType;
            }
            int rate = 0;
            // Missing audience types show 0%; the top audience type is drawn green, the rest
            // white.
            audienceD.TryGetValue(1,out rate);
            if (topType == 1)
            {
                txt_stock.text = "<color=#00ff00>" + rate + "%</color>";
            }
            else
            {
                txt_stock.text = "<color=#ffffff>" + rate + "%</color>";
            }
            rate = 0;
            audienceD.TryGetValue(2, out rate);
            if (topType == 2)
            {
                txt_heat.text = "<color=#00ff00>" + rate + "%</color>";
            }
            else
            {
                txt_heat.text = "<color=#ffffff>" + rate + "%</color>";
            }
            rate = 0;
            audienceD.TryGetValue(3, out rate);
            if (topType == 3)
            {
                txt_sellnum.text = "<color=#00ff00>" + rate + "%</color>";
            }
            else
            {
                txt_sellnum.text = "<color=#ffffff>" + rate + "%</color>";
            }
            rate = 0;
            audienceD.TryGetValue(4, out rate);
            if (topType == 4)
            {
                txt_profit.text = "<color=#00ff00>" + rate + "%</color>";
            }
            else
            {
                txt_profit.text = "<color=#ffffff>" + rate + "%</color>";
            }

        }
    }

    public void InitItem()
    {

        // Placeholder row of grey dashes for an empty slot.
        txt_name.text = "<color=#aaaaaa>--</color>";
        txt_profit.text = "<color=#aaaaaa>--</color>";
        txt_sellnum.text = "<color=#aaaaaa>--</color>";
        txt_stock.text = "<color=#aaaaaa>--</color>";
        txt_heat.text = "<color=#aaaaaa>--</color>";
        popUI.HideUI();
        spiDA = null;
    }

    public void SetInfoMode(int mode)
    {
        infoMode = mode;
        // Redraws with the stored data so the layout changes without a new SetData call.
        if (spiDA != null)
        {
            SetData(spiDA);
        }
    }
}
