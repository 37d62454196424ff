using System;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// Formats a duration the device reports in seconds (work time, licence time left).
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// 90061 gives "1d 01:01:01".
        /// </summary>
        public static string ConvertSecondsToString(int seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(seconds);
            return string.Format("{0}d {1:00}:{2:00}:{3:00}", (int)span.TotalDays, span.Hours, span.Minutes, span.Seconds);
        }
    }
}
