/*
 * Looks up a Style resource for a multi-binding: values[0] is the element to search from and
 * values[1] is the resource key. A key that is not a string, or a missing element, yields null,
 * while a resource under that key that is not a Style makes the cast throw.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace RemoveWatermark
{
    public class StyleConverter : IMultiValueConverter
    {
        public static StyleConverter Default { get; } = new();
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FrameworkElement? fe = values[0] as FrameworkElement;
            if (values[1] is not string style) return null;
            return (Style)fe?.TryFindResource(style);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
