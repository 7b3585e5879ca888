/*
 * Plays a frame-by-frame sprite animation on a UI Image, with a GameRunner callback driving each
 * tick. Frames come either from an AssetBundle or from a sprite list. Play sets the frame rate,
 * looping, time source and start delay. Each tick then advances by the number of whole frame
 * intervals that have passed. A run without looping stops on its last frame and dispatches
 * OnComplete with an event whose "obj" parameter is this animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
/// <summary>
/// UGUI的序列帧动画
/// </summary>
public class UGUIAminatiom {
    public bool IsPlaying;
    public Image image;
    public UGUIAminatiom(Image img)
    {
        image = img;
        IsPlaying = false;
        runner = new GameRunner(RunnerHandle, 0f, 0f);
    }
    /// <summary>
    /// 注册动画播放完毕
    /// </summary>
    public EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (_onComplete == null)
            {
                // The event is created once, with the animation attached, and reused for every
                // completion dispatch.
                eda = new EventData();
                eda.SetParameter("obj", this);
                _onComplete = new EventDispatcher<EventData>();
            }
            return _onComplete;
        }
    }
    public void SetAnimAtionData(AssetBundle bundle)
    {
        spList = new List<Sprite>();
        // Frames follow the order returned by GetAllAssetNames. Unloading with false keeps the
        // sprites already loaded.
        string[] strArr = bundle.GetAllAssetNames();
        Sprite sp = null;
        foreach (string item in strArr)
        {
            sp = bundle.LoadAsset<Sprite>(item);
            spList.Add(sp);
        }
        currFrame = 0;
        // totalFrame is the last valid index, so an empty list gives -1 and SetFrame then ignores
        // every index.
        totalFrame = spList.Count - 1;
        bundle.Unload(false);
    }
    public void SetAnimAtionData(List<Sprite> list)
    {
        spList = list;
        currFrame = 0;
        totalFrame = spList.Count - 1;
    }
    public void Play(int framerate, bool loop = false, bool unscaledTime = false, float delay = 0)
    {
        if (image == null)
        {
            return;
        }
        this.delay = delay;
        // A negative rate becomes 0. With a rate of 0, frame 0 is shown and the runner is not
        // started.
        frameRate = Mathf.Max(0, framerate);
        frameInterval = 1f / frameRate;
        this.loop = loop;
        this.unscaledTime = unscaledTime;
        if (unscaledTime)
        {
            time = Time.unscaledTime;
        }
        else
        {
            time = Time.time;
        }
        currFrame = 0;
        SetFrame(currFrame);
        IsPlaying = true;
        if (framerate != 0)
        {
            runner.Start();
        }
    }
    public void Stop()
    {
        IsPlaying = false;
        runner.Stop();
    }
    private void RunnerHandle(float deltaTime)
    {
        float now;
        if (unscaledTime)
        {
            now = Time.unscaledTime;
        }
        else
        {
            now = Time.time;
        }
        // While the delay lasts, time follows each tick, so the delay counts down by real elapsed
        // time and frames are timed from the moment it runs out.
        if (delay > 0)
        {
            delay -= now - time;
            time = now;
            return;
        }
        // Leftover time carries over. At 10 fps (0.1 s per frame) with 0.25 s elapsed, two frames
        // are added and time becomes now - 0.05, so the remainder counts toward the next frame.
        float frameTime = now - time;
        int addframe = 0;
        while ((frameTime - frameInterval) > 0)
        {
            addframe++;
            frameTime -= frameInterval;
        }
        time = now - frameTime;
        currFrame += addframe;
        if (currFrame > totalFrame)
        {
            if (loop)
            {
                // Wraps by the number of frames: with 8 frames (totalFrame 7), frame 9 becomes 1.
                currFrame -= totalFrame + 1;
            }
            else
            {
                currFrame = totalFrame;
                runner.Stop();
                if (_onComplete != null)
                {
                    _onComplete.Dispatcher(eda);
                }
                return;
            }
        }
        SetFrame(currFrame);
    }
    /// <summary>
    /// 设置当前动画帧
    /// </summary>
    private void SetFrame(int i)
    {
        if (i < 0 || i > totalFrame)
        {
            return;
        }
        image.sprite = spList[i];
        // The Image is resized to each sprite, so frames of different sizes change its rect.
        image.SetNativeSize();
    }
    /// <summary>
    /// 清理当前对象
    /// </summary>
    public void CleanUp()
    {
        // runner becomes null here, so Play and Stop must not be called after CleanUp.
        image = null;
        spList = null;
        runner.CleanUp();
        runner = null;
        if (_onComplete != null)
        {
            eda.CleanUp();
            _onComplete.CleanUp();
            _onComplete = null;
            eda = null;
        }
    }
    #region 变量
    private List<Sprite> spList;
    private GameRunner runner;
    private int currFrame;
    private int totalFrame;
    private int frameRate;
    private float frameInterval;
    private bool loop;
    private bool unscaledTime;
    private float time;
    private float delay;
    #endregion
    #region 事件
    private EventData eda;
    private EventDispatcher<EventData> _onComplete;
    #endregion
}
