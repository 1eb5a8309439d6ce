/*
 * Formats the time elapsed since a start moment as colon-separated two-digit fields.
 */
using System;

namespace BralaVio.FightCorpse.Utils
{
    /// <summary>
    /// 时间格式
    /// </summary>
    public static class TimerUtils
    {
        /// <summary>
        /// 从 begin 到现在的时长，按所选的时、分、秒显示，如 "05:09"
        /// </summary>
        public static string GetIntervalTime(DateTime begin, bool showHour, bool showMinute, bool showSecond)
        {
            TimeSpan span = DateTime.Now - begin;
            string text = showHour ? ((int)span.TotalHours).ToString("00") : "";
            if (showMinute)
            {
                // Without hours the minutes are the total, so 1 h 5 min 9 s shown as minutes and
                // seconds gives 65:09; with hours it gives 01:05:09.
                text += (text.Length > 0 ? ":" : "") + (showHour ? span.Minutes : (int)span.TotalMinutes).ToString("00");
            }
            if (showSecond)
            {
                text += (text.Length > 0 ? ":" : "") + span.Seconds.ToString("00");
            }
            return text;
        }
    }
}
