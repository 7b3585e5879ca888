/*
 * Drives the on-screen cell for one fair store box and keeps it in step with a bound
 * FairStoreBoxEntityData. Each instance wraps its own prefab copy. SetData resets the visuals,
 * binds the data and links it back through itemUI; the refresh and action methods then redraw the
 * icon, stock fill, broken tilt and marks. ShowUI registers the click handler and the
 * FAIR_OBJECT_SHOW_ACTIVE/HIDE_ACTIVE handlers, and HideUI removes them and unbinds. Store index 0
 * follows its own branches throughout (repair, restock, stock count and fill), while boxes of
 * other stores offer destruction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class FairStoreBoxItemUI : BaseUI
{

    /// <summary>
    /// 按钮
    /// </summary>
    public Button img_case;

    /// <summary>
    /// 连携等级标识
    /// </summary>
    private Image img_combo;

    /// <summary>
    /// 图标背景
    /// </summary>
    private Image img_bg;

    /// <summary>
    /// 图标
    /// </summary>
    private Image img_icon;

    /// <summary>
    /// 箱子
    /// </summary>
    public GameObject box;

    /// <summary>
    /// 维修标记
    /// </summary>
    private Image img_fix;

    /// <summary>
    /// 拆拳标记
    /// </summary>
    private Image img_fist;

    /// <summary>
    /// 选中效果
    /// </summary>
    private GameObject select;
    /// <summary>
    /// 激活
    /// </summary>
    private GameObject active;

    /// <summary>
    /// Popularity bar shown over a stocked store-0 box while the highlight handler runs.
    /// </summary>
    private PopProcessUI popUI;

    /// <summary>
    /// Text under the select marker's point child, set by the show-active handler.
    /// </summary>
    private Text txt_tips;

    private Text txt_num;

    /// <summary>
    /// Bound box data; null between HideUI or InitItem and the next SetData, and the click and
    /// highlight handlers expect it to be set.
    /// </summary>
    public FairStoreBoxEntityData boxEtyDA;

    public FairStoreBoxItemUI(GameObject _assets) : base(_assets)
    {

    }

    /// <summary>
    /// Each call instantiates a fresh copy of the prefab loaded from Resources; GetNewEntity2 does
    /// the same with the second prefab.
    /// </summary>
    public static FairStoreBoxItemUI GetNewEntity()
    {
        GameObject go = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/FairBoxItemUI_own"));
        return new FairStoreBoxItemUI(go);
    }

    public static FairStoreBoxItemUI GetNewEntity2()
    {
        GameObject go = UnityEngine.Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/FairBoxItemUI_other"));
        return new FairStoreBoxItemUI(go);
    }
    protected override void InitUI()
    {
        base.InitUI();

        img_icon = GetComponentByChild<Image>("img_icon");
        img_bg = GetComponentByChild<Image>("img_bg");
        box = transfrom.Find("box").gameObject;
        img_fix = GetComponentByChild<Image>("img_fix");
        img_fist = GetComponentByChild<Image>("img_fist");
        img_case = GetComponentByChild<Button>("img_case");
        img_combo = GetComponentByChild<Image>("img_combo");
        txt_num = GetComponentByChild<Text>("txt_num");

        // 选中效果
        select = transfrom.Find("select").gameObject;
        active = transfrom.Find("active").gameObject;
        popUI = new PopProcessUI(transfrom.Find("PopProcessUI").gameObject);
        // txt_tips sits under select/point, so it is seen only while select is active.
        txt_tips = UIUtility.GetComponentByChild<Text>(UIUtility.GetComponentByChild<RectTransform>(select.transform, "point"), "txt_tips");

        // The combo mark, selection, highlight and count start hidden until events or refresh
        // calls reveal them.
        img_combo.gameObject.SetActive(false);
        select.SetActive(false);
        active.SetActive(false);

        txt_num.gameObject.SetActive(false);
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
        boxEtyDA = null;
    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from registering each handler twice.
        RemoveListener();
        img_case.onClick.AddListener(OnBtnClickHandle);
        eventMgr.AddListener("FAIR_OBJECT_SHOW_ACTIVE", OnFairObjectShowActiveHandle);
        eventMgr.AddListener("FAIR_OBJECT_HIDE_ACTIVE", OnFairObjectHideActiveHandle);
    }

    protected override void RemoveListener()
    {
        img_case.onClick.RemoveListener(OnBtnClickHandle);
        eventMgr.RemoveListener("FAIR_OBJECT_SHOW_ACTIVE", OnFairObjectShowActiveHandle);
        eventMgr.RemoveListener("FAIR_OBJECT_HIDE_ACTIVE", OnFairObjectHideActiveHandle);
    }

    private void OnBtnClickHandle()
    {
        bool isClick = false;
        // In the own store a click counts on a damaged box (to repair it) or on an intact box that
        // is empty or fully unboxed; in other stores only on an intact box not already destroyed.
        if (boxEtyDA.storeIndex == 0)
        {
            if (boxEtyDA.isInComplete)
            {
                if (boxEtyDA.propsID != -1)
                {
                    if (!boxEtyDA.IsInBox)
                    {
                        isClick = true;
                    }
                }
                else
                {
                    isClick = true;
                }
            }
            else
            {
                isClick = true;
            }
        }
        else
        {
            if (boxEtyDA.isInComplete && !boxEtyDA.isDestroy)
            {
                isClick = true;
            }
        }

        if (isClick)
        {
            // Other code learns of the click only through this event, which carries this UI
            // instance under "UI" and is cleaned up right after sending.
            EventData ed = new EventData("FAIR_OBJECT_CLICK");
            ed.SetParameter("UI", this);
            ed.Send();
            ed.CleanUp();
        }
    }

    private void OnFairObjectShowActiveHandle(EventData e)
    {
        // The highlight is turned on first, then hidden again for boxes that cannot be acted on.
        // The store data fetched here is always store 0's, even for other stores' boxes, and its
        // destruction queue is read below.
        active.SetActive(true);
        FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);

        if (boxEtyDA.storeIndex == 0)
        {
            // A broken store-0 box shows the fix mark instead of the highlight.
            if (!boxEtyDA.isInComplete)
            {
                if (img_fix != null)
                    img_fix.gameObject.SetActive(true);
                active.SetActive(false);
            }
            else
            {
                // A stocked box shows Heat on popUI along with its stock count. While still boxed
                // it loses the highlight; otherwise only the tip text is set.
                if (boxEtyDA.propsID != -1)
                {
                    FairPropsInfoData dataEntity = fairStoreDA.GetFairPropsInfoData(boxEtyDA.propsID);
                    popUI.ShowUI();
                    int value = boxEtyDA.Heat;
                    popUI.SetPop(value);
                    if (boxEtyDA.IsInBox)
                        active.SetActive(false);
                    else
                        txt_tips.text = "替换";

                    txt_num.gameObject.SetActive(true);
                    txt_num.text = dataEntity.storeCount + "";
                }
                else
                {
                    txt_tips.text = "补货";
                }
            }
        }
        else
        {
            txt_tips.text = "破坏";

            if (!boxEtyDA.isInComplete)
            {
                active.SetActive(false);
            }
            else
            {
                // An intact box that is already queued for destruction, or already destroyed,
                // shows the fist mark and loses the highlight.
                if (fairStoreDA.waitToDestructionBoxList.IndexOf(boxEtyDA) != -1 || boxEtyDA.isDestroy)
                {
                    if (img_fist != null)
                        img_fist.gameObject.SetActive(true);
                    active.SetActive(false);
                }
            }
        }
    }

    private void OnFairObjectHideActiveHandle(EventData e)
    {
        if (img_fist != null)
            img_fist.gameObject.SetActive(false);
        if (img_fix != null)
            img_fix.gameObject.SetActive(false);
        active.SetActive(false);
        select.SetActive(false);
        popUI.HideUI();

        txt_num.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置格数据
    /// </summary>
    /// <param name="_fsbDA"></param>
    public void SetData(FairStoreBoxEntityData _fsbDA)
    {
        // InitItem clears boxEtyDA, so the new data has to be assigned after it.
        InitItem();
        boxEtyDA = _fsbDA;
        boxEtyDA.itemUI = this;
        FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(boxEtyDA.storeIndex);

        if (!boxEtyDA.isInComplete)
        {
            // Broken boxes are drawn tilted 25 degrees; FixBox and InitItem set the angle back to
            // zero.
            img_case.transform.localEulerAngles = new Vector3(0, 0, 25);
        }
        else
        {
            if (boxEtyDA.propsID != -1)
            {
                FairPropsInfoData dataEntity = fairStoreDA.GetFairPropsInfoData(boxEtyDA.propsID);
                PropsVO pvo = dataEntity.pVO;

                Sprite sp = Resources.Load<Sprite>("Image/Props/" + pvo.icon);
                img_icon.sprite = sp;
                img_icon.SetNativeSize();
                // The background reuses the icon sprite, so only the icon's fill shows the stock
                // level.
                img_bg.sprite = img_icon.sprite;
                img_bg.SetNativeSize();
                if (boxEtyDA.IsInBox)
                {
                    box.SetActive(true);
                    img_icon.gameObject.SetActive(false);
                    img_bg.gameObject.SetActive(false);
                }
                else
                {
                    img_icon.gameObject.SetActive(true);
                    img_bg.gameObject.SetActive(true);
                    box.SetActive(false);
                    // Fill is stock over capacity; for example, 3 of 10 gives 0.3.
                    img_icon.fillAmount = Convert.ToSingle(dataEntity.storeCount) / Convert.ToSingle(dataEntity.maxCount);
                }
            }
        }
    }

    /// <summary>
    /// 刷新处理标识图标
    /// </summary>
    public void RefreshFistIocn()
    {
        // The fist mark applies only to boxes of stores other than 0, and only while store 0's
        // destruction queue holds this box.
        if (boxEtyDA.storeIndex != 0)
        {
            FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
            if (fairStoreDA.waitToDestructionBoxList.IndexOf(boxEtyDA) != -1 && img_fist != null)
            {
                img_fist.gameObject.SetActive(true);
                return;
            }
        }
        // Prefabs without a fist mark leave img_fist null.
        if (img_fist != null)
            img_fist.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新维修标识图标
    /// </summary>
    public void RefreshFixIocn()
    {
        // The fix mark applies only to store-0 boxes that are in the repair queue or flagged
        // isFix.
        if (boxEtyDA.storeIndex == 0)
        {
            FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(0);
            if (fairStoreDA.waitToFixBoxList.IndexOf(boxEtyDA) != -1 || boxEtyDA.isFix)
            {
                if (img_fix != null)
                {
                    img_fix.gameObject.SetActive(true);
                    return;
                }
            }
        }
        // Prefabs without a fix mark leave img_fix null.
        if (img_fix != null)
            img_fix.gameObject.SetActive(false);
    }

    /// <summary>
    /// 开启动画
    /// </summary>
    public void OpenBox()
    {
        // Swaps the closed box for the icon. For store 0 it also spawns a completion tip that is
        // destroyed after one second, and redraws the fill.
        if (boxEtyDA.propsID != -1)
        {
            FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(boxEtyDA.storeIndex);
            img_icon.gameObject.SetActive(true);
            img_bg.gameObject.SetActive(true);
            box.SetActive(false);

            if (fairStoreDA.storeIndex == 0)
            {
                var go = StoreEntityTipsUI.GetCompleteTipEntity();
                go.SetParent(transfrom);
                go.anchoredPosition = Vector2.zero;
                go.localScale = Vector3.one;
                UnityEngine.Object.Destroy(go.gameObject, 1f);

                FairPropsInfoData dataEntity = fairStoreDA.GetFairPropsInfoData(boxEtyDA.propsID);
                img_icon.fillAmount = (float)dataEntity.storeCount / dataEntity.maxCount;
            }
        }
    }

    /// <summary>
    /// 破坏动画
    /// </summary>
    public void DestructionBox()
    {
        // UnSetProps takes the props off the shelf and notifies listeners before the visuals are
        // cleared. The box is then marked broken with isInComplete false, even if it was empty.
        if (boxEtyDA.propsID != -1)
        {
            boxEtyDA.UnSetProps();
            img_icon.gameObject.SetActive(false);
            img_bg.gameObject.SetActive(false);
            box.SetActive(false);
        }
        img_case.transform.localEulerAngles = new Vector3(0, 0, 25);
        boxEtyDA.isInComplete = false;
    }

    /// <summary>
    /// 修复
    /// </summary>
    public void FixBox()
    {
        // Clears the repair flag and marks the box intact, so RefreshFixIocn hides the fix mark
        // unless the box is still in store 0's repair queue.
        boxEtyDA.isFix = false;
        boxEtyDA.isInComplete = true;
        img_case.transform.localEulerAngles = Vector3.zero;
    }

    public void InitItem()
    {
        // Resets every visual to the empty, unselected, upright state and unbinds the data, so
        // nothing from a previous binding survives into SetData.
        img_icon.gameObject.SetActive(false);
        img_bg.gameObject.SetActive(false);
        box.SetActive(false);
        if (img_fist != null)
            img_fist.gameObject.SetActive(false);
        if (img_fix != null)
            img_fix.gameObject.SetActive(false);
        active.SetActive(false);
        select.SetActive(false);
        popUI.HideUI();
        this.boxEtyDA = null;
        img_case.transform.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Keeps select and active mutually exclusive.
    /// </summary>
    public void SetFairObjectSelect(bool boo)
    {
        select.SetActive(boo);
        active.SetActive(!boo);
    }

    public void SubProps(int i)
    {
        if (boxEtyDA != null)
        {
            if (boxEtyDA.propsID != -1)
            {
                FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(boxEtyDA.storeIndex);
                FairPropsInfoData dataEntity = fairStoreDA.GetFairPropsInfoData(boxEtyDA.propsID);
                // Example: storeCount 2 with i = 3 drops to -1, which counts as sold out.
                dataEntity.storeCount -= i;
                if (dataEntity.storeCount <= 0)
                {
                    // On sell-out the props leave the shelf and the store's combos are recomputed.
                    // Then FAIR_BOX_SELL_OUT carries this box data, and ADD_STORE_TIPS carries a
                    // message built from the props' ColorName.
                    boxEtyDA.UnSetProps();

                    BaseSingle<FairManager>.GetInstance().RefreshPropsToPropsCombo(fairStoreDA.storeIndex);

                    EventData ed = new EventData("FAIR_BOX_SELL_OUT");
                    ed.SetParameter("fsbDA", boxEtyDA);
                    ed.Send();
                    ed.CleanUp();

                    EventData eventData2 = new EventData("ADD_STORE_TIPS");
                    eventData2.SetParameter("tips", dataEntity.pVO.ColorName + "已经售罄！请及时上架新商品！");
                    eventData2.Send();
                    eventData2.CleanUp();

                }
                else {
                    // Only store 0 redraws the fill; for example, 4 of 10 left gives 0.4.
                    if (fairStoreDA.storeIndex == 0)
                    {
                        img_icon.fillAmount = (float)dataEntity.storeCount / dataEntity.maxCount;
                    }
                }
            }
        }
    }

    public override void CleanUp()
    {
        // popUI is cleaned and the listeners removed before the base cleanup, so no handler runs
        // on the cleared cell.
        popUI.CleanUp();
        popUI = null;
        RemoveListener();
        boxEtyDA = null;
        base.CleanUp();
    }

    public void RefreshComboLock()
    {
        // Hidden by default. It is shown only when this box has props and the next box in boxList
        // is active.
        img_combo.gameObject.SetActive(false);

        if (boxEtyDA != null)
        {
            if (boxEtyDA.propsID != -1)
            {
                FairStoreEntityData fairStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(boxEtyDA.storeIndex);
                var propsInfo = fairStoreDA.GetFairPropsInfoData(boxEtyDA.propsID);
                // Relies on boxIndex matching the position in boxList; the last box never shows a
                // combo mark.
                if (boxEtyDA.boxIndex < fairStoreDA.boxList.Count - 1)
                {
                    FairStoreBoxEntityData nextBox = fairStoreDA.boxList[boxEtyDA.boxIndex + 1];
                    if (nextBox.IsActivity)
                    {
                        // Averages the two combo levels with truncation: 3 and 2 give 2 and load
                        // combo2, while 1 and 0 give 0 and keep the mark hidden.
                        var lv = (boxEtyDA.PropsComboLV + nextBox.PropsComboLV) / 2;
                        if (lv > 0)
                        {
                            img_combo.gameObject.SetActive(true);
                            img_combo.sprite = Resources.Load<Sprite>("Image/Icon/combo" + lv);
                        }
                    }
                }
            }
        }
    }
}
