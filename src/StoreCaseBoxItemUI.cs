/*
 * Displays one box slot on a store display case and keeps it in sync with a box entity, with
 * reusable instances held in a static pool. GetNewEntity takes an item from the pool or builds one
 * from the prefab, and RecoveryEntity hides it and puts it back. SetSciDA binds the case and its
 * skin, and SetData binds the box and re-renders whenever the box raises OnPropsChange. OpenBox,
 * ShelvesProps and SubProps change stock and refresh the fill bar. Global show/hide-active events
 * toggle the overlays, the heat display and the combo icons, and a click sends STORE_OBJECT_CLICK
 * carrying this item.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
//游戏中的所有的展示柜子物体UI
public class StoreCaseBoxItemUI : BaseUI {
    //货架模具皮肤
    private Image img_skin;
    private Image img_icon;
    private Button btn;
    //返回商品数量UI text
    private Text txt_num;
    //商品进度条
    private Image sld_count;
    //缺货提示
    private GameObject tips;
    //箱子
    public GameObject box;
    //商品连击数
    private Image img_combo;
    //连击提示动画UI
    private GameObject comboAniObj;
    //连击tip
    private Dictionary<string, GameObject> comboAniTipDic;
    private GameObject select;
    private GameObject active;
    //热度UI
    PopProcessUI popUI;

    /// <summary>
    /// The bound box entity, set in SetData and cleared in HideUI and CleanUp; most handlers
    /// dereference it without a null check, so SetData must run before the item is shown.
    /// </summary>
    public StoreCaseBoxEntityData boxEtyDA;
    /// <summary>
    /// Set by SetSciDA; OpenBox, SubProps and the combo methods read it, so it must be bound before
    /// those are called.
    /// </summary>
    public StoreInsideCaseEntityData caseEtyDA;
    /// <summary>
    /// Cached from boxEtyDA.spiDA in RenderView only when the box has props; OpenBox, SubProps and
    /// RefreshPropsCount read its counts.
    /// </summary>
    StorePropsInfoData spiDA;
    /// <summary>
    /// Separate pooled slider, used only as the box-opening progress bar.
    /// </summary>
    SliderUI sldUI;

    public StoreCaseBoxItemUI(GameObject _assets) : base(_assets) {
    }

    /// <summary>
    /// Shared by all items; GetNewEntity takes from index 0 and RecoveryEntity appends to the end.
    /// </summary>
    static List<StoreCaseBoxItemUI> poolItemList = new List<StoreCaseBoxItemUI>();
    //取出
    public static StoreCaseBoxItemUI GetNewEntity() {
        StoreCaseBoxItemUI _item;
        if (poolItemList.Count > 0) {
            _item = poolItemList[0];
            poolItemList.RemoveAt(0);
        } else {
            _item = new StoreCaseBoxItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreCaseBoxItemUI")));
        }
        return _item;
    }
    //放入
    public static void RecoveryEntity(StoreCaseBoxItemUI item) {
        // HideUI also unsubscribes from the box entity and nulls the data references, so a pooled
        // item keeps no link to its old box.
        item.HideUI();
        item.SetParent(UITools.PoolLayer);
        // Each item must be recovered only once, or the list holds it twice and hands it to two
        // callers.
        poolItemList.Add(item);
    }

    protected override void InitUI() {
        base.InitUI();
        this.img_skin = this.GetComponentByChild<Image>("img_skin");

        this.tips = transfrom.Find("tips").gameObject;
        this.img_icon = this.GetComponentByChild<Image>("img_icon");

        this.box = transfrom.Find("box").gameObject;

        this.btn = this.gameObject.GetComponent<Button>();

        this.txt_num = this.GetComponentByChild<Text>("txt_num");
        this.txt_num.gameObject.SetActive(false);

        // The fill image is a child named "sld" under a RectTransform also named "sld"; other
        // methods toggle that parent to show or hide the whole bar.
        this.sld_count = UIUtility.GetComponentByChild<Image>(this.GetComponentByChild<RectTransform>("sld"), "sld");

        this.img_combo = this.GetComponentByChild<Image>("img_combo");

        //连击动画tips
        RectTransform aniObj_Rect = UIUtility.GetComponentByChild<RectTransform>(img_combo.transform, "aniObj");

        comboAniObj = aniObj_Rect.gameObject;
        comboAniTipDic = new Dictionary<string, GameObject>();

        // Only children whose names contain "icon" are stored, keyed by exact name.
        // ShowPropsComboAniTips indexes icon_profit, icon_heat, icon_support and icon_pop, so
        // those children must exist.
        for (int i = 0; i < aniObj_Rect.childCount; i++) {
            Transform _tran = aniObj_Rect.GetChild(i);
            if (_tran.name.Contains("icon")) {
                comboAniTipDic.Add(_tran.name, _tran.gameObject);
            }
        }

        select = transfrom.Find("select").gameObject;
        active = transfrom.Find("active").gameObject;
        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);

        this.img_combo.gameObject.SetActive(false);
        select.SetActive(false);
        active.SetActive(false);
        comboAniObj.SetActive(false);
        this.tips.SetActive(false);

        // Parented here at 0.6 by 0.8 scale, 30 units above the anchor, and kept hidden until
        // OpenBox reports progress.
        sldUI = SliderUI.GetNewEntity();
        sldUI.SetParent(this.transfrom);
        sldUI.transfrom.localScale = new Vector3(0.6f, 0.8f, 1);
        sldUI.transfrom.anchoredPosition = new Vector2(0, 30);
        sldUI.HideUI();

    }

    public override void ShowUI() {
        base.ShowUI();
        this.AddListener();
    }

    public override void HideUI() {
        base.HideUI();
        this.RemoveListener();
        // Detach from the entity's event before dropping it, so the old entity stops re-rendering
        // a pooled item.
        if (boxEtyDA != null) {
            boxEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
        }
        boxEtyDA = null;
        caseEtyDA = null;
        spiDA = null;
        sldUI.HideUI();
        select.SetActive(false);
        active.SetActive(false);
    }

    protected override void AddListener() {
        // Removing first keeps repeated ShowUI calls from stacking duplicate handlers.
        this.RemoveListener();
        this.btn.onClick.AddListener(this.OnBtnClickHandle);
        eventMgr.AddListener("STORE_OBJECT_SHOW_ACTIVE", this.OnStoreObjectShowActiveHandle);
        eventMgr.AddListener("STORE_OBJECT_HIDE_ACTIVE", this.OnStoreObjectHideActiveHandle);
    }

    protected override void RemoveListener() {
        this.btn.onClick.RemoveListener(this.OnBtnClickHandle);
        eventMgr.RemoveListener("STORE_OBJECT_SHOW_ACTIVE", this.OnStoreObjectShowActiveHandle);
        eventMgr.RemoveListener("STORE_OBJECT_HIDE_ACTIVE", this.OnStoreObjectHideActiveHandle);
    }

    void OnBtnClickHandle() {
        EventData _event = new EventData("STORE_OBJECT_CLICK");
        // Receivers get this item under the "UI" key.
        _event.SetParameter("UI", this);
        _event.Send();
        _event.CleanUp();
    }

    //active状态被开启
    void OnStoreObjectShowActiveHandle(EventData e) {
        active.SetActive(true);
        ShowPropsComboAniTips();
        // Heat and the shelf count appear only for boxes whose IsActivity is true; others just get
        // the active overlay and the combo tips.
        if (boxEtyDA.IsActivity) {
            popUI.ShowUI();
            popUI.SetPop(boxEtyDA.Heat);
            this.txt_num.gameObject.SetActive(true);
            txt_num.text = spiDA.caseCount + "";
        }
    }

    void OnStoreObjectHideActiveHandle(EventData e) {
        active.SetActive(false);
        select.SetActive(false);
        // Brings select back if SetStoreObjectSelect moved it to the front layer; passing true
        // keeps its on-screen position.
        select.transform.SetParent(this.transfrom, true);
        popUI.HideUI();
        this.txt_num.gameObject.SetActive(false);
        comboAniObj.SetActive(false);
    }

    public void SetSciDA(StoreInsideCaseEntityData _caseEtyDA) {
        caseEtyDA = _caseEtyDA;
        //添加体型皮肤
        var skinVO = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(caseEtyDA.caseID);
        // The skin sprite path comes from the case info's boxAssets, and SetNativeSize then
        // resizes the image to that sprite.
        img_skin.sprite = Resources.Load<Sprite>("Image/CaseBox/" + skinVO.cVO.boxAssets);
        img_skin.SetNativeSize();
    }

    //数据
    public void SetData(StoreCaseBoxEntityData _scbEtyDA) {
        if (boxEtyDA != null && boxEtyDA != _scbEtyDA) {
            boxEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
        }
        boxEtyDA = _scbEtyDA;
        // Back-reference so the entity can reach the UI that shows it.
        boxEtyDA.itemUI = this;
        boxEtyDA.OnPropsChange.AddListener(OnPropsChangeHandle);
        RenderView();
    }

    void OnPropsChangeHandle(EventData e) {
        this.RenderView();
    }

    //渲染
    void RenderView() {
        // Everything is hidden first, so a box without props stays blank.
        InitItem();
        if (boxEtyDA.HasProps()) {
            spiDA = boxEtyDA.spiDA;
            // A closed box shows only the box graphic; an opened one shows the product icon and
            // the count bar.
            if (boxEtyDA.IsInBox) {
                box.SetActive(true);
                img_icon.enabled = false;
                tips.SetActive(false);
                sld_count.transform.parent.gameObject.SetActive(false);
            } else {
                PropsVO pVO = spiDA.pVO;
                box.SetActive(false);
                img_icon.enabled = true;
                img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
                img_icon.SetNativeSize();
                sld_count.transform.parent.gameObject.SetActive(true);
                this.RefreshPropsCount();
            }
        }
    }
    //打开箱子
    public bool OpenBox(float t) {
        // The entity advances opening by t and returns true once the box is fully open.
        bool isOpen = boxEtyDA.OpenBox(t);
        if (isOpen) {
            //开完箱子，刷新
            box.SetActive(false);
            sldUI.HideUI();
            PropsVO pVO = spiDA.pVO;
            img_icon.enabled = true;
            img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + pVO.icon);
            img_icon.SetNativeSize();
            sld_count.transform.parent.gameObject.SetActive(true);
            RefreshPropsCount();
            // The combo effect tip is shown by the case's own UI, not by this box item.
            caseEtyDA.itemUI.ShowPropsComboEffTip(boxEtyDA.propsID);
            // isNew is cleared so the listing notice is sent only once per product.
            if (spiDA.isNew) {
                spiDA.isNew = false;
                //弹出一个上架通知

                EventData _event = new EventData("ADD_STORE_TIPS");
                _event.SetParameter("tips", spiDA.pVO.ColorName + "已上架，开始销售！");
                _event.Send();
                _event.CleanUp();
            }
            eventMgr.Send("STORE_CASE_PROPS_SETUP");
            //已完成补上架任务
            RectTransform atsTip = StoreEntityTipsUI.GetCompleteTipEntity();
            atsTip.SetParent(this.transfrom as RectTransform);
            atsTip.anchoredPosition = Vector2.zero;
            atsTip.localScale = Vector3.one;

            // The completion tip removes itself after one second.
            GameObject.Destroy(atsTip.gameObject, 1f);
            return true;
        } else {
            if (!this.sldUI.isShow) {
                this.sldUI.ShowUI();
            }

            float _allTime = ClerkFormulaUtility.StoreOpenBoxTime();
            // openTime is treated as time remaining: with a 3 s total and 1.2 s left, progress is
            // (3 - 1.2) / 3 = 0.6.
            sldUI.SetProgress((_allTime - boxEtyDA.openTime) / _allTime);
        }
        return false;
    }
    //上架商品（口袋里销售商品物体）
    public void ShelvesProps(int count) {
        if (boxEtyDA != null && boxEtyDA.IsActivity) {
            // Cannot shelve more than is in store: a request for 10 with storeCount 4 shelves 4.
            count = Mathf.Min(count, spiDA.storeCount);
            BaseSingle<MyStoreManager>.GetInstance().OnShelvesStoreProps(boxEtyDA.propsID, count);
            RefreshPropsCount();
        }
    }
    //售出商品
    public void SubProps(int i) {
        if (boxEtyDA != null && boxEtyDA.IsActivity) {
            //保护下，防止出售数量大于实际数量
            i = Mathf.Min(spiDA.caseCount, i);
            spiDA.caseCount -= i;
            spiDA.storeCount -= i;
            //自动售卖机的时候
            if (caseEtyDA.GetCaseFunctionType() == StoreCaseFunctionType.autoShelf) {
                // An auto shelf refills itself from storage up to capacity: capacity 6, store 10
                // and case 0 give a case count of min(6, 10) = 6.
                if (spiDA.storeCount > spiDA.caseCount) {
                    spiDA.caseCount = Mathf.Min(boxEtyDA.GetCapacity(), spiDA.storeCount);
                }
            } else {
                // A manual shelf that still has stock and is not taken by a clerk is added once to
                // the manager's empty-box list, with a change event to announce it.
                if (boxEtyDA.HasStock() && boxEtyDA.isClerkCatch == false) {
                    if (!BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Contains(this)) {
                        BaseSingle<MyStoreManager>.GetInstance().emptyCaseBoxList.Add(this);
                        eventMgr.Send("STORE_CASE_PROPS_CHANGE");
                    }
                }
            }

            this.RefreshPropsCount();
        }
    }

    void RefreshPropsCount() {
        // Fill is the shelf count over capacity: 3 of 6 fills half the bar.
        sld_count.fillAmount = spiDA.caseCount / (float)boxEtyDA.GetCapacity();
        this.tips.SetActive(false);
        // An empty shelf grays the icon; the out-of-stock tip shows only when storage is empty
        // too.
        if (spiDA.caseCount <= 0) {
            //库存也没有时显示缺货提示
            if (spiDA.storeCount <= 0) {
                this.tips.SetActive(true);
            }
            img_icon.material = Resources.Load<Material>("Shader/DefaultGray");
        } else {
            img_icon.material = null;
        }
    }

    /// <summary>
    /// Resets every state element to hidden; RenderView calls it before choosing what to show.
    /// </summary>
    public void InitItem() {
        this.img_icon.enabled = false;
        this.tips.SetActive(false);
        this.sld_count.transform.parent.gameObject.SetActive(false);
        this.box.SetActive(false);
        this.img_combo.gameObject.SetActive(false);
        popUI.HideUI();
        this.txt_num.gameObject.SetActive(false);
        this.sldUI.HideUI();
    }

    public void SetStoreObjectSelect(bool boo) {
        // Select and active are exclusive; while selected, the select frame moves into the front
        // UI layer, keeping its world position.
        select.SetActive(boo);
        active.SetActive(!boo);
        if (boo) {
            select.transform.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.transfrom, true);
        } else {
            select.transform.SetParent(this.transfrom, true);
        }
    }

    //连击状态检查
    public void RefreshComboLock() {
        img_combo.gameObject.SetActive(false);
        if (boxEtyDA.IsActivity) {
            //当有连击数的时候刷新下
            SCBaseShelfFunctionData scsfData = caseEtyDA.function as SCBaseShelfFunctionData;
            // The combo icon sits on the left box of a pair, so the last box in the list never
            // shows one.
            if (boxEtyDA.boxIndex < scsfData.boxList.Count - 1) {
                //前提是相邻的下一个时激活的才显示连击形象
                StoreCaseBoxEntityData _nextScbDa = scsfData.boxList[boxEtyDA.boxIndex + 1];
                if (_nextScbDa.IsActivity) {
                    //商品连击数
                    int _showPropsComboLV = (boxEtyDA.PropsComboLV + _nextScbDa.PropsComboLV) / 2;
                    if (_showPropsComboLV > 0) {
                        this.img_combo.gameObject.SetActive(true);
                        img_combo.sprite = Resources.Load<Sprite>("Image/Icon/combo" + _showPropsComboLV);
                    }
                }
            }
        }
    }

    //显示连击加成动画
    void ShowPropsComboAniTips() {
        // The icon is lit only by RefreshComboLock when a right neighbour exists, which keeps
        // boxIndex + 1 below in range.
        if (img_combo.gameObject.activeSelf) {

            this.comboAniObj.SetActive(true);
            foreach (var item in comboAniTipDic.Values) {
                item.SetActive(false);
            }

            List<int> comboIDList = caseEtyDA.propsComboList;
            PropsComboVO pcVO;
            ConfigManager cm = BaseSingle<ConfigManager>.GetInstance();
            //与右侧相邻商品同属一个连击组合时，显示当前连击加成光效
            SCBaseShelfFunctionData scbsData = caseEtyDA.function as SCBaseShelfFunctionData;

            StoreCaseBoxEntityData scbData = scbsData.boxList[boxEtyDA.boxIndex + 1];

            // Every combo of the case that contains both this product and its right neighbour
            // lights its effect icon, so several icons can show at once.
            foreach (int comboID in comboIDList) {
                pcVO = cm.GetPropsComboVO(comboID);
                if (pcVO.comboIDList.Contains(this.boxEtyDA.propsID) && pcVO.comboIDList.Contains(scbData.propsID)) {
                    switch (pcVO.effect.type) {
                        case StoreEffectType.商品售价加成:
                            comboAniTipDic["icon_profit"].SetActive(true);
                            break;
                        case StoreEffectType.商品的热度加成:
                            comboAniTipDic["icon_heat"].SetActive(true);
                            break;
                        case StoreEffectType.设施或商品喜爱度加成:
                            comboAniTipDic["icon_support"].SetActive(true);
                            CaseEffectValueData_16 _support_evd = pcVO.effect.effectValue as CaseEffectValueData_16;
                            // The support icon's sprite is picked by the type field of the effect
                            // value.
                            comboAniTipDic["icon_support"].GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Icon/comboAni/combo_support" + _support_evd.type);
                            break;
                        case StoreEffectType.商品人气加成:
                            comboAniTipDic["icon_pop"].SetActive(true);
                            break;
                    }
                }
            }
        }

    }
    //直接显示连击加成动画提示
    public void ShowPropsComboStrTips(BaseEffectData effect) {
        // The tip is placed at this item's origin, then moved to the front store layer with its
        // world position kept, and destroyed after half a second.
        string _tipUrl = StoreUtility.GetStoreEffectTipURL(effect);
        RectTransform atsTip = StoreEntityTipsUI.GetEffectTipAnimaEntity(_tipUrl);
        atsTip.SetParent(this.transfrom as RectTransform);
        atsTip.anchoredPosition = Vector2.zero;
        atsTip.localScale = Vector3.one;
        atsTip.SetParent(BaseSingle<MyStoreManager>.GetInstance().storeUI.frontUI.storeLayer, true);
        GameObject.Destroy(atsTip.gameObject, 0.5f);
    }
    /// <summary>
    /// Unlike HideUI, this also cleans up and nulls popUI, so the item cannot be shown again
    /// afterwards.
    /// </summary>
    public override void CleanUp() {
        spiDA = null;
        caseEtyDA = null;
        if (boxEtyDA != null) {
            boxEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
        }
        boxEtyDA = null;
        popUI.CleanUp();
        popUI = null;
        this.RemoveListener();
        base.CleanUp();
    }

}
