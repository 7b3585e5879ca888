/*
 * Builds the street scene from a prefab and animates its day and night sky: a star layer fades, a
 * tinted night mask blends, and a moon layer rotates in or out. EnterScene uses SetDayTimeType to
 * put the layers straight into the current time of day, with no animation. After that, each game
 * time change that moves into a new period stores a transition (ToNight, ToDawn, ToDayTime or
 * ToDusk) in fun and starts dayTypeRunner. Each tick of the runner invokes fun; the transition
 * removes itself and adds frame steps, and each step removes itself when it finishes. The runner
 * stops once fun is empty, and ExitScene clears fun and stops it.
 */
using UnityEngine;

public class StreetSC : BaseScene
{
    public const string SceneName = "Street";
    GameObject street;
    SpriteRenderer assets;
    //储存所有月亮图层
    Transform moonLayer;
    //储存所有星星图层
    SpriteRenderer starLayer;
    //储存遮罩层
    SpriteRenderer nightMask;
    //时间类型
    DayTimeType dtType;
    //时间渐变
    event System.Action fun;
    /// <summary>
    /// Each tick calls OnDayTypeRunnerHandle, which runs whatever steps fun holds and stops the
    /// runner once none remain.
    /// </summary>
    GameRunner dayTypeRunner;
    float startTime; //渐变开始的时间记录
    /// <summary>
    /// Start and end colours for ChangeMask, which blends between them over 0.5 seconds counted
    /// from startTime.
    /// </summary>
    Color maskPreColor, maskTarColor;
    
    public StreetSC() 
    {
        street = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Street"));
        assets = street.transform.Find("assets").GetComponent<SpriteRenderer>();
        moonLayer = street.transform.Find("moonLayer");
        nightMask = street.transform.Find("nightMask").GetComponentInChildren<SpriteRenderer>();
        starLayer = street.transform.Find("starLayer").GetComponentInChildren<SpriteRenderer>();

        dayTypeRunner = new GameRunner(new GameRunnerDelegate(OnDayTypeRunnerHandle), 0, 0);

        // The street stays hidden until EnterScene turns it on.
        street.SetActive(false);
    }

    public override void EnterScene()
    {
        SceneVO sceneVO = SceneController.GetInstance().currSceneVO;
        street.SetActive(true);
        assets.sprite = Resources.Load<Sprite>("Image/Building/" + sceneVO.assets);
        UIManager.GetInstance().ShowUI("StreetUI");
        StreetUI.ShowStreetUI(sceneVO);
        CameraUtility.AdjustCameraPosition(Vector3.zero, Camera.main, Vector3.zero);
        Camera.main.orthographicSize = 6.4f;

        // The layers are set to the current period before the listener is added, so the first time
        // change is compared against the right dtType.
        SetDayTimeType();
        GameManager.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);

