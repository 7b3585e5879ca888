/*
 * Shows a win or lose banner over the black-screen layer and hides it again on its own 1.2 s
 * later. The static show methods open the panel, then toggle the bg's win and lose children
 * through Instance, which InitUI sets. HideUI fires OnHide once and clears its listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowMiniGameResaultUI : BaseUI
{
    static ShowMiniGameResaultUI Instance;
    static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "ShowMiniGameResaultUI";

    GameObject win;
    GameObject lose;

    public ShowMiniGameResaultUI(GameObject _assets) : base(_assets) { }

    public static void ShowMiniGameWin()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        // Set after ShowUI, which has already started the 1.2 s hide timer.
        Instance.win.SetActive(true);
        Instance.lose.SetActive(false);
    }

    public static void ShowMiniGameLose()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.win.SetActive(false);
        Instance.lose.SetActive(true);
    }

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

        var bg = GetComponentByChild<RectTransform>("bg");
        this.win = bg.Find("win").gameObject;
        this.lose = bg.Find("lose").gameObject;

        Instance = this;
    }
    public override void ShowUI()
    {
        base.ShowUI();
        GameRunner.CurrMainRunner.StartCoroutine(Runner());
    }

    public override void HideUI()
    {
        base.HideUI();
        if (onHideDispatcher != null)
        {
            // Listeners are one-shot: all are removed right after this dispatch.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    System.Collections.IEnumerator Runner()
    {
        yield return new WaitForSeconds(1.2f);
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
}
