/*
 * Fills one row of the shopping visitor list from a StoreVisitorInfoData. The row shows the name,
 * the type text from GameFormulaUtility, a level icon loaded by level number, feedback as current
 * over top, and one of two markers, obtained or not done. InitUI finds each widget through its
 * parent group, so the prefab's child names must match.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoVisitorItemUI : BaseUI
{
    private Text txt_name;
    private Text txt_ctype;
    private Image icon_plv;
    private Text txt_relation;
    private GameObject txt_undone;
    private GameObject get;

    public StoreInfoVisitorItemUI(GameObject _assets) : base(_assets){}

    public static StoreInfoVisitorItemUI GetNewEntity()
    {
        return new StoreInfoVisitorItemUI(Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreInfoVisitorItemUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform nameTra= GetComponentByChild<RectTransform>("name");
        txt_name= nameTra.GetComponentByChild<Text>("txt_name");

        RectTransform ctypeTra = GetComponentByChild<RectTransform>("ctype");
        txt_ctype = ctypeTra.GetComponentByChild<Text>("txt_ctype");

        RectTransform purchaseTra = GetComponentByChild<RectTransform>("purchase");
        icon_plv = purchaseTra.GetComponentByChild<Image>("icon_plv");

        RectTransform relationTra = GetComponentByChild<RectTransform>("relation");
        txt_relation = relationTra.GetComponentByChild<Text>("txt_relation");

        RectTransform dictTra = GetComponentByChild<RectTransform>("dict");
        txt_undone = dictTra.Find("txt_undone").gameObject;
        get = dictTra.Find("get").gameObject;
    }

    public void SetData(StoreVisitorInfoData sviDA)
    {
        txt_name.text = sviDA.ColorName;
        txt_ctype.text = GameFormulaUtility.VisitorTypeString(sviDA.vVO.type);
        // The sprite path is the prefix plus the level number, so level 3 loads
        // Image/Icon/visitor_pLv3.
        icon_plv.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv" + sviDA.level);
        txt_relation.text = "<color=#ffffff>" + sviDA.feedback + "/" + sviDA.vVO.topFeedback + "</color>";
        // Exactly one marker is active after each call, so a reused row never shows both.
        if (sviDA.isGet)
        {
            get.SetActive(true);
            txt_undone.SetActive(false);
        }
        else
        {
            get.SetActive(false);
            txt_undone.SetActive(true);
        }
    }
}
