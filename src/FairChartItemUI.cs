/*
 * Fills one row of a store ranking chart. A factory instantiates the row prefab and InitUI looks
 * up its child widgets once. Callers then set the rank with SetRank and the store's name, sales,
 * heat and logo with SetData, in either order.
 */
using UnityEngine;
using UnityEngine.UI;


public class FairChartItemUI : BaseUI
{
    private Image icon_medal;
    private Text txt_rank;
    private Text txt_rank2;
    private Text txt_name;
    private Text txt_sale;
    private Text txt_pop;
    private Image img_logo;
    private Animator animator;

    public FairChartItemUI(GameObject _assets)
        : base(_assets)
    {
    }

    public static FairChartItemUI GetNewEntity()
    {
        // Loads and instantiates a fresh copy of the prefab on every call, so each row is its own
        // GameObject.
        return new FairChartItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/FairChartItemUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();

        // The medal icon and both rank texts sit under the MedalItemUI child, so they are found
        // relative to it.
        RectTransform con = GetComponentByChild<RectTransform>("MedalItemUI");
        icon_medal = UIUtility.GetComponentByChild<Image>(con, "icon_medal");
        txt_rank = UIUtility.GetComponentByChild<Text>(con, "txt_rank");
        txt_rank2 = UIUtility.GetComponentByChild<Text>(con, "txt_rank2");


        txt_name = GetComponentByChild<Text>("txt_name");
        txt_sale = GetComponentByChild<Text>("txt_sale");
        txt_pop = GetComponentByChild<Text>("txt_pop");

        img_logo = GetComponentByChild<Image>("img_logo");

        this.animator = this.gameObject.GetComponent<Animator>();

    }

    /// <summary>
    /// 设置奖励排名
    /// </summary>
    /// <param name="i">从1开始的</param>
    public void SetRank(int i)
    {
        // Ranks 1 to 3 show the medal sprite medal_1 to medal_3 together with txt_rank. Rank 4 and
        // up hide the medal and use txt_rank2 instead. Values of 0 or below also fall into this
        // first branch.
        if (i <= 3)
        {
            icon_medal.gameObject.SetActive(true);
            icon_medal.sprite = Resources.Load<Sprite>("Image/Icon/medal_" + i);
            txt_rank.gameObject.SetActive(true);
            this.txt_rank2.gameObject.SetActive(false);
            txt_rank.text = i + "";
        }
        else
        {
            icon_medal.gameObject.SetActive(false);
            txt_rank.gameObject.SetActive(false);
            this.txt_rank2.gameObject.SetActive(true);
            this.txt_rank2.text = i + "";
        }
    }

    public void SetData(FairStoreEntityData fsDA)
    {
        this.txt_name.text = fsDA.name;
        this.txt_sale.text = fsDA.sellCount + "";
        this.txt_pop.text = fsDA.storeHeat + "";
        this.img_logo.sprite = Resources.Load<Sprite>("Image/Logo/" + fsDA.logo);
        this.img_logo.color = fsDA.logoColor;

        // Only the store with storeIndex 0 runs the animator. For every other store the animator
        // is turned off and the child named Image is reset to white, so its color does not depend
        // on what the animator last set.
        if (fsDA.storeIndex == 0)
        {
            this.animator.enabled = true;
        }
        else
        {
            this.animator.enabled = false;
            this.GetComponentByChild<Image>("Image").color = Color.white;
        }
    }


}
