/*
 * Shows a street panel as a row of NPC head items, filled by scene type (outside clerks, suppliers
 * or case suppliers) and then topped up with scene NPCs. Clicking a head selects it and opens the
 * matching panel (interview, supplier, buy case, sell case or a conversation), positioned by the
 * head's index. Clicking the head again, or starting a touch off any UI while a head is selected,
 * deselects it. A REMOVE_NPC event slides the removed head off to the left and slides the rest
 * into 140-unit slots, animated by a second runner that stops once both animation dictionaries are
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StreetUI : BaseUI
{
    /// <summary>
    /// Set in InitUI; ShowStreetUI renders through it, so InitUI must have run before ShowStreetUI
    /// is called.
    /// </summary>
    private static StreetUI Instance;
    public const string UIName = "StreetUI";

    public static void ShowStreetUI(SceneVO sVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI("StreetUI");
        Instance.RenderPanel(sVO);
    }

    // Fields
    private Button btn_out;
    private RectTransform npcCon;
    /// <summary>
    /// Order matters: a head's index times 140 is its x slot, and the index is also passed to the
    /// opened panel's SetPos.
    /// </summary>
    private List<NpcHeadItemUI> npcItemList;
    /// <summary>
    /// Runs only while heads are sliding after a removal; OnNpcChangeRunnerHandle stops it when
    /// nothing is left to move.
    /// </summary>
    private GameRunner npcChnageRunner;
    private NpcHeadItemUI selectItem;
    /// <summary>
    /// Polls touches each tick to deselect; started in AddListener and stopped in RemoveListener.
    /// </summary>
    private GameRunner runner;
    /// <summary>
    /// Heads sliding off screen, mapped to their speed in units per second. Random.Range with ints
    /// gives 150 to 299.
    /// </summary>
    private Dictionary<NpcHeadItemUI, float> removeNpcDic;
    /// <summary>
    /// Remaining heads sliding to their slots, mapped to their speed in units per second.
    /// </summary>
    private Dictionary<NpcHeadItemUI, float> addNpcDic;
    /// <summary>
    /// The panel opened for the selected head. It stays null for conversation NPCs, which never set
    /// it.
    /// </summary>
    private BaseUI currUI;
    private SceneVO sceneVO;
    private Text txt_title;
    private Text txt_update;

    // Methods
    public StreetUI(GameObject _assets) : base(_assets)
    {
    }

    private bool HasNpc(BaseVO da)
    {
        foreach (NpcHeadItemUI ui in this.npcItemList)
        {
            // Matches by reference to the data object.
            if (ui.data == da)
            {
                return true;
            }
        }
        return false;
    }

    protected override void AddListener()
    {
        // Removing first means that calling AddListener twice does not register the handlers
        // twice.
        this.RemoveListener();
        this.btn_out.onClick.AddListener(this.OnBtnOutClickHandle);
        this.runner.Start();
        // REFRESH_MARKET_TIPS is not added here; RenderSupplier adds it only on supplier streets.
        base.eventMgr.AddListener("REMOVE_NPC", this.OnRemoveNpcHandle);
    }

    private void CleanNPC()
    {
        // Deselecting first closes the open panel before the heads are cleaned up.
        this.SetSelectItem(null);
        foreach (NpcHeadItemUI ui in this.npcItemList)
        {
            ui.CleanUp();
        }
        this.npcItemList.Clear();
    }

    private void CloseCurrUI()
    {
        if (this.currUI != null)
        {
            this.currUI.HideUI();
            this.currUI = null;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        this.btn_out = base.GetComponentByChild<Button>("btn_out");
        this.npcCon = base.GetComponentByChild<RectTransform>("npcCon");
        this.txt_title = base.GetComponentByChild<Text>("txt_title");
        this.txt_update = base.GetComponentByChild<Text>("txt_update");
        this.npcItemList = new List<NpcHeadItemUI>();
        this.runner = new GameRunner(new GameRunnerDelegate(this.RunnerHandle), 0f, 0f);
        this.removeNpcDic = new Dictionary<NpcHeadItemUI, float>();
        this.addNpcDic = new Dictionary<NpcHeadItemUI, float>();
        this.npcChnageRunner = new GameRunner(new GameRunnerDelegate(this.OnNpcChangeRunnerHandle), 0f, 0f);
        Instance = this;
    }

    public override void HideUI()
    {
        base.HideUI();
        this.RemoveListener();
        this.CleanNPC();
        // Heads still sliding out were already taken out of npcItemList, so CleanNPC missed them
        // and they are cleaned here. Heads in addNpcDic are still in npcItemList and were already
        // cleaned.
        if (this.npcChnageRunner.IsRunning)
        {
            foreach (NpcHeadItemUI ui in this.removeNpcDic.Keys)
            {
                ui.CleanUp();
            }
            this.removeNpcDic.Clear();
            this.addNpcDic.Clear();
            this.npcChnageRunner.Stop();
        }
        if (this.currUI != null)
        {
            this.currUI.HideUI();
            this.currUI = null;
        }
    }

    private void OnBtnOutClickHandle()
    {
        EventData data = new EventData("ENTER_SCENE");
        // Leaving sends ENTER_SCENE with name City, then hides this panel.
        data.SetParameter("name", "City");
        data.Send();
        BaseSingle<UIManager>.GetInstance().HideUI("StreetUI");
    }

    private void OnNPCClickHandle(EventData e)
    {
        NpcHeadItemUI item = e.GetParameter<NpcHeadItemUI>("item");
        // Clicking the selected head again toggles it off.
        if (item == this.selectItem)
        {
            this.SetSelectItem(null);
        }
        else
        {
            this.SetSelectItem(item);
        }
    }

    private void OnNpcChangeRunnerHandle(float t)
    {
        int i;
        float targetX;
        if (this.removeNpcDic.Count > 0)
        {
            // The keys are copied because heads are removed from the dictionary inside the loop.
            List<NpcHeadItemUI> removeList = new List<NpcHeadItemUI>(this.removeNpcDic.Keys);
            for (i = removeList.Count - 1; i >= 0; i--)
            {
                NpcHeadItemUI ui = removeList[i];
                Vector2 anchoredPosition = ui.transfrom.anchoredPosition;
                // Example: at speed 200 and a 0.02 s frame, a head moves 4 units left; once it
                // passes x = −150 it is cleaned up.
                anchoredPosition.x -= Time.deltaTime * this.removeNpcDic[ui];
                if (anchoredPosition.x < -150f)
                {
                    this.removeNpcDic.Remove(ui);
                    ui.CleanUp();
                    removeList.Remove(ui);
                }
                else
                {
                    ui.transfrom.anchoredPosition = anchoredPosition;
                }
            }
        }
        if (this.addNpcDic.Count > 0)
        {
            List<NpcHeadItemUI> addList = new List<NpcHeadItemUI>(this.addNpcDic.Keys);
            for (i = addList.Count - 1; i >= 0; i--)
            {
                NpcHeadItemUI ui = addList[i];
                Vector2 anchoredPosition = ui.transfrom.anchoredPosition;
                // Target is the head's current slot, so a head now at index 2 goes to x = 280.
                targetX = this.npcItemList.IndexOf(ui) * 140;
                // The head moves toward its target from either side and is clamped onto it, so the
                // equality check below is met exactly.
                if (anchoredPosition.x < targetX)
                {
                    anchoredPosition.x += Time.deltaTime * this.addNpcDic[ui];
                    if (anchoredPosition.x > targetX)
                    {
                        anchoredPosition.x = targetX;
                    }
                }
                else
                {
                    anchoredPosition.x -= Time.deltaTime * this.addNpcDic[ui];
                    if (anchoredPosition.x < targetX)
                    {
                        anchoredPosition.x = targetX;
                    }
                }
                ui.transfrom.anchoredPosition = anchoredPosition;
                if (anchoredPosition.x == targetX)
                {
                    this.addNpcDic.Remove(ui);
                    addList.Remove(ui);
                    ui.OnClick.AddListener(this.OnNPCClickHandle);
                }
            }
        }
        // The runner stops only when both sets have finished.
        if ((this.removeNpcDic.Count == 0) && (this.addNpcDic.Count == 0))
        {
            this.npcChnageRunner.Stop();
        }
    }

    private void OnRefreshMarketTipsHandle(EventData e)
    {
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        foreach (NpcHeadItemUI ui in this.npcItemList)
        {
            // Only supplier heads carry a red-dot count; other heads are skipped.
            SupplierVO data = ui.data as SupplierVO;
            if (data == null)
            {
                continue;
            }
            SupplierData supplier = gameMgr.GetSupplier(data.id);
            ui.SetRedDotNum(supplier.GetCanSignPropsCount());
        }
    }

    private void OnRemoveNpcHandle(EventData e)
    {
        BaseVO data = e.GetParameter<BaseVO>("npcDA");
        ClerkData clerkDA;
        // When the event carries clerk data, that clerk also leaves the GameManager's out-clerk
        // list.
        if (e.TryGetParameter<ClerkData>("clerkDA", out clerkDA))
        {
            BaseSingle<GameManager>.GetInstance().GetOutClerkList().Remove(clerkDA);
        }
        foreach (NpcHeadItemUI ui in this.npcItemList)
        {
            if (ui.data == data)
            {
                if (ui == this.selectItem)
                {
                    this.SetSelectItem(null);
                }
                // Removing from the list during the foreach works only because the method returns
                // right after.
                this.npcItemList.Remove(ui);
                this.removeNpcDic.Add(ui, UnityEngine.Random.Range(150, 300));
                ui.OnClick.RemoveListener(this.OnNPCClickHandle);
                // The add set is rebuilt from every remaining head, each with a fresh random
                // speed, so all of them slide to their new slots.
                this.addNpcDic.Clear();
                for (int i = this.npcItemList.Count - 1; i >= 0; i--)
                {
                    this.addNpcDic.Add(this.npcItemList[i], UnityEngine.Random.Range(150, 300));
                }
                // If another head is selected, its open panel moves to that head's new index.
                this.RefreshUIPosIndex();
                this.npcChnageRunner.Start();
                return;
            }
        }
    }

    private void RefreshUIPosIndex()
    {
        // Only the four panel types with SetPos are moved; a conversation has no currUI and is
        // left alone.
        if (this.selectItem != null)
        {
            int index = this.npcItemList.IndexOf(this.selectItem);
            if (this.currUI is InterviewUI)
            {
                InterviewUI.SetPos(index);
            }
            else if (this.currUI is SupplierUI)
            {
                SupplierUI.SetPos(index);
            }
            else if (this.currUI is BuyCaseUI)
            {
                BuyCaseUI.SetPos(index);
            }
            else if (this.currUI is SellCaseUI)
            {
                SellCaseUI.SetPos(index);
            }
        }
    }

    protected override void RemoveListener()
    {
        this.btn_out.onClick.RemoveListener(this.OnBtnOutClickHandle);
        this.runner.Stop();
        base.eventMgr.RemoveListener("REMOVE_NPC", this.OnRemoveNpcHandle);
        base.eventMgr.RemoveListener("REFRESH_MARKET_TIPS", this.OnRefreshMarketTipsHandle);
    }

    private void RenderCaseSupplier()
    {
        ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance();
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        // Only open case suppliers are shown, in the order of the config dictionary.
        List<int> openCaseSupplierList = gameMgr.GetOpenCaseSupplierList();
        Dictionary<int, CaseSupplierVO> caseSupplierDic = BaseSingle<ConfigManager>.GetInstance().caseSupplierDic;
        List<int> buyCaseConfigIDList = new List<int>();
        foreach (int caseID in gameMgr.GetNewBuyCaseList())
        {
            // Newly bought case IDs are mapped to their case supplier IDs, so any supplier with a
            // new case gets the New mark.
            buyCaseConfigIDList.Add(configMgr.GetCaseVO(caseID).caseSupplierID);
        }
        NpcHeadItemUI item = null;
        foreach (CaseSupplierVO svo in caseSupplierDic.Values)
        {
            if (openCaseSupplierList.IndexOf(svo.id) != -1)
            {
                item = NpcHeadItemUI.GetNewEntity();
                item.SetData(svo);
                item.SetParent(this.npcCon);
                item.OnClick.AddListener(this.OnNPCClickHandle);
                this.npcItemList.Add(item);
                if (buyCaseConfigIDList.Contains(svo.id))
                {
                    item.SetNew();
                }
            }
        }
        for (int i = 0; i < this.npcItemList.Count; i++)
        {
            this.npcItemList[i].transfrom.anchoredPosition = new Vector2(i * 140, 0f);
        }
    }

    private void RenderOutClerk()
    {
        // Working on a copy lets each pick remove its clerk without changing GameManager's list,
        // so all picks are distinct.
        List<ClerkData> list = new List<ClerkData>(BaseSingle<GameManager>.GetInstance().GetOutClerkList());
        NpcHeadItemUI item = null;
        // At most 4 clerks are drawn at random; with 6 available, 4 distinct ones are shown, and
        // with 2, both are.
        for (int i = Mathf.Min(list.Count, 4); i > 0; i--)
        {
            ClerkData aData = list[UnityEngine.Random.Range(0, list.Count)];
            list.Remove(aData);
            item = NpcHeadItemUI.GetNewEntity();
            item.SetData(aData);
            item.SetParent(this.npcCon);
            item.OnClick.AddListener(this.OnNPCClickHandle);
            this.npcItemList.Add(item);
            if (aData.isNew)
            {
                // The New mark is shown once, then cleared on the data.
                aData.isNew = false;
                item.SetNew();
            }
        }
        for (int j = 0; j < this.npcItemList.Count; j++)
        {
            this.npcItemList[j].transfrom.anchoredPosition = new Vector2(j * 140, 0f);
        }
        // The integer division drops the part of a day, so 90000 s remaining gives 1, shown as 2
        // days because of the +1.
        int days = Mathf.CeilToInt((BaseSingle<GameManager>.GetInstance().ClerkRefreshTime - BaseSingle<GameManager>.GetInstance().GameTime) / GameConst.OneDaySec);
        this.txt_update.text = "离下次刷新还有 " + (days + 1) + " 天";
    }

    private void RenderPanel(SceneVO _sVO)
    {
        this.sceneVO = _sVO;
        this.txt_title.text = this.sceneVO.name;
        // Cleared here because only the outside-clerk street writes it.
        this.txt_update.text = string.Empty;
        this.CleanNPC();
        switch (this.sceneVO.type)
        {
            case StreetItemType.outer_clerk:
                this.RenderOutClerk();
                break;

            case StreetItemType.supplier:
                this.RenderSupplier();
                break;

            case StreetItemType.case_supplier:
                this.RenderCaseSupplier();
                break;
        }
        // Scene NPCs are added after the type-specific heads and share the limit of 4 heads.
        this.RenderSceneNpc();
    }

    private void RenderSceneNpc()
    {
        List<SceneNpcVO> sceneNpcWithScene = BaseSingle<ConfigManager>.GetInstance().GetSceneNpcWithScene(this.sceneVO.id);
        if ((sceneNpcWithScene != null) && (sceneNpcWithScene.Count > 0))
        {
            NpcHeadItemUI item = null;
            foreach (SceneNpcVO svo in sceneNpcWithScene)
            {
                // The cap counts heads already placed, so a street with 4 or more supplier heads
                // shows no scene NPC.
                if (this.npcItemList.Count >= 4)
                {
                    break;
                }
                item = NpcHeadItemUI.GetNewEntity();
                item.SetData(svo);
                item.SetParent(this.npcCon);
                item.OnClick.AddListener(this.OnNPCClickHandle);
                this.npcItemList.Add(item);
            }
        }
        for (int i = 0; i < this.npcItemList.Count; i++)
        {
            this.npcItemList[i].transfrom.anchoredPosition = new Vector2(i * 140, 0f);
        }
    }

    private void RenderSupplier()
    {
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        List<int> openSupplierList = gameMgr.GetOpenSupplierList();
        List<SupplierVO> supplierWithLocation = BaseSingle<ConfigManager>.GetInstance().GetSupplierWithLocation(this.sceneVO.id);
        // A supplier whose id matches the value from Get停供供应商 is left out even if it is open.
        int noSupplyID = BaseSingle<NewsManager>.GetInstance().Get停供供应商();
        foreach (SupplierVO svo in supplierWithLocation)
        {
            if ((openSupplierList.IndexOf(svo.id) != -1) && (svo.id != noSupplyID))
            {
                NpcHeadItemUI item = NpcHeadItemUI.GetNewEntity();
                item.SetData(svo);
                item.SetParent(this.npcCon);
                item.OnClick.AddListener(this.OnNPCClickHandle);
                this.npcItemList.Add(item);
                SupplierData supplier = gameMgr.GetSupplier(svo.id);
                // isNew gives the New mark once and is then cleared; a non-empty newList shows the
                // mark without clearing anything.
                if (supplier.isNew)
                {
                    item.SetNew();
                    supplier.isNew = false;
                }
                else if (supplier.newList.Count > 0)
                {
                    item.SetNew();
                }
                item.SetRedDotNum(supplier.GetCanSignPropsCount());
            }
        }
        for (int i = 0; i < this.npcItemList.Count; i++)
        {
            this.npcItemList[i].transfrom.anchoredPosition = new Vector2(i * 140, 0f);
        }
        // Registered only on supplier streets; RemoveListener removes it either way.
        base.eventMgr.AddListener("REFRESH_MARKET_TIPS", this.OnRefreshMarketTipsHandle);
    }

    private void RunnerHandle(float t)
    {
        // Only the first touch is checked, and only when a head is selected.
        if ((this.selectItem != null) && (Input.touchCount > 0))
        {
            bool overUI = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
            // Deselects only when a touch begins off every UI object, so taps on the opened panel
            // keep the selection.
            if (!overUI && (Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began))
            {
                this.SetSelectItem(null);
            }
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
        this.AddListener();
    }

    private void SetSelectItem(NpcHeadItemUI ui)
    {
        // Selecting the already selected head does nothing; otherwise the old panel closes before
        // the new one opens.
        if (ui != this.selectItem)
        {
            this.CloseCurrUI();
            if (this.selectItem != null)
            {
                this.selectItem = null;
            }
            if (ui != null)
            {
                this.selectItem = ui;
                this.OpenCurrUI();
            }
        }
    }

    private void OpenCurrUI()
    {
        if (this.selectItem != null)
        {
            BaseVO data = this.selectItem.data;
            // The head's index in the row positions the opened panel through SetPos.
            int idx = this.npcItemList.IndexOf(this.selectItem);
            if (data is ClerkData)
            {
                ClerkData aData = data as ClerkData;
                InterviewUI.ShowInterviewUI(aData);
                InterviewUI.SetPos(idx);
                this.currUI = BaseSingle<UIManager>.GetInstance().GetUIByName("InterviewUI");
            }
            else if (data is SupplierVO)
            {
                SupplierUI.ShowSupplierUI(data as SupplierVO);
                SupplierUI.SetPos(idx);
                this.currUI = BaseSingle<UIManager>.GetInstance().GetUIByName("SupplierUI");
            }
            else if (data is CaseSupplierVO)
            {
                BuyCaseUI.ShowBuyCaseUI(data as CaseSupplierVO);
                BuyCaseUI.SetPos(idx);
                this.currUI = BaseSingle<UIManager>.GetInstance().GetUIByName("BuyCaseUI");
            }
            else if (data is SceneNpcVO)
            {
                SceneNpcVO svo = data as SceneNpcVO;
                switch (svo.type)
                {
                    case SceneNpcType.收破烂:
                        SellCaseUI.ShowSellCaseUI(svo);
                        SellCaseUI.SetPos(idx);
                        this.currUI = BaseSingle<UIManager>.GetInstance().GetUIByName("SellCaseUI");
                        break;

                    case SceneNpcType.大耳窿:
                        // Conversation NPCs never set currUI, so CloseCurrUI does not hide them.
                        // Instead, the completion handler hides ConversationUI and clears all of
                        // its completion listeners.
                        ConversationUI.ShowConversationUI(svo, 137);
                        ConversationUI.OnComplete.AddListener(delegate (EventData e) {
                            BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                            ConversationUI.OnComplete.RemoveAllListener();
                        });
                        break;

                    case SceneNpcType.小马哥:
                        ConversationUI.ShowConversationUI(svo, 138);
                        ConversationUI.OnComplete.AddListener(delegate (EventData e) {
                            BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
                            ConversationUI.OnComplete.RemoveAllListener();
                        });
                        break;
                }
            }
        }
    }
}
