/*
 * Fills and resets one entry of a clerk list that is built from a cloned prefab. InitUI caches the
 * child widgets and clones the template stat bar ten times. SetData then shows a clerk's portrait,
 * name, salary or on-mission label, mood icon, stat bars and level badge. SetTip turns the same
 * entry into a plain, non-clickable text line. SetRate swaps the salary for a success percentage
 * and must come after SetData, because SetData hides the rate again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 店员状态子项UI
/// </summary>
public class ClerkListItemUI : BaseUI
{
    /// <summary>
    /// Created on the first read of OnClick, so no listener is attached to the button until
    /// something subscribes.
    /// </summary>
    EventDispatcher<EventData> onClickDispatcher;

    Button btn; //点击按钮
    GameObject img_select;//选中状态
    Image img_head;//店员头像
    Text txt_name;//店员名字
    Text txt_tip;//tip
    Text txt_tip2;//已任职
    GameObject ani_new;
    Text txt_salary;
    RectTransform starCon;//星级容器
    Text txt_successRate;
    Image icon_state;//情绪
    GameObject StaProcessUI;// 状态进度

    List<Image> hpItemList;//hp条对象集合
    GameObject clerkLvObj;//店员等级对象
    /// <summary>
    /// The clerk currently shown. HideUI and SetTip clear it, so an entry in tip mode holds no
    /// clerk.
    /// </summary>
    public ClerkData clerkDA;
    public ClerkListItemUI(GameObject _assets)
        : base(_assets)
    {
    }

    /// <summary>
    /// Loads the list-item prefab from Resources and clones it, so each call yields a separate
    /// entry.
    /// </summary>
    public static ClerkListItemUI GetNewEntity()
    {
        return new ClerkListItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/ClerkListItemUI")));
    }

    /// <summary>
    /// 点击
    /// </summary>
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            // The null check ensures the button listener is added only once, however often OnClick
            // is read. Clicks dispatch null as the event data.
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.onClick.AddListener(() =>
                {
                    onClickDispatcher.Dispatcher(null);
                });
            }
            return onClickDispatcher;
        }
    }
    protected override void InitUI()
    {
        base.InitUI();
        btn = gameObject.GetComponent<Button>();
        img_head = GetComponentByChild<RectTransform>("item").GetComponentByChild<Image>("img_head");
        img_select = transfrom.Find("img_select").gameObject;
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_tip = GetComponentByChild<Text>("txt_tip");
        txt_tip2 = GetComponentByChild<Text>("txt_tip2");
        ani_new = transfrom.Find("ani_new").gameObject;
        ani_new.SetActive(false);
        txt_successRate = GetComponentByChild<Text>("txt_successRate");
        txt_salary = GetComponentByChild<Text>("txt_salary");
        starCon = GetComponentByChild<RectTransform>("starCon");
        icon_state = GetComponentByChild<Image>("icon_state");

        RectTransform staCon = GetComponentByChild<RectTransform>("StaProcessUI");
        StaProcessUI = staCon.gameObject;

        staCon = staCon.GetComponentByChild<RectTransform>("bgCon");
        hpItemList = new List<Image>();
        // The child named item is a template. Ten clones are made under bgCon and the template is
        // destroyed, so hpItemList holds ten bars, matching the fixed 10 used in SetData.
        Transform item = staCon.Find("item");
        for (int i = 0; i < 10; i++)
        {
            hpItemList.Add(Object.Instantiate(item.gameObject, staCon).GetComponent<Image>());
        }
        Object.Destroy(item.gameObject);
    }

    public override void HideUI()
    {
        base.HideUI();
        clerkDA = null;
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(ClerkData data)
    {
        clerkDA = data;
        img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + data.headAssets);
        img_head.SetNativeSize();
        img_head.gameObject.SetActive(true);
        txt_tip.gameObject.SetActive(false);
        txt_name.gameObject.SetActive(true);
        txt_name.text = clerkDA.ColorName;

        // A clerk on a mission shows the tip2 label in place of the salary.
        if (data.HasMission())
        {
            txt_tip2.gameObject.SetActive(true);
            txt_salary.gameObject.SetActive(false);
        }
        else
        {
            txt_tip2.gameObject.SetActive(false);
            txt_salary.text = data.salary + string.Empty;
            txt_salary.gameObject.SetActive(true);
        }

        // Mood is mapped in steps of 20: mood 45 gives ceil(2.25) = 3 and loads ClerkState/3,
        // while mood 0 gives 0.
        icon_state.sprite = Resources.Load<Sprite>("Image/ClerkState/" + Mathf.CeilToInt(clerkDA.mood / 20f));

        // One bar for each started 100 hp: hp 250 gives ceil(2.5) = 3 bars. The first loop shows
        // that many bars and the second hides the rest up to ten.
        int hpCount = Mathf.CeilToInt(clerkDA.hp * 0.01f);
        for (int i = 0; i < hpCount; i++)
        {
            hpItemList[i].gameObject.SetActive(true);
        }
        for (int i = hpCount; i < 10; i++)
        {
            hpItemList[i].gameObject.SetActive(false);
        }

        // The previous badge is destroyed at once, so a reused entry never keeps two badges under
        // starCon.
        if (clerkLvObj != null)
            Object.DestroyImmediate(clerkLvObj);
        // The badge prefab is chosen by level, so lv 3 loads StarConLv3_list. Its position and
        // scale are set again after reparenting.
        clerkLvObj = Object.Instantiate(Resources.Load<GameObject>("UI/StarCon/StarConLv" + clerkDA.lv + "_list"));
        clerkLvObj.transform.SetParent(starCon);
        (clerkLvObj.transform as RectTransform).anchoredPosition = new Vector2(0, 66f);
        clerkLvObj.transform.localScale = Vector3.one;
        Image[] imgs = clerkLvObj.GetComponentsInChildren<Image>();
        Sprite starSpr = Resources.Load<Sprite>("Image/Frame/star" + clerkDA.eduLV);
        // Children named star share one sprite that is loaded once. Children named crown load
        // their sprite per image. Both are keyed by eduLV.
        foreach (Image img in imgs)
        {
            if (img.name == "star")
            {
                img.sprite = starSpr;
            }
            else if (img.name == "crown")
            {
                img.sprite = Resources.Load<Sprite>("Image/Frame/crown" + clerkDA.eduLV);
            }
        }

        // The rate is hidden on every SetData, so SetRate has to run after it.
        txt_successRate.gameObject.SetActive(false);

        icon_state.gameObject.SetActive(true);
        StaProcessUI.SetActive(true);
        btn.interactable = true;
    }

    /// <summary>
    /// 设置成功率
    /// </summary>
    /// <param name="value"></param>
    public void SetRate(int value)
    {
        txt_successRate.text = value + "%";
        txt_salary.gameObject.SetActive(false);
        txt_successRate.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置内容为提示信息
    /// </summary>
    /// <param name="str"></param>
    public void SetTip(string str)
    {
        clerkDA = null;
        img_head.gameObject.SetActive(false);
        txt_name.gameObject.SetActive(false);
        txt_tip2.gameObject.SetActive(false);
        txt_salary.gameObject.SetActive(false);
        txt_tip.gameObject.SetActive(true);
        txt_tip.text = str;
        // Disabled so a tip entry cannot be clicked. SetData enables the button again.
        btn.interactable = false;
        txt_successRate.gameObject.SetActive(false);
        icon_state.gameObject.SetActive(false);
        StaProcessUI.SetActive(false);
        if (clerkLvObj != null)
            Object.DestroyImmediate(clerkLvObj);
    }

    /// <summary>
    /// 设置选中
    /// </summary>
    /// <param name="boo"></param>
    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }
}
