/*
 * Converts between a percentage and a fraction. Convert turns 75 into 0.75, rounded to two
 * decimals. ConvertBack rounds to a whole number with banker's rounding, so 0.125 becomes 12, not
 * 13.
 */
using System;
using System.Windows.Data;

namespace RemoveWatermark
{
    public class PercentageToDouble : IValueConverter
    {

        public static PercentageToDouble Default { get; } = new();
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return Math.Round(System.Convert.ToDouble(value) / 100, 2);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Math.Round(System.Convert.ToDouble(value) * 100);
        }
    }
}
