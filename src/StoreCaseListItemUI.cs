/*
 * Shows one cabinet entry in a list. SetData fills in the name, the mini image and a
 * remaining/total line from a StoreCaseInfoData, while SetSelect, SetNew and SetLock toggle
 * overlay objects. The root Button stays non-interactable after InitUI until a caller reads
 * OnClick; that first read creates the dispatcher, enables the button and forwards each click to
 * it. sciDA is public so the owner can see which data the clicked row holds, and HideUI clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseListItemUI : BaseUI {
    /// <summary>
    /// 用来转生成描述信息详情
    /// </summary>
    private EventDispatcher<EventData> onClickDispatcher;
    /// <summary>
    /// 管理信息的父节点
    /// </summary>
    private GameObject info;
    /// <summary>
    /// 柜子名称
    /// </summary>
    private Text txt_name;
    /// <summary>
    /// 剩余柜位/全部柜位
    /// </summary>
    private Text txt_remain;
    /// <summary>
    /// 柜子状态提示
    /// </summary>
    private Text txt_lock;
    /// <summary>
    /// 选中标识
    /// </summary>
    private GameObject img_select;
    private Button btn;
    /// <summary>
    /// 柜子贴图
    /// </summary>
    private Image img_assets;
    /// <summary>
    /// 可升级的动画提示
    /// </summary>
    private GameObject ani_new;
    private GameObject img_lock;

    public StoreCaseInfoData sciDA;

    public StoreCaseListItemUI(GameObject _assets)
        : base(_assets) {
    }

    public static StoreCaseListItemUI GetNewEntity() {
        StoreCaseListItemUI item = new StoreCaseListItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreCaseListItemUI")));
        return item;
    }

    /// <summary>
    /// 选中该选项调用
    /// </summary>
    public EventDispatcher<EventData> OnClick {
        get {
            // Returns null if InitUI has not yet found the button.
            if (btn == null) {
                return null;
            }
            // The click forwarder is attached only on this first read, so later reads never add a
            // second listener.
            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.interactable = true;
                btn.onClick.AddListener(
                    delegate() {
                        onClickDispatcher.Dispatcher();
                    }
                    );
            }
            return onClickDispatcher;
        }
    }

    protected override void InitUI() {
        base.InitUI();
        RectTransform item = GetComponentByChild<RectTransform>("item");
        img_assets = UIUtility.GetComponentByChild<Image>(item, "img_assets");
        info = transfrom.Find("info").gameObject;
        txt_name = UIUtility.GetComponentByChild<Text>(info.transform, "txt_name");
        txt_remain = UIUtility.GetComponentByChild<Text>(info.transform, "txt_remain");
        img_select = transfrom.Find("img_select").gameObject;
        ani_new = transfrom.Find("ani_new").gameObject;
        img_lock = transfrom.Find("img_lock").gameObject;
        btn = this.gameObject.GetComponent<Button>();

        // The row starts inert with every overlay hidden. OnClick and the Set methods switch these
        // on.
        btn.interactable = false;
        img_select.SetActive(false);
        ani_new.SetActive(false);
        img_lock.SetActive(false);
    }
    
    public override void ShowUI() {
        base.ShowUI();
    }

    public override void HideUI() {
        base.HideUI();
        sciDA = null;
    }

    public void SetData(StoreCaseInfoData _sciDA) {
        sciDA = _sciDA;
        txt_name.text = sciDA.cVO.ColorName;

        img_assets.gameObject.SetActive(true);
        img_assets.sprite = Resources.Load<Sprite>("Image/CaseMini/" + sciDA.cVO.assets);
        img_assets.SetNativeSize();

        int remain = sciDA.RemainCount;
        // The text shows remaining slots over storeCount, for example "剩余:2/5".
        txt_remain.text = "剩余:" + sciDA.RemainCount + "/" + sciDA.storeCount;
        // Any remaining slots show in orange-yellow; zero or fewer show in red.
        if (sciDA.RemainCount > 0) {
            txt_remain.color = new Color(1f, 0.76f, 0f);
        }
        else {
            txt_remain.color = Color.red;
        }
    }

    /// <summary>
    /// 设置是否选中
    /// </summary>
    public void SetSelect(bool boo) {
        img_select.SetActive(boo);
    }

    /// <summary>
    /// 设定该柜子是否是标记为新的
    /// </summary>
    public void SetNew(bool boo) {
        ani_new.SetActive(boo);
    }

    public void SetLock(bool boo) {
        img_lock.SetActive(boo);
    }
}
