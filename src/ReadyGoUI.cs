/*
 * Plays a banner animation in which a background bar grows while a title slides in from the left,
 * holds, and then the bar collapses as the title shoots off to the right. ShowReady plays it with
 * "Ready" followed by "GO!", and ShowString plays it with any text. Both show the UI on the
 * UIManager pop layer and run the coroutine on GameRunner.CurrMainRunner through the static
 * Instance set in InitUI. When an animation ends, listeners on OnComplete are notified.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ReadyGoUI : BaseUI {

    private static ReadyGoUI Instance;
    /// <summary>
    /// Created lazily by OnComplete, so it stays null, and no completion event is sent, until
    /// something reads that property.
    /// </summary>
    private static EventDispatcher<EventData>onCompleteDispatcher;

    public const string UIName = "ReadyGoUI";

    private RectTransform img_bg;
    private Text txt_title;

    public ReadyGoUI(GameObject _assets):base(_assets)
    {
    }

    public static void ShowReady()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName,BaseSingle<UIManager>.GetInstance().PopLayer);
        // Depends on Instance having already been assigned by InitUI.
        GameRunner.CurrMainRunner.StartCoroutine(Instance.Ready());
    }

    public static void ShowString(string str)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        GameRunner.CurrMainRunner.StartCoroutine(Instance.FlyOut(str));
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        img_bg = GetComponentByChild<RectTransform>("img_bg");
        txt_title = GetComponentByChild<Text>("txt_title");

        Instance = this;
    }

    public IEnumerator Ready()
    {
        img_bg.sizeDelta = Vector2.zero;
        txt_title.text = "Ready";
        Vector2 vec = txt_title.rectTransform.sizeDelta;
        // Sizes the title rect to its text, so the starting offset of minus that width puts it one
        // full text width left of its resting x of 0.
        vec.x = txt_title.preferredWidth;
        txt_title.rectTransform.sizeDelta = vec;
        vec = txt_title.rectTransform.anchoredPosition;
        vec.x = -txt_title.rectTransform.sizeDelta.x;
        txt_title.rectTransform.anchoredPosition = vec;
        float time = Time.time;
        while (true)
        {
            vec = img_bg.sizeDelta;
            // Mathf.Lerp clamps its fraction, so the bar reaches height 200 after 0.05 seconds
            // while the title slides until 0.15. At 0.075 seconds the bar is already 200 and the
            // title sits at minus half its width.
            vec.y = Mathf.Lerp(0, 200, (Time.time - time) / 0.05f);
            img_bg.sizeDelta = vec;
            vec = txt_title.rectTransform.anchoredPosition;
            vec.x = Mathf.Lerp(-txt_title.rectTransform.sizeDelta.x, 0, (Time.time - time) / 0.15f);
            txt_title.rectTransform.anchoredPosition = vec;
            // The exact comparison works because the clamped Lerp returns exactly 0 once 0.15
            // seconds have passed.
            if (vec.x == 0)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1f);
        txt_title.text = "GO!";
        yield return new WaitForSeconds(0.5f);
        vec = txt_title.rectTransform.sizeDelta;
        // Resizes the rect because "GO!" can have a different width from "Ready".
        vec.x = txt_title.preferredWidth;
        txt_title.rectTransform.sizeDelta = vec;
        time = Time.time;
        // The exit distance is the text width plus half the screen, for example 100 + 1080 / 2 =
        // 640.
        float _x = txt_title.rectTransform.sizeDelta.x + (float)Screen.width * 0.5f;

        while (true)
        {
            vec = img_bg.sizeDelta;
            // The title finishes its exit in 0.05 seconds while the bar collapses over 0.15, and
            // the loop ends when the bar height reaches 0.
            vec.y = Mathf.Lerp(200, 0, (Time.time - time) / 0.15f);
            img_bg.sizeDelta = vec;
            if (vec.y == 0)
            {
                break;
            }
            vec = txt_title.rectTransform.anchoredPosition;
            vec.x = Mathf.Lerp(0, _x, (Time.time - time) / 0.05f);
            txt_title.rectTransform.anchoredPosition = vec;
            yield return new WaitForEndOfFrame();
        }
        // Sends null data, and only when something has created the dispatcher by reading
        // OnComplete.
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    public IEnumerator FlyOut(string str)
    {
        img_bg.sizeDelta = Vector2.zero;
        txt_title.text = str;
        Vector2 vec = txt_title.rectTransform.sizeDelta;
        vec.x = txt_title.preferredWidth;
        txt_title.rectTransform.sizeDelta = vec;
        vec = txt_title.rectTransform.anchoredPosition;
        vec.x = -txt_title.rectTransform.sizeDelta.x;
        txt_title.rectTransform.anchoredPosition = vec;
        float time = Time.time;

        while (true)
        {
            vec = img_bg.sizeDelta;
            vec.y = Mathf.Lerp(0, 200, (Time.time - time) / 0.05f);
            img_bg.sizeDelta = vec;
            vec = txt_title.rectTransform.anchoredPosition;
            vec.x = Mathf.Lerp(-txt_title.rectTransform.sizeDelta.x, 0, (Time.time - time) / 0.15f);
            txt_title.rectTransform.anchoredPosition = vec;
            if (vec.x == 0)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1f);
        time = Time.time;
        // Adds the text width twice, so the string travels one width further than in Ready's exit.
        float _x = txt_title.rectTransform.sizeDelta.x + (float)Screen.width * 0.5f + txt_title.rectTransform.sizeDelta.x;

        while (true)
        {
            vec = img_bg.sizeDelta;
            vec.y = Mathf.Lerp(200, 0, (Time.time - time) / 0.15f);
            img_bg.sizeDelta = vec;
            if (vec.y == 0)
            {
                break;
            }
            vec = txt_title.rectTransform.anchoredPosition;
            vec.x = Mathf.Lerp(0, _x, (Time.time - time) / 0.05f);
            txt_title.rectTransform.anchoredPosition = vec;
            yield return new WaitForEndOfFrame();
        }
        // Waits an extra half second after the exit before reporting completion.
        yield return new WaitForSeconds(0.5f);
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

}
