/*
 * Converts between a TimeSpan or Duration and a number of seconds, typically so that a slider can
 * bind to a media position.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace RemoveWatermark
{
    class TimeSpanToSecondsConverter : IValueConverter
    {
        public static TimeSpanToSecondsConverter Default { get; } = new();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case TimeSpan t:
                    return t.TotalSeconds;
                case Duration d:
                    // A Duration with no TimeSpan, such as Automatic or Forever, maps to 0.
                    return d.HasTimeSpan ? d.TimeSpan.TotalSeconds : 0d;
                default:
                    return 0d;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is not double seconds) return 0d;
            // 1.5 seconds becomes 15,000,000 ticks; Convert.ToInt64 rounds any fractional tick to
            // the nearest value.
            TimeSpan t = TimeSpan.FromTicks(System.Convert.ToInt64(TimeSpan.TicksPerSecond * seconds));
            if (targetType == typeof(TimeSpan))
                return t;
            if (targetType == typeof(Duration))
                return new Duration(t);
            // Any other target type gets its default instance, for example 0.0 for double.
            return Activator.CreateInstance(targetType)!;
        }
    }
}
