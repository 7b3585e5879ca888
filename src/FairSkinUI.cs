/*
 * Tints the fair background and turns a moon layer to match the time-of-day phase that
 * DateTimeUtility.FormatMorningEvening returns. ShowUI snaps to the current phase at once. After
 * that, a game-time change that crosses into a new phase puts a To* step into the fun event and
 * starts dayTypeRunner, whose callback invokes fun. The To* step removes itself, records the start
 * colour and time, and adds ChangeMask plus ShowMoon or HideMoon, each of which removes itself
 * when done. Once fun is empty, the runner stops itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FairSkinUI : BaseUI
{
    private Image bg;
    private Transform moonLayer;
    private DayTimeType dtType;
    private GameRunner dayTypeRunner;
    private float startTime;
    private Color maskPreColor;
    private Color maskTarColor;

    public FairSkinUI(GameObject _assets) : base(_assets)
    {
    }

    //组件的主函数，用来反复调用
    private event Action fun;

    //对组件的内容进行初始化
    protected override void InitUI()
    {
        base.InitUI();
        bg = GetComponentByChild<Image>("bg");
        moonLayer = transfrom.Find("moonLayer");
        dayTypeRunner = new GameRunner(OnDayTypeRunnerHandle, 0f, 0f);
    }

    //添加监听者
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        SetDayTimeType();
    }

    //移除监听者
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        GameManager.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
    }

    protected override void RemoveListener()
    {
        GameManager.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
    }

    //设置一天里面四个时间点
    private void SetDayTimeType()
    {
        dtType = DateTimeUtility.FormatMorningEvening(GameManager.GetInstance().GamePassTime);
        if (dtType == DayTimeType.night)
        {
            // At night the moon is shown at 0 degrees; in the other phases it is hidden and parked
            // at 180.
            moonLayer.eulerAngles = Vector3.zero;
            moonLayer.gameObject.SetActive(true);
            bg.color = GameConst.nightColor;
        }
        else if (dtType == DayTimeType.dayTime)
        {
            moonLayer.eulerAngles = new Vector3(0f, 0f, 180f);
            moonLayer.gameObject.SetActive(false);
            bg.color = Color.white;
        }
        else if (dtType == DayTimeType.dawn)
        {
            moonLayer.eulerAngles = new Vector3(0f, 0f, 180f);
            moonLayer.gameObject.SetActive(false);
            bg.color = new Color(0.5019608f, 0.81960785f, 1f, 1f);
        }
        else if (dtType == DayTimeType.dusk)
        {
            moonLayer.eulerAngles = new Vector3(0f, 0f, 180f);
            moonLayer.gameObject.SetActive(false);
            bg.color = new Color(0.69803923f, 0.5803922f, 0.27058825f, 1f);
        }
    }

    //事件中心触发函数，当游戏时间发生改变时触发
    private void OnGameTimeChangeHandle(EventData e)
    {
        DayTimeType dayTimeType = DateTimeUtility.FormatMorningEvening(GameManager.GetInstance().GamePassTime);
        // Only a change of phase starts a transition; ticks within the same phase do nothing.
        if (dayTimeType != dtType)
        {
            dtType = dayTimeType;
            if (dtType == DayTimeType.night)
            {
                // Assigning with = replaces the whole invocation list. Steps left over from an
                // unfinished transition are dropped, and the new one starts from bg's current
                // colour.
                fun = ToNight;
            }
            else if (dtType == DayTimeType.dawn)
            {
                fun = ToDawn;
            }
            else if (dtType == DayTimeType.dayTime)
            {
                fun = ToDayTime;
            }
            else if (dtType == DayTimeType.dusk)
            {
                fun = ToDusk;
            }
            dayTypeRunner.Start();
        }
    }

    //启动函数
    public void OnDayTypeRunnerHandle(float t)
    {
        // fun becomes null once every added step has removed itself.
        if (fun != null)
        {
            fun();
        }
        else
        {
            dayTypeRunner.Stop();
        }
    }

    //前往 黎明 函数
    private void ToDawn()
    {
        // The step removes itself so it runs once. Because a multicast delegate's invocation list
        // is fixed when it is called, the handlers added here first run on the next tick.
        fun -= ToDawn;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = new Color(0.5019608f, 0.81960785f, 1f, 1f);
        fun += ChangeMask;
        fun += HideMoon;
    }

    //前往 白天 函数
    private void ToDayTime()
    {
        fun -= ToDayTime;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = Color.white;
        fun += ChangeMask;
        fun += HideMoon;
    }

    //前往 日落 函数
    private void ToDusk()
    {
        fun -= ToDusk;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = new Color(0.69803923f, 0.5803922f, 0.27058825f, 1f);
        fun += ChangeMask;
        fun += HideMoon;
    }

    //前往 黑暗 函数
    private void ToNight()
    {
        fun -= ToNight;
        startTime = Time.time;
        maskPreColor = bg.color;
        maskTarColor = GameConst.nightColor;
        fun += ChangeMask;
        // The moon is activated and placed at 180 so ShowMoon can turn it down to 0.
        moonLayer.gameObject.SetActive(true);
        moonLayer.eulerAngles = new Vector3(0f, 0f, 180f);
        fun += ShowMoon;
    }

    //改变遮罩颜色函数
    private void ChangeMask()
    {
        // t is the elapsed time divided by 0.5, and Color.Lerp clamps it at 1. At 0.25 s the
        // colour is halfway; at 0.5 s it equals the target, so the equality test ends the step.
        Color color = Color.Lerp(maskPreColor, maskTarColor, (Time.time - startTime) / 0.5f);
        bg.color = color;
        if (color == maskTarColor)
        {
            fun -= ChangeMask;
        }
    }

    //显示月亮函数
    private void ShowMoon()
    {
        Vector3 eulerAngles = moonLayer.eulerAngles;
        if (eulerAngles.z > 0f)
        {
            // At 90 degrees per second, the turn from 180 to 0 takes 2 seconds.
            eulerAngles.z -= Time.deltaTime * 90f;
            if (eulerAngles.z < 0f)
            {
                eulerAngles.z = 0f;
            }
            moonLayer.eulerAngles = eulerAngles;
        }
        if (eulerAngles.z <= 0f)
        {
            fun -= ShowMoon;
        }
    }

    //隐藏月亮函数
    private void HideMoon()
    {
        Vector3 eulerAngles = moonLayer.eulerAngles;
        // eulerAngles are read back in the 0 to 360 range, so angles above 180 are shifted to
        // negative values to count down toward -180. A read of 270 becomes -90.
        if (eulerAngles.z > 180f)
        {
            eulerAngles.z -= 360f;
        }
        if (eulerAngles.z > -180f)
        {
            // From the night position 0, the moon reaches -180 in 2 seconds.
            eulerAngles.z -= Time.deltaTime * 90f;
            if (eulerAngles.z < -180f)
            {
                eulerAngles.z = -180f;
            }
            moonLayer.eulerAngles = eulerAngles;
        }
        if (eulerAngles.z <= -180f)
        {
            fun -= HideMoon;
            // -180 and 180 are the same orientation. Storing 180 restores the parked value that
            // the other phases expect.
            moonLayer.eulerAngles = new Vector3(0f, 0f, 180f);
            moonLayer.gameObject.SetActive(false);
        }
    }
}
