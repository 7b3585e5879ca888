/*
 * One row of the combo tip. It shows up to three prop icons joined by plus signs, followed by an
 * effect label chosen from the combo's StoreEffectType. The third icon and the second plus sign
 * are hidden when the combo has two props.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreCaseInfoComboEffTipsItemUI : BaseUI {


    private List<Image> iconList;
    private List<Text> plusList;
    private Text txt_effect;

    public StoreCaseInfoComboEffTipsItemUI(GameObject _assets) : base(_assets) { }

    public static new StoreCaseInfoComboEffTipsItemUI GetNewEntity()
    {
        GameObject go = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreCaseInfoComboEffTipsItemUI"));
        return new StoreCaseInfoComboEffTipsItemUI(go);
    }

    protected override void InitUI()
    {
        base.InitUI();

        // Children are found by name: img_icon1 to img_icon3 fill indexes 0 to 2, and txt_plus1
        // and txt_plus2 fill indexes 0 and 1.
        iconList = new List<Image>();
        for (int i = 1; i < 4; i++)
        {
            iconList.Add(base.GetComponentByChild<Image>("img_icon" + i));
        }

        plusList = new List<Text>();
        for (int i = 1; i < 3; i++)
        {
            plusList.Add(base.GetComponentByChild<Text>("txt_plus" + i));
        }

        txt_effect = base.GetComponentByChild<Text>("txt_effect");
    }

    public void SetData(PropsComboVO pcVO)
    {
        ConfigManager cm = BaseSingle<ConfigManager>.GetInstance();

        List<int> proIDList = pcVO.comboIDList;
        // Exactly two IDs hide the third slot, and any other count shows it; for example, three
        // IDs show icons 0 to 2 and both plus signs.
        if (proIDList.Count == 2)
        {
            iconList[2].gameObject.SetActive(false);
            plusList[1].gameObject.SetActive(false);
        }
        else
        {
            iconList[2].gameObject.SetActive(true);
            plusList[1].gameObject.SetActive(true);
        }
        PropsVO pv;
        // Each ID loads one icon from Image/Props using the prop's icon name. comboIDList must
        // hold at most three IDs, which is the number of icon slots.
        for (int i = 0; i < proIDList.Count; i++)
        {
            pv = cm.GetPropsVO(proIDList[i]);
            iconList[i].sprite = Resources.Load<Sprite>("Image/Props/" + pv.icon);
            iconList[i].SetNativeSize();
        }

        string desc;
        // Effect types with no case get an empty label.
        switch (pcVO.effect.type)
        {
            case StoreEffectType.商品的热度加成:
                desc = "热度↑";
                break;
            case StoreEffectType.商品售价加成:
                desc = "利润↑";
                break;
            case StoreEffectType.商品人气加成:
                desc = "人气↑";
                break;
            case StoreEffectType.设施或商品喜爱度加成:
                CaseEffectValueData_16 eff16 = pcVO.effect.effectValue as CaseEffectValueData_16;
                if (eff16.type == 0)
                {
                    desc = "全体喜爱度↑";
                }
                else
                {
                    desc = GameFormulaUtility.VisitorTypeString(eff16.type) + "喜爱度↑";
                }
                desc = "喜爱度↑";
                break;
            default:
                desc = string.Empty;
                break;
        }
        txt_effect.text = desc;
    }
}
