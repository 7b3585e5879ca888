/*
 * Detail tip for one case. It shows a star row sized to the case's level, the case's description,
 * and a percentage for each of four audience types read from the case's audience map.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreCaseListTipsUI : BaseUI {

    private Dictionary<int, RectTransform> supportDic;
    private StarsConUI starsUI;
    private Text txt_desc;

    public StoreCaseListTipsUI(GameObject _assets) : base(_assets) { }

    public static new StoreCaseListTipsUI GetNewEntity()
    {
        GameObject go = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreCaseListTipsUI"));
        return new StoreCaseListTipsUI(go);
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform support = base.GetComponentByChild<RectTransform>("support");

        supportDic = new Dictionary<int, RectTransform>();
        // Keys 1 to 4 map to the children type1 to type4 under support. SetData looks these keys
        // up in caseVO.audience.
        for (int i = 1; i < 5; i++)
        {
            supportDic.Add(i, UIUtility.GetComponentByChild<RectTransform>(support, "type" + i));
        }

        txt_desc = base.GetComponentByChild<Text>("txt_desc");

        starsUI = new StarsConUI(transfrom.Find("starCon").gameObject);
    }

    public void SetData(CaseVO caseVO)
    {
        // The level sets both the star count and the star level.
        starsUI.SetStarsCount(caseVO.level);
        starsUI.SetStarsLevel(caseVO.level);

        txt_desc.text = caseVO.desc;

        RectTransform rectTransfrom;
        int score;
        foreach (int key in supportDic.Keys)
        {
            rectTransfrom = supportDic[key];
            // A missing audience key shows 0%; for example, audience {1:40} shows 40% for type1
            // and 0% for types 2 to 4. Keys outside 1 to 4 are not shown.
            if (caseVO.audience.ContainsKey(key))
            {
                score = caseVO.audience[key];
            }
            else
            {
                score = 0;
            }
            UIUtility.GetComponentByChild<Text>(rectTransfrom, "txt_score").text = score + "%";
        }
    }


}
