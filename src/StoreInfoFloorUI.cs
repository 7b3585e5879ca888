/*
 * Shows one store floor at a time: its floor number, base, added and total popularity, upkeep, a
 * chart of up to ten cases and a bar for each customer type. Each show reloads the floor list from
 * the game manager and jumps to the first entry. The page buttons step the index through
 * SetFloorIndex, which ignores out-of-range values and redraws everything for the chosen floor.
 * Chart rows wrap existing child objects rather than instantiated prefabs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoFloorUI : BaseUI
{
    private Text txt_floorIndex;
    private Text txt_floorIndex2;
    private Button btn_prePage;
    private Button btn_nextPage;

    /// <summary>
    /// Customer-type bars keyed 1 to 4, matching the keys read from each floor's AudProDic and
    /// passed to the news manager.
    /// </summary>
    private Dictionary<int, RectTransform> supportDic;

    private Text txt_basePop;
    private Text txt_addPop;
    private Text txt_totalPop;
    private Text txt_totalProfit;
    private Text txt_totalMaintain;


    /// <summary>
    /// Ten rows bound to FloorChartItemUI0 to FloorChartItemUI9; a floor with more cases than this
    /// shows only the first ten.
    /// </summary>
    private List<StoreInfoFloorChartItemUI> itemList;

    private List<StoreFloorEntityData> dataList;

    /// <summary>
    /// Position in dataList of the floor being shown, not the floor's own floorIndex.
    /// </summary>
    private int index;

    public StoreInfoFloorUI(GameObject _assets) : base(_assets)
    {

    }

    public static StoreInfoFloorUI GetNewEntity()
    {
        return new StoreInfoFloorUI(GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreInfoFloorUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform rect = GetComponentByChild<RectTransform>("panelHead");
        txt_floorIndex = UIUtility.GetComponentByChild<Text>(rect, "txt_floorIndex");

        rect = GetComponentByChild<RectTransform>("bottomCon");
        txt_floorIndex2 = UIUtility.GetComponentByChild<Text>(rect, "txt_floorIndex2");
        btn_prePage = UIUtility.GetComponentByChild<Button>(rect, "btn_prePage");
        btn_nextPage = UIUtility.GetComponentByChild<Button>(rect, "btn_nextPage");

        rect = GetComponentByChild<RectTransform>("support");
        supportDic = new Dictionary<int, RectTransform>();
        for (int i = 1; i < 5; i++)
        {
            supportDic.Add(i, UIUtility.GetComponentByChild<RectTransform>(rect, "type" + i));
        }

        rect = GetComponentByChild<RectTransform>("FloorChartCon");
        itemList = new List<StoreInfoFloorChartItemUI>();
        for (int i = 0; i < 10; i++)
        {
            // Rows wrap children already present in the prefab, so their names must run from
            // FloorChartItemUI0 to FloorChartItemUI9.
            itemList.Add(new StoreInfoFloorChartItemUI(rect.Find("FloorChartItemUI" + i).gameObject));
        }

        RectTransform _rect = UIUtility.GetComponentByChild<RectTransform>(rect, "basicPopItemUI1");
        _rect = UIUtility.GetComponentByChild<RectTransform>(_rect, "pop");
        txt_basePop = UIUtility.GetComponentByChild<Text>(_rect, "txt_pop");
        _rect = UIUtility.GetComponentByChild<RectTransform>(rect, "basicPopItemUI2");
        _rect = UIUtility.GetComponentByChild<RectTransform>(_rect, "pop");
        txt_addPop = UIUtility.GetComponentByChild<Text>(_rect, "txt_pop");
        _rect = UIUtility.GetComponentByChild<RectTransform>(rect, "total");
        RectTransform _rect2 = UIUtility.GetComponentByChild<RectTransform>(_rect, "pop");
        txt_totalPop = UIUtility.GetComponentByChild<Text>(_rect2, "txt_pop");
        _rect2 = UIUtility.GetComponentByChild<RectTransform>(_rect, "profit");
        txt_totalProfit = UIUtility.GetComponentByChild<Text>(_rect2, "txt_profit");
        _rect2 = UIUtility.GetComponentByChild<RectTransform>(_rect, "maintain");
        txt_totalMaintain = UIUtility.GetComponentByChild<Text>(_rect2, "txt_maintain");
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    private void OnBtnNextPageClickHandle()
    {
        // No bounds check is done here; SetFloorIndex rejects an index past either end.
        SetFloorIndex(index + 1);
    }

    private void OnBtnPrePageClickHandle()
    {
        SetFloorIndex(index - 1);
    }

    #region Data Handle

    private void RenderPanel()
    {
        // Reloaded on every show so the panel reflects the current floors.
        dataList = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();

        SetFloorIndex(0);
    }

    private void SetFloorIndex(int _index)
    {
        // Out-of-range requests leave both the panel and the index unchanged; with an empty list,
        // the first call returns here.
        if (_index < 0 || _index > dataList.Count - 1)
        {
            return;
        }

        index = _index;
        StoreFloorEntityData data = dataList[index];
        // floorIndex is zero-based, so it is displayed plus one.
        txt_floorIndex.text = "楼层:" + (data.floorIndex + 1) + "层";
        txt_floorIndex2.text = (data.floorIndex + 1) + "层";
        int basePop = BaseSingle<GameManager>.GetInstance().StoreBasePop;
        // The extra first-floor popularity applies to list position 0, not to floorIndex 0.
        if (_index == 0)
        {
            basePop += BaseSingle<GameManager>.GetInstance().StoreFirstFloorAddPop;
        }
        txt_basePop.text = "<color=#00ff00>+" + basePop + "</color>";
        // Added popularity is the floor's popularity scaled by the feedback effect and truncated
        // toward zero: a Pop of 50 with an effect of 0.25 gives 12.5, shown as +12, for a total of
        // 62.
        int addPop = (int)((float)data.Pop * BaseSingle<FeedbackManager>.GetInstance().GetFeedbackEffect());
        if (addPop >= 0)
        {
            txt_addPop.text = "<color=#00ff00>+" + addPop + "</color>";
        }
        else
        {
            txt_addPop.text = "<color=#ff0000>" + addPop + "</color>";
        }
        int totalPop = data.Pop + addPop;
        txt_totalPop.text = "<color=#00ff00>+" + totalPop + "</color>";
        txt_totalMaintain.text = "<color=#ff0000>" + data.Maintain + "</color>";

        // Rows beyond the floor's case count are hidden.
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i >= data.caseEtyList.Count)
            {
                itemList[i].HideUI();
            }
            else
            {
                itemList[i].ShowUI();
                itemList[i].SetData(data.caseEtyList[i]);
            }
        }

        int val, newsPro;
        Vector3 vec;
        RectTransform rect;
        Dictionary<int, float> supportDic1 = data.AudProDic;
        foreach (int key in supportDic.Keys)
        {
            rect = supportDic[key];
            if (supportDic1.ContainsKey(key))
            {
                // A share stored as a fraction is shown as a rounded percentage, so 0.356 becomes
                // 36; a type absent from the floor reads 0.
                val = Mathf.RoundToInt(supportDic1[key] * 100);
            }
            else
            {
                val = 0;
            }
            // The news modifier is also a fraction; it is truncated to a whole percent and
            // appended in green or red when non-zero.
            newsPro = (int)(BaseSingle<NewsManager>.GetInstance().Get顾客比例浮动(key) * 100);
            if (newsPro > 0)
            {
                UIUtility.GetComponentByChild<UnityEngine.UI.Text>(rect, "txt_score").text = val + "%<color=#00ff00>(+" + newsPro + "%)</color>";
            }
            else if (newsPro < 0)
            {
                UIUtility.GetComponentByChild<UnityEngine.UI.Text>(rect, "txt_score").text = val + "%<color=#ff0000>(" + newsPro + "%)</color>";
            }
            else
            {
                UIUtility.GetComponentByChild<UnityEngine.UI.Text>(rect, "txt_score").text = val + "%";
            }
            rect = UIUtility.GetComponentByChild<RectTransform>(rect, "img_progress");
            vec = rect.localScale;
            // Bar width scales with the share: 36 percent sets the x scale to 0.36.
            vec.x = (float)val / 100;
            rect.localScale = vec;
        }

        // Floor profit is not computed and always shows a dash.
        txt_totalProfit.text = "<color=#aaaaaa>--</color>";

        if (index == 0)
        {
            btn_prePage.interactable = false;
        }
        else
        {
            btn_prePage.interactable = true;
        }

        if (index == dataList.Count - 1)
        {
            btn_nextPage.interactable = false;
        }
        else
        {
            btn_nextPage.interactable = true;
        }

        // With a single floor both page buttons are hidden; otherwise each is disabled at its end
        // of the list.
        if (dataList.Count > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (index == 0)
            {
                btn_prePage.interactable = false;
            }
            if (index == dataList.Count - 1)
            {
                btn_nextPage.interactable = false;
            }
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }
    }
    #endregion
}
