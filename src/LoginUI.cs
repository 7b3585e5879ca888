/*
 * Title screen with two steps. Pressing either start button hides both start buttons and shows the
 * mode choice. The normal mode button then hides that choice and sends LOGIN_NEW_GAME through
 * eventMgr. Every showing resets the screen to its first step and writes GameConst.Vision into the
 * version text.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoginUI : BaseUI {
    public const string UIName = "LoginUI";


    #region UI元组件
    private Button btn_start;
    private Button btn;
    private Text txt_version;
    private GameObject selectMode;
    private Button btn_normal;
    #endregion
    public LoginUI(GameObject _assets)
        : base(_assets)
    {


    }
    #region 受保护和私有
    protected override void InitUI()
    {
        base.InitUI();
        this.btn_start = GetComponentByChild<Button>("btn_start");
        this.btn = GetComponentByChild<Button>("btn");
        this.txt_version = GetComponentByChild<Text>("txt_version");
        // Kept as a GameObject so the whole mode-choice group can be shown or hidden at once.
        this.selectMode = transfrom.Find("selectMode").gameObject;
        this.btn_normal = UIUtility.GetComponentByChild<Button>(this.selectMode.transform, "btn_normal");
    }
    #region 公共方法
    public override void ShowUI()
    {
        base.ShowUI();
        btn_start.gameObject.SetActive(true);
        this.btn.gameObject.SetActive(true);
        AddListener();
        txt_version.text = GameConst.Vision;
        // The mode choice stays hidden until a start button is pressed.
        this.selectMode.SetActive(false);
    }
    public override void HideUI()
    {
        base.HideUI();
        this.RemoveListener();
        
    }

    protected override void AddListener()
    {
        RemoveListener();
        this.btn_start.onClick.AddListener(this.OnBtnStartClickHandle);
        // Both buttons share one handler, so either one moves on to mode selection.
        this.btn.onClick.AddListener(this.OnBtnStartClickHandle);
        this.btn_normal.onClick.AddListener(this.OnBtnNormalCLickHandle);
    }
    protected override void RemoveListener()
    {
        this.btn_start.onClick.RemoveListener(this.OnBtnStartClickHandle);
        this.btn.onClick.RemoveListener(this.OnBtnStartClickHandle);
        this.btn_normal.onClick.RemoveListener(this.OnBtnNormalCLickHandle);
    }
    private void OnBtnNormalCLickHandle() {
        this.selectMode.SetActive(false);
        eventMgr.Send("LOGIN_NEW_GAME");
    }
    private void OnBtnStartClickHandle()
    {
        btn_start.gameObject.SetActive(false);
        this.btn.gameObject.SetActive(false);
        this.selectMode.SetActive(true);
    }
    #endregion
    #endregion
}
