/*
 * Lets the player pick a recruitment from the configured list, five to a page, and start it as
 * plan id 1. ShowUI wires the buttons, rebuilds the list from the entries whose condition is 0,
 * and sends PAUSE_GAME. HideUI undoes the wiring, clears the selection and sends PLAY_GAME.
 * Confirming charges the costs, sets the plan's content and duration, closes this list, and plays
 * a conversation; when the conversation completes, it posts the store tip and the
 * START_STPRE_PLANNING event. The selection sets the description and whether the setting button
 * can be clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RecruitListUI: BaseUI
{
    private static RecruitListUI Instance;

    public const string UIName = "RecruitListUI";
    
    private Button btn_nextPage;
    private Button btn_prePage;
    private Button btn_setting;
    private Button btn_back;

    private Text txt_title;
    private Text txt_desc;
    private RectTransform itemCon;
    private Text txt_tip;

    private List<RecruitListItemUI> itemList;
    private List<RecruitListVO> rlVOList;

    private int currPage, totalPage;

    private RecruitListItemUI selectItem;

    /// <summary>
    /// This is also the number of pooled item views built in InitUI. SetCurrPage indexes itemList
    /// by slot below this count.
    /// </summary>
    private int pageCount = 5;

    public RecruitListUI(GameObject _assets)
        :base(_assets)
    {

    }

    public static void ShowRecruitListUI()
    {
        UIManager.GetInstance().ShowUI(UIName, UIManager.GetInstance().PopLayer);
    }
	
	protected override void InitUI()
	{
        base.InitUI();

        btn_nextPage= GetComponentByChild<Button>("btn_nextPage");
        btn_prePage= GetComponentByChild<Button>("btn_prePage");

        RectTransform panel = GetComponentByChild<RectTransform>("panel");

        btn_setting = UIUtility.GetComponentByChild<Button>(panel, "btn_setting");
        txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "itemCon");

        panel = GetComponentByChild<RectTransform>("optionBar");
        btn_back = UIUtility.GetComponentByChild<Button>(panel, "btn_back");
        txt_desc = UIUtility.GetComponentByChild<Text>(panel, "txt_desc");

        panel = GetComponentByChild<RectTransform>("TipsBar");
        txt_tip = UIUtility.GetComponentByChild<Text>(panel, "txt");

        itemList = new List<RecruitListItemUI>();

        RecruitListItemUI item;
        for (int i = 0; i < pageCount; i++)
        {
            item = RecruitListItemUI.GetNewEntity();

            item.SetParent(itemCon);
            item.HideUI();

            itemList.Add(item);

            AddItemClickListener(item);
        }

        Instance = this;
		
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

        SetSelectItem(null);

        EventData eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
	}
	
	protected override void AddListener()
	{
        // Removing first keeps repeated ShowUI calls from stacking duplicate handlers.
        RemoveListener();


        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);

        btn_back.onClick.AddListener(OnBtnBackPageClickHandle);
        // The setting button acts as confirm.
        btn_setting.onClick.AddListener(OnBtnConfirmPageClickHandle);

    }
	
	protected override void RemoveListener()
	{
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);

        btn_back.onClick.RemoveListener(OnBtnBackPageClickHandle);
        btn_setting.onClick.RemoveListener(OnBtnConfirmPageClickHandle);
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
        if (selectItem != null)
        {
            RecruitListVO rlVO = selectItem.rlVO;
            // Costs are checked again at click time. They are deducted only when StartPlanning(1)
            // returns a plan.
            if (GameManager.GetInstance().Money >= rlVO.costMoney && GameManager.GetInstance().Coin >= rlVO.costCoin)
            {
                PlanData pData = PlanManager.GetInstance().StartPlanning(1);

                if (pData != null)
                {
                    GameManager.GetInstance().Money -= rlVO.costMoney;
                    GameManager.GetInstance().Coin -= rlVO.costCoin;

                    // The plan stores the recruit id as text and runs for the recruit's time in
                    // days. Example: a time of 3 gives planTime 3 * GameConst.OneDaySec.
                    pData.content = rlVO.id + string.Empty;
                    pData.planTime = rlVO.time * GameConst.OneDaySec;
                    
                    ConvContentVO testVO = ConfigManager.GetInstance().GetConvContentVO(112);

                    List<string> convList = testVO.GetRandomConvContent();

                    // The placeholders are replaced in a new list, so the list returned by
                    // GetRandomConvContent is not written to.
                    convList = new List<string>(convList);

					for (int i = 0; i < convList.Count; i++)
					{
						// [recruit] becomes the recruit title, and [recruitTime] becomes its day
						// count.
						convList [i] = convList [i].Replace ("[recruit]", rlVO.title);
						convList [i] = convList[i].Replace("[recruitTime]", rlVO.time + string.Empty);
                    }

                    ConversationUI.ShowConversationUI(NoviceManager.GetInstance().noviceNpcDA, convList);
                    // The store tip and the planning event wait until the conversation finishes.
                    // The handler clears all OnComplete listeners, so it runs only once.
                    ConversationUI.OnComplete.AddListener((eData) => {
                        UIManager.GetInstance().HideUI(ConversationUI.UIName);
                        ConversationUI.OnComplete.RemoveAllListener();

                        EventData msgData = new EventData("ADD_STORE_TIPS");
                        msgData.SetParameter("tips", "开始" + rlVO.title + "……");
                        msgData.Send();
                        msgData.CleanUp();

                        EventManager.GetInstance().Send("START_STPRE_PLANNING");
                    });
                }
			}

			// This list closes right after confirm, before the conversation ends, whenever an item
			// was selected, even when nothing could be started.
			UIManager.GetInstance().HideUI(RecruitListUI.UIName);
		}
    }

    private void InitItem()
    {
        rlVOList = new List<RecruitListVO>(ConfigManager.GetInstance().recruitListDic.Values);

        // Only entries with condition 0 are kept. Walking backwards keeps each removal from
        // shifting entries that have not been visited yet.
        for(int i = rlVOList.Count - 1; i >= 0; i--)
        {
            RecruitListVO rlVO = rlVOList[i];

            if(rlVO.condition != 0)
            {
                rlVOList.Remove(rlVO);
            }
        }

        // Example: 7 entries give CeilToInt(7 / 5f) = 2 pages, and page 2 shows entries 5 and 6 in
        // slots 0 and 1.
        totalPage = Mathf.CeilToInt(rlVOList.Count / (float)pageCount);

        SetCurrPage(1);
    }

    private void SetCurrPage(int p)
    {
        currPage = p;

        int startIndex = (currPage - 1) * pageCount;

        for (int i = 0; i < pageCount; i++)
        {
			if (rlVOList.Count > i + startIndex)
			{
				itemList[i].ShowUI();
				itemList[i].SetData(rlVOList[i + startIndex]);
			}
			else
			{
				itemList[i].HideUI();
			}
        }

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

			txt_title.text = "招聘员工" + "(" + currPage + "/" + totalPage + ")";
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);

            txt_title.text = "招聘员工";
        }

        if (rlVOList.Count > 0)
        {
            // Clearing first forces a refresh. itemList[0] is the same view on every page, and
            // SetSelectItem ignores reselecting the current item.
            SetSelectItem(null);
            SetSelectItem(itemList[0]);
        }
    }

    private void SetSelectItem(RecruitListItemUI item)
    {
        if(selectItem == item)
        {
            return;
        }

        if(selectItem != null)
        {
            selectItem.SetSelect(false);
        }

        selectItem = item;

        if (selectItem != null)
        {
            selectItem.SetSelect(true);

            txt_desc.text = selectItem.rlVO.desc;

            // The button is enabled only when both money and coin cover the costs.
            if (GameManager.GetInstance().Money >= selectItem.rlVO.costMoney && GameManager.GetInstance().Coin >= selectItem.rlVO.costCoin)
            {
                btn_setting.interactable = true;
            }
            else
            {
                btn_setting.interactable = false;
            }
        }
        else
        {
            btn_setting.interactable = false;

            txt_desc.text = "--";
        }

        // When the store has no plan data for id 1, the button is disabled whatever the cost.
        PlanData pData = PlanManager.GetInstance().GetStorePlanData(1);

        if (pData == null)
        {
            btn_setting.interactable = false;
        }
    }

    private void AddItemClickListener(RecruitListItemUI ui)
    {
        // Each pooled slot selects itself on click, whatever recruit it currently shows.
        ui.OnClick.AddListener((eData) => {
            SetSelectItem(ui);
        });
    }
}
