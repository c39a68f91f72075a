/*
 * Negates a bool in both directions, so a binding can use the opposite of a bool source. A null or
 * non-bool value makes the cast throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.UI.Windows.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class NegationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }
    }
}
