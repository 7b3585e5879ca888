/*
 * Shows a paged grid of props, nine per page, filtered by two modes and three level toggles. The
 * full catalogue from the config manager is grouped by level once at initialisation, while the
 * signed subset and its id list are rebuilt from the game manager on every show. Clicking a mode
 * or a level toggle calls RenderPanel, which merges the chosen level groups into dataList,
 * recomputes the page count and returns to page one. SetCurrPage then fills the fixed slot list
 * for that page. Listeners are attached on show and detached on hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoComboUI : BaseUI
{
    private Text txt_page;
    private Button btn_prePage;
    private Button btn_nextPage;

    private Button btn_all;
    private Button btn_sign;
    /// <summary>
    /// Maps each level toggle button to whether that level is included; all three start included.
    /// </summary>
    private Dictionary<Button, bool> btnDic;

    private RectTransform itemCon;

    /// <summary>
    /// Catalogue props keyed by level, filled once in InitUI and never cleared.
    /// </summary>
    private Dictionary<int, List<PropsVO>> allDic;
    /// <summary>
    /// Signed props keyed by level; on each show the lists are emptied but not removed, so keys
    /// persist.
    /// </summary>
    private Dictionary<int, List<PropsVO>> signDic;
    /// <summary>
    /// Ids of signed props, passed to every slot so it can mark its entry.
    /// </summary>
    private List<int> signList;

    private List<StoreInfoComboChartItemUI> itemList;

    private List<PropsVO> dataList;

    /// <summary>
    /// A value of 1 shows the catalogue; any other value, including the initial 0, shows the signed
    /// subset.
    /// </summary>
    private int currMode;

    private int totalPage;
    private int currPage;

    /// <summary>
    /// Slots per page and also the number of chart items created, so SetCurrPage can index itemList
    /// directly by slot.
    /// </summary>
    private int pageCount = 9;

    public StoreInfoComboUI(GameObject _assets) : base(_assets)
    {

    }

    public static StoreInfoComboUI GetNewEntity()
    {
        return new StoreInfoComboUI(GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/StoreInfoComboUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform rect = GetComponentByChild<RectTransform>("bottomCon");
        txt_page = UIUtility.GetComponentByChild<Text>(rect, "txt_page");
        btn_prePage = UIUtility.GetComponentByChild<Button>(rect, "btn_prePage");
        btn_nextPage = UIUtility.GetComponentByChild<Button>(rect, "btn_nextPage");

        rect = GetComponentByChild<RectTransform>("headInfo");
        btn_all = UIUtility.GetComponentByChild<Button>(rect, "btn_all");
        btn_sign = UIUtility.GetComponentByChild<Button>(rect, "btn_sign");

        btnDic = new Dictionary<Button, bool>();
        Button btn;
        for (int i = 1; i <= 3; i++)
        {
            btn = UIUtility.GetComponentByChild<Button>(rect, "btn_lv" + i);
            // Renaming the button to its level number lets RenderPanel recover the level with
            // int.Parse.
            btn.name = i + string.Empty;
            btnDic.Add(btn, true);
        }

        itemCon = GetComponentByChild<RectTransform>("itemCon");
        itemList = new List<StoreInfoComboChartItemUI>();
        StoreInfoComboChartItemUI item;
        for (int i = 0; i < pageCount; i++)
        {
            item = StoreInfoComboChartItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }

        allDic = new Dictionary<int, List<PropsVO>>();
        signDic = new Dictionary<int, List<PropsVO>>();
        signList = new List<int>();
        dataList = new List<PropsVO>();

        InitUnsignData();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Signed data is refreshed before rendering so the sign mode reflects the current store
        // state.
        InitSignData();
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
        // Clearing first keeps repeated shows from stacking duplicate handlers.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_all.onClick.AddListener(OnBtnAllClickHandle);
        btn_sign.onClick.AddListener(OnBtnSignClickHandle);
        foreach (Button btn in btnDic.Keys)
        {
            AddBtnListener(btn);
        }
    }

    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_all.onClick.RemoveListener(OnBtnAllClickHandle);
        btn_sign.onClick.RemoveListener(OnBtnSignClickHandle);
        foreach (Button btn in btnDic.Keys)
        {
            // Level buttons use lambdas that cannot be removed by reference, so all of their
            // listeners are cleared instead.
            btn.onClick.RemoveAllListeners();
        }
    }

    #region ListenerHandle
    private void OnBtnAllClickHandle()
    {
        if (currMode != 1)
        {
            currMode = 1;
            RenderPanel();
        }

    }

    private void OnBtnSignClickHandle()
    {
        if (currMode != 2)
        {
            currMode = 2;
            RenderPanel();
        }
    }

    private void AddBtnListener(Button b)
    {
        b.onClick.AddListener(() =>
        {
            // Flips inclusion of this button's level; re-rendering also returns to page one.
            btnDic[b] = !btnDic[b];
            RenderPanel();
        });
    }

    private void OnBtnNextPageClickHandle()
    {
        if (currPage < totalPage)
        {
            SetCurrPage(currPage + 1);
        }
    }

    private void OnBtnPrePageClickHandle()
    {
        if (currPage > 1)
        {
            SetCurrPage(currPage - 1);
        }

    }
    #endregion

    private void InitUnsignData()
    {
        Dictionary<int, PropsVO> propsDic = BaseSingle<ConfigManager>.GetInstance().propsDic;
        List<PropsVO> list;
        foreach (PropsVO vo in propsDic.Values)
        {
            list = GetDataList(allDic, vo.level);
            list.Add(vo);
        }
    }

    private void InitSignData()
    {
        List<PropsVO> list;
        foreach (List<PropsVO> itemList in signDic.Values)
        {
            itemList.Clear();
        }
        signList.Clear();

        Dictionary<int, StorePropsInfoData> propsDic = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic();
        foreach (StorePropsInfoData data in propsDic.Values)
        {
            if (data.isSign)
            {
                signList.Add(data.id);
                list = GetDataList(signDic, data.pVO.level);
                list.Add(data.pVO);
            }
        }
    }

    /// <summary>
    /// Returns the list for a level, creating and storing an empty one if it is absent, so callers
    /// can add or read without a null check; reading a level that has no props therefore adds an
    /// empty entry to the map.
    /// </summary>
    private List<PropsVO> GetDataList(Dictionary<int, List<PropsVO>> dic, int index)
    {
        List<PropsVO> list;
        if (!dic.TryGetValue(index, out list))
        {
            list = new List<PropsVO>();
            dic.Add(index, list);
        }
        return list;
    }

    private void RenderPanel()
    {
        dataList.Clear();
        Dictionary<int, List<PropsVO>> dic;
        if (currMode == 1)
        {
            dic = allDic;
            btn_all.transform.Find("select").gameObject.SetActive(true);
            btn_sign.transform.Find("select").gameObject.SetActive(false);
        }
        else
        {
            dic = signDic;
            btn_all.transform.Find("select").gameObject.SetActive(false);
            btn_sign.transform.Find("select").gameObject.SetActive(true);
        }

        foreach (Button b in btnDic.Keys)
        {
            if (btnDic[b])
            {
                // A level missing from the chosen map contributes nothing.
                dataList.AddRange(GetDataList(dic, int.Parse(b.name)));
                b.transform.Find("select").gameObject.SetActive(true);
            }
            else
            {
                b.transform.Find("select").gameObject.SetActive(false);
            }
        }

        // Rounds up so a partial page counts: 20 props give 20/9 = 2.22, so 3 pages; with no props
        // totalPage is 0.
        totalPage = Mathf.CeilToInt((float)dataList.Count / pageCount);

        SetCurrPage(1);
    }

    private void SetCurrPage(int p)
    {
        currPage = p;
        // Offset of the page's first prop: page 3 starts at (3-1)*9 = 18.
        int index = (currPage - 1) * pageCount;
        PropsVO vo;
        for (int i = 0; i < pageCount; i++)
        {
            // Slots past the end of dataList are hidden, so the last page of 20 props shows items
            // 18 and 19 and hides the other seven slots.
            if (dataList.Count > i + index)
            {
                vo = dataList[i + index];
                itemList[i].ShowUI();
                itemList[i].SetData(vo, signList);
            }
            else
            {
                itemList[i].HideUI();
            }
        }

        // Pager buttons only appear with more than one page, and each is disabled at its end of
        // the range; the click handlers also check the bounds.
        if (totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currPage <= 1)
            {
                btn_prePage.interactable = false;
            }
            if (currPage >= totalPage)
            {
                btn_nextPage.interactable = false;
            }
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        txt_page.text = currPage + "/" + totalPage;
    }
}
