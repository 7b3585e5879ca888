/*
 * Shows one supplier: head, name, grade, sold count, relation stars with a progress bar, and a
 * paged list of that supplier's props not yet signed, six slots per page. ShowSupplierUI calls
 * SetData, which loads the player's SupplierData and calls RenderPanel. RenderPanel rebuilds the
 * display and calls SetCurrPage(1), which fills the slots and selects the first one. SetSelectItem
 * then decides whether the order button is usable. The cooperate button runs a processing step and
 * SignSupplierDoneUI, then spends Money and marks the supplier as cooperating. The order button
 * signs the selected prop and spends Coin. Both re-render afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

//供应商
public class SupplierUI : BaseUI
{
	/// <summary>
	/// Set at the end of InitUI; the static ShowSupplierUI and SetPos reach the panel only through
	/// it.
	/// </summary>
	private static SupplierUI Instance;

	public const string UIName = "SupplierUI";
	private Button btn_nextPage;
	private Button btn_prePage;

	private NpcHeadItemUI npcItem;      //头像
	private TalkUI talkUI;              //对话面板

	//右边属性
	private Text txt_name;              //名称
	private Text txt_grade;             //等级
	private Text txt_num;               //当前数量
	private RectTransform sld_num;      //进度条
	private Text txt_relation;          //当前关系
	private RectTransform itemCon;      //物品列表
	private Button btn_order;           //采购
	private Button btn_corp;            //合作
	private Text txt_corpPrice;
    private RectTransform starCon;//进度星星容器
    private Image star;//进度星星
    private RectTransform img_arrow;
	private Text txt_title;

    private List<Image> starList;
	private SupplierVO supplierVO;
	private SupplierData supplierDA;
	private List<SupplierItemUI> itemList;
	/// <summary>
	/// Count of relation thresholds reached, computed in RenderPanel and read by SetCurrPage,
	/// SetSelectItem and CompareProps to decide which props are open.
	/// </summary>
	private int relationLV;
	/// <summary>
	/// The supplier's props minus those already signed, sorted by CompareProps; set to null by
	/// HideUI.
	/// </summary>
	private List<PropsVO> propsList;

	/// <summary>
	/// Both the number of slots built in InitUI and the index step between pages.
	/// </summary>
	private int pageCount = 6;
	private int totalPage;
	/// <summary>
	/// One-based page index.
	/// </summary>
	private int currPage;

	private SupplierItemUI selectItem;

	public SupplierUI(GameObject _assets) : base(_assets)
	{
    }

	public static void ShowSupplierUI(SupplierVO data)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName);
		// Instance must already have been set by InitUI when SetData is reached.
		Instance.SetData(data);
	}

	public static void SetPos(int pos)
	{
		// Only positions 0 to 3 move the arrow; any other value leaves it where it was.
		Instance.SetDialogArrow(pos);
	}

	protected override void InitUI()
	{
		base.InitUI();
		btn_nextPage = GetComponentByChild<Button>("btn_nextPage");
		btn_prePage = GetComponentByChild<Button>("btn_prePage");

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");
        //头像
        RectTransform NPC = UIUtility.GetComponentByChild<RectTransform>(panel, "info");
        RectTransform NPC_Head = UIUtility.GetComponentByChild<RectTransform>(NPC, "NpcHeadItemUI");
        npcItem = NpcHeadItemUI.GetNewEntity();
        npcItem.SetParent(NPC_Head);
        npcItem.transfrom.anchoredPosition = Vector2.zero;
        // RenderPanel hides this talk panel on every render.
        talkUI = new TalkUI(NPC.Find("talk").gameObject);

        //右边属性
        RectTransform stat_name = UIUtility.GetComponentByChild<RectTransform>(NPC, "stat_name");
        txt_name = UIUtility.GetComponentByChild<Text>(stat_name, "txt_name");
        txt_grade = UIUtility.GetComponentByChild<Text>(stat_name, "txt_grade");

        RectTransform stat_num = UIUtility.GetComponentByChild<RectTransform>(NPC, "stat_sellnum");
        txt_num = UIUtility.GetComponentByChild<Text>(stat_num, "txt_num");
        sld_num = UIUtility.GetComponentByChild<RectTransform>(stat_num, "sld_num");
        // sld_num is reassigned to its img_progress child, so the x scale that RenderPanel sets
        // acts as the bar's fill.
        sld_num = UIUtility.GetComponentByChild<RectTransform>(sld_num, "img_progress");

        RectTransform stat_relation = UIUtility.GetComponentByChild<RectTransform>(NPC, "stat_relation");
        txt_relation = UIUtility.GetComponentByChild<Text>(stat_relation, "txt_relation");
        starCon = UIUtility.GetComponentByChild<RectTransform>(stat_relation, "starCon");
        // Template image that RenderPanel clones once per relation threshold; the clones are kept
        // in starList and reused.
        star = UIUtility.GetComponentByChild<Image>(starCon, "stars");

        RectTransform listCon = UIUtility.GetComponentByChild<RectTransform>(panel, "list");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(listCon, "ItemCon");
        btn_order = UIUtility.GetComponentByChild<Button>(panel, "btn_order");
        btn_corp = UIUtility.GetComponentByChild<Button>(panel, "btn_corp");
        txt_corpPrice = UIUtility.GetComponentByChild<Text>(btn_corp.transform, "txt_price");
	    img_arrow = UIUtility.GetComponentByChild<RectTransform>(panel, "img_arrow");

        starList = new List<Image>();

        //商品列表
        itemList = new List<SupplierItemUI>();
        SupplierItemUI itemUI;
        // Builds exactly pageCount slots once. Their click listeners are added here and never
        // removed by RemoveListener, so they stay for the panel's lifetime.
        for (int i = 0; i < pageCount; i++)
        {
            itemUI = SupplierItemUI.GetNewEntity();
            itemUI.SetParent(itemCon);
            itemUI.HideUI();
            itemUI.SetSelect(false);
            AddItemClickListener(itemUI);
            itemList.Add(itemUI);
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
		RemoveListener();
		// Clears the highlight so the next show starts with no selected slot.
		SetSelectItem(null);

        // A panel that closed itself (nothing left to sign) is hidden again by StreetUI on leaving;
        // its list is already gone then.
        if (propsList != null)
            propsList.Clear();
        propsList = null;
        if (supplierDA != null)
        {
            // Clearing newList means the new markers last only until the panel closes.
            supplierDA.newList.Clear();
        }
        supplierDA = null;
        supplierVO = null;
	}

	protected override void AddListener()
	{
		RemoveListener();
		btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
		btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
		btn_corp.onClick.AddListener(OnBtnCorpClickHandle);
		btn_order.onClick.AddListener(OnBtnOrderClickHandle);
	}

	protected override void RemoveListener()
	{
		btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
		btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
		btn_corp.onClick.RemoveListener(OnBtnCorpClickHandle);
		btn_order.onClick.RemoveListener(OnBtnOrderClickHandle);
	}

	//采购商品
	private void OnBtnOrderClickHandle()
	{
		// Hides the panel object directly while the processing step runs; the ShowTipEffUI.OnHide
		// callback turns it back on.
		gameObject.SetActive(false);
        ProcessingUI.ShowProcessingUI("商谈签约商品中...", 3, null);
        ProcessingUI.OnComplete.AddListener((EventData e2) =>
        {
            ProcessingUI.OnComplete.RemoveAllListener();
            //处理中...
            BaseSingle<UIManager>.GetInstance().HideUI("ProcessingUI");

            //签约
            PropsVO pVO = selectItem.pVO;
            StorePropsInfoData pInfo = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(pVO.id);//店铺商品信息
            // Marking the prop signed makes RenderPanel's filter drop it from the list on the next
            // render.
            pInfo.storeCount = 5;
            pInfo.isNew = true;
            pInfo.isSign = true;
            BaseSingle<GameManager>.GetInstance().Coin -= pVO.signCost;

            ShowTipEffUI.ShowNewProps(pVO);
            // ShowTipEffUI drops this listener when it hides. The panel is shown again before
            // RenderPanel, which hides it for good once nothing is left to sign.
            ShowTipEffUI.OnHide.AddListener((EventData e) =>
            {
                gameObject.SetActive(true);
                RenderPanel();
                eventMgr.Send("SIGN_NEW_PROPS");
                eventMgr.Send("REFRESH_MARKET_TIPS");
            });
        });
	}

	//合作
	private void OnBtnCorpClickHandle()
	{
		gameObject.SetActive(false);
        ProcessingUI.ShowProcessingUI("商谈合作中...", 3, null);
        ProcessingUI.OnComplete.AddListener((EventData e2) =>
        {
            ProcessingUI.OnComplete.RemoveAllListener();
            //处理中...
            BaseSingle<UIManager>.GetInstance().HideUI("ProcessingUI");

            // SignSupplierDoneUI plays its own conversation first; OnConfirm fires only when its
            // confirm button is pressed.
            SignSupplierDoneUI.ShowSignSupplierDoneUI(supplierVO);
            SignSupplierDoneUI.OnConfirm.AddListener((EventData e) =>
            {
                SignSupplierDoneUI.OnConfirm.RemoveAllListener();

                // Cooperation is paid in Money, the same currency RenderPanel compares against
                // signCost.
                BaseSingle<GameManager>.GetInstance().Money -= supplierVO.signCost;
                supplierDA.isCorp = true;
                List<PropsVO> tempList = BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(supplierDA.id);
                foreach (PropsVO pVO in tempList)
                {
                    // Only relation-0 props are marked new, because relationLV >= 0 makes them
                    // open as soon as the supplier cooperates.
                    if (pVO.relation == 0)
                    {
                        supplierDA.newList.Add(pVO.id);
                    }
                }
                gameObject.SetActive(true);
                RenderPanel();
                eventMgr.Send("REFRESH_MARKET_TIPS");

            });
        });
	}

	private void OnBtnPrePageClickHandle()
	{
		// Page changes stay within 1 to totalPage.
		if (currPage > 1)
			SetCurrPage(currPage - 1);
	}

	private void OnBtnNextPageClickHandle()
	{
		if (currPage < totalPage)
			SetCurrPage(currPage + 1);
	}

	public void SetData(SupplierVO data)
	{
		supplierVO = data;
		// supplierVO is the supplier's configuration; supplierDA is the player's progress with
		// that supplier, fetched by the same id.
		supplierDA = BaseSingle<GameManager>.GetInstance().GetSupplier(supplierVO.id);
		RenderPanel();
	}

	//渲染自身
	private void RenderPanel()
	{
		GameManager gameMgr = BaseSingle<GameManager>.GetInstance();

		talkUI.HideUI();

		//头像
		npcItem.SetData(supplierVO);
		txt_name.text = supplierVO.name;
		txt_grade.text = supplierVO.level;
		txt_num.text = supplierDA.sellCount + " 件";

		//已合作
		if (supplierDA.isCorp)
		{
			txt_relation.text = "已合作";
			txt_relation.color = Color.green;
            btn_corp.gameObject.SetActive(false);
            btn_order.gameObject.SetActive(true);
		}
		//未合作
		else
		{
			txt_relation.text = "未合作";
			txt_relation.color = Color.gray;
            btn_corp.gameObject.SetActive(true);
			txt_corpPrice.text = supplierVO.signCost + "";
            btn_order.gameObject.SetActive(false);

			//金币多少
			if (gameMgr.Money >= supplierVO.signCost)
			{
				btn_corp.interactable = true;
			}
			else
			{
				btn_corp.interactable = false;
			}
		}

        // Thresholds are consumed in order. For example, relation [10, 20] with sellCount 25
        // lights the first star and leaves 15; 15 < 20 greys the second, so relationLV is 1.
        relationLV = 0;
        int relationNum = supplierDA.sellCount;
        for (int i = 0; i < supplierVO.relation.Count; i++)
        {
            Image image;
            // Stars are cloned from the template only when more thresholds exist than stars
            // already built.
            if (i >= starList.Count)
            {
                image = GameObject.Instantiate(star.gameObject).GetComponent<Image>();
                image.transform.SetParent(starCon);
                image.transform.localScale = Vector3.one;
                image.gameObject.SetActive(true);
                starList.Add(image);
            }
            else
            {
                image = starList[i];
            }
            if (relationNum >= supplierVO.relation[i])
            {
                relationLV++;
                relationNum -= supplierVO.relation[i];
                // A null material shows the star normally; the DefaultGray material loaded from
                // Resources greys it out.
                image.material = null;
            }
            else
            {
                image.material = Resources.Load<Material>("Shader/DefaultGray");
            }
        }
        Vector3 scale = sld_num.localScale;
        // The bar shows progress toward the first unreached threshold; in the example above that
        // is 15 / 20 = 0.75. When every threshold is reached, the bar is full.
        if (relationLV < supplierVO.relation.Count)
            scale.x = relationNum * 1.0f / supplierVO.relation[relationLV];
        else
            scale.x = 1.0f;
        sld_num.localScale = scale;

		propsList = BaseSingle<ConfigManager>.GetInstance().GetPropsWithSupplier(supplierVO.id);
        //过滤已签约的商品
        for (int i = propsList.Count - 1; i >= 0; i--)
        {
            PropsVO pVO = propsList[i];
            StorePropsInfoData sDA = gameMgr.GetStorePropsInfoData(pVO.id);
            if (sDA.isSign)
            {
                propsList.Remove(pVO);
            }
        }

        //无需谈判内容
        if (propsList.Count <= 0)
        {
            ConversationUI.ShowConversationUI(supplierVO, 135);
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
            ConversationUI.OnComplete.AddListener((EventData e) =>
            {
                BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                ConversationUI.OnComplete.RemoveAllListener();
            });
            return;
        }

		propsList.Sort(CompareProps);

		// For example, 7 props and 6 slots give ceil(1.17) = 2 pages.
		totalPage = Mathf.CeilToInt(propsList.Count * 1.0f / itemList.Count);
		SetCurrPage(1);
	}

	//设置当前页
	private void SetCurrPage(int p)
	{
		currPage = p;

		// Page 2 starts at index 6, so its slots show entries 6 to 11.
		int sIndex = (currPage - 1) * pageCount;
        List<int> UnlockPropsList = BaseSingle<GameManager>.GetInstance().GetFairUnlockPropsList();

		PropsVO pVO;
		bool isOpen;
		for (int i = 0; i < pageCount; i++)
		{
			if (propsList.Count > i + sIndex)
			{
				pVO = propsList[i + sIndex];
				itemList[i].ShowUI();

                // Props with relation below 10 open by cooperation plus relation level. Those with
                // 10 or more open only if their id is in the fair unlock list. CompareProps and
                // SetSelectItem use the same rule.
                if (pVO.relation < 10)
                {
                    if (supplierDA.isCorp && relationLV >= pVO.relation)
                        isOpen = true;
                    else
                        isOpen = false;
                }
                else
                {
                    if (UnlockPropsList.IndexOf(pVO.id) == -1)
                        isOpen = false;
                    else
                        isOpen = true;
                }

				itemList[i].SetData(pVO, isOpen);
				// A prop shows the new marker while its id is in the supplier's newList.
				itemList[i].SetNew(supplierDA.newList.IndexOf(pVO.id) != -1 && true);
			}
			else
			{
				itemList[i].HideUI();
			}
		}

		//页数
		if (totalPage > 1)
		{
			btn_prePage.gameObject.SetActive(true);
			btn_nextPage.gameObject.SetActive(true);
			btn_prePage.interactable = true;
			btn_nextPage.interactable = true;
			if (currPage <= 1)
				btn_prePage.interactable = false;
			if (currPage >= totalPage)
				btn_nextPage.interactable = false;
			txt_title.text = "采购商品(" + currPage + "/" + totalPage + ")";
		}
		else
		{
			btn_prePage.gameObject.SetActive(false);
			btn_nextPage.gameObject.SetActive(false);
			txt_title.text = "采购商品";
		}

		//物品选择
		if (propsList.Count > 0)
			SetSelectItem(itemList[0]);
		else
			SetSelectItem(null);
	}

	//物品事件响应
	private void AddItemClickListener(SupplierItemUI ui)
	{
		ui.OnClick.AddListener((EventData e) =>
		{
			// Clicks on the current slot or on a locked slot are ignored.
			if (selectItem == ui)
				return;

			if (!ui.isOpen)
				return;

			SetSelectItem(ui);
		});
	}

	private void SetSelectItem(SupplierItemUI item)
	{
		// The previous slot's highlight is cleared before the new selection is applied.
		if (selectItem != null)
			selectItem.SetSelect(false);

		selectItem = item;

		if (selectItem != null)
		{
			// A locked selection gets no highlight and disables ordering. When the supplier is not
			// cooperating, btn_order is left alone because RenderPanel has hidden it.
			if (!selectItem.isOpen)//未开放
			{
                btn_order.interactable = false;
			}
			else
			{
				selectItem.SetSelect(true);

				if (supplierDA.isCorp)//签约
				{
                    if (selectItem.pVO.relation < 10)
                    {
                        // Ordering a relation-tier prop needs both enough relation level and
                        // enough Coin for its signCost.
                        if (relationLV >= selectItem.pVO.relation &&
                            BaseSingle<GameManager>.GetInstance().Coin >= selectItem.pVO.signCost)
                            btn_order.interactable = true;
                        else
                            btn_order.interactable = false;
                    }
                    else
                    {
                        List<int> UnlockPropsList = BaseSingle<GameManager>.GetInstance().GetFairUnlockPropsList();
                        if (UnlockPropsList.IndexOf(selectItem.pVO.id) == -1)
                            btn_order.interactable = false;
                        else
                            btn_order.interactable = true;
                    }
				}
			}
		}
	}

	private void CleanItem()
	{
		foreach (SupplierItemUI ui in itemList)
		{
			ui.HideUI();
		}
    }

	//设置箭头的方向
	public void SetDialogArrow(int pos)
	{
		// Each case places the arrow at a fixed x with y -10.
		switch (pos)
		{
			case 0:
				(img_arrow.transform as RectTransform).anchoredPosition = new Vector2(-219, -10);
				break;
			case 1:
				(img_arrow.transform as RectTransform).anchoredPosition = new Vector2(-90, -10);
				break;
			case 2:
				(img_arrow.transform as RectTransform).anchoredPosition = new Vector2(65, -10);
				break;
			case 3:
				(img_arrow.transform as RectTransform).anchoredPosition = new Vector2(200, -10);
				break;
		}
	}

	//排序
	private int CompareProps(PropsVO x, PropsVO y)
	{
		// Null entries sort before any prop.
		if (x == null)
		{
			if (y == null)
				return 0;
			else
				return -1;
		}
		else
		{
			if (y == null)
				return 1;
		}

		// Open props get -1 and locked ones get 1, so open props come first. Ties then put
		// relation below 10 ahead of 10 or more, then order by ascending id. For example, both
		// open with relation 3 and 12 sort the relation-3 prop first.
		List<int> UnlockPropsList = BaseSingle<GameManager>.GetInstance().GetFairUnlockPropsList();
		float xNum = 0, yNum = 0;

		//已解锁
		if (x.relation < 10)
		{
			if (supplierDA.isCorp && relationLV >= x.relation)
				xNum = -1;
			else
				xNum = 1;
		}
		else
		{
			//未解锁
			if (UnlockPropsList.IndexOf(x.id) == -1)
				xNum = 1;
			else
				xNum = -1;
		}

		if (y.relation < 10)
		{
            if (supplierDA.isCorp && relationLV >= y.relation)
				yNum = -1;
			else
				yNum = 1;
		}
		else
		{
			//未解锁
			if (UnlockPropsList.IndexOf(y.id) == -1)
				yNum = 1;
			else
				yNum = -1;
		}

		if (xNum == yNum)
		{
            if (x.relation < 10)
                xNum = -1;
            else
                xNum = 1;

            if (y.relation < 10)
                yNum = -1;
            else
                yNum = 1;
		}

        if (xNum == yNum)
        {
            xNum = x.id;
            yNum = y.id;
        }

		// Ids are compared as floats once both earlier keys tie.
		return xNum.CompareTo(yNum);
	}
}
