/*
 * Validates that a value converts to a double within Minimum and Maximum, with every comparison
 * widened by Tolerance so that a value a hair outside a bound still counts as on it. Validate
 * converts with the culture's number format and rejects null, NaN and conversion failures with the
 * invalid-format message. It then checks the range through IsLessThan and IsGreaterThan and
 * records the result for ValidatedValue. The static TryValidate overloads build a one-off rule,
 * run it with the current culture and return either the value or the error text. Equal, IsLessThan
 * and IsGreaterThan are the tolerant comparisons shared by the setters and Validate.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Autodesk.UI.Windows.ValidationRules
{
    public class DoubleValidationRule : NumericValidationRule
    {
        public static readonly double DefaultTolerance = 0.000000001;

        /// <summary>
        /// The defaults span the whole double range, so a rule made by the parameterless
        /// constructor checks only the format.
        /// </summary>
        private double _minimum = double.MinValue;
        private double _maximum = double.MaxValue;

        private double _result;

        private double _tolerance = DefaultTolerance;
        private bool _isValid;

        public DoubleValidationRule()
        {
        }

        public DoubleValidationRule(double minimum, double maximum, string invalidFormatErrorMessage, string outOfRangeErrorMessage)
        {
            _minimum = minimum;
            // Maximum is set through the property, so it is checked against the minimum just
            // stored: minimum 5 with maximum 1 throws ArgumentException.
            Maximum  = maximum;

            InvalidFormatErrorMessage = invalidFormatErrorMessage;
            OutOfRangeErrorMessage    = outOfRangeErrorMessage;
        }

        public double Minimum
        {
            get { return _minimum; }
            set
            {
                // A value within Tolerance of the current minimum is treated as unchanged and
                // ignored.
                if ( Equal(value, _minimum, Tolerance) )
                {
                    return;
                }

                // A minimum above Maximum by less than Tolerance is accepted. For example, with
                // Maximum 5 and the default tolerance, 5 + 1e-10 is stored.
                if ( value > Maximum && !Equal(value, Maximum, Tolerance) )
                {
                    throw new ArgumentException("Minimum cannot be greater than Maximum", nameof(value));
                }

                _minimum = value;
            }
        }

        public double Maximum
        {
            get { return _maximum; }
            set
            {
                if ( Equal(value, _maximum, Tolerance) )
                {
                    return;
                }

                if ( value < Minimum && !Equal(value, Minimum, Tolerance) )
                {
                    throw new ArgumentException("Maximum cannot be less than Minimum", nameof(value));
                }

                _maximum = value;
            }
        }

        public double Tolerance
        {
            get { return _tolerance; }
            set
            {
                // Tolerance is compared exactly, because it is the very value that defines
                // closeness elsewhere.
                if ( value == _tolerance )
                {
                    return;
                }

                if ( value < 0 )
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "Tolerance cannot be a negative number");
                }

                // A smaller tolerance could turn an accepted near-equal pair with Minimum just
                // above Maximum into crossed bounds, so the new tolerance is checked against the
                // current bounds.
                if ( Minimum > Maximum && !Equal(Minimum, Maximum, value) )
                {
                    throw new ArgumentException("Tolerance cannot result in Minimum becoming greater than Maximum",
                        nameof(value));
                }

                _tolerance = value;
            }
        }

        public double ValidatedValue
        {
            get
            {
                if ( !_isValid )
                {
                    throw new InvalidOperationException(
                        "ValidatedValue is not valid; either the validation failed, or Validate method was not called.");
                }

                return _result;
            }
            private set { _result = value; }
        }

        /// <summary>
        /// The one-off rule checks the messages through the NumericValidationRule setters, which
        /// can throw ArgumentException before any input is looked at. On failure result stays 0,
        /// and on success resultMessage stays null.
        /// </summary>
        public static bool TryValidate(object value, double minimum, double maximum, string invalidFormatErrorMessage, string outOfRangeErrorMessage, out string resultMessage, out double result)
        {
            result        = 0;
            resultMessage = null;

            DoubleValidationRule rule = new DoubleValidationRule(minimum, maximum, invalidFormatErrorMessage, outOfRangeErrorMessage);
            ValidationResult validationResult = rule.Validate(value, CultureInfo.CurrentCulture);

            if ( validationResult.IsValid )
            {
                result = rule.ValidatedValue;
            }
            else
            {
                // ErrorContent is null when the chosen message was null or whitespace, so
                // resultMessage can be null even when validation fails.
                resultMessage = validationResult.ErrorContent?.ToString();
            }

            return validationResult.IsValid;
        }

        public static bool TryValidate(object value, double minimum, double maximum, string formatMessage, out string resultMessage, out double result)
        {
            // The same message serves both the invalid-format and out-of-range cases.
            return TryValidate(value, minimum, maximum, formatMessage, formatMessage, out resultMessage, out result);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double result = 0.0;
            _isValid = false;

            // A null value skips conversion and is reported with the invalid-format message.
            if ( value != null )
            {
                try
                {
                    // Any IConvertible is accepted, an int for example, not only strings. A null
                    // culture falls back to invariant number formatting. NaN is not a number, and
                    // gets the format message.
                    result   = Convert.ToDouble(value, cultureInfo != null ? cultureInfo.NumberFormat : CultureInfo.InvariantCulture.NumberFormat);
                    _isValid = !double.IsNaN(result);
                }
                catch ( System.SystemException )
                {
                    _isValid = false;
                }
            }

            if ( !_isValid )
            {
                return new ValidationResult(false, FormatMessage(value, Minimum, Maximum, InvalidFormatErrorMessage, cultureInfo));
            }

            // With Minimum 0, Maximum 10 and the default tolerance, 10.0000000001 passes because
            // it is within 1e-9 of the bound, while 10.01 fails.
            if ( IsLessThan(result, Minimum, Tolerance) || IsGreaterThan(result, Maximum, Tolerance) )
            {
                _isValid = false;
                return new ValidationResult(false, FormatMessage(value, Minimum, Maximum, OutOfRangeErrorMessage, cultureInfo));
            }

            ValidatedValue = result;
            _isValid       = true;
            return ValidationResult.ValidResult;
        }

        internal static bool Equal(double value1, double value2, double tolerance)
        {
            // The comparison is strict. With a tolerance of 0 nothing counts as equal, and
            // IsLessThan and IsGreaterThan reduce to plain < and >.
            return Math.Abs(value1 - value2) < tolerance;
        }

        internal static bool IsLessThan(double value1, double value2, double tolerance)
        {
            // Values within tolerance are never less. For example, IsLessThan(0.9999999999, 1,
            // 1e-9) is false.
            if ( Equal(value1, value2, tolerance) )
            {
                return false;
            }

            return value1 < value2;
        }

        internal static bool IsGreaterThan(double value1, double value2, double tolerance)
        {
            if ( Equal(value1, value2, tolerance) )
            {
                return false;
            }

            // Mirrors IsLessThan: IsGreaterThan(1.0000000001, 1, 1e-9) is false, while
            // IsGreaterThan(1.001, 1, 1e-9) is true.
            return value1 > value2;
        }
    }
}