        if (sceneVO.id == 101)
            NoviceManager.GetInstance().ShowNoviceConv(9);
        if (sceneVO.id == 3)
            NoviceManager.GetInstance().ShowNoviceConv(10);
        if (sceneVO.id == 10)
            NoviceManager.GetInstance().ShowNoviceConv(14);

        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        // OnBlackCompleteHandle removes every fade listener and hides BlackUI once the fade
        // finishes.
        BlackUI.OnFadeComplete.AddListener(OnBlackCompleteHandle);
    }
    public override void ExitScene()
    {
        street.SetActive(false);
        UIManager.GetInstance().HideUI("StreetUI");
        GameManager.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        // Drops any steps still pending, so a transition cut short by leaving the scene does not
        // continue while the scene is hidden.
        fun = null;
        dayTypeRunner.Stop();
    }

    void OnBlackCompleteHandle(EventData e) 
    {
        BlackUI.OnFadeComplete.RemoveAllListener();
        UIManager.GetInstance().HideUI("BlackUI");
    }

    void OnGameTimeChangeHandle(EventData e) 
    {
        DayTimeType dtChange = DateTimeUtility.FormatMorningEvening(GameManager.GetInstance().GamePassTime);
        // A transition starts only when the period actually changes; further time ticks within the
        // same period do nothing.
        if (dtChange != dtType) 
        {
            dtType = dtChange;
            // Plain assignment replaces the whole delegate, so any steps left from an unfinished
            // transition are dropped. The new steps start from the layers' current colours and
            // angles.
            if (dtType == DayTimeType.night)
                fun = ToNight;
            else if (dtType == DayTimeType.dawn)
                fun = ToDawn;
            else if (dtType == DayTimeType.dayTime)
                fun = ToDayTime;
            else if (dtType == DayTimeType.dusk)
                fun = ToDusk;
            dayTypeRunner.Start();
        }
    }

    //时间类型的执行函数   
    public void OnDayTypeRunnerHandle(float t) 
    {
        // fun() runs the invocation list as it was when the call began. A transition's -= and +=
        // therefore take effect from the next tick, so its steps begin one tick later.
        if (fun != null)
            fun();
        else
            dayTypeRunner.Stop();
    }

    //黎明
    void ToDawn() 
    {
        // Removes itself so the setup runs once; the steps it adds repeat each tick until they
        // finish.
        fun -= ToDawn;
        startTime = Time.time;
        if (starLayer.gameObject.activeSelf == false) 
        {
            // Stars that were hidden start fully transparent, so ShowStar fades them in from zero.
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(true);
        }
        fun += ShowStar;
        if (nightMask.gameObject.activeSelf == false) 
        {
            nightMask.gameObject.SetActive(true);
            nightMask.color = Color.clear;
        }
        // Taking the mask's current colour makes the blend continue smoothly from wherever an
        // earlier transition left it.
        maskPreColor = nightMask.color;
        maskTarColor = GameConst.dawnColor;
        fun += ChangeMask;

        fun += HideMoon;
    }
    //白天
    void ToDayTime() 
    {
        fun -= ToDayTime;
        startTime = Time.time;
        // Stars and mask are only faded out if they are showing, since the fade steps end by
        // switching them off.
        if (starLayer.gameObject.activeSelf)
            fun += HideStar;
        if (nightMask.gameObject.activeSelf) 
        {
            maskPreColor = nightMask.color;
            maskTarColor = Color.clear;
            fun += ChangeMask;
        }
        fun += HideMoon;
    }
    //黄昏
    void ToDusk() 
    {
        fun -= ToDusk;
        startTime = Time.time;
        if (starLayer.gameObject.activeSelf)
            fun += HideStar;
        if (nightMask.gameObject.activeSelf == false) 
        {
            nightMask.gameObject.SetActive(true);
            nightMask.color = Color.clear;
        }
        maskPreColor = nightMask.color;
        maskTarColor = GameConst.duskColor;
        fun += ChangeMask;
        fun += HideMoon;
    }
    //夜晚
    void ToNight() 
    {
        fun -= ToNight;
        startTime = Time.time;
        if (starLayer.gameObject.activeSelf == false) 
        {
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(true);
        }
        fun += ShowStar;
        if (nightMask.gameObject.activeSelf == false) 
        {
            nightMask.gameObject.SetActive(true);
            nightMask.color = Color.clear;
        }
        maskPreColor = nightMask.color;
        maskTarColor = GameConst.nightColor;
        fun += ChangeMask;
        moonLayer.gameObject.SetActive(true);
        // Rotation starts at 180; ShowMoon turns it to 0 at 90 degrees a second, which takes 2
        // seconds.
        moonLayer.eulerAngles = new Vector3(0, 0, 180);
        fun += ShowMoon;
    }

    //星星显示
    void ShowStar() 
    {
        Color v = starLayer.color;
        if (v.a < 0.6f) 
        {
            // Alpha rises by 0.5 a second and is capped at 0.6, so fading in from 0 takes 1.2
            // seconds.
            v.a += Time.deltaTime * 0.5f;
            if (v.a > 0.6f)
                v.a = 0.6f;
            starLayer.color = v;
        }
        if (v.a >= 0.6f)
            fun -= ShowStar;
    }
    //星星隐藏
    void HideStar() 
    {
        Color v = starLayer.color;
        if (v.a > 0) 
        {
            // Alpha falls by 0.5 a second, so 0.6 reaches 0 in 1.2 seconds, and then the layer is
            // switched off.
            v.a -= Time.deltaTime * 0.5f;
            if (v.a < 0f)
                v.a = 0f;
            starLayer.color = v;
        }
        if (v.a <= 0) 
        {
            fun -= HideStar;
            starLayer.gameObject.SetActive(false);
        }
            
    }
    //显示月亮
    void ShowMoon() 
    {
        Vector3 v = moonLayer.eulerAngles;
        if (v.z > 0)
        {
            v.z -= Time.deltaTime * 90;
            if (v.z < 0)
                v.z = 0;
            moonLayer.eulerAngles = v;
        }
        if (v.z <= 0)
            fun -= ShowMoon;
    }
    //隐藏月亮
    void HideMoon() 
    {
        Vector3 v = moonLayer.eulerAngles;
        // eulerAngles reads back in the 0 to 360 range, so 350 becomes -10 here and the moon keeps
        // turning the same way down to -180.
        if (v.z > 180)
            v.z -= 360;
        if (v.z > -180) 
        {
            v.z -= Time.deltaTime * 90;
            if (v.z < -180)
                v.z = -180;
            moonLayer.eulerAngles = v;
        }
        if (v.z <= -180) 
        {
            fun -= HideMoon;
            // The rotation is reset to 180 so a later ToNight can turn the moon back into view
            // from there.
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
        }
    }
    //改变遮罩
    void ChangeMask() 
    {
        // Color.Lerp clamps its factor at 1, so after 0.5 seconds v equals the target exactly and
        // the comparison below succeeds. At 0.25 seconds the mask is halfway.
        Color v = Color.Lerp(maskPreColor, maskTarColor, (Time.time - startTime) / 0.5f);
        nightMask.color = v;
        if (v == maskTarColor) 
        {
            fun -= ChangeMask;
            // A fully transparent mask is switched off, which lets ToDawn, ToDusk and ToNight see
            // that it is off and reset it to clear before blending.
            if (v.a == 0)
                nightMask.gameObject.SetActive(false);
        }
    }

    //设置星空系统状态
    void SetDayTimeType() 
    {
        // Sets each layer straight to its final state for the period, with no animation. Dawn
        // keeps the stars at 0.6 alpha, while dusk and day hide them.
        dtType = DateTimeUtility.FormatMorningEvening(GameManager.GetInstance().GamePassTime);
        if (dtType == DayTimeType.night) 
        {
            moonLayer.eulerAngles = Vector3.zero;
            moonLayer.gameObject.SetActive(true);
            nightMask.color = GameConst.nightColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0.6f);
            starLayer.gameObject.SetActive(true);
        }
        else if (dtType == DayTimeType.dayTime) 
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = new Color(1, 1, 1, 0);
            nightMask.gameObject.SetActive(false);
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(false);
        }
        else if (dtType == DayTimeType.dawn) 
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = GameConst.dawnColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0.6f);
            starLayer.gameObject.SetActive(true);
        }
        else if (dtType == DayTimeType.dusk) 
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = GameConst.duskColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(false);
        }
    }
}
