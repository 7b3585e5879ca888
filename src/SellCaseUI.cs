/*
 * Lists the player's stored cases that still have stock, five per page, and lets the player sell
 * the selected one for money. ShowSellCaseUI opens the panel on the pop layer, then InitData
 * copies the stored-case data from GameManager, drops entries with nothing left and shows page 1.
 * If nothing remains, the NPC's conversation 134 is shown instead and this panel hides. Every page
 * reuses the same five SellCaseItemUI slots built in InitUI, and SetCurrPage refills them and
 * selects the first slot, which also shows a BuyCaseTipsUI for it. Selling one unit adds the
 * discounted price to GameManager.Money, decrements storeCount, then rebuilds the paging around
 * the possibly shortened list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SellCaseUI : BaseUI
{
    /// <summary>
    /// Assigned in InitUI; the static helpers reach the panel only through it.
    /// </summary>
    static SellCaseUI Instance;
    public const string UIName = "SellCaseUI";

    Button btn_nextPage;
    Button btn_prePage;
    RectTransform itemCon;

    Button btn_sell;
    RectTransform img_arrow;

    BuyCaseTipsUI tipUI;
    List<SellCaseItemUI> itemList;

    List<StoreCaseInfoData> dataList;
    /// <summary>
    /// Slots per page. InitUI builds exactly this many item slots and SetCurrPage indexes itemList
    /// up to it, so it must not change after InitUI.
    /// </summary>
    int pageCount = 5;
    int totalPage;
    /// <summary>
    /// 1-based page index.
    /// </summary>
    int currPage;
    SellCaseItemUI selectItem;
    SceneNpcVO npcVO;

    public SellCaseUI(GameObject _assets) : base(_assets) { }

    public static void ShowSellCaseUI(SceneNpcVO npcVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.InitData(npcVO);
    }

    public static void SetPos(int pos)
    {
        Instance.SetDialogArrow(pos);
    }

    protected override void InitUI()
    {
        base.InitUI();

        this.btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
        this.btn_prePage = GetComponentByChild<Button>("btn_prePage");

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        this.itemCon = UIUtility.GetComponentByChild<RectTransform>(panel, "itemCon");

        this.btn_sell = UIUtility.GetComponentByChild<Button>(panel, "btn_sell");

        this.img_arrow = UIUtility.GetComponentByChild<RectTransform>(panel, "img_arrow");

        this.tipUI = BuyCaseTipsUI.GetNewEntity();
        this.tipUI.SetParent(this.transfrom);
        this.tipUI.transfrom.anchoredPosition = new Vector2(-61, 407);
        this.tipUI.transfrom.localScale = Vector3.one;

        this.itemList = new List<SellCaseItemUI>();
        for (int i = 0; i < pageCount; i++)
        {
            SellCaseItemUI tmp = SellCaseItemUI.GetNewEntity();
            tmp.SetParent(this.itemCon);
            this.itemList.Add(tmp);

            AddItemClickListener(tmp);
        }

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        this.tipUI.HideUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();


        this.npcVO = null;
    }

    protected override void AddListener()
    {  
        RemoveListener();
        this.btn_sell.onClick.AddListener(OnBtnSellClickHandle);
        this.btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        this.btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener()
    {
        this.btn_sell.onClick.RemoveListener(OnBtnSellClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        this.btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    private void OnBtnSellClickHandle()
    {
        if (this.selectItem != null)
        {
            // Keeps the selected slot object so it can be reselected after the page is rebuilt.
            SellCaseItemUI tmp = this.selectItem;
            StoreCaseInfoData sciDA = this.selectItem.sciDA;
            if (sciDA.RemainCount > 0)
            {
                // Sale value is price times the factor, truncated toward zero: price 150 with a
                // factor of 0.5 gives 75.
                int value = (int)(sciDA.cVO.price * GameFormulaUtility.Get设施倒卖折扣());
                BaseSingle<GameManager>.GetInstance().Money += value;

                sciDA.storeCount--;

                GameObject go = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ani_sellcase"));
                go.transform.SetParent(UITools.BlackScreenLayer, false);
                RectTransform panel = UIUtility.GetComponentByChild<RectTransform>(go.transform,"bg");
                Text txt_money = UIUtility.GetComponentByChild<Text>(UIUtility.GetComponentByChild<RectTransform>(panel,"txt_content"), "txt_money");
                txt_money.text = value + string.Empty;
                // The popup showing the amount destroys itself after 1.5 s.
                GameObject.Destroy(go, 1.5f);
            }

            // Checked again after the sale, so an entry that has just run out leaves the list and
            // its slot is not reselected.
            if (sciDA.RemainCount <= 0)
            {
                this.dataList.Remove(sciDA);
                tmp = null;
            }

            // With nothing left to sell, conversation 134 replaces this panel. Its completion
            // listener hides the conversation and clears every OnComplete listener.
            if (this.dataList.Count <= 0)
            {
              
                ConversationUI.ShowConversationUI(this.npcVO, 134);

                ConversationUI.OnComplete.AddListener((arg) =>
                {
                    BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);
                    ConversationUI.OnComplete.RemoveAllListener();
                });

                BaseSingle<UIManager>.GetInstance().HideUI(UIName);
                return;
            }

            // Selling the last unit of an entry can shrink the page count by one: 6 entries on
            // page 2 become 5, totalPage = ceil(5/5) = 1, so currPage drops from 2 to 1.
            this.totalPage = Mathf.CeilToInt((float)this.dataList.Count / this.pageCount);

            if (this.currPage > this.totalPage)
            {
                this.currPage--;
            }

            if (this.currPage < 1)
            {
                this.currPage = 1;
            }

            SetCurrPage(this.currPage);

            // SetCurrPage has just selected slot 0; this moves the selection back to the same slot
            // object, which now shows whichever entry sits at that position.
            if (tmp != null)
            {
                SetSelectItem(tmp);
            }
        }
    }

    private void OnBtnPrePageClickHandle()
    {
        // SetCurrPage also disables the buttons at either end; these guards keep the page within
        // 1..totalPage regardless.
        if (this.currPage > 1)
        {
            SetCurrPage(this.currPage - 1);
        }
    }

    private void OnBtnNextPageClickHandle()
    {
        if (this.currPage < this.totalPage)
        {
            SetCurrPage(this.currPage + 1);
        }
    }

    public void InitData(SceneNpcVO _npcVO)
    {
        this.npcVO = _npcVO;
        // The dictionary's values are copied into a new list, so removals here leave the
        // dictionary itself untouched.
        this.dataList = new List<StoreCaseInfoData>(BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoDic().Values);
        // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            StoreCaseInfoData sviDA = this.dataList[i];
            if (sviDA.RemainCount <= 0)
            {
                this.dataList.RemoveAt(i);
            }
        }


        // Hides this panel right after it was opened and returns before paging is set, so
        // totalPage and the slots keep their earlier values.
        if (this.dataList.Count <= 0)
        {         
            ConversationUI.ShowConversationUI(this.npcVO, 134);         
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);

            ConversationUI.OnComplete.AddListener((arg) =>
            {
                BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);
                ConversationUI.OnComplete.RemoveAllListener();
            });
            return;
        }

        this.totalPage = Mathf.CeilToInt((float)this.dataList.Count / this.pageCount);
        SetCurrPage(1);
    }

    private void SetCurrPage(int p)
    {
        this.currPage = p;
        // Page p covers indices (p-1)*5 to (p-1)*5+4. With 7 entries, page 2 fills slots 0 and 1
        // from indices 5 and 6 and hides slots 2 to 4.
        int firstIndex = (currPage - 1) * this.pageCount;
        for (int i = 0; i < this.pageCount; i++)
        {
            if (dataList.Count > i + firstIndex)
            {
                StoreCaseInfoData dataDA = this.dataList[i + firstIndex];
                this.itemList[i].ShowUI();
                this.itemList[i].SetData(dataDA);
            }
            else
            {
                this.itemList[i].HideUI();
            }
        }

        // Page buttons appear only when there is more than one page, and are disabled at either
        // end.
        if (this.totalPage > 1)
        {
            this.btn_prePage.gameObject.SetActive(true);
            this.btn_nextPage.gameObject.SetActive(true);
  
            this.btn_prePage.interactable = true;
            this.btn_nextPage.interactable = true;
            if (this.currPage <= 1)
            {
                this.btn_prePage.interactable = false;
            }

            if (this.currPage >= this.totalPage)
            {
                this.btn_nextPage.interactable = false;
            }
        }
        else
        {
            this.btn_prePage.gameObject.SetActive(false);
            this.btn_nextPage.gameObject.SetActive(false);
        }
        
        // Clearing first defeats the same-item early return in SetSelectItem, so slot 0 is
        // selected again and the tip refreshed with the new page's data even when slot 0 was
        // already selected.
        SetSelectItem(null);
        if (this.dataList.Count > 0)
        {
            this.SetSelectItem(this.itemList[0]);
        }
    }

    private void SetSelectItem(SellCaseItemUI item)
    {
        // Reselecting the current item does nothing, and the tip is not refreshed.
        if (this.selectItem == item)
        {
            return;
        }

        this.tipUI.HideUI();

        if (this.selectItem != null)
        {
            this.selectItem.SetSelect(false);
        }

        this.selectItem = item;
        if (this.selectItem != null)
        {
            this.selectItem.SetSelect(true);

            // The tip panel shows only while an item is selected, filled from that item's case
            // data.
            this.tipUI.ShowUI();
            this.tipUI.SetData(this.selectItem.sciDA.cVO);
        }
    }

    private void AddItemClickListener(SellCaseItemUI ui)
    {
        // Each lambda captures its own slot, so a click selects the slot that fired it.
        ui.OnClick.AddListener((arg) =>
        {
            SetSelectItem(ui);
        });
    }

    public void SetDialogArrow(int pos)
    {
        // Positions 0 to 3 set fixed x offsets for the arrow; any other value leaves it where it
        // was.
        switch (pos)
        {
            case 0:
                this.img_arrow.anchoredPosition = new Vector2(-219, -10);
                break;
            case 1:
                this.img_arrow.anchoredPosition = new Vector2(-90, -10);
                break;
            case 2:
                this.img_arrow.anchoredPosition = new Vector2(65, -10);
                break;
            case 3:
                this.img_arrow.anchoredPosition = new Vector2(200, -10);
                break;
        }

    }
}
