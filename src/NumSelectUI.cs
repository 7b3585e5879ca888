/*
 * A pop-up quantity picker. A static entry point shows the panel on the pop layer through
 * UIManager, then calls the instance registered in InitUI to fill in the name, description, button
 * text and upper limit. The typed amount is clamped to 0..maxCount when editing ends, and the
 * confirm handler sends it as "count" through the shared static OnSelectNumConfirm dispatcher. Its
 * listeners are cleared after a normal confirm and also when the mask is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumSelectUI : BaseUI {
    private static NumSelectUI Instance;

    private static EventDispatcher<EventData> onSelectNumConfirmDispatcher;

    public const string UIName = "NumSelectUI";

    private RectTransform panel;

    private Text txt_name;

    private Button btn_confirm;
    private Text txt_btn;

    private Text txt_maxnum;
    private InputField txt_num;

    private PropsData pDA;

    private int maxCount;
    private int confirmCount;

    private static EventData eda;

    public NumSelectUI(GameObject _assets) : base(_assets) {

    }

    public static void ShowSellInfoUI(PropsData pDA) {
        UIManager.GetInstance().ShowUI(UIName, UIManager.GetInstance().PopLayer);
        // Instance is set only in InitUI, so this call relies on the panel having been initialised
        // by that point.
        Instance.ShowSellInfo(pDA);
    }

    public static void ShowBuyInfoUI(PropsData pDA) {
        UIManager.GetInstance().ShowUI(UIName, UIManager.GetInstance().PopLayer);
        Instance.ShowBuyInfo(pDA);
    }

    public static void ShowNumSelectUI(string propsName, int maxCount, string desc, string btnName) {
        UIManager.GetInstance().ShowUI(UIName, UIManager.GetInstance().PopLayer);
        Instance.ShowNormalInfo(propsName, maxCount, desc, btnName);
    }

    public static EventDispatcher<EventData> OnSelectNumConfirm {

        get {
            // The dispatcher and the reused EventData are created together on first access, so eda
            // exists whenever the dispatcher does, which the confirm handlers rely on before
            // setting parameters.
            if(onSelectNumConfirmDispatcher == null) {
                onSelectNumConfirmDispatcher = new EventDispatcher<EventData>();
                eda = new EventData();
            }
            return onSelectNumConfirmDispatcher;
        }
    }

    protected override void InitUI() {
        base.InitUI();

        panel = GetComponentByChild<RectTransform>("Panel");

        txt_name = UIUtility.GetComponentByChild<Text>(panel, "txt_name");

        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        txt_btn = UIUtility.GetComponentByChild<Text>(btn_confirm.transform, "txt_btn");

        txt_maxnum = UIUtility.GetComponentByChild<Text>(panel, "txt_maxnum");
        txt_num = UIUtility.GetComponentByChild<InputField>(panel, "txt_num");


        // Clicking the background mask cancels: the panel hides and all subscribers are dropped
        // without any dispatch, so a cancelled selection never reaches them.
        GetComponentByChild<Button>("UI_mask").onClick.AddListener(()=> {
            UIManager.GetInstance().HideUI(UIName);

            if(onSelectNumConfirmDispatcher != null) {
                onSelectNumConfirmDispatcher.RemoveAllListener();
            }
        });


        txt_num.onEndEdit.AddListener(OnTxtNumEndEditHandle);

        Instance = this;
    }

    /// <summary>
    /// 显示普通也买入卖出信息
    /// </summary>
    public void ShowNormalInfo(string _propsName, int _maxCount, string _desc, string _btnName) {
        txt_name.text = _propsName;

        maxCount = _maxCount;

        txt_maxnum.text = _desc;

        txt_btn.text = _btnName;

        // The amount field starts at the maximum.
        txt_num.text = _maxCount + string.Empty;

        
        // Clearing first means repeated shows leave exactly one confirm handler on the button.
        btn_confirm.onClick.RemoveAllListeners();
        btn_confirm.onClick.AddListener(OnNormalConfirmHandle);
    }

    /// <summary>
    /// 显示出售
    /// </summary>
    /// <param name="_pDA"></param>
    public void ShowSellInfo(PropsData _pDA) {
    }

    /// <summary>
    /// 显示购买
    /// </summary>
    /// <param name="_pDA"></param>
    public void ShowBuyInfo(PropsData _pDA) {
    }

    private void OnTxtNumEndEditHandle(string str) {
        int num;
        // Text that is not an integer leaves num at 0 before clamping; for example, "12" with a
        // maximum of 8 becomes 8 and "-3" becomes 0, so the field holds an in-range number for the
        // int.Parse calls in the confirm handlers.
        int.TryParse(str, out num);
        num = Mathf.Clamp(num, 0, maxCount);
        txt_num.text = num + string.Empty;
    }

    private void OnBtnSellConfirmHandle() {
        UIManager.GetInstance().HideUI(UIName);
        confirmCount = int.Parse(txt_num.text);
        confirmCount = Mathf.Clamp(confirmCount, 0, maxCount);

        if(onSelectNumConfirmDispatcher != null) {
            eda.SetParameter("count", confirmCount);
            eda.SetParameter("pDA", pDA);
            onSelectNumConfirmDispatcher.Dispatcher(eda);
        }
    }

    private void OnBtnBuyConfirmHandle() {
        confirmCount = int.Parse(txt_num.text);
        confirmCount = Mathf.Clamp(confirmCount, 0, maxCount);
        UIManager.GetInstance().HideUI(UIName);

        if (onSelectNumConfirmDispatcher != null) {
            eda.SetParameter("count", confirmCount);
            eda.SetParameter("pDA", pDA);
            onSelectNumConfirmDispatcher.Dispatcher(eda);
        }
    }

    private void OnNormalConfirmHandle() {
        confirmCount = int.Parse(txt_num.text);
        confirmCount = Mathf.Clamp(confirmCount, 0, maxCount);
        UIManager.GetInstance().HideUI(UIName);

        if (onSelectNumConfirmDispatcher != null) {
            eda.SetParameter("count", confirmCount);
            onSelectNumConfirmDispatcher.Dispatcher(eda);
            // Listeners are removed after dispatch, so each subscription receives only one
            // confirmation and a later use must subscribe again.
            onSelectNumConfirmDispatcher.RemoveAllListener();
        }
    }
}
