/*
 * Lists the configured prop combos whose member list contains a given prop id, five to a page, in
 * a pool of item views built once. Callers go through the static ShowPropsComboDicUI, which shows
 * the UI on the pop layer and then fills it through the static Instance that InitUI records.
 * Paging only redraws the pooled views. Listeners on OnHide are called once when the UI hides and
 * are then all removed, so each showing needs fresh subscriptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropsComboDicUI : BaseUI
{
    /// <summary>
    /// Set at the end of InitUI. ShowPropsComboDicUI reaches RenderPanel through it, so InitUI must
    /// have run before that call.
    /// </summary>
    private static PropsComboDicUI Instance;

    private static EventDispatcher<EventData> onHideDispatcher;

    /// <summary>
    /// UI名称
    /// </summary>
    public const string UIName = "PropsComboDicUI";

    private Button btn_nextPage;
    private Button btn_prePage;

    private Text txt_page;
    private Text txt_title;

    private Button btn_back;

    private RectTransform itemCon;

    private GameObject optionBar;
    private Text txt_tips;

    private List<PropsComboDicItemUI> itemList;
    private List<PropsComboVO> comboList;

    private int currPage, totalPage;

    private int pageCount = 5;


    public PropsComboDicUI(GameObject _assets)
        : base(_assets)
    {

    }

    public static void ShowPropsComboDicUI(int pID)
    {
        UIManager.GetInstance().ShowUI(UIName, UIManager.GetInstance().PopLayer);

        // This class's ShowUI does not fill the list. The contents come from this call, for the
        // given prop id.
        Instance.RenderPanel(pID); 
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            // The dispatcher is created on first access, so HideUI skips dispatching when nobody
            // has subscribed.
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }

            return onHideDispatcher;
        }
    }
	
	protected override void InitUI()
	{
		base.InitUI();

        optionBar = transfrom.Find("optionBar").gameObject;
        btn_back = UIUtility.GetComponentByChild<Button>(optionBar.transform, "btn_back");
		
		RectTransform panel = GetComponentByChild<RectTransform>("panel");

		btn_nextPage = UIUtility.GetComponentByChild<Button>(panel, "btn_nextPage");
		btn_prePage = UIUtility.GetComponentByChild<Button>(panel, "btn_prePage");
		
		txt_page = UIUtility.GetComponentByChild<Text>(panel, "txt_page");
		txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");
		
		itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "itemCon");
		
		txt_tips = UIUtility.GetComponentByChild<Text>(panel, "txt_tips");

        itemList = new List<PropsComboDicItemUI>();

        PropsComboDicItemUI item;
        for (int i = 0; i < pageCount; i++)
        {
            item = PropsComboDicItemUI.GetNewEntity();

            item.SetParent(itemCon);
            item.HideUI();

            itemList.Add(item);
        }

        Instance = this;
		
	}
	
	public override void ShowUI()
	{
        base.ShowUI();

        AddListener();
	}
	
	public override void HideUI()
	{
        base.HideUI();

        if (onHideDispatcher != null)
        {
            // Listeners receive a null event argument and then all of them are removed, so each
            // subscription lasts one showing.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
	}
	
	protected override void AddListener()
	{
        RemoveListener();

        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        // The back button only hides this UI.
        btn_back.onClick.AddListener(OnBtnConfirmClickHandle);
	}
	
	protected override void RemoveListener()
	{
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_back.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        UIManager.GetInstance().HideUI(UIName);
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

    public void RenderPanel(int pID)
    {
        comboList = new List<PropsComboVO>(ConfigManager.GetInstance().propsComboDic.Values);

        // Walking backwards lets RemoveAt drop combos that do not contain the id without skipping
        // the element that shifts into the freed index.
        for (int i = comboList.Count - 1; i >= 0; i--)
        {
            if (comboList[i].comboIDList.IndexOf(pID) == -1)
            {
                comboList.RemoveAt(i);
            }
        }

        // The tip text shows only when no combo contains the prop.
        if(comboList.Count > 0)
        {
            txt_tips.gameObject.SetActive(false);
        }
        else
        {
            txt_tips.gameObject.SetActive(true);
        }

        // Example: 12 matching combos give CeilToInt(12 / 5f) = 3 pages, and 0 combos give 0
        // pages.
        totalPage = Mathf.CeilToInt(comboList.Count / (float)pageCount);

        SetCurrPage(1);
    }

    private void SetCurrPage(int p)
    {
        currPage = p;

        // Example: on page 3 of 12 combos, startIndex is 10. Slots 0 and 1 show combos 10 and 11,
        // and slots 2 to 4 are hidden.
        int startIndex = (currPage - 1) * pageCount;

        PropsComboVO pcVO;
        for (int i = 0; i < pageCount; i++)
        {
            if (comboList.Count > i + startIndex)
            {
                pcVO = comboList[i + startIndex];
          
                itemList[i].ShowUI();
                itemList[i].SetData(pcVO);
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

            // Rich text colors the current page number green.
            txt_page.text = "<color=#00ff00>" + currPage + "</color>" + "/" + totalPage;
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);

            txt_page.text = string.Empty;
        }

        txt_title.text = "组合列表";
    }
}
