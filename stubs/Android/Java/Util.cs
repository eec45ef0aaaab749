// Stand-in for Java.Util.Calendar: the device's clock now, in the default time zone.
using System;

namespace Java.Util
{
    public enum CalendarField { Year = 1, Month = 2, DayOfMonth = 5, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14 }

    public partial class Calendar : Java.Lang.Object
    {
        DateTimeOffset time;
        Calendar() { time = DateTimeOffset.Now; }

        public static Calendar Instance => new Calendar();
        public static Calendar GetInstance(Locale aLocale) => new Calendar();

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long TimeInMillis
        {
            get => time.ToUnixTimeMilliseconds();
            set => time = DateTimeOffset.FromUnixTimeMilliseconds(value).ToLocalTime();
        }
    }
}
