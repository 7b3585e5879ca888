/*
 * A text-command panel: the player types a command, and confirm runs it. Cancel hides the panel
 * through UIManager. The input is split on '|', and the first part picks the action: add stock to
 * a store case, add a store floor, or run the clerk preference utility. Empty input and unknown
 * commands do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class GoldFingerUI : BaseUI {
    public const string UIName = "GoldFingerUI";
	#region UI元组件
    public Button btn_cancel;     
    public Button btn_confirm;

    public InputField txt;
    #endregion
    public GoldFingerUI(GameObject _assets)
        : base(_assets)
    { 
    }
    #region 受保护和私有
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = this.GetComponentByChild<RectTransform>("panel");
        this.btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        this.btn_cancel = UIUtility.GetComponentByChild<Button>(panel, "btn_cancel");
        this.txt = UIUtility.GetComponentByChild<InputField>(panel, "txt");
    }
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // The input box is cleared on every showing.
        txt.text = string.Empty;
    }
    public override void HideUI()
    {
        base.HideUI();
        this.RemoveListener();

    }

    protected override void AddListener()
    {
        RemoveListener();
        this.btn_confirm.onClick.AddListener(this.OnBtnConfirmClickHandle);
        this.btn_cancel.onClick.AddListener(this.OnBtnCancelClickHandle);
    }
    protected override void RemoveListener()
    {
        this.btn_confirm.onClick.RemoveListener(this.OnBtnConfirmClickHandle);
        this.btn_cancel.onClick.RemoveListener(this.OnBtnCancelClickHandle);
    }
    private void OnBtnCancelClickHandle() {
        UIManager.GetInstance().HideUI(UIName);
    }
    private void OnBtnConfirmClickHandle(){
        string inputStr = txt.text;
        if (inputStr != string.Empty)
        {
            // "addCase|3|10" splits into ["addCase", "3", "10"]. Input without '|' gives one part,
            // which is then matched whole.
            string[] arr = inputStr.Split('|');

            switch (arr[0])
            {
                case "addCase":
                    AddCase(arr);
                    break;
                case "addFloor":
                    MyStoreManager.GetInstance().AddNewStoreFloor();
                    break;

                case "clerkPreference":
                    ConfigManager.GetInstance().CreateClerkPreferenceUtility();
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Expects "addCase|id|amount". It adds amount to the storeCount of the case with that id, then
    /// reports the result both as an ADD_STORE_TIPS event and as a dialog.
    /// </summary>
    private void AddCase(string[] arr) {
        if (arr.Length < 2)
        {
            return;
        }
        // Any exception from parsing, the lookup or the reporting is caught and ignored, so the
        // player sees no message for it.
        try
        {
            StoreCaseInfoData sciVO = GameManager.GetInstance().GetStoreCaseInfoData(int.Parse(arr[1]));
            sciVO.storeCount += int.Parse(arr[2]);
            EventData ed = new EventData("ADD_STORE_TIPS");
            ed.SetParameter("tips", "添加" + sciVO.cVO.ColorName + "X" + arr[2] + "成功！");
            ed.Send();
            ed.CleanUp();
            DialogUI.ShowDialog("提示", "添加" + sciVO.cVO.ColorName + "X" + arr[2] + "成功！");
        }
        catch (System.Exception) { 
        }
    }
}
