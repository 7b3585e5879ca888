/*
 * Shows a speaker portrait, name and title along with a list of talk lines, typing each line out a
 * character at a time. When the last line is dismissed it reports through the static OnComplete
 * dispatcher. Each static ShowConversationUI overload opens the UI through UIManager and fills the
 * speaker with the matching SetInfo. It then passes the lines to SetTalkContent, either as given
 * or drawn from a conversation config id. A click on the mask first completes the line being
 * typed, and the next click moves on. Showing and hiding pause and resume the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ConversationUI : BaseUI
{
    /// <summary>
    /// Set by InitUI; the static Show methods use it right after UIManager.ShowUI, so they rely on
    /// the UI having been initialized by then.
    /// </summary>
    private static ConversationUI Instance;
    public const string UIName = "ConversationUI";
    #region 组件

    private Text txt_content;
    private Text txt_next;
    private Text txt_name;
    private Text txt_title;
    private Image img_icon;

    private ClerkImageUI clerkUI;
    private GameObject aniCat;


    private Button btn;
    #endregion
    #region 内容

    private List<string> talkList;
    private GameRunner runner;
    /// <summary>
    /// Number of characters of currStr currently shown; OnRunnerHnalde advances it.
    /// </summary>
    private int strIndex;
    private string currStr;
    /// <summary>
    /// Seconds left before the next character appears; it is reset to 0.01 after each step.
    /// </summary>
    private float strInterval = 0;
    /// <summary>
    /// Action taken on a mask click: ShowAllStr while a line is typing, SetNextTalkString once the
    /// line is fully shown.
    /// </summary>
    private System.Action clickFun;

    public ConversationUI(GameObject _assets)
        : base(_assets)
    {
    }
    #endregion

    #region 静态显示方法
    public static void ShowConversationUI(ClerkData cDA, List<string> talkList)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetInfo(cDA);
        Instance.SetTalkContent(talkList);
    }

    /// <summary>
    /// Overloads that take an id draw their lines from GetRandomConvContent of that conversation
    /// config.
    /// </summary>
    public static void ShowConversationUI(ClerkData cDA, int ccID)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetInfo(cDA);
        ConvContentVO ccVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(ccID);
        List<string> talkList = ccVO.GetRandomConvContent();
        Instance.SetTalkContent(talkList);
    }

    public static void ShowConversationUI(SupplierVO supplVO, List<string> talkList)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetInfo(supplVO);
        Instance.SetTalkContent(talkList);
    }

    public static void ShowConversationUI(SupplierVO supplVO, int ccID)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetInfo(supplVO);
        ConvContentVO ccVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(ccID);
        List<string> talkList = ccVO.GetRandomConvContent();
        Instance.SetTalkContent(talkList);
    }

    public static void ShowConversationUI(SceneNpcVO npcVO, int ccID)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetInfo(npcVO);
        ConvContentVO ccVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(ccID);
        List<string> talkList = ccVO.GetRandomConvContent();
        Instance.SetTalkContent(talkList);
    }

    public static void ShowConversationUI(VisitorVO vVO, List<string> talkList)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetInfo(vVO);
        Instance.SetTalkContent(talkList);
    }

    /// <summary>
    /// The data must contain a name key, because SetInfo reads it directly; the cat animation is
    /// shown as the speaker.
    /// </summary>
    public static void ShowConversationUI(Dictionary<string, string> data, List<string> talkList)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetInfo(data);
        Instance.SetTalkContent(talkList);
    }

    public static void ShowConversationUI(Dictionary<string, string> data, int ccID)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetInfo(data);
        ConvContentVO ccVO = BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(ccID);
        List<string> talkList = ccVO.GetRandomConvContent();
        Instance.SetTalkContent(talkList);
    }
    #endregion


    #region 事件

    private static EventDispatcher<EventData> onCompleteDispatcher;
    /// <summary>
    /// Created on first use and shared by every conversation. Listeners stay until removed, so
    /// callers clear them once their own conversation completes.
    /// </summary>
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return ConversationUI.onCompleteDispatcher;
        }
    }

    #endregion
    protected override void InitUI()
    {
        base.InitUI();

        btn = GetComponentByChild<Button>("UI_mask");
        RectTransform content = GetComponentByChild<RectTransform>("content");
        txt_content = UIUtility.GetComponentByChild<Text>(content, "txt_content");
        txt_next = UIUtility.GetComponentByChild<Text>(content, "txt_next");
        txt_name = UIUtility.GetComponentByChild<Text>(content, "txt_name");
        txt_title = UIUtility.GetComponentByChild<Text>(content, "txt_title");
        img_icon = UIUtility.GetComponentByChild<Image>(content, "img_icon");
        // The cat animation prefab is loaded from Resources and placed under the aniCat child at
        // zero offset and unit scale.
        aniCat = GameObject.Instantiate(Resources.Load<GameObject>("UI/aniCatBoss"));
        aniCat.transform.SetParent(content.Find("aniCat"));
        (aniCat.transform as RectTransform).anchoredPosition = Vector2.zero;
        (aniCat.transform as RectTransform).localScale = Vector3.one;
        // The ClerkImageUI child only marks a position. A new clerk image is parented to content
        // at that anchored position, its Animator is destroyed, and the marker is then removed.
        RectTransform clerkImageHolder = content.Find("ClerkImageUI") as RectTransform;
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.transfrom.SetParent(content);
        clerkUI.transfrom.anchoredPosition = clerkImageHolder.anchoredPosition;
        GameObject.Destroy(clerkUI.gameObject.GetComponentInChildren<Animator>());
        GameObject.Destroy(clerkImageHolder.gameObject);

        // The runner drives the typing; it is started for each line and stopped once the line is
        // complete.
        runner = new GameRunner(OnRunnerHnalde);

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();

        this.AddListener();

        //暂停游戏
        EventData eda = new EventData("PAUSE_GAME");
        // Showing sends PAUSE_GAME and hiding sends PLAY_GAME, each carrying this UI as the ui
        // parameter.
        eda.SetParameter("ui", this);
        eda.Send();
        eda.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();

        this.RemoveListener();

        //开始游戏
        EventData eda = new EventData("PLAY_GAME");
        eda.SetParameter("ui", this);
        eda.Send();
        eda.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing the handler first keeps repeated shows from registering it twice.
        this.RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle()
    {
        if (clickFun != null)
        {
            clickFun();
        }
    }

    /// <summary>
    /// Each SetInfo shows exactly one kind of portrait: the icon for NPCs, visitors and suppliers,
    /// the clerk image for clerks, and the cat animation for dictionary data.
    /// </summary>
    public void SetInfo(SceneNpcVO npcVO)
    {
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + npcVO.icon);
        txt_name.text = npcVO.npcName;
        img_icon.SetNativeSize();
        img_icon.gameObject.SetActive(true);
        clerkUI.HideUI();
        aniCat.SetActive(false);
        txt_title.text = npcVO.name;
    }

    public void SetInfo(ClerkData cDA)
    {
        clerkUI.SetData(cDA); clerkUI.ShowUI();
        img_icon.gameObject.SetActive(false);
        aniCat.SetActive(false);
        txt_name.text = cDA.name;
        txt_title.text = string.Empty;
    }

    public void SetInfo(VisitorVO vVO)
    {
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + vVO.icon);
        txt_name.text = vVO.name;
        img_icon.SetNativeSize();
        img_icon.gameObject.SetActive(true);
        clerkUI.HideUI();
        aniCat.SetActive(false);
        txt_title.text = "顾客";
    }

    public void SetInfo(Dictionary<string, string> data)
    {
        aniCat.SetActive(true);
        img_icon.gameObject.SetActive(false);
        txt_name.text = data["name"];
        clerkUI.HideUI();
        txt_title.text = string.Empty;
    }

    public void SetInfo(SupplierVO supplVO)
    {
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + supplVO.icon);
        img_icon.SetNativeSize();
        img_icon.gameObject.SetActive(true);
        txt_name.text = supplVO.npcName;
        clerkUI.HideUI();
        aniCat.SetActive(false);
        txt_title.text = supplVO.name;
    }

    public void SetTalkContent(List<string> tl)
    {
        // The lines are copied because SetNextTalkString consumes the list from the front.
        talkList = new List<string>(tl);
        SetNextTalkString();
    }

    private void SetNextTalkString()
    {
        // With no lines left, OnComplete fires with null and nothing else changes, so an empty
        // list completes at once.
        if (talkList.Count <= 0)
        {
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }
            return;
        }
        currStr = talkList[0];
        talkList.RemoveAt(0);
        // Text starts empty; the runner adds the first character on its next due step.
        strIndex = 0;

        runner.Start();
        clickFun = ShowAllStr;
        txt_content.text = string.Empty;
        txt_next.gameObject.SetActive(false);
    }

    private void ShowAllStr()
    {
        // Stops the typing, shows the full line, shows the next marker and sets the next click to
        // advance.
        txt_content.text = currStr;
        runner.Stop();
        clickFun = SetNextTalkString;
        txt_next.gameObject.SetActive(true);
    }

    private void OnRunnerHnalde(float t)
    {
        // Each due step shows one more character. The full line is shown once strIndex reaches its
        // length.
        strInterval -= Time.deltaTime;
        if (strInterval <= 0)
        {
            strInterval = 0.01f;
            strIndex++;

            if (strIndex >= currStr.Length)
            {
                ShowAllStr();
                return;
            }
            // A '<' makes the index skip forward until it has passed two '>' characters. That way
            // an opening tag, its text and the closing tag appear in one step; for
            // <color=#00ff00>800</color> the index lands just past </color>. Running off the end
            // shows the whole line.
            if (currStr.Substring(strIndex, 1) == "<")
            {
                int tti = 2;
                while (tti > 0)
                {
                    if (currStr.Substring(strIndex, 1) == ">")
                    {
                        tti--;
                    }
                    strIndex++;
                    if (strIndex >= currStr.Length)
                    {
                        ShowAllStr();
                        return;
                    }
                }
            }
            string str = currStr.Substring(0, strIndex);
            txt_content.text = str;
        }
    }
}
