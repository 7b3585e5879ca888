/*
 * One row of the case effect tip. It shows the case's coloured name and a short effect label
 * chosen from the first comma-separated field of the case's effect string.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseInfoCaseEffTipsItemUI : BaseUI {

    private Text txt_effect;
    private Text txt_caseName;

    public StoreCaseInfoCaseEffTipsItemUI(GameObject _assets) : base(_assets) { }

    public static new StoreCaseInfoCaseEffTipsItemUI GetNewEntity()
    {
        GameObject go = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreCaseInfoCaseEffTipsItemUI"));
        return new StoreCaseInfoCaseEffTipsItemUI(go);
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_effect = base.GetComponentByChild<Text>("txt_effect");
        txt_caseName = base.GetComponentByChild<Text>("txt_caseName");
    }

    public void SetData(CaseVO caseVO)
    {
        txt_caseName.text = caseVO.ColorName;
        string desc = string.Empty;
        string str = caseVO.effect;
        // Only the leading number matters; for example, "8,..." gives 热度上升. A code with no case
        // leaves the label empty, and a first field that is not numeric makes int.Parse throw.
        string[] strs = str.Split(',');
        int type = int.Parse(strs[0]);
        switch (type)
        {
            case 8:
                desc = "热度上升";
                break;
            case 2:
                desc = "好评上升";
                break;
            case 10:
                desc = "利润上升";
                break;
            case 13:
                desc = "人气上升";
                break;
            case 14:
                desc = "组合效果翻倍";
                break;
        }
        txt_effect.text = desc;
    }
}
