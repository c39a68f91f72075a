using System.Globalization;

namespace Autodesk.UI.Windows.ValidationRules
{
    /// <summary>
    /// This is a range rule for Int32 text input. By default it accepts Int32.MinValue to
    /// Int32.MaxValue.
    /// </summary>
    public class IntegerValidationRule : BaseIntegerValidationRule<int>
    {
        /// <summary>
        /// Initializes a new instance of the IntegerValidationRule class, using the <see cref="F:System.Int32.MinValue"/> and <see cref="F:System.Int32.MaxValue"/> as the default minimum and maximum values, respectively.
        /// </summary>
        public IntegerValidationRule()
            : base(int.MinValue, int.MaxValue)
        {
        }

        /// <summary>
        /// Initializes a new instance of the IntegerValidationRule class, using user-specified (customized) values.
        /// </summary>
        /// <param name="minimum">The minimum value allowed</param>
        /// <param name="maximum">The maximum value allowed</param>
        /// <param name="invalidFormatErrorMessage">Error message with content based on {0}, {1}, and {2}, to be displayed by the WPF application when the {2} value is not an integer</param>
        /// <param name="outOfRangeErrorMessage">Error message with content based on {0}, {1}, and {2}, to be displayed by the WPF application when the {2} value is greater than the maximum or less than the minimum</param>
        public IntegerValidationRule(int minimum, int maximum, string invalidFormatErrorMessage, string outOfRangeErrorMessage)
            : base(minimum, maximum, invalidFormatErrorMessage, outOfRangeErrorMessage)
        {
        }

        /// <summary>
        /// This builds a one-off rule using CurrentCulture. On success resultMessage stays null,
        /// and on failure result stays 0 and resultMessage holds the formatted error.
        /// </summary>
        public static bool TryValidate(object value, int minimum, int maximum, string invalidFormatErrorMessage, string outOfRangeErrorMessage,
            out string resultMessage, out int result)
        {
            result        = 0;
            resultMessage = null;

            IntegerValidationRule rule = new IntegerValidationRule(minimum, maximum, invalidFormatErrorMessage, outOfRangeErrorMessage);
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
        public static bool TryValidate(object value, int minimum, int maximum, string formatMessage, out string resultMessage, out int result)
        {
            return TryValidate(value, minimum, maximum, formatMessage, formatMessage, out resultMessage, out result);
        }

        protected override int Parse(object valueToParse, System.IFormatProvider formatProvider)
        {
            // Only strings parse: any other object fails the cast and is reported as invalid
            // format. Group separators are allowed, but decimals and exponents are not. In en-US,
            // "1,234" gives 1234, while "12.0" fails.
            return int.Parse((string) valueToParse, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowThousands, formatProvider);
        }
    }
}
