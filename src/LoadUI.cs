/*
 * Drives a loading panel whose title gains trailing dots in a cycle while it is shown. The static
 * Show/Hide methods issue the UIManager call inside a GameRunner started with 0.0f. InitUI stores
 * the panel in the static Instance, which ShowLoadingUI then uses to set the text. ShowUI and
 * HideUI start and stop the runner built in InitUI, which drives the dots.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用Loading
/// </summary>
internal class LoadUI : BaseUI
{
    #region 静态变量
    static LoadUI Instance;

    public const string UIName = "LoadUI";
    #endregion

    #region 变量
    /// <summary>
    /// 标题
    /// </summary>
    private Text txt_title;

    /// <summary>
    /// 载入文字符
    /// </summary>
    private string loadStr;

    /// <summary>
    /// 文字运行
    /// </summary>
    private GameRunner runner;
    #endregion

    public LoadUI(GameObject _assets)
        : base(_assets)
    {

    }

    /// <summary>
    /// 显示loadingUI
    /// </summary>
    public static void ShowLoadingUI(string info)
    {
        GameRunner runner = new GameRunner(
            delegate (float t)
            {
                BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
                // Instance is assigned only in InitUI, so the panel must have been initialised by
                // the time this runs.
                Instance.SetLoadUIText(info);
            }, 0.0f);
        runner.Start();
    }

    /// <summary>
    /// 隐藏loadingUI
    /// </summary>
    public static void HideLoadingUI()
    {
        GameRunner runner = new GameRunner(
           delegate (float t)
           {
               BaseSingle<UIManager>.GetInstance().HideUI(UIName);
           }, 0.0f);
        runner.Start();
    }

    protected override void InitUI()
    {
        base.InitUI();
        this.txt_title = this.GetComponentByChild<Text>("txt_title");

        this.runner = new GameRunner(RunnerHandle, 0, 0.5f);

        Instance = this;
    }

    /// <summary>
    /// 设置loadingUI文本
    /// </summary>
    public void SetLoadUIText(string info)
    {
        this.loadStr = info;
        this.txt_title.text = info;
    }

    private void RunnerHandle(float t)
    {
        // The title cycles "X" → "X." → "X.." → "X..." and then back to "X", resetting once three
        // dots are showing.
        if(this.txt_title.text == loadStr + "...")
        {
            this.txt_title.text = loadStr;
        }
        else
        {
            this.txt_title.text += ".";
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // The dot runner runs only while the panel is shown.
        this.runner.Start();
    }

    public override void HideUI()
    {
        base.HideUI();
        this.runner.Stop();
    }
}
