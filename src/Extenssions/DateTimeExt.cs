using System;

namespace IxvoLio.Abp.Common.Extenssions
{
    /// <summary>
    /// 日期拓展类
    /// </summary>
    public static class DateTimeExt
    {
        /// <summary>
        /// 时间戳转DateTime
        /// </summary>
        /// <param name="unixTimeStamp"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(this long unixTimeStamp)
        {
            // The epoch is midnight 1970-01-01 UTC, converted to local clock time, so 86400 gives
            // 1970-01-02 00:00 UTC as local time.
            var epoch = TimeZoneInfo.ConvertTime(DateTime.UnixEpoch, TimeZoneInfo.Local);
            return epoch.AddSeconds(unixTimeStamp);
        }

        /// <summary>
        /// 转换TimeStamp
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static long ToTimeStamp(this DateTime time)
        {
            var epoch = TimeZoneInfo.ConvertTime(DateTime.UnixEpoch, TimeZoneInfo.Local);
            // The long cast truncates fractional seconds toward zero, e.g. 1.9 s becomes 1.
            return (long)(time - epoch).TotalSeconds;
        }
    }
}
