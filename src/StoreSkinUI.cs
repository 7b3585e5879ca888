/*
 * Tints the store background and swings a moon layer to match the game's time of day. ShowUI snaps
 * the look to the current period at once. Each onGameTimeChange event then compares the period
 * from DateTimeUtility.FormatMorningEvening with the last one and starts dayTypeRunner when it
 * changes. The runner invokes the multicast delegate fun every tick. A To* step replaces itself
 * with ChangeMask plus a moon animation, each of which removes itself when finished, and the
 * runner stops once fun is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 便利店里面的皮肤记录
/// </summary>
public class StoreSkinUI : BaseUI
{
  private Image bg;
  private Transform moonLayer;

  private DayTimeType dtType;
  private GameRunner dayTypeRunner;
  /// <summary>
  /// Chain of per-tick steps the runner invokes. Steps add and remove themselves, and null means
  /// the transition is finished.
  /// </summary>
  private Action fun;
  private float startTime;
  private Color maskPreColor;
  private Color maskTarColor;

  public StoreSkinUI(GameObject _assets) : base(_assets)
  {
  }
  protected override void InitUI()
  {
    base.InitUI();
    bg = base.GetComponentByChild<Image>("bg");
    moonLayer = transfrom.Find("moonLayer");
    dayTypeRunner = new GameRunner(OnDayTypeRunnerHandle);
  }

  public override void ShowUI()
  {
    base.ShowUI();
    AddListener();
    SetDayTimeType();
  }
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

  private void SetDayTimeType()
  {
    // Immediate setup with no animation. Only night shows the moon, upright at 0 degrees. Every
    // other period parks the moon at 180 degrees and hides it, the pose ShowMoon rotates from.
    this.dtType = DateTimeUtility.FormatMorningEvening(GameManager.GetInstance().GamePassTime);
    if (this.dtType == DayTimeType.night)
    {
      moonLayer.eulerAngles = Vector3.zero;
      moonLayer.gameObject.SetActive(true);
      bg.color = GameConst.nightColor;
    }
    else if (this.dtType == DayTimeType.dayTime)
    {
      moonLayer.eulerAngles = new Vector3(0, 0, 180);
      moonLayer.gameObject.SetActive(false);
      bg.color = Color.white;
    }
    else if (this.dtType == DayTimeType.dawn)
    {
      moonLayer.eulerAngles = new Vector3(0, 0, 180);
      moonLayer.gameObject.SetActive(false);
      bg.color = new Color(0.5019608f, 0.81960785f, 1f, 1f);
    }
    else if (this.dtType == DayTimeType.dusk)
    {
      moonLayer.eulerAngles = new Vector3(0, 0, 180);
      moonLayer.gameObject.SetActive(false);
      bg.color = new Color(0.69803923f, 0.5803922f, 0.27058825f, 1f);
    }
  }

  private void OnGameTimeChangeHandle(EventData e)
  {
    DayTimeType dtType = DateTimeUtility.FormatMorningEvening(GameManager.GetInstance().GamePassTime);
    // Only a change of period starts a transition; events within the same period do nothing.
    if (dtType != this.dtType)
    {
      this.dtType = dtType;
      if (this.dtType == DayTimeType.night)
      {
        // Assigning rather than adding replaces whatever steps were still running, so a new
        // transition cuts short an unfinished one.
        fun = ToNight;
      }
      else if (this.dtType == DayTimeType.dawn)
      {
        fun = ToDawn;
      }
      else if (this.dtType == DayTimeType.dayTime)
      {
        fun = ToDayTime;
      }
      else if (this.dtType == DayTimeType.dusk)
      {
        fun = ToDusk;
      }
      dayTypeRunner.Start();
    }
  }

  public void OnDayTypeRunnerHandle(float t)
  {
    // Stops the runner once every step has removed itself from fun.
    if (fun != null)
      fun();
    else
      dayTypeRunner.Stop();
  }

  private void ToDawn()
  {
    // The step removes itself first so it runs only once. The fade starts from the current
    // background colour, so an interrupted fade continues from where it was.
    fun -= ToDawn;
    startTime = Time.time;
    maskPreColor = bg.color;
    maskTarColor = new Color(0.5019608f, 0.81960785f, 1f, 1f);
    fun += ChangeMask;
    fun += HideMoon;
  }
  private void ToDayTime()
  {
    fun -= ToDayTime;
    startTime = Time.time;
    maskPreColor = bg.color;
    maskTarColor = Color.white;
    fun += ChangeMask;
    fun += HideMoon;
  }
  private void ToDusk()
  {
    fun -= ToDusk;
    startTime = Time.time;
    maskPreColor = bg.color;
    maskTarColor = new Color(0.69803923f, 0.5803922f, 0.27058825f, 1f);
    fun += ChangeMask;
    fun += HideMoon;
  }
  private void ToNight()
  {
    // The moon is reactivated at 180 degrees so ShowMoon can rotate it up to 0.
    fun -= ToNight;
    startTime = Time.time;
    maskPreColor = bg.color;
    maskTarColor = GameConst.nightColor;
    fun += ChangeMask;
    moonLayer.gameObject.SetActive(true);
    moonLayer.eulerAngles = new Vector3(0, 0, 180);
    fun += ShowMoon;
  }
  private void ChangeMask()
  {
    // Half-second fade: t is elapsed/0.5, so at 0.25 s the colour is halfway. Lerp clamps t at 1,
    // which makes the colour equal the target and ends the step.
    Color color = Color.Lerp(maskPreColor, maskTarColor, (Time.time - startTime) / 0.5f);
    bg.color = color;
    if (color == maskTarColor)
    {
      fun -= ChangeMask;
    }
  }

  private void ShowMoon()
  {
    Vector3 rotation = moonLayer.eulerAngles;
    // The moon rotates back at 90 degrees per second, so from 180 it reaches 0 in two seconds. It
    // is clamped at 0, and then the step removes itself.
    if (rotation.z > 0)
    {
      rotation.z -= Time.deltaTime * 90f;
      if (rotation.z < 0)
      {
        rotation.z = 0;
      }
      moonLayer.eulerAngles = rotation;
    }
    if (rotation.z <= 0)
    {
      fun -= ShowMoon;
    }
  }
  private void HideMoon()
  {
    Vector3 rotation = moonLayer.eulerAngles;
    // eulerAngles reads back in 0..360, so angles above 180 are mapped to negatives to keep the
    // count-down toward -180 continuous; for example, 350 becomes -10.
    if (rotation.z > 180)
      rotation.z -= 360;
    if (rotation.z > -180)
    {
      rotation.z -= Time.deltaTime * 90;
      if (rotation.z < -180)
      {
        rotation.z = -180;
      }
      moonLayer.eulerAngles = rotation;
    }

    // On reaching -180 the layer resets to the equivalent 180 degrees and is hidden, the starting
    // pose ToNight and SetDayTimeType expect.
    if (rotation.z <= -180)
    {
      fun -= HideMoon;
      moonLayer.eulerAngles = new Vector3(0, 0, 180);
      moonLayer.gameObject.SetActive(false);
    }
  }



}
