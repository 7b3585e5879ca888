/*
 * Shows a timed progress bar. ShowProcessingUI opens the panel on the pop layer or under a given
 * parent, then StartProgress records the start time and duration and starts a runner. Each tick
 * scales the progress image's width to the elapsed fraction and shows the done label once the bar
 * is full. Half a second after the duration ends, it stops the runner and fires OnComplete with
 * null data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessingUI : BaseUI {
    private static ProcessingUI Instance;

    //完成时的事件派发器
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// 完成时
    /// </summary>
    public static EventDispatcher<EventData> OnComplete {

        get {
            // Created lazily, so the getter never returns null.
            if(onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    public const string UIName = "ProcessingUI";

    private RectTransform sld_time;
    private Text txt_desc;
    private Text txt_done;

    //进度条时间
    private GameRunner runner;
    private float startTime;
    private float progressTime;

    public ProcessingUI(GameObject _assets) : base(_assets) {

    }

    /// <summary>
    /// 显示完成度
    /// </summary>
    /// <param name="desc"></param>
    /// <param name="t"></param>
    /// <param name="parent"></param>
    public static void ShowProcessingUI(string desc, float t, RectTransform parent = null) {
        if(parent == null) {
            
            UIManager.GetInstance().ShowUI(UIName, UIManager.GetInstance().PopLayer);
        }
        else {
            UIManager.GetInstance().ShowUI(UIName, parent);
        }

        Instance.StartProgress(desc, t);
    }

    protected override void InitUI() {
        base.InitUI();

        sld_time = GetComponentByChild<RectTransform>("Panel");

        txt_desc = UIUtility.GetComponentByChild<Text>(sld_time, "txt_desc");
        txt_done = UIUtility.GetComponentByChild<Text>(sld_time, "txt_done");
        sld_time = UIUtility.GetComponentByChild<RectTransform>(sld_time, "sld_time");
        // The field is reused while walking Panel → sld_time → img_progress, and only the final
        // image is kept and scaled.
        sld_time = UIUtility.GetComponentByChild<RectTransform>(sld_time, "img_progress");

        runner = new GameRunner(RunnerHandle, 0, 0);

        Instance = this;
    }

    private void RunnerHandle(float t) {
        Vector3 localScale = sld_time.transform.localScale;
        // The width scale is elapsed time over duration; for example, 1 s into a 2 s run gives
        // 0.5, and past the end it is held at 1.
        localScale.x = (Time.time - startTime) / progressTime;

        if(localScale.x > 1) {
            localScale.x = 1;
            txt_done.gameObject.SetActive(true);
        }
        sld_time.transform.localScale = localScale;
        

        // Completion waits an extra 0.5 s after the bar fills, so a 2 s run fires OnComplete at
        // about 2.5 s.
        if(Time.time - startTime - progressTime > 0.5f) {
            runner.Stop();
            if(OnComplete != null) {
                OnComplete.Dispatcher(null);
            }
        }
    }
    
    public void StartProgress(string desc, float t) {
        // Hides the done label and resets the bar to empty, so a reused panel starts fresh.
        txt_done.gameObject.SetActive(false);
        txt_desc.text = desc;
        startTime = Time.time;
        progressTime = t;
        sld_time.transform.localScale = new Vector3(0, 1, 1);

        runner.Start();
    }
}
