/*
 * Turns integer second counts into clock, duration, calendar and weekday strings, and into a
 * time-of-day category. Every method is static and keeps no state. Most of them divide by the
 * ConstUtils day, month, season, year and week constants, so changing those constants changes
 * their results. FormatTime, FormatTime2, FormatTime3 and FormatMorningEvening first wrap the
 * input to one day, while FormatTime5 and FormatTime6 keep the whole span.
 */
using UnityEngine;

public class DateTimeUtility {

	public DateTimeUtility () {
	
	}


	/**秒转换成 小时分钟(如：14:21）*/
	public static string FormatTime(int sec) {
		// Input of DAY_SEC or more wraps around first. For example, 51660 seconds is 861 minutes,
		// which gives 14 hours and 21 minutes and returns "14:21".
		sec = sec % ConstUtils.DAY_SEC;
		int min = (int)sec/60;
		int hourItem = (int)min/60;
		sec %= 60;
		min %= 60;
		string minStr = min+"";
		if (min < 10) {
			minStr = "0" + minStr;
		}
		string hourStr = hourItem+"";
		if (hourItem < 10) {
			hourStr = "0" + hourStr;
		}
		return hourStr +":"+ minStr;
	}

	/**秒转换成 小时分钟(如：14:21)动画闪烁*/
	public static string FormatTime2(int sec) {
		sec = sec % ConstUtils.DAY_SEC;
		int min = (int)sec/60;
		int hourItem = (int)min/60;
		sec %= 60;
		min %= 60;
		string minStr = min+"";
		if (min < 10) {
			minStr = "0" + minStr;
		}
		string hourStr = hourItem+"";
		if (hourItem < 10) {
			hourStr = "0" + hourStr;
		}
		//闪烁
		if ((int)Time.time % 2 == 1) {
			return hourStr + " " + minStr;
		} else {
			return hourStr +":"+ minStr;
		}
	}

	/**秒转换成 几小时几分钟(如：2小时15分）*/
	public static string FormatTime3(int sec) {
		sec = sec % ConstUtils.DAY_SEC;
		int min = (int)sec/60;
		int hourItem = (int)min/60;
		sec %= 60;
		min %= 60;
		string minStr = min+"";
		// Zero parts are dropped rather than padded, so 8100 gives "2小时15分" and 3600 gives "1小时".
		// Anything under 60 seconds gives an empty string.
		if (min <= 0) {
			minStr = "";
		} else {
			minStr += "分";
		}
		string hourStr = hourItem+"";
		if (hourItem <= 0) {
			hourStr = "";
		} else {
			hourStr += "小时";
		}
		return hourStr + minStr;
	}

	/**秒转换成 几日几小时几分钟(如：2日15小时24分）*/
	public static string FormatTime6(int sec) {
		// There is no day wrap here, so days are split off the hours. For example, 226440 seconds
		// is 3774 minutes, or 62 hours and 54 minutes, which gives "2日14小时54分".
		int min = (int)sec/60;
		int hourItem = (int)min/60;
		int dayItem = (int)hourItem/24;
		sec %= 60;
		min %= 60;
		hourItem %= 24;
		string minStr = min+"";
		if (min <= 0) {
			minStr = "";
		} else {
			minStr += "分";
		}
		string hourStr = hourItem+"";
		if (hourItem <= 0) {
			hourStr = "";
		} else {
			hourStr += "小时";
		}
		string dayStr = dayItem+"";
		if (dayItem <= 0) {
			dayStr = "";
		} else {
			dayStr = dayItem + "日";
		}
		return dayStr + hourStr + minStr;
	}


	/**转换成 周(如：1周）*/
	public static string FormatTime4(int day) {
		// The value is divided by 604800 with integer division, so 604800 and 1209599 both give
		// "1周".
		int weekItem = (int)day/604800;
		return weekItem + "周";
	}

	/**秒转换成 几小时几分钟(如：2小时15分）*/
	public static string FormatTime5(int sec) {
		// This works like FormatTime3 but without the day wrap, so hours grow past 23; for
		// example, 93600 gives "26小时".
		int min = (int)sec/60;
		int hourItem = (int)min/60;
		sec %= 60;
		min %= 60;
		string minStr = min+"";
		if (min <= 0) {
			minStr = "";
		} else {
			minStr += "分";
		}
		string hourStr = hourItem+"";
		if (hourItem <= 0) {
			hourStr = "";
		} else {
			hourStr += "小时";
		}
		return hourStr + minStr;
	}



