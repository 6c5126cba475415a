/*
 * Turns a bound value into a Visibility. Default shows the element only when the value equals the
 * converter parameter, while Inverse shows it for any non-null value; a null value is always
 * collapsed.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace RemoveWatermark
{
    public class EnumToVisibility : IValueConverter
    {
        public static EnumToVisibility Default { get; } = new();
        public static EnumToVisibility Inverse { get; } = new() { AnyShow = true };
        bool AnyShow = false;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (AnyShow) return value == null ? Visibility.Collapsed : Visibility.Visible;
            if (value == null) return Visibility.Collapsed;
            // Equals also compares types, so an enum value never matches a plain string parameter
            // such as "A".
            return value.Equals(parameter) ? Visibility.Visible : Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type? targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            return null!;
        }
    }
}
