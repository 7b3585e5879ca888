/*
 * Tip that lists up to three cases. InitUI builds three row items once under itemCon, and SetData
 * fills rows from case IDs and hides the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreCaseInfoCaseEffTipsUI : BaseUI {

    private RectTransform itemCon;
    private List<StoreCaseInfoCaseEffTipsItemUI> itemList;

    public StoreCaseInfoCaseEffTipsUI(GameObject _assets) : base(_assets) { }

    public static new StoreCaseInfoCaseEffTipsUI GetNewEntity()
    {
        GameObject go = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreCaseInfoCaseEffTipsUI"));
        return new StoreCaseInfoCaseEffTipsUI(go);
    }

    protected override void InitUI()
    {
        base.InitUI();

        itemCon = base.GetComponentByChild<RectTransform>("itemCon");
        itemList = new List<StoreCaseInfoCaseEffTipsItemUI>();
        StoreCaseInfoCaseEffTipsItemUI item;
        // Fixed at three rows; SetData only shows, hides and refills them.
        for (int i = 0; i < 3; i++)
        {
            item = StoreCaseInfoCaseEffTipsItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }
    }

    public void SetData(List<int> caseList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            // IDs past the third are ignored. Two IDs show rows 0 and 1 and hide row 2, and an
            // empty list hides all three rows.
            if (i >= caseList.Count)
            {
                itemList[i].HideUI();
            }
            else
            {
                itemList[i].ShowUI();
                itemList[i].SetData(BaseSingle<ConfigManager>.GetInstance().GetCaseVO(caseList[i]));
            }
        }
    }
}
