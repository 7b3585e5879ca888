/*
 * Lets the player pick one of up to seven floors and browse the configured floor themes one per
 * page. Each page shows a theme's frame, its effect, and each condition checked against the
 * selected floor. ShowUI relabels the floor buttons from the game manager's floor list, wires the
 * handlers and selects floor 0. Picking a floor or turning a page re-renders through
 * RenderFloorThemeInfo, which also chooses between the set and unset buttons. Setting a theme
 * replaces any current one and plays a pop-up that is destroyed after two seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 楼层布局主题
/// </summary>
public class StorePlanFloorThemeUI : BaseUI
{
    /// <summary>
    /// 当前层
    /// </summary>
    private Text txt_floorIndex;

    #region 右部分 当前页码
    private Text txt_page;

    /// <summary>
    /// 上一页
    /// </summary>
    private Button btn_prePage;
    /// <summary>
    /// 下一页
    /// </summary>
    private Button btn_nextPage;

    /// <summary>
    /// The seven floor buttons in order. Each button's name is overwritten with its zero-based
    /// index, which the click handler parses back.
    /// </summary>
    private List<Button> floorBtnList;
    #endregion

    #region 左部分
    private Image img_themeFrame;

    private Text txt_name;

    private Text txt_effect;
    #endregion

    private RectTransform itemCon;
    private RectTransform floorCon;

    /// <summary>
    /// 设置按钮
    /// </summary>
    private Button btn_set;
    /// <summary>
    /// 取消操作
    /// </summary>
    private Button btn_unset;

    /// <summary>
    /// 条件显示数据
    /// </summary>
    private List<StorePlanFloorThemeItemUI> itemList;

    /// <summary>
    /// 主题列表数据
    /// </summary>
    private List<FloorThemeVO> dataList;

    /// <summary>
    /// Floor the panel works on. SetFloorIndex sets it, the set and unset handlers and the
    /// condition checks read it, and HideUI clears it.
    /// </summary>
    private StoreFloorEntityData selectFloorDA;

    /// <summary>
    /// Index into dataList of the shown theme. InitUI sets it to 0 and ShowUI does not reset it, so
    /// reopening keeps the last theme page.
    /// </summary>
    private int currIndex;
    public StorePlanFloorThemeUI(GameObject _assets) : base(_assets) { }

    public static StorePlanFloorThemeUI GetNewEntity()
    {
        return new StorePlanFloorThemeUI(Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StorePlanFloorThemeUI")));
    }
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform phTra = GetComponentByChild<RectTransform>("panelHead");
        txt_floorIndex = phTra.GetComponentByChild<Text>("txt_floorIndex");


        RectTransform bottomTra = GetComponentByChild<RectTransform>("bottomCon");
        txt_page = bottomTra.GetComponentByChild<Text>("txt_page");
        btn_prePage = bottomTra.GetComponentByChild<Button>("btn_prePage");
        btn_nextPage = bottomTra.GetComponentByChild<Button>("btn_nextPage");

        floorCon = GetComponentByChild<RectTransform>("floorCon");


        img_themeFrame = GetComponentByChild<Image>("img_themeFrame");
        txt_name = img_themeFrame.transform.GetComponentByChild<Text>("txt_name");

        txt_effect = GetComponentByChild<Text>("txt_effect");

        btn_set = GetComponentByChild<Button>("btn_set");
        btn_unset = GetComponentByChild<Button>("btn_unset");

        itemCon = GetComponentByChild<RectTransform>("itemCon");


        itemList = new List<StorePlanFloorThemeItemUI>();
        floorBtnList = new List<Button>();
        // Buttons btn_1 to btn_7 are renamed 0 to 6, so btn_3 becomes "2" and matches an index
        // into the floor list.
        for (int i = 1; i <= 7; i++)
        {
            Button btn = floorCon.GetComponentByChild<Button>("btn_" + i);
            btn.name = (i - 1) + "";
            floorBtnList.Add(btn);
        }

        // The theme list is copied from the config once, in the order of the dictionary's values.
        InitThemeData();

        currIndex = 0;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        RenderFloorBtn();
        AddListener();

        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        selectFloorDA = null;
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_set.onClick.AddListener(OnBtnSetClickHandle);
        btn_unset.onClick.AddListener(OnBtnUnSetClickHandle);
        foreach (Button btn in floorBtnList)
        {
            AddBtnListener(btn);
        }
    }

    protected override void RemoveListener()
    {
        base.RemoveListener();
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_set.onClick.RemoveListener(OnBtnSetClickHandle);
        btn_unset.onClick.RemoveListener(OnBtnUnSetClickHandle);
        foreach (Button btn in floorBtnList)
        {
            // RemoveAllListeners is used because the floor handlers are lambdas made in
            // AddBtnListener and have no reference to remove by.
            btn.onClick.RemoveAllListeners();
        }
    }

    private void OnBtnUnSetClickHandle()
    {
        // Re-rendering after removal shows the set button again, enabled only if the conditions
        // still pass.
        selectFloorDA.UnSetFloorTheme();
        RenderFloorThemeInfo();
    }

    #region 按钮点击事件
    private void OnBtnSetClickHandle()
    {
        // A floor holds one theme, so any current theme is removed before the shown theme is
        // applied.
        if (selectFloorDA.HasTheme())
        {//替换了主题
            selectFloorDA.UnSetFloorTheme();
        }
        selectFloorDA.SetFloorTheme(dataList[currIndex].id);
        RenderFloorThemeInfo();

        // The pop-up copies the applied theme's effect, name and frame into its own children. It
        // is parented to the pop layer without keeping world position and is destroyed after 2
        // seconds.
        GameObject ani_FTDone = Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_firstThemeDone"));
        ani_FTDone.transform.SetParent(UITools.PopLayer, false);

        RectTransform bgTransfrom= UIUtility.GetComponentByChild<RectTransform>(ani_FTDone.transform, "bg");

        Text txt_n = UIUtility.GetComponentByChild<Text>(bgTransfrom, "txt_effect");
        txt_n.text = dataList[currIndex].effText;

        Image img_i = UIUtility.GetComponentByChild<Image>(bgTransfrom, "img_themeFrame");
        Text txt_name= UIUtility.GetComponentByChild<Text>(img_i.transform, "txt_name");
        txt_name.text = dataList[currIndex].name;
        img_i.sprite= Resources.Load<Sprite>("Image/ThemeFrame/"+dataList[currIndex].assets);
        Object.Destroy(ani_FTDone,2f);
    }

    private void OnBtnNextPageClickHandle()
    {
        // The bound keeps currIndex within 0 to Count - 1, so a click on the last page does
        // nothing.
        if (currIndex < dataList.Count - 1)
        {
            currIndex++;
            RenderFloorThemeInfo();
        }
    }

    private void OnBtnPrePageClickHandle()
    {
        if (currIndex > 0)
        {
            currIndex--;
            RenderFloorThemeInfo();
        }
    }

    private void AddBtnListener(Button b)
    {
        // The lambda reads the button's name at click time, which maps to the index set in InitUI.
        b.onClick.AddListener(() =>
        {
            SetFloorIndex(int.Parse(b.name));
        });
    }
    #endregion
    /// <summary>
    /// 初始化主题列表数据
    /// </summary>
    private void InitThemeData()
    {
        dataList = new List<FloorThemeVO>(BaseSingle<ConfigManager>.GetInstance().floorThemeDic.Values);
    }

    private void RenderFloorBtn()
    {
        List<StoreFloorEntityData> floorEtyList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        Button btn;
        int floorCount = floorEtyList.Count;
        for (int i = 0; i < floorBtnList.Count; i++)
        {
            btn = floorBtnList[i];
            // Buttons past the number of built floors get a grey locked label and become
            // unclickable. With 3 floors, buttons 0 to 2 get a label built from GetCH_Num(i + 1).
            if (i >= floorCount)
            {
                UIUtility.GetComponentByChild<Text>(btn.transform, "Text").text = "<color=#aaaaaa>未\n开\n放</color>";
                btn.interactable = false;
            }
            else
            {
                UIUtility.GetComponentByChild<Text>(btn.transform, "Text").text = "<color=#ffffff>第\n" + StoreUtility.GetCH_Num(i+1) + "\n层</color>";
                btn.interactable = true;
            }
        }
    }

    private void RenderPanel()
    {
        // Each show starts on the first floor, index 0.
        SetFloorIndex(0);
    }

    private void SetFloorIndex(int index)
    {
        string indexString = index + "";
        foreach (Button btn in floorBtnList)
        {
            if (btn.name == indexString)
            {
                btn.transform.Find("select").gameObject.SetActive(true);
            }
            else
            {
                btn.transform.Find("select").gameObject.SetActive(false);
            }
        }

        List<StoreFloorEntityData> floorEtyList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
        // The index comes either from RenderPanel as 0 or from a button that is only clickable
        // below the floor count.
        selectFloorDA = floorEtyList[index];
        // The display is 1-based, so index 0 shows floor 1.
        txt_floorIndex.text = "楼层:" + (index + 1) + "层";
        RenderFloorThemeInfo();
    }

    /// <summary>
    /// 渲染楼层信息
    /// </summary>
    private void RenderFloorThemeInfo()
    {
        FloorThemeVO currDA = dataList[currIndex];

        txt_name.text = "<color=#ffcc00>" + currDA.name + "</color>";
        img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + currDA.assets);

        txt_effect.text = "主题效果："+"<color=#ffcc00>" + currDA.effText+"</color>";

        // Condition rows are reused by position and created when needed. Rows past this theme's
        // condition count are hidden, so 2 conditions after a theme with 4 hides rows 2 and 3.
        int itemIndex = 0;
        StorePlanFloorThemeItemUI item;
        for (int i = 0; i < currDA.condList.Count; i++)
        {
            item = GetItem(itemIndex);
            item.ShowUI();
            item.SetData(currDA.condList[i],selectFloorDA);
            itemIndex++;
        }

        for (int i = itemIndex; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }


        // Reference comparison: unset shows only when the floor's theme is this very theme object.
        if (selectFloorDA.HasTheme() && selectFloorDA.themeVO == currDA)
        {//已设置
            btn_unset.gameObject.SetActive(true);
            btn_set.gameObject.SetActive(false);
        }
        else
        {//未设置
            btn_unset.gameObject.SetActive(false);
            btn_set.gameObject.SetActive(true);
            // Set is offered for any other theme but enabled only when CompareCondition passes for
            // the selected floor.
            if (currDA.CompareCondition(selectFloorDA))
            {//达到条件
                btn_set.interactable = true;
            }
            else
            {
                btn_set.interactable = false;
            }
        }

        // With a single theme both arrows are hidden. Otherwise both show, and each is disabled at
        // its end of the list.
        if (dataList.Count>1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);

            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currIndex<=0)
            {
                btn_prePage.interactable = false;
            }
            if (currIndex>=dataList.Count-1)
            {
                btn_nextPage.interactable = false;
            }
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }


        // For example, currIndex 2 of 5 themes shows 3/5.
        txt_page.text = (currIndex + 1) + "/" + dataList.Count;
    }


    /// <summary>
    /// 获取一个UI实体，没有就创建
    /// </summary>
    /// <param name="index">哪个位置的UI实体</param>
    /// <returns></returns>
    private StorePlanFloorThemeItemUI GetItem(int index)
    {
        StorePlanFloorThemeItemUI item;
        // The row list only grows. RenderFloorThemeInfo asks for indices in order from 0, so each
        // new index is appended under itemCon.
        if (index >= itemList.Count)
        {
            item = StorePlanFloorThemeItemUI.GetNewEntity();//创建
            item.SetParent(itemCon);
            itemList.Add(item);//添加
        }
        else
        {
            item = itemList[index];//已存在的
        }
        return item;
    }
}
