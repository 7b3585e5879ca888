/*
 * Shows one floor theme condition: its text, the floor's current value against the target, and a
 * finished or unfinished marker. The condition's floorValue computes the value from the given
 * floor, and the condition's Compare picks which state to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePlanFloorThemeItemUI : BaseUI
{
    private Text txt_content;
    private Text txt_target;

    private GameObject finish;
    private GameObject unfinish;
    public StorePlanFloorThemeItemUI(GameObject _assets) : base(_assets) { }

    public static StorePlanFloorThemeItemUI GetNewEntity()
    {
        return new StorePlanFloorThemeItemUI(Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StorePlanFloorThemeItemUI")));
    }
    protected override void InitUI()
    {
        base.InitUI();

        txt_content = GetComponentByChild<Text>("txt_content");
        txt_target = GetComponentByChild<Text>("txt_target");

        finish = transfrom.Find("finish").gameObject;
        unfinish = transfrom.Find("unfinish").gameObject;
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    public void SetData(BaseFloorConditionData condDA, StoreFloorEntityData floorDA)
    {
        txt_content.text = condDA.info;

        // The value is computed once and used for both the check and the shown count. For example,
        // value 4 against ccValue 5 shows (4/5), with the 4 in red when Compare fails.
        int value = condDA.floorValue.GetFloorValue(floorDA);
        if (condDA.Compare(value))
        {
            finish.SetActive(true);
            unfinish.SetActive(false);

            txt_target.text = "(<color=#00ff00>" + value+ "</color>/"+ condDA.ccValue + ")";
        }
        else
        {
            finish.SetActive(false);
            unfinish.SetActive(true);

            txt_target.text = "(<color=#ff0000>" + value+ "</color>/" + condDA.ccValue + ")";
        }
    }

 

 
}
