/*
 * Tooltip for the case selected in the purchase screen. It shows the case's maintenance cost, its
 * stars and description, and how many of its owned copies have not yet been placed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyCaseTipsUI : BaseUI
{

    Text txt_price;
    Text txt_remain;


    StarsConUI starsUI;
    Text txt_desc;

    public static BuyCaseTipsUI GetNewEntity()
    {
        return new BuyCaseTipsUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/BuyCaseTipsUI")));
    }

    public BuyCaseTipsUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_price = GetComponentByChild<Text>("txt_price");
        txt_remain = GetComponentByChild<Text>("txt_remain");

        starsUI = new StarsConUI(transfrom.Find("starCon").gameObject);

        txt_desc = GetComponentByChild<Text>("txt_desc");
    }


    public void SetData(CaseVO caseVO)
    {
        txt_price.text = caseVO.maintain  + "";
        // The case level sets both the number of stars and their level.
        starsUI.SetStarsCount(caseVO.level);
        starsUI.SetStarsLevel(caseVO.level);

        StoreCaseInfoData vo = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(caseVO.id);

        // Unplaced count is owned minus placed: with storeCount 3 and one entry in casePosList the
        // text reads "2/3件" in gold.
        int storeCount = vo.storeCount;
        int usedCount = vo.casePosList.Count;

        txt_remain.text = "<color=#ffcc00>" + (storeCount - usedCount) +"/"+ storeCount +"件</color>";
        txt_desc.text = caseVO.desc;
    }


}
