/*
 * Shows a rules panel for one of five mini-games, revealing only the matching child section, and
 * closes it when its button is clicked. ShowGameRule opens the panel through UIManager on the
 * black-screen layer, then picks the section through the static Instance. Instance is assigned
 * only in InitUI, so InitUI must have run before any static helper is called. ShowUI plays the
 * intro animation and hooks the button; a click plays the outro, unhooks the button and hides the
 * panel 0.1 s later. HideUI fires OnHide once and then clears its listeners, so subscribers must
 * register again for each showing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameRuleUI : BaseUI
{
    static public MiniGameRuleUI Instance;

    static EventDispatcher<EventData> onHideDispatcher;
    public const string UIName = "MiniGameRuleUI";

    GameObject mini1;
    GameObject mini2;
    GameObject mini3;
    GameObject mini4;
    Image mini4_target;
    Text mini4_score;
    GameObject mini5;

    Button btn;

    Animator animator; 

    public MiniGameRuleUI(GameObject _assets) : base(_assets) { }

    public static void ShowGameRule(MiniGameType type)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.SetGameType(type);
    }
    /// <summary>
    /// Only fills the mini4 score text and target image. It neither opens the panel nor activates
    /// mini4, so it pairs with a ShowGameRule call for the matching type.
    /// </summary>
    public static void SHowGameType4Info(int score,string icon)
    {
        Instance.SetGameType4Info(score, icon);
    }
    /// <summary>
    /// Created on first access; HideUI dispatches only if something has asked for it at least once.
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        var panel = GetComponentByChild<RectTransform>("panel");

        this.btn = UIUtility.GetComponentByChild<Button>(panel, "btn");
     
        var content = UIUtility.GetComponentByChild<RectTransform>(panel, "content");

        this.mini1 = content.Find("mini1").gameObject;
        this.mini2 = content.Find("mini2").gameObject;
        this.mini3 = content.Find("mini3").gameObject;
        this.mini4 = content.Find("mini4").gameObject;
        this.mini5 = content.Find("mini5").gameObject;

        this.mini4_target = UIUtility.GetComponentByChild<Image>(mini4.transform, "img_taget");
        this.mini4_score = UIUtility.GetComponentByChild<Text>(mini4.transform, "txt_score");

        this.animator = this.gameObject.GetComponent<Animator>();

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        this.animator.Play("ani_minigamerule");
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }


    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from attaching the handler twice.
        RemoveListener();
        this.btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener()
    {
        this.btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    void OnBtnClickHandle()
    {
        this.animator.Play("ani_minigameruleout");
        // Unhooked at once, so further clicks while the outro plays during the 0.1 s delay start
        // no second close coroutine.
        RemoveListener();
        GameRunner.CurrMainRunner.StartCoroutine(ClosePanel());
    }

    System.Collections.IEnumerator ClosePanel()
    {
        yield return new WaitForSeconds(0.1f);
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
    void SetGameType(MiniGameType type)
    {
        // Every section is hidden first; a type with no case below leaves them all hidden.
        this.mini1.SetActive(false);
        this.mini2.SetActive(false);
        this.mini3.SetActive(false);
        this.mini4.SetActive(false);
        this.mini5.SetActive(false);
        switch (type)
        {
            //左右
            case MiniGameType.左右浮标:
                this.mini1.SetActive(true);
                break;
            //上下
            case MiniGameType.上下浮标:
                this.mini2.SetActive(true);
                break;
            //打架
            case MiniGameType.打架:
                this.mini3.SetActive(true);
                break;
            //打地鼠
            case MiniGameType.打地鼠:
                this.mini4.SetActive(true);
                break;
            //翻牌
            case MiniGameType.翻牌:
                this.mini5.SetActive(true);
                break;
        }
    }

    void SetGameType4Info(int score, string icon)
    {
        // Score is shown in green followed by a newline, e.g. score 30 gives
        // "<color=#00ff00>30分</color>\n".
        this.mini4_score.text = "<color=#00ff00>" + score + "分</color>\n";
        this.mini4_target.sprite = Resources.Load<Sprite>(icon);
        // Resizes the image to the loaded sprite's own pixel size.
        this.mini4_target.SetNativeSize();
    }
}
