/*
 * Shows a paged list of clerk missions from ConfigManager, four per page, on four fixed slots
 * built from the children "track1" to "track4". Clicking a slot selects it and places an info
 * panel beside it. Clicking the info panel opens the clerk list in mission mode, and choosing a
 * clerk sets that clerk's mission end time and id, deducts the mission cost, sends MISSION_CLERK
 * and a store tip, and plays a conversation. Showing the screen removes a game function flag and
 * hides the guide panel while a guide is active, HideUI shows the guide again, and the back button
 * sends ENTER_SCENE for "City" before closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StationUI : BaseUI
{
    public const string UIName = "StationUI";

    private Button btn_prePage;
    private Button btn_nextPage;
    private Button btn_back;
    private GameObject tipsBar;

    private StationInfoUI infoUI;

    private List<StationItemUI> itemList;
    private List<ClerkMissionVO> dataList;

    private int currPage;
    private int totalPage;
    /// <summary>
    /// Missions per page. It must match the four slots built in InitUI, because SetCurrPage indexes
    /// itemList from 0 to pageCount-1.
    /// </summary>
    private int pageCount = 4;

    private StationItemUI selectItem;


    public StationUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform compontent = base.GetComponentByChild<RectTransform>("optionBar");
        btn_back = compontent.GetComponentByChild<Button>("btn_back");
        btn_prePage= compontent.GetComponentByChild<Button>("btn_prePage");
        btn_nextPage = compontent.GetComponentByChild<Button>("btn_nextPage");

        tipsBar = transfrom.Find("tipsBar").gameObject;

        {
            compontent = base.GetComponentByChild<RectTransform>("ItemCon");
            itemList = new List<StationItemUI>();
            StationItemUI itemUI;
            // A slot's list position, 0 to 3, is also what SetSelectItem uses to place the info
            // panel.
            for (int i = 1; i < 5; i++)
            {
                itemUI = new StationItemUI(compontent.Find("track"+i).gameObject);
                itemList.Add(itemUI);
                AddItemClickListener(itemUI);
            }
        }

        infoUI = new StationInfoUI(transfrom.Find("infoCon").gameObject);
        infoUI.HideUI();


    }
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        RenderPanel();

        // Runs on every show. While a guide is active, the guide panel is hidden here and shown
        // again by HideUI.
        BaseSingle<GameManager>.GetInstance().RemoveGameFunction(GameFunctionType.新_火车站);
        //引导（火车站-结束）
        if (BaseSingle<GameManager>.GetInstance().CurrGuideData != null)
        {
            BaseSingle<UIManager>.GetInstance().HideUI(GuideUI.UIName);
        }
    }
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (BaseSingle<GameManager>.GetInstance().CurrGuideData != null)
        {
            BaseSingle<UIManager>.GetInstance().ShowUI(GuideUI.UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        }
    }
    protected override void AddListener()
    {
        RemoveListener();
        
        btn_back.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnBackClickHandle));
        btn_nextPage.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnNextPageClickHandle));
        btn_prePage.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnBtnPrePageClickHandle));
        infoUI.OnClick.AddListener(this.OnInfoUIClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_back.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnBackClickHandle));
        btn_nextPage.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnNextPageClickHandle));
        btn_prePage.onClick.RemoveListener(new UnityEngine.Events.UnityAction(this.OnBtnPrePageClickHandle));
        infoUI.OnClick.RemoveListener(this.OnInfoUIClickHandle);
    }

    /// <summary>
    /// Hides the tips bar while the clerk list is open and restores it on ClerkListUI.OnHide. The
    /// mission is read from infoUI.cmVO when a clerk is chosen, not when the list opens.
    /// </summary>
    private void OnInfoUIClickHandle(EventData e)
    {
        tipsBar.SetActive(false);

        // Passes the mission's ability requirement and its id as a string.
        ClerkListUI.ShowClerkListUI(ClerkListMode.mission, infoUI.cmVO.ability, infoUI.cmVO.id + string.Empty);
        ClerkListUI.OnSelectComplete.AddListener((EventData e2) =>
        {
            BaseSingle<UIManager>.GetInstance().HideUI(ClerkListUI.UIName);

            ClerkData cDA = e2.GetParameter<ClerkData>("clerkDA");
            // Mission end time in game seconds is GamePassTime plus the mission's days times
            // GameConst.OneDaySec: time 2 with a 1000-second day, started at 5000, gives 7000.
            cDA.missionTime = BaseSingle<GameManager>.GetInstance().GamePassTime + infoUI.cmVO.time * GameConst.OneDaySec;
            cDA.missionId = infoUI.cmVO.id;

            BaseSingle<GameManager>.GetInstance().Money -= infoUI.cmVO.costMoney;
            BaseSingle<GameManager>.GetInstance().Coin -= infoUI.cmVO.costCoin;


            EventData data = new EventData("MISSION_CLERK");
            data.SetParameter("clerkDA", cDA);
            data.Send();

            // One EventData object carries both events, and CleanUp runs only after the second
            // Send.
            data.eventName = "ADD_STORE_TIPS";
            data.SetParameter("tips", cDA.ColorName+"今天开始执行外派任务。");
            data.Send();
            data.CleanUp();

            // Conversation entry 115 supplies the lines. On completion the conversation hides
            // itself and drops every OnComplete listener.
            ConvContentVO convContentVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(115);
            List<string> convContent = convContentVO.GetRandomConvContent();
            ConversationUI.ShowConversationUI(cDA, convContent);
            ConversationUI.OnComplete.AddListener((EventData e3) =>
            {
                BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);

                ConversationUI.OnComplete.RemoveAllListener();
            });
        });

        ClerkListUI.OnHide.AddListener((EventData e2) =>
        {
            tipsBar.SetActive(true);
        });
    }
    private void OnBtnBackClickHandle()
    {
        EventData data = new EventData("ENTER_SCENE");
        data.SetParameter("name", "City");
        data.Send();

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
    private void OnBtnNextPageClickHandle()
    {
        // Paging stops at the bounds 1 and totalPage.
        if (currPage < totalPage)
            SetCurrPage(currPage+1);
    }
    private void OnBtnPrePageClickHandle()
    {
        if (currPage > 1)
            SetCurrPage(currPage - 1);
    }

    private void RenderPanel()
    {
        dataList = new List<ClerkMissionVO>(BaseSingle<ConfigManager>.GetInstance().clerkMissionDic.Values);
        // The page count rounds up: 9 missions at 4 per page give ceil(2.25) = 3 pages. With no
        // missions it is 0, and SetCurrPage(1) then clears all four slots.
        totalPage = Mathf.CeilToInt(dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }

    private void SetCurrPage(int p)
    {
        currPage = p;

        // Index of the page's first mission: page 3 starts at (3-1)*4 = 8. Slots past the end of
        // the list are cleared.
        int pageIndex = (currPage - 1) * pageCount;

        ClerkMissionVO temp;
        for (int i = 0; i < pageCount; i++)
        {
            if (dataList.Count > i+ pageIndex)
            {
                temp = dataList[i + pageIndex];
                itemList[i].SetData(temp);
            }
            else
            {
                itemList[i].CleanInfo();
            }
        }
        // With one page or none, both arrows are hidden. Otherwise both show, and the arrow that
        // would go past an end is made non-interactable.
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
        // Changing page always clears the selection, which leaves the info panel hidden.
        SetSelectItem(null);
    }

    /// <summary>
    /// Choosing the slot that is already selected does nothing, so a second click does not deselect
    /// it.
    /// </summary>
    private void SetSelectItem(StationItemUI item)
    {
        if (selectItem == item)
            return;

        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        if (selectItem != null)
        {
            selectItem.SetSelect(true);
            infoUI.ShowUI();
            infoUI.SetData(selectItem.cmVO);

            Vector2 pos;
            // Places the info panel by the slot's list index. The default case is reached only for
            // an item missing from itemList, and it reuses slot 0's position.
            switch(itemList.IndexOf(item))
            {
                case 0:
                    pos = new Vector2(125,76);
                    break;
                case 1:
                    pos = new Vector2(125, -125);
                    break;
                case 2:
                    pos = new Vector2(125, -349);
                    break;
                case 3:
                    pos = new Vector2(125, -613);
                    break;
                default:
                    pos = new Vector2(125, 76);
                    break;
            }
            infoUI.transfrom.anchoredPosition = pos;
        }
        else
        {
            infoUI.HideUI();
        }
    }

    /// <summary>
    /// Capturing the parameter gives each handler its own slot; a lambda written in InitUI's loop
    /// would share the single itemUI variable.
    /// </summary>
    private void AddItemClickListener(StationItemUI ui)
    {
        ui.OnClick.AddListener((EventData e) =>
        {
            SetSelectItem(ui);
        });
    }
}
