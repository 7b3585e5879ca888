/*
 * Fills one row of the floor chart with a case's name, popularity, profit and upkeep, or with grey
 * dashes when the slot is empty; all values are written as rich-text colour tags.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoFloorChartItemUI : BaseUI
{
    private Text txt_name;
    private Text txt_pop;
    private Text txt_profit;
    private Text txt_maintain;

    public StoreInfoFloorChartItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform rect = GetComponentByChild<RectTransform>("name");
        txt_name = UIUtility.GetComponentByChild<Text>(rect, "txt_name");

        rect = GetComponentByChild<RectTransform>("pop");
        txt_pop = UIUtility.GetComponentByChild<Text>(rect, "txt_pop");

        rect = GetComponentByChild<RectTransform>("profit");
        txt_profit = UIUtility.GetComponentByChild<Text>(rect, "txt_profit");

        rect = GetComponentByChild<RectTransform>("maintain");
        txt_maintain = UIUtility.GetComponentByChild<Text>(rect, "txt_maintain");
    }

    #region Data Handle
    public void SetData(StoreInsideCaseEntityData etyDA)
    {
        if (etyDA.HasCase())
        {
            CaseVO caseVO = etyDA.caseVO;
            txt_name.text = caseVO.ColorName;

            int pop = etyDA.Pop;
            // Zero or positive popularity is shown in green with an explicit plus; a negative
            // value is shown in red and carries its own minus sign.
            if (pop >= 0)
            {
                txt_pop.text = "<color=#00ff00>+" + pop + "</color>";
            }
            else
            {
                txt_pop.text = "<color=#ff0000>" + pop + "</color>";
            }

            // Profit is not computed here and always shows a dash.
            txt_profit.text = "<color=#aaaaaa>--</color>";

            // While the case is still building, upkeep shows a dash instead of a number.
            if (etyDA.IsBuilding)
            {
                txt_maintain.text = "<color=#aaaaaa>--</color>";
            }
            else
            {
                txt_maintain.text = "<color=#ff0000>" + etyDA.Maintain + "</color>";
            }
        }
        else
        {
            txt_name.text = "<color=#aaaaaa>空位置</color>";
            txt_pop.text = "<color=#aaaaaa>--</color>";
            txt_profit.text = "<color=#aaaaaa>--</color>";
            txt_maintain.text = "<color=#aaaaaa>--</color>";
        }
    }
    #endregion
}
