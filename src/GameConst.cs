/*
 * Gathers game-wide settings and small lookups as statics, most of them mutable fields rather than
 * const, so any code can change them at runtime. It also builds a props-type tag table on first
 * use and offers two helpers that sort a heat value between 0 and 100 into one of five bands. One
 * helper returns a title for the band and the other wraps text in a colour tag. Both use identical
 * band bounds, so a title and its colour always agree.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 游戏属性与常量
/// </summary>
public class GameConst
{
    public static int FRAME_RATE = 60;

    public static int MINIMAP_UPDATE_FRAME = 15;

    /// <summary>
    /// 游戏名称
    /// </summary>
    public static string AppName = "APP";
    /// <summary>
    /// 游戏资源前缀
    /// </summary>
    public static string AppPrefix = AppName + "_";

    /// <summary>
    /// 显示版本
    /// </summary>
    public static string Vision = "v1.00a";

    /// <summary>
    /// Orthographic最小数值
    /// </summary>
    public static float OrthographicMinSize = 2f;

    /// <summary>
    /// Orthographic最大数值
    /// </summary>
    public static float OrthographicMaxSize = 12f;

    public static string UI_URL
    {
        get
        {
            string url = "Game/Prefabs/UI_1136-640/";
            return url;
        }
    }

    public static string LOCAL_URL
    {
        get
        {
            return "jar:file://" + Application.dataPath + "!/assets/";
        }
    }

    /// <summary>
    /// This is evaluated once, when the class's statics initialise, so it keeps the screen size of
    /// that moment.
    /// </summary>
    public static Vector3 HalfScreenSize = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

    public static Vector3 ParallelX = new Vector3(90f, 0, 0f);

    public static Vector3 Parallel45 = new Vector3(30f, -45f, 0);

    public static Vector3 sceenCenter;

    public static bool IsDebug = true;

    /// <summary>
    /// The three day-part tints share an alpha of 153/255, which is 0.6.
    /// </summary>
    public static Color nightColor = new Color(0x0E / 255f, 0x37 / 255f, 0x96 / 255f, 153f / 255f);
    public static Color dawnColor = new Color(0x2B / 255f, 0x99 / 255f, 0xD7 / 255f, 153f / 255f);
    public static Color duskColor = new Color(0xD6 / 255f, 0x69 / 255f, 0x2B / 255f, 153f / 255f);

    /**时历颜色*/
    public static Color calendarColor = new Color(0x05 / 255f, 0x87 / 255f, 0, 1f);
    public static Color blueColor = new Color(0x3F / 255f, 0x78 / 255f, 0xDD / 255f, 1f);

    /// <summary>
    /// All time constants are in seconds, with a month taken as 30 days and a season as 90 days.
    /// For example, OneDaySec is 86400.
    /// </summary>
    public const int OneDaySec = 24 * 3600;
    public const int OneHourSec = 3600;
    public const int OneMinuterSec = 60;
    public const int OneWeekSec = 7 * 24 * 3600;
    public const int OneMonthSec = 30 * 24 * 3600;
    public const int OneSeasonSec = 90 * 24 * 3600;

    /// <summary>
    /// This is four days, or 345600 seconds, the same as 4 * OneDaySec.
    /// </summary>
    public static int metroOpenTime = 4 * 24 * 3600;
    /**商店六点开门*/
    public static int storeOpenTime = 6 * 3600;
    /**商店晚十一点关门*/
    public static int storeCloseTime = 23 * 3600;

    private static Dictionary<int, string> propsTag;

    public static Dictionary<int, string> PropsTag
    {
        get
        {
            // The table is filled on the first read and reused afterwards. Dictionary.Add throws
            // on a repeated key, so each listed PropsType must cast to a distinct int.
            if (propsTag == null)
            {
                propsTag = new Dictionary<int, string>();
                propsTag.Add((int)PropsType.drug, "违禁");
                propsTag.Add((int)PropsType.commodity, "日用品");
                propsTag.Add((int)PropsType.drink, "饮品");
                propsTag.Add((int)PropsType.digi, "数码");
                propsTag.Add((int)PropsType.medicine, "药物");
                propsTag.Add((int)PropsType.makeup, "美妆");
                propsTag.Add((int)PropsType.books, " 书刊");
            }

            return propsTag;
        }
    }

    /// <summary>
    /// Each band excludes its lower bound and includes its upper one, except the lowest band, which
    /// includes 0. So 80 falls in the second band and 80.5 in the top band. Values below 0, above
    /// 100, or NaN match no band and return string.Empty.
    /// </summary>
    public static string propsHeatTitle(float heat)
    {
        if (heat > 80 && heat <= 100)
        {
            return "火爆";
        }
        else if (heat > 60 && heat <= 80)
        {
            return "流行";
        }
        else if (heat > 40 && heat <= 60)
        {
            return "一般";
        }
        else if (heat > 20 && heat <= 40)
        {
            return "过时";
        }
        else if (heat >= 0 && heat <= 20)
        {
            return "反感";
        }

        return string.Empty;
    }

    /// <summary>
    /// Uses the same bands as propsHeatTitle and wraps str in a rich-text colour tag. For example,
    /// heat 65 gives "&lt;color=#ffba00&gt;" + str + "&lt;/color&gt;". A heat outside 0 to 100
    /// returns str without any tag.
    /// </summary>
    public static string propsHeatTitleColor(float heat, string str)
    {
        if (heat > 80 && heat <= 100)
        {
            return "<color=#ff0000>" + str + "</color>";
        }
        else if (heat > 60 && heat <= 80)
        {
            return "<color=#ffba00>" + str + "</color>";
        }
        else if (heat > 40 && heat <= 60)
        {
            return "<color=#fff600>" + str + "</color>";
        }
        else if (heat > 20 && heat <= 40)
        {
            return "<color=#0600ff>" + str + "</color>";
        }
        else if (heat >= 0 && heat <= 20)
        {
            return "<color=#000000>" + str + "</color>";
        }

        return str;
    }
}
