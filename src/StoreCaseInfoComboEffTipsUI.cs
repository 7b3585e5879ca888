/*
 * Tip that lists up to three prop combos. InitUI builds three rows once, and SetData fills them
 * from combo IDs looked up in ConfigManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreCaseInfoComboEffTipsUI : BaseUI {
    private RectTransform itemCon;
    private List<StoreCaseInfoComboEffTipsItemUI> itemList;

    public StoreCaseInfoComboEffTipsUI(GameObject _assets) : base(_assets) { }

    public static new StoreCaseInfoComboEffTipsUI GetNewEntity()
    {
        GameObject go = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreCaseInfoComboEffTipsUI"));
        return new StoreCaseInfoComboEffTipsUI(go);
    }

    protected override void InitUI()
    {
        base.InitUI();

        itemCon = base.GetComponentByChild<RectTransform>("itemCon");
        itemList = new List<StoreCaseInfoComboEffTipsItemUI>();
        StoreCaseInfoComboEffTipsItemUI item;
        // Three rows are created and parented under itemCon once; SetData only shows, hides and
        // refills them.
        for (int i = 0; i < 3; i++)
        {
            item = StoreCaseInfoComboEffTipsItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }
    }

    public void SetData(List<int> comboList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            // Rows past the list length are hidden; for example, one ID shows row 0 and hides rows
            // 1 and 2. IDs past the third are not shown.
            if (i >= comboList.Count)
            {
                itemList[i].HideUI();
            }
            else
            {
                itemList[i].ShowUI();
                itemList[i].SetData(BaseSingle<ConfigManager>.GetInstance().GetPropsComboVO(comboList[i]));
            }
        }
    }

}
