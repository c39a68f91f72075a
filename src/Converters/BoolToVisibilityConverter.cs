/*
 * Converts a bool to a Visibility for WPF bindings and converts it back. A converter parameter of
 * "True" or "Invert" swaps the mapping in both directions, so false shows the element and true
 * collapses it. Convert and ConvertBack both decide on the swap through IsInvertParameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.UI.Windows.Converters
{
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts to visible if input is true
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ( IsInvertParameter(parameter) )
            {
                // Inverted mapping: true collapses and false shows. A null or non-bool value makes
                // the cast throw.
                return (bool) value ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                return (bool) value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Converts to True if input is visibility and visible
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ( value is Visibility )
            {
                // Hidden and Collapsed both count as not visible, so both map back to false, or to
                // true when inverted.
                bool isTrue = (Visibility) value == Visibility.Visible;
                if ( IsInvertParameter(parameter) )
                {
                    return !isTrue;
                }
                else
                {
                    return isTrue;
                }
            }
            else
            {
                // Anything that is not a Visibility, null included, gives false, and no inversion
                // is applied.
                return false;
            }
        }

        private static bool IsInvertParameter(object parameter)
        {

            string[] invertParameterStrings = { "True", "Invert" };
            // Matching is exact and case-sensitive. A non-string parameter becomes null through
            // the as cast and matches neither entry, so no inversion happens.
            return Array.IndexOf(invertParameterStrings, parameter as string) > -1;
        }

        #endregion
    }
}
