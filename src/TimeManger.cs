/*
 * Timestamp and formatting helpers for rewarding elapsed time and showing countdowns.
 * OnResetOfflineTime saves a local seconds stamp to PlayerPrefs. DateStringFromNow reads a seconds
 * string, measures elapsed time capped at one day, and passes it with a stored per-second amount
 * to OnChangeMoney, which pays tiered rates. The countdown path uses UTC instead: OnDaoJiShi turns
 * an offset into remaining seconds and formats them with parseTimeSeconds.
 */
using System;
using System.Numerics;
using UnityEngine;

   public static class TimeManger  {

    /// <summary>
    /// 计算离线时间为5分钟
    /// </summary>
    public static void OnResetOfflineTime()//计算离线时间
    {
        // Seconds from the 1970 epoch, shifted by the current time zone's ToLocalTime, to the
        // local clock now; DateStringFromNow reads stamps back against the same base.
        TimeSpan ts = System.DateTime.Now - System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Adds 300 seconds, so a stamp saved here and read back through DateStringFromNow counts
        // five minutes less elapsed time.
        long timeSeconds = (long)ts.TotalSeconds + 300;
        PlayerPrefs.SetString(DataEvents.Data_player_offline_time, timeSeconds.ToString());
    }
    /// <summary>
    /// 获取游戏时间秒    在线的游戏时间
    /// </summary>
    public static long OnAtGameTime()
    {
        TimeSpan tsGame = System.DateTime.Now - System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (long)tsGame.TotalSeconds + 300;
    }
    /// <summary>
    /// 0点所要的时间
    /// </summary>
    public static long OnGetActionTime()
    {
        // Date drops the time of day, giving today's local midnight in the same base, with no
        // 300-second offset.
        TimeSpan tsGame = System.DateTime.Now.Date - System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (long)tsGame.TotalSeconds;
    }
    /// <summary>
    /// 计算游戏结束时间
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static BigInteger DateStringFromNow(string dt)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10^7 to get TimeSpan ticks; a
        // non-numeric dt makes long.Parse throw.
        long lTime = long.Parse(dt + "0000000");
        System.TimeSpan toNow = new TimeSpan(lTime);
        System.DateTime targetDt = startTime.Add(toNow);
        TimeSpan ts = System.DateTime.Now - targetDt;
        // Capped at one day; a stamp in the future gives a negative count, which falls through to
        // 0 below.
        int totalSeconds = (int)ts.TotalSeconds > 24 * 3600?24*3600:(int)ts.TotalSeconds;
        Debug.Log(totalSeconds + " <color=red> data_shouyi_money   收益==  </color> " + PlayerPrefs.GetString(DataEvents.Data_shouyi_money));
        // Two minutes or less pays nothing; otherwise the stored string must parse as a BigInteger
        // or Parse throws.
        if (totalSeconds > 2 * 60)
        {
            BigInteger Shouyi= BigInteger.Parse(PlayerPrefs.GetString(DataEvents.Data_shouyi_money));
            return OnChangeMoney(totalSeconds, Shouyi);
        }
        return 0;
    }
    /// <summary>
    /// 计算游戏结束时间的收益
    /// </summary>
    /// <param name="totalSeconds"></param>
    /// <param name="syMoney"></param>
    /// <returns></returns>
    public static BigInteger OnChangeMoney(int totalSeconds, BigInteger syMoney)
    {
        int totalMinute = totalSeconds / 60;
        Debug.Log("<color=red>totalMinute = </color>" + totalMinute);
        totalMinute = totalMinute > 24 * 60 ? 24 * 60 : totalMinute;
        BigInteger shouyi = 0;
        // Bands are paid top-down, each adding syMoney × (int)(band minutes × 60 × rate) and
        // clamping totalMinute to the band floor. Rates are 0.01 above five hours, 0 for hour
        // five, 0.05 for hours three and four, 0.10 for hour two and 0.20 for the first. Leftover
        // seconds are dropped. For example, 90 minutes gives 30×60×0.10 = 180 plus 60×60×0.20 =
        // 720, so 900 × syMoney.
        if (totalMinute > 8 * 60 && totalMinute <= 24 * 60)
        {
            shouyi += syMoney * (int)((totalMinute - 8 * 60) * 60 * 0.01f);
            totalMinute = 8 * 60;
        }
        if (totalMinute > 7 * 60 && totalMinute <= 8 * 60)
        {
            shouyi += syMoney * (int)((totalMinute - 7 * 60) * 60 * 0.01f);
            totalMinute = 7 * 60;
        }
        if (totalMinute > 6 * 60 && totalMinute <= 7 * 60)
        {
            shouyi += syMoney * (int)((totalMinute - 6 * 60) * 60 * 0.01f);
            totalMinute = 6 * 60;
        }
        if (totalMinute > 5 * 60 && totalMinute <= 6 * 60)
        {
            shouyi += syMoney * (int)((totalMinute - 5 * 60) * 60 * 0.01f);
            totalMinute = 5 * 60;
        }
        if (totalMinute > 4 * 60 && totalMinute <= 5 * 60)
        {
            shouyi += syMoney * (int)((totalMinute - 4 * 60) * 60 * 0.00f);
            totalMinute = 4 * 60;
        }
        if (totalMinute > 3 * 60 && totalMinute <= 4 * 60)
        {
            shouyi += syMoney * (int)((totalMinute - 3 * 60) * 60 * 0.05f);
            totalMinute = 3 * 60;
        }
        if (totalMinute > 2 * 60 && totalMinute <= 3 * 60)
        {
            shouyi += syMoney * (int)((totalMinute - 2 * 60) * 60 * 0.05f);
            totalMinute = 2 * 60;
        }
        if (totalMinute > 1 * 60 && totalMinute <= 2 * 60)
        {
            shouyi += syMoney * (int)((totalMinute - 1 * 60) * 60 * 0.10f);
            totalMinute = 1 * 60;
        }
        // Zero or negative minutes match no band, so the result is 0.
        if (totalMinute > 0 && totalMinute <= 1 * 60)
        {
            shouyi += syMoney * (int)(totalMinute * 60 * 0.20f);
        }
        return shouyi;
    }
    /// <summary>
    /// 计算质点道具时间
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public static string OnDaoJiShi(int seconds)
    {
        // The two helpers read UtcNow separately, so the int cast can truncate the difference to
        // seconds − 1.
        int count = (int)(GetLeftTimes(seconds) - GetTimeStamp());
        if (count > 0)
        {
            string time = " " + parseTimeSeconds(count, 0);
            return time;
        }
        else
        {
            return string.Empty;
        }

    }
    public static double GetTimeStamp()//时间戳
    {
        DateTime StartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // UTC seconds since 1970, unlike the local-time methods above.
        return (DateTime.UtcNow - StartTime).TotalSeconds;
    }

    public static double GetLeftTimes(int seconds)//道具剩余时间
    {
        DateTime StartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        return (DateTime.UtcNow - StartTime).TotalSeconds + seconds;
    }
    /// <summary>
    /// 获取礼拜
    /// </summary>
    /// <returns></returns>
    public static int GetWeekDay()
    {
        DateTime dateValue = DateTime.Now;
        int index = (int)dateValue.DayOfWeek;
        return index;
    }

    /// <summary>
    /// type 0 gives colon form and any other value gives words; below one hour type is ignored and
    /// the result is mm:ss.
    /// </summary>
    public static string parseTimeSeconds(int t, int type)
    {
        string time = "";
        int day, hour, minute, second;
        if (t >= 86400)
        {
            day = System.Convert.ToInt16(t / 86400);
            hour = System.Convert.ToInt16((t % 86400) / 3600);
            minute = System.Convert.ToInt16((t % 86400 % 3600) / 60);
            second = System.Convert.ToInt16((t % 86400 % 3600) % 60);

            if (type == 0)
            {
                // Hours are totalled across days, without padding: 90061 gives 25:1:1, or
                // 1day1hour1minute for other types.
                time = (hour + day * 24) + ":" + minute + ":" + second + "";
            }
            else
            {
                time = day + "day" + hour + "hour" + minute + "minute";
            }

        }
        else if (t >= 3600)
        {
            hour = System.Convert.ToInt16(t / 3600);
            minute = System.Convert.ToInt16((t % 3600) / 60);
            second = System.Convert.ToInt16((t % 3600) % 60);
            if (type == 0)
            {
                time = hour.ToString("00") + ":" + minute.ToString("00") + ":" + second.ToString("00") + "";
            }
            else
            {
                time = hour + "hour" + minute + "minute";
            }
        }
        else if (t >= 60)
        {
            minute = System.Convert.ToInt16(t / 60);
            second = System.Convert.ToInt16(t % 60);

            time = minute.ToString("00") + ":" + second.ToString("00") + "";
        }
        else
        {
            second = System.Convert.ToInt16(t);
            // 7 gives 00:07; 125 gives 02:05 through the branch above.
            time = "00" + ":" + second.ToString("00") + "";
        }
        return time;
    }
}
