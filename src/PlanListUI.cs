/*
 * Shows the store's plans four to a page in a pool of item views built once, lets the player pick
 * one, and either starts it or, for plan id 1, opens the recruit list. ShowUI wires the buttons,
 * rebuilds the list and sends PAUSE_GAME. HideUI unwires them, clears the selection and sends
 * PLAY_GAME, so the two stay paired. Each page change reselects the first visible item, and the
 * selection drives the description text and whether confirm can be clicked. A running plan, if
 * there is one, is shown with its name, its remaining time and a progress bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlanListUI : BaseUI
{
    public const string UIName = "PlanListUI";
    
    private Button btn_nextPage;
    private Button btn_prePage;
    private Button btn_confirm;
    private Button btn_back;

    private Text txt_title;
	private Text txt_name;
	private Text txt_time;

	private Text txt_tips;

    private RectTransform sld;
    private RectTransform itemCon;
	private Text txt_desc;

    private List<PlanListItemUI> itemList;
	private List<PlanData> planList;

    /// <summary>
    /// currPage counts from 1. totalPage is 0 when there are no plans, and in that case both page
    /// buttons stay hidden.
    /// </summary>
    private int currPage, totalPage;

    private PlanListItemUI selectItem;
	
	/// <summary>
	/// InitUI builds exactly this many item views, and SetCurrPage indexes itemList by slot below
	/// this count, so the two stay in step.
	/// </summary>
	private int pageCount = 4;

    public PlanListUI(GameObject _assets)
        :base(_assets)
    {

    }
	
	protected override void InitUI()
	{
        base.InitUI();

        btn_nextPage= GetComponentByChild<Button>("btn_nextPage");
        btn_prePage= GetComponentByChild<Button>("btn_prePage");

        RectTransform panel = GetComponentByChild<RectTransform>("panel");

        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "itemCon");

        // panel is rebound to the currentPlan child, so the next four lookups search only inside
        // it.
        panel = UIUtility.GetComponentByChild<RectTransform>(panel, "currentPlan");
		txt_name = UIUtility.GetComponentByChild<Text>(panel, "txt_name");
		txt_time = UIUtility.GetComponentByChild<Text>(panel, "txt_time");
		txt_tips = UIUtility.GetComponentByChild<Text>(panel, "txt_tips");
        sld = UIUtility.GetComponentByChild<RectTransform>(panel, "sld");
		// sld ends up as the img_progress bar itself. InitItem scales it and shows or hides its
		// parent, the sld container.
		sld = UIUtility.GetComponentByChild<RectTransform>(sld, "img_progress");   

        panel = GetComponentByChild<RectTransform>("optionBar");
        btn_back = UIUtility.GetComponentByChild<Button>(panel, "btn_back");
        txt_desc = UIUtility.GetComponentByChild<Text>(panel, "txt_desc");

        itemList = new List<PlanListItemUI>();

        PlanListItemUI item;
        // Items are created hidden and get their click handler only once, here, so reopening the
        // UI adds no duplicate item listeners.
        for (int i = 0; i < pageCount; i++)
        {
            item = PlanListItemUI.GetNewEntity();
			
			item.SetParent(itemCon);
			item.HideUI();

            itemList.Add(item);

            AddItemClickListener(item);
        }		
	}
	
	public override void ShowUI()
	{
        base.ShowUI();

        AddListener();

        InitItem();

        EventData eData = new EventData("PAUSE_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
	}
	
	public override void HideUI()
	{
        base.HideUI();

        RemoveListener();

        // Clearing the selection deselects the item view, disables confirm and empties the
        // description, so the next ShowUI starts from no selection.
        SetSelectItem(null);

        EventData eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }
	
	protected override void AddListener()
	{
        // Removing first keeps repeated ShowUI calls from stacking a second copy of each handler.
        RemoveListener();

        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);

        btn_back.onClick.AddListener(OnBtnBackPageClickHandle);
        btn_confirm.onClick.AddListener(OnBtnConfirmPageClickHandle);

    }
	
	protected override void RemoveListener()
	{
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);

        btn_back.onClick.RemoveListener(OnBtnBackPageClickHandle);
        btn_confirm.onClick.RemoveListener(OnBtnConfirmPageClickHandle);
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

    private void OnBtnBackPageClickHandle()
    {
        UIManager.GetInstance().HideUI(UIName);
    }

    private void OnBtnConfirmPageClickHandle()
    {
        if(selectItem != null)
        {
            // Plan id 1 is not started here. The recruit list takes over and charges its own
            // costs.
            if (selectItem.pDA.id == 1)
            {
				UIManager.GetInstance().ShowUI(RecruitListUI.UIName);
            }
            else
            {
				PlanVO pVO = ConfigManager.GetInstance().GetPlanVO(selectItem.pDA.id);

                // Costs are checked again at click time because money and coin may have changed
                // since the selection enabled the button. They are deducted only when
                // StartPlanning returns a non-null plan.
                if (GameManager.GetInstance().Money >= pVO.costMoney && GameManager.GetInstance().Coin >= pVO.costCoin)
                {
                    PlanData pData = PlanManager.GetInstance().StartPlanning(selectItem.pDA.id);

                    if (pData != null)
                    {
                        GameManager.GetInstance().Money -= pVO.costMoney;
                        GameManager.GetInstance().Coin -= pVO.costCoin;

                        EventData msgData = new EventData("ADD_STORE_TIPS");
                        msgData.SetParameter("tips", "开始" + pVO.name + "……");
                        msgData.Send();
                        msgData.CleanUp();

                        EventManager.GetInstance().Send("START_STPRE_PLANNING");
                    }
                }
            }

			// The list closes whenever an item was selected, whether or not a plan actually
			// started.
			UIManager.GetInstance().HideUI(PlanListUI.UIName);
		}        
    }

    private void InitItem()
    {
        // The plans are copied into a new list so paging works on it. Example: 9 plans give
        // CeilToInt(9 / 4f) = 3 pages, and 0 plans give 0 pages.
        planList = new List<PlanData>(GameManager.GetInstance().GetStorePlanDic().Values);

        totalPage = Mathf.CeilToInt(planList.Count / (float)pageCount);

        SetCurrPage(1);

		//CheckPlanning
		PlanData pData = GameManager.GetInstance().CurrPlanData;

		if(pData == null)
		{
			txt_name.gameObject.SetActive(false);
			txt_time.gameObject.SetActive(false);
            sld.parent.gameObject.SetActive(false);
			txt_tips.gameObject.SetActive(true);
		}
		else
		{
			txt_name.gameObject.SetActive(true);
			txt_time.gameObject.SetActive(true);
            sld.parent.gameObject.SetActive(true);
			txt_tips.gameObject.SetActive(false);

			PlanVO pVO = ConfigManager.GetInstance().GetPlanVO(pData.id);
         
			txt_name.text = pVO.name;

			// leaveTime holds the game time elapsed since the plan started. Example: a start at
			// 100, now at 130 and planTime 120 give an elapsed time of 30, a bar scale of 0.25,
			// and 90 passed to FormatTime3 as the remaining time.
			int leaveTime = GameManager.GetInstance().GameTime - pData.startTime;

			Vector3 scale = sld.transform.localScale;
			scale.x = leaveTime/(float)pData.planTime;
			sld.transform.localScale = scale;

			txt_time.text = DateTimeUtility.FormatTime3(pData.planTime - leaveTime);
		}
    }

    private void SetCurrPage(int p)
    {
        currPage = p;

        // Example: page 2 starts at index 4. With 6 plans, slots 0 and 1 show plans 4 and 5, and
        // slots 2 and 3 are hidden.
        int startIndex = (currPage - 1) * pageCount;

        for (int i = 0; i < pageCount; i++)
        {
			if (planList.Count > i + startIndex)
			{
				itemList[i].ShowUI();
				itemList[i].SetData(planList[i + startIndex]);
				itemList[i].SetNew(planList[i + startIndex].isNew);
			}
			else
			{
				itemList[i].HideUI();
			}
        }

		// With one page or none, the page buttons are hidden and the title drops the page counter.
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

			txt_title.text = "制定计划" + "(" + currPage + "/" + totalPage + ")";
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);

            txt_title.text = "制定计划";
        }

        if (planList.Count > 0)
        {
            // The null call is needed because itemList[0] is the same view on every page. Without
            // it, the equality guard in SetSelectItem would skip refreshing the description and
            // confirm state for the new page's first plan.
            SetSelectItem(null);
            SetSelectItem(itemList[0]);
        }
    }

    private void SetSelectItem(PlanListItemUI item)
    {
        // Selecting the item that is already selected does nothing.
        if(selectItem == item)
        {
            return;
        }

        if(selectItem != null)
        {
            selectItem.SetSelect(false);
        }

        selectItem = item;

		// Confirm starts disabled and is enabled again only if the checks below pass.
		btn_confirm.interactable = false;

        if (selectItem != null)
        {
            selectItem.SetSelect(true);

			PlanVO pVO = ConfigManager.GetInstance().GetPlanVO(selectItem.pDA.id);

			bool canDoing = true;

			// Affordability is checked only when no plan is running and the plan is not id 1, and
			// a cost of zero never blocks. While a plan is running, confirm stays enabled whatever
			// the cost.
			if(GameManager.GetInstance().CurrPlanData == null && selectItem.pDA.id != 1)
			{
				if(pVO.costMoney > 0 && GameManager.GetInstance().Money < pVO.costMoney)
				{
					canDoing = false;
				}
				if(pVO.costCoin > 0 && GameManager.GetInstance().Coin < pVO.costCoin)
				{
					canDoing = false;
				}
			}

			if (canDoing)
			{
				btn_confirm.interactable = true;
			}

			txt_desc.text = pVO.desc;
        }
        else
        {
            btn_confirm.interactable = false;

			txt_desc.text = string.Empty;
        }
    }

    private void AddItemClickListener(PlanListItemUI ui)
    {
        // The lambda captures this view, so a click on any pooled slot selects that slot, whatever
        // plan it currently shows.
        ui.OnClick.AddListener((eData) => {
            SetSelectItem(ui);
        });
    }
}
