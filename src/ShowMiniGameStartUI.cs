/*
 * Shows a mini-game start banner over the black-screen layer that hides itself 2.7 s after each
 * ShowUI. When it hides, it fires OnHide once and drops all its listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowMiniGameStartUI : BaseUI
{
    static ShowMiniGameStartUI Instance;
    static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "ShowMiniGameStartUI";

    public ShowMiniGameStartUI(GameObject _assets) : base(_assets) { }

    public static void ShowShowMiniGameStartUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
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
        Instance = this;
    }
    public override void ShowUI()
    {
        base.ShowUI();
        // The timer runs on GameRunner.CurrMainRunner, and each ShowUI starts a new one.
        GameRunner.CurrMainRunner.StartCoroutine(Runner());
    }

    public override void HideUI()
    {
        base.HideUI();
        if (onHideDispatcher != null)
        {
            // Subscribers are cleared after each dispatch, so they must subscribe again before the
            // next showing.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }
    System.Collections.IEnumerator Runner()
    {
        yield return new WaitForSeconds(2.7f);
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
}
