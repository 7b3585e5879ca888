/*
 * Shows a task-failed banner on UIManager's pop layer that hides itself 1.6 s after each ShowUI.
 * When it hides, it fires OnHide once and clears its listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowTaskFail : BaseUI
{
    static ShowTaskFail Instance;
    static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "ShowTaskFail";

    public ShowTaskFail(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// Only opens the panel; there is no content to set.
    /// </summary>
    public static void ShowShowTaskFail()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                // Created on first access; HideUI skips the dispatch if nothing has ever asked for
                // it.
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
        GameRunner.CurrMainRunner.StartCoroutine(Runner());
    }

    public override void HideUI()
    {
        base.HideUI();
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }
    System.Collections.IEnumerator Runner()
    {
        // Closes the panel by name through UIManager 1.6 s after it was shown.
        yield return new WaitForSeconds(1.6f);
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
}
