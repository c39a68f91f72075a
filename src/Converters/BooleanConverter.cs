namespace Autodesk.UI.Windows.Converters
{
    using System;
    using System.Windows.Data;
    using System.Globalization;

    /// <summary>
    /// Base type for boolean to other type value converters.
    /// </summary>
    /// <typeparam name="TType">The type of the target value to convert a boolean to.</typeparam>
    public abstract class BooleanConverter<TType> : IValueConverter
    {
        protected BooleanConverter(TType trueValue, TType falseValue)
        {
            TrueValue  = trueValue;
            FalseValue = falseValue;
        }

        #region IValueConverter Members

        /// <summary>
        /// Performs the conversion from a boolean to the target type.
        /// </summary>
        /// <param name="value">The boolean value to convert.</param>
        /// <returns><see cref="TrueValue"/> if the value is true; <see cref="FalseValue"/> otherwise.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true maps to TrueValue. Null, false and non-boolean values, including
            // the string "True", map to FalseValue.
            return Equals(value, true) ? TrueValue : FalseValue;
        }

        /// <summary>
        /// Performs the conversion from the target type to Boolean.
        /// </summary>
        /// <param name="value">The value to convert to Boolean.</param>
        /// <returns>True if the value is equal to <see cref="TrueValue"/>; false otherwise.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value other than TrueValue, including null, converts back to false.
            return Equals(value, TrueValue);
        }

        #endregion

        public TType FalseValue { get; set; }

        public TType TrueValue { get; set; }
    }
}
