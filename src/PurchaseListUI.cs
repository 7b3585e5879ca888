/*
 * Builds the daily purchase list panel. Items flagged isSign are grouped by the floor they sell
 * on, or under -1 when not on sale, and shown eight per page. Totals for cost, remaining money and
 * storage are recomputed whenever an item row reports a change. ShowUI runs InitData, which
 * regroups the data, builds floor buttons and calls RefreshCost, then AddListener, then
 * RenderPanel, which picks the list for the current mode and floor and fills the page through
 * SetCurrPage. Mode 1 shows on-sale items of the selected floor and mode 2 shows the -1 group. The
 * game is paused while the panel is open and resumed when it hides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseListUI : BaseUI
{
	public const string UIName = "PurchaseListUI";

	/// <summary>
	/// Created lazily by OnHide; HideUI fires it with null and then drops every listener, so
	/// subscribers must register again for each opening.
	/// </summary>
	private static EventDispatcher<EventData> onHideDispatcher;
	private Button btn_onsale;
	private Button btn_unsale;
	private GameObject floorCon;
	private Button btn_selectfloorItem;
	private List<Button> floorBtnList;

	private Button btn_nextPage;
	private Button btn_prePage;
	private Button btn_confirm;
	private Text txt_title;
	private Text txt_totalcost;
	private Text txt_remain;
	private Text txt_storageCount;
	private RectTransform itemCon;
	/// <summary>
	/// Maps a floor index to the items on sale there, with key -1 holding items not on sale;
	/// InitData clears these lists rather than removing them, so existing keys stay.
	/// </summary>
	private Dictionary<int, List<StorePropsInfoData>> dataDic;
	private List<PurchaseListItemUI> itemList;
	private List<StorePropsInfoData> dataList;
	/// <summary>
	/// 1 lists on-sale items of currFloorIndex and 2 lists the -1 group; SetMode keeps the tab
	/// highlight and the floor bar in step with it.
	/// </summary>
	private int currMode;
	private int totalPage;
	private int currPage;
	/// <summary>
	/// Storage total from the last RefreshCost; SetCurrPage reads it to flag rows, so it is only as
	/// current as that call.
	/// </summary>
	private int currStoreCount;
	private int currFloorIndex;
	/// <summary>
	/// Rows per page; InitUI creates exactly this many item rows and reuses them for every page.
	/// </summary>
	private int pageCount = 8;

	public static EventDispatcher<EventData> OnHide {
		get {
			if (onHideDispatcher == null) {
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}

	public PurchaseListUI(GameObject _assets) : base (_assets)
	{
	}
  
	protected override void InitUI()
	{
    base.InitUI ();
    RectTransform panel = base.GetComponentByChild<RectTransform>("panel");

		RectTransform headInfo = panel.GetComponentByChild<RectTransform>("headInfo");
		#region 头部按钮
    this.btn_onsale = headInfo.GetComponentByChild<Button>("btn_onsale");
    this.btn_unsale = headInfo.GetComponentByChild<Button>("btn_unsale");
		
		floorCon = headInfo.GetComponentByChild<RectTransform>("floorCon").gameObject;
		// Hidden template that InitData clones once for each floor.
		btn_selectfloorItem = floorCon.transform.GetComponentByChild<Button>("btn_selectfloorItem");
		btn_selectfloorItem.gameObject.SetActive(false);
		#endregion
		//操作按钮
		this.btn_nextPage = panel.GetComponentByChild<Button>("btn_nextPage");
		this.btn_prePage = panel.GetComponentByChild<Button>("btn_prePage");
		this.btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
		//数据显示
		this.txt_title = panel.GetComponentByChild<Text>("txt_title");
		this.txt_totalcost = panel.GetComponentByChild<Text>("txt_totalcost");
		this.txt_remain = panel.GetComponentByChild<Text>("txt_remain");
		this.txt_storageCount = panel.GetComponentByChild<Text>("txt_storageCount");
		//单品
		this.itemCon = panel.GetComponentByChild<RectTransform>("itemCon");

		this.itemList = new List<PurchaseListItemUI>();
		// Each row's OnChange recomputes the totals, so editing a purchase count updates cost,
		// remaining money and storage at once.
		for (int i = 0; i < this.pageCount; i++) {
			PurchaseListItemUI item = PurchaseListItemUI.GetNewEntity();
      item.SetParent(this.itemCon);
			this.itemList.Add(item);
			item.OnChange.AddListener((EventData e) => {
				this.RefreshCost();
			});
		}
		
		this.dataDic = new Dictionary<int, List<StorePropsInfoData>>();
    this.floorBtnList = new List<Button>();
	}

	public override void ShowUI()
	{
		base.ShowUI();
		
		// InitData must run before AddListener so the floor buttons it creates get click handlers,
		// and before RenderPanel so currMode and currFloorIndex are set.
		this.InitData();
		this.AddListener();
		this.RenderPanel();

    // Sends PAUSE_GAME while the panel is open; HideUI sends PLAY_GAME with the same ui parameter.
    EventData eda = new EventData("PAUSE_GAME");
    eda.SetParameter("ui", this);
    eda.Send();
    eda.CleanUp();
	}

	public override void HideUI()
	{
		base.HideUI();
		
		this.RemoveListener();
		
		//派发自定义消息
		if (onHideDispatcher != null) {
			onHideDispatcher.Dispatcher(null);
			onHideDispatcher.RemoveAllListener();
		}

    EventData eda = new EventData("PLAY_GAME");
    eda.SetParameter("ui", this);
    eda.Send();
    eda.CleanUp();
	}

	protected override void AddListener()
	{
    // Clearing first keeps repeated ShowUI calls from stacking duplicate handlers.
    this.RemoveListener();

		this.btn_confirm.onClick.AddListener(this.OnBtnConfirmClickHandle);
		this.btn_nextPage.onClick.AddListener(this.OnBtnNextPageClickHandle);
		this.btn_prePage.onClick.AddListener(this.OnBtnPrePageClickHandle);
		this.btn_onsale.onClick.AddListener(this.OnBtnOnsaleClickHandle);
		this.btn_unsale.onClick.AddListener(this.OnBtnUnSaleClickHandle);
		
		foreach (Button b in this.floorBtnList) {
			AddBtnListener(b);
		}
	}
	
	protected override void RemoveListener()
	{
    this.btn_confirm.onClick.RemoveListener(this.OnBtnConfirmClickHandle);
    this.btn_nextPage.onClick.RemoveListener(this.OnBtnNextPageClickHandle);
    this.btn_prePage.onClick.RemoveListener(this.OnBtnPrePageClickHandle);
    this.btn_onsale.onClick.RemoveListener(this.OnBtnOnsaleClickHandle);
    this.btn_unsale.onClick.RemoveListener(this.OnBtnUnSaleClickHandle);
		
		foreach (Button b in this.floorBtnList) {
			// Floor buttons hold lambdas from AddBtnListener, which cannot be removed one by one,
			// so all their listeners are cleared.
			b.onClick.RemoveAllListeners();
		}
	}

	private void OnBtnOnsaleClickHandle()
	{
		if (this.currMode != 1) {
			this.SetMode(1);
			this.RenderPanel();
		}
	}
	
	private void OnBtnUnSaleClickHandle()
	{
		if (this.currMode != 2) {
			this.SetMode(2);
			this.RenderPanel();
		}
	}

	private void AddBtnListener(Button b)
	{
		b.onClick.AddListener(()=>{
			// The button name holds the zero-based floor index set in InitData, e.g. name "2"
			// selects floor 2 although its label reads 3.
			SetFloorIndex(int.Parse(b.name));
			this.RenderPanel();
		});
	}

	private void OnBtnConfirmClickHandle()
	{
		// Confirm only closes the panel; RefreshCost disables it when money or storage would be
		// exceeded.
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
	}

	private void OnBtnPrePageClickHandle()
	{
		if (this.currPage > 1) {
			this.SetCurrPage(this.currPage - 1);
		}
	}

	private void OnBtnNextPageClickHandle()
	{
		if (this.currPage < this.totalPage) {
			this.SetCurrPage(this.currPage + 1);
		}
	}
	
	//================================================================================
	//MARK - 数据相关
	//================================================================================
	
	private void InitData()
	{
		List<StorePropsInfoData> ls = new List<StorePropsInfoData>(BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic().Values);
		
		// Lists are emptied rather than discarded, so each reload starts from empty groups under
		// the same keys.
		foreach (List<StorePropsInfoData> a in this.dataDic.Values) {
			a.Clear();
		}
		
		foreach (StorePropsInfoData spiDA in ls) {
			// On-sale items go under their SellFloorIndex and the rest under -1.
			if (spiDA.isSign) {
				//分组
				if (spiDA.IsOnSell) {
					AddDataDicItem(spiDA.SellFloorIndex, spiDA);
				} else {
					AddDataDicItem(-1, spiDA);
				}
			}
		}
		
		#region 楼层按钮
		List<StoreFloorEntityData> sfedAlist = BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList();
		Button b;
		int length = floorBtnList.Count;
		int currLength = 0;
		// Existing buttons are reused by position and a new one is cloned only when floors
		// outnumber buttons, e.g. 3 buttons and 5 floors clones two.
		for (int i = 0; i < sfedAlist.Count; i++) {
			if (i >= length) {
				b = GameObject.Instantiate(btn_selectfloorItem.gameObject).GetComponent<Button>();
        b.transform.SetParent(floorCon.transform);
        b.name = sfedAlist[i].floorIndex + "";
        b.transform.GetComponentByChild<Text>("Text").text = (sfedAlist[i].floorIndex+1) + "";
        b.gameObject.SetActive(true);
        floorBtnList.Add(b);
			} else {
				floorBtnList[i].gameObject.SetActive(true);
			}
			currLength++;
		}
		
		// Buttons beyond the current floor count are hidden, not destroyed, so a later call can
		// reuse them.
		for (int i = currLength; i < length; i++) {
			floorBtnList[i].gameObject.SetActive(false);
		}
		#endregion
		
		// Each opening resets to the on-sale tab and the first floor.
		this.SetMode(1);
		this.SetFloorIndex(0);
		
		this.RefreshCost();
	}
	
	private void AddDataDicItem(int index, StorePropsInfoData spiDA)
	{
		List<StorePropsInfoData> ls = this.GetDataList(index);
		
		ls.Add(spiDA);
	}
	
	private List<StorePropsInfoData> GetDataList(int index)
	{
		List<StorePropsInfoData> ls;
		
		// An unseen key gets a new empty list stored under it, so callers never receive null.
		if (!this.dataDic.TryGetValue(index, out ls)) {
			ls = new List<StorePropsInfoData>();
			this.dataDic.Add(index, ls);
		}
		return ls;
	}
	
	//================================================================================
	//MARK - 显示相关
	//================================================================================
	
	private void RenderPanel()
	{
		//显示
		if (this.currMode == 1) {
			this.dataList = this.GetDataList(this.currFloorIndex);
		} else {
			this.dataList = this.GetDataList(-1);
		}
		
		// 17 items gives ceil(17/8) = 3 pages; an empty group gives 0 pages, and SetCurrPage(1)
		// then hides every row and both page buttons.
		this.totalPage = Mathf.CeilToInt((float)this.dataList.Count / (float)this.pageCount );
		
		this.SetCurrPage(1);
	}

	//MARK - 切换模式
	private void SetMode(int index)
	{
		this.currMode = index;
		
		if (this.currMode == 1) {
      this.btn_onsale.transform.Find("select").gameObject.SetActive(true);
      this.btn_unsale.transform.Find("select").gameObject.SetActive(false);
			this.floorCon.SetActive(true);
		} else {
      this.btn_onsale.transform.Find("select").gameObject.SetActive(false);
      this.btn_unsale.transform.Find("select").gameObject.SetActive(true);
			this.floorCon.SetActive(false);
		}
	}
	
	//MARK - 切换楼层
	private void SetFloorIndex(int index)
	{
		string sIndex = index +"";
		foreach (Button b in floorBtnList) {
			if (b.name == sIndex) {
				b.transform.Find("select").gameObject.SetActive(true);
			} else {
				b.transform.Find("select").gameObject.SetActive(false);
			}
		}
		this.currFloorIndex = index;
	}

	private void SetCurrPage(int p)
	{
		this.currPage = p;
		
		// Index of the first item on the page: page 2 starts at item 8 and shows items 8 to 15.
		int si = (this.currPage - 1) * this.pageCount;
		
		StorePropsInfoData spiDA;
		
		int stopProvide = -1;
		bool isStop = false;
		
		NewsEffectData effectDA = BaseSingle<NewsManager>.GetInstance().GetEffectData();
		// For an effect of type 供应商停供, its value is the supplier id; supply counts as stopped once
		// game time reaches effectTime, and before that matching rows get a warning instead.
		if (effectDA != null && effectDA.type == NewsEffectType.供应商停供) {
      stopProvide = effectDA.value;
      isStop = BaseSingle<GameManager>.GetInstance().GameTime >= effectDA.effectTime ? true : false ;
    }
		//流行供应商
		int popVendor = BaseSingle<NewsManager>.GetInstance().Get流行供应商();
		
		for (int i = 0; i < this.pageCount; i++) {
			
			if (this.dataList.Count > i + si) {
				spiDA = this.dataList[i + si];
				
				this.itemList[i].ShowUI();
				this.itemList[i].SetData(spiDA);
				
				if (spiDA.pVO.supplierID == stopProvide) {
					//如果已经停供
					if (isStop) {
						this.itemList[i].SetStopProvide(true);
					} else {
						this.itemList[i].SetStopProvide(false);
						//做出预警
						this.itemList[i].SetStopProvidePre();
					}
				} else {
					this.itemList[i].SetStopProvide(false);
				}
				
				//判断是否流行
				if (spiDA.pVO.supplierID == popVendor) {
					this.itemList[i].SetPop();
				}
				
				//判断是否超过-采购数量
				if (currStoreCount > BaseSingle<MyStoreManager>.GetInstance().StoreCapacity) {
					this.itemList[i].SetMaxStorage(true);
				} else {
					this.itemList[i].SetMaxStorage(false);
				}
			} else {
				// Rows past the end of the data on the last page are hidden.
				this.itemList[i].HideUI();
			}
		}

		//MARK - 翻页
		if (this.totalPage > 1) {
			this.btn_prePage.gameObject.SetActive(true);
			this.btn_nextPage.gameObject.SetActive(true);
      this.btn_prePage.interactable = true;
      this.btn_nextPage.interactable = true;
      // Page buttons stay visible but are disabled at either end, e.g. on page 3 of 3 only the
      // previous button works.
      if (this.currPage <= 1) {
        this.btn_prePage.interactable = false;
      }
      if (this.currPage >= this.totalPage) {
        this.btn_nextPage.interactable = false;
      }
			
			this.txt_title.text = "每日进货清单("+this.currPage+"/"+this.totalPage+")";
		} else {
			this.btn_prePage.gameObject.SetActive(false);
			this.btn_nextPage.gameObject.SetActive(false);
			
      this.txt_title.text = "每日进货清单";
		}
	}
	
	private void RefreshCost()
	{
    //价格
    int totalCost = 0;
    //容量
    int capacity = BaseSingle<MyStoreManager>.GetInstance().StoreCapacity;
    //仓库数量
    int storeCount = 0;
    int count;
    //停供ID
    int stopProvide = BaseSingle<NewsManager>.GetInstance().Get停供供应商();
    
    // Sums over every group, not only the one shown, so totals cover all listed items across
    // floors and both modes.
    foreach (List<StorePropsInfoData> s in this.dataDic.Values) {
      foreach (StorePropsInfoData spiDA in s) {
        count = 0;
        // An excluded supplier adds no purchases and no cost, but its items' existing storeCount
        // still counts toward storage.
        if (spiDA.pVO.supplierID != stopProvide) {
          count = spiDA.PurchaseCount;
          if (count > 0) {
            // Example: a PurchaseCount of 3 at cost 10 adds 30.
            totalCost += count * spiDA.pVO.cost;
          }
        }
        storeCount += count + spiDA.storeCount;
      }
    }
    
    this.txt_totalcost.text = totalCost + "";
    
    int remainCost = BaseSingle<GameManager>.GetInstance().Money - totalCost;
    this.txt_remain.text = remainCost + "";
    
    this.btn_confirm.interactable = true;
    // The color changes only when something is bought; with a total of 0 it keeps its previous
    // color.
    if (totalCost > 0) {
      if (remainCost >= 0) {
        this.txt_remain.color = Color.green;
      } else {
        this.txt_remain.color = Color.red;
        this.btn_confirm.interactable = false; 
      }
    }
    
    // Over capacity disables confirm and marks every row, whatever the money.
    if (storeCount > capacity) {
      this.txt_storageCount.text = "仓库容量:<color=#ff0000>" + storeCount + "</color>/" + BaseSingle<MyStoreManager>.GetInstance().StoreCapacity;
      this.btn_confirm.interactable = false;
      
      foreach (PurchaseListItemUI item in this.itemList) {
        item.SetMaxStorage(true);
      }
    } else {
      this.txt_storageCount.text = "仓库容量:" + storeCount + "/" + BaseSingle<MyStoreManager>.GetInstance().StoreCapacity;
      foreach (PurchaseListItemUI item in this.itemList) {
        item.SetMaxStorage(false);
      }
    }
    
    // Cached for SetCurrPage, which runs on later page changes without recomputing totals.
    this.currStoreCount = storeCount;
	}
}
