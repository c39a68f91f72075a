using System;
using System.Globalization;

namespace Autodesk.UI.Windows.ValidationRules
{
    /// <summary>
    /// This is a range rule for UInt32 text input. By default it accepts 0 to UInt32.MaxValue.
    /// </summary>
    public class UnsignedIntegerValidationRule : BaseIntegerValidationRule<uint>
    {
        /// <summary>
        /// Initializes a new instance of the UnsignedIntegerValidationRule class, using the 0 and <see cref="F:System.UInt32.MaxValue"/> as the default minimum and maximum values, respectively.
        /// </summary>
        public UnsignedIntegerValidationRule()
            : base(uint.MinValue, uint.MaxValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the UnsignedIntegerValidationRule class, using user-specified (customized) values.
        /// </summary>
        /// <param name="minimum">The minimum value allowed</param>
        /// <param name="maximum">The maximum value allowed</param>
        /// <param name="invalidFormatErrorMessage">Error message with content based on {0}, {1}, and {2}, to be displayed by the WPF application when the {2} value is not an integer</param>
        /// <param name="outOfRangeErrorMessage">Error message with content based on {0}, {1}, and {2}, to be displayed by the WPF application when the {2} value is greater than the maximum or less than the minimum</param>
        public UnsignedIntegerValidationRule(uint minimum, uint maximum, string invalidFormatErrorMessage, string outOfRangeErrorMessage)
            : base(minimum, maximum, invalidFormatErrorMessage, outOfRangeErrorMessage)
        {
        }

        /// <summary>
        /// This builds a one-off rule using CurrentCulture. On success resultMessage stays null,
        /// and on failure result stays 0 and resultMessage holds the formatted error.
        /// </summary>
        public static bool TryValidate(object value, uint minimum, uint maximum, string invalidFormatErrorMessage, string outOfRangeErrorMessage, out string resultMessage, out uint result)
        {
            result        = 0;
            resultMessage = null;
            UnsignedIntegerValidationRule rule = new UnsignedIntegerValidationRule(minimum, maximum, invalidFormatErrorMessage, outOfRangeErrorMessage);
            System.Windows.Controls.ValidationResult validationResult = rule.Validate(value, CultureInfo.CurrentCulture);

            if ( validationResult.IsValid )
            {
                result = rule.ValidatedValue;
            }
            else
            {
                resultMessage = validationResult.ErrorContent?.ToString();
            }

            return validationResult.IsValid;
        }

        /// <summary>
        /// The same message is used for both format and range failures.
        /// </summary>
        public static bool TryValidate(object value, uint minimum, uint maximum, string formatMessage, out string resultMessage, out uint result)
        {
            return TryValidate(value, minimum, maximum, formatMessage, formatMessage, out resultMessage, out result);
        }

        protected override uint Parse(object valueToParse, IFormatProvider formatProvider)
        {
            // AllowLeadingSign lets "+5" and "-0" parse. Any other negative input overflows and is
            // reported as invalid format, not out of range.
            return uint.Parse((string) valueToParse, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, formatProvider);
        }
    }
}