	/**秒转换成 月日(如：1月24日）*/
	public static string FormatDate(int sec) {
		// Days and months are counted from zero and then shifted to start at 1. So 0 gives "1月1日",
		// and a count of exactly MONTH_DAY days gives month 2, day 1.
		int dayItem = (int)sec/ConstUtils.DAY_SEC;
		int monthItem = (int)dayItem / ConstUtils.MONTH_DAY;
		monthItem = (int)(monthItem % ConstUtils.YEAR_MONTH) + 1;
		dayItem = dayItem % ConstUtils.MONTH_DAY + 1;
		return monthItem + "月" + dayItem + "日";
	}

	/**秒转换成 月份(如：一月）*/
	public static string FormatChineseMonth(int sec) {
		// The month comes straight from MONTH_SEC, so it agrees with FormatDate only while
		// MONTH_SEC equals DAY_SEC times MONTH_DAY. A month number outside 1 to 12, as from a
		// negative sec, matches no case and returns an empty string.
		int monthItem = (int)sec/ConstUtils.MONTH_SEC;
		monthItem = (int)(monthItem % ConstUtils.YEAR_MONTH) + 1;
		string monthStr = string.Empty;
		switch (monthItem) {
			case 1: monthStr = "一月"; break;
			case 2: monthStr = "二月"; break;
			case 3: monthStr = "三月"; break;
			case 4: monthStr = "四月"; break;
			case 5: monthStr = "五月"; break;
			case 6: monthStr = "六月"; break;
			case 7: monthStr = "七月"; break;
			case 8: monthStr = "八月"; break;
			case 9: monthStr = "九月"; break;
			case 10: monthStr = "十月"; break;
			case 11: monthStr = "十一月"; break;
			case 12: monthStr = "十二月"; break;
		}
		return monthStr;
	}

	/**秒转换成 月份(如：January）*/
	public static string FormatEnglishMonth(int sec) {
		int monthItem = (int)sec/ConstUtils.MONTH_SEC;
		monthItem = (int)(monthItem % ConstUtils.YEAR_MONTH) + 1;
		string monthStr = string.Empty;
		switch (monthItem) {
			case 1: monthStr = "January"; break;
			case 2: monthStr = "February"; break;
			case 3: monthStr = "March"; break;
			case 4: monthStr = "April"; break;
			case 5: monthStr = "May"; break;
			case 6: monthStr = "June"; break;
			case 7: monthStr = "July"; break;
			case 8: monthStr = "August"; break;
			case 9: monthStr = "September"; break;
			case 10: monthStr = "October"; break;
			case 11: monthStr = "November"; break;
			case 12: monthStr = "December"; break;
		}
		return monthStr;
	}

	/**秒转换成 季节(如：春）*/
	public static string FormatSeason(int sec) {
		// Only season numbers 1 to 4 have a name; any other result returns an empty string.
		int seasonItem = (int)sec/ConstUtils.SEASON_SEC;
		seasonItem = (int)(seasonItem % ConstUtils.YEAR_SEASON) + 1;
		string seasonStr = string.Empty;
		switch (seasonItem) {
			case 1: seasonStr = "春"; break;
			case 2: seasonStr = "夏"; break;
			case 3: seasonStr = "秋"; break;
			case 4: seasonStr = "冬"; break;
		}
		return seasonStr;
	}

	/**天数转换成 星期(如：星期三）*/
	public static string FormatChineseWeekWithDay(int day) {
		// Day 0 maps to 星期一, and a negative day yields a number below 1 and an empty string.
		int weekItem = (int)day%ConstUtils.WEEK_DAY + 1;
		string weekStr = string.Empty;
		switch (weekItem) {
			case 1: weekStr = "星期一"; break;
			case 2: weekStr = "星期二"; break;
			case 3: weekStr = "星期三"; break;
			case 4: weekStr = "星期四"; break;
			case 5: weekStr = "星期五"; break;
			case 6: weekStr = "星期六"; break;
			case 7: weekStr = "星期日"; break;
		}
		return weekStr;
	}


    /**秒转换成 早午晚*/
    public static DayTimeType FormatMorningEvening(int sec) {
		// The bands are in seconds of the day: 14400 to 25200 is hours 4 to 7, 61200 to 72000 is
		// hours 17 to 20, and night runs from 20 across midnight to 4. For example, 30000 (8:20)
		// falls to dayTime. A negative sec stays negative after %, so it lands in night.
		sec = sec % ConstUtils.DAY_SEC;
		if (sec >= 14400 && sec < 25200) {//黎明4-7
			return DayTimeType.dawn;
		} else if (sec >= 61200 && sec < 72000) {//黄昏17-20
			return DayTimeType.dusk;
		} else if (sec >= 72000 || sec < 14400) {//夜晚20-4
			return DayTimeType.night;
		} else {
			return DayTimeType.dayTime;
		}
    }
}
