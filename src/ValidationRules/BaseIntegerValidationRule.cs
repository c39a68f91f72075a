/*
 * Validates input against an inclusive Minimum to Maximum range for any type that
 * Comparer<TType>.Default can order. Validate asks the derived Parse to turn the raw value into
 * TType. It reports the invalid-format message if parsing throws, the out-of-range message if the
 * result falls outside the bounds, and otherwise stores the result for ValidatedValue. The result
 * and the validity flag are instance state, so ValidatedValue reflects only the most recent
 * Validate call. The Minimum and Maximum setters refuse a value that would cross the other bound.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;

namespace Autodesk.UI.Windows.ValidationRules
{
    public abstract class BaseIntegerValidationRule<TType> : NumericValidationRule
    {
        private TType _minimum;
        private TType _maximum;

        /// <summary>
        /// _isValid guards reads of _result. It is cleared at the start of every Validate and set
        /// again only when parsing and the range check both succeed.
        /// </summary>
        private TType _result;
        private bool _isValid;

        /// <summary>
        /// Initializes a new instance of the BaseIntegerValidationRule class.
        /// </summary>
        /// <param name="minimum">The minimum value allowed</param>
        /// <param name="maximum">The maximum value allowed</param>
        protected BaseIntegerValidationRule(TType minimum, TType maximum)
        {
            _minimum = minimum;
            _maximum = maximum;
        }

        protected BaseIntegerValidationRule(TType minimum, TType maximum, string invalidFormatErrorMessage, string outOfRangeErrorMessage)
        {
            _minimum = minimum;
            // Maximum is set through the property, so it is checked against the minimum just
            // stored: minimum 10 with maximum 5 throws ArgumentException.
            Maximum  = maximum;

            InvalidFormatErrorMessage = invalidFormatErrorMessage;
            OutOfRangeErrorMessage    = outOfRangeErrorMessage;
        }

        /// <summary>
        /// Allows the caller to specify the minimum value allowed for this rule.
        /// </summary>
        /// <exception cref="System.ArgumentException">Minimum cannot be greater than Maximum</exception>
        public TType Minimum
        {
            get { return _minimum; }
            set
            {
                // Assigning the current value again does nothing and skips the bound check.
                if ( EqualityComparer<TType>.Default.Equals(value, _minimum) )
                {
                    return;
                }

                // A minimum equal to Maximum is allowed, and then exactly one value passes
                // validation.
                if ( Comparer<TType>.Default.Compare(value, _maximum) > 0 ) 
                {
                    throw new System.ArgumentException("Minimum cannot be greater than Maximum", nameof(value));
                }
                _minimum = value;
            }
        }

        /// <summary>
        /// Allows the caller to specify the maximum value allowed for this rule.
        /// </summary>
        /// <exception cref="System.ArgumentException">Maximum cannot be less than Minimum</exception>
        public TType Maximum
        {
            get { return _maximum; }
            set
            {
                if ( EqualityComparer<TType>.Default.Equals(value, _maximum) )
                {
                    return;
                }

                if ( Comparer<TType>.Default.Compare(value, _minimum) < 0 )
                {
                    throw new System.ArgumentException("Maximum cannot be less than Minimum", nameof(value));
                }
                _maximum = value;
            }
        }

        public TType ValidatedValue
        {
            get
            {
                // Reading ValidatedValue throws unless the last Validate call succeeded.
                if ( !_isValid )
                {
                    throw new System.InvalidOperationException(
                        "ValidatedValue is not valid; either the validation failed, or Validate method was not called.");
                }

                return _result;
            }
            private set { _result = value; }
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            TType result = default(TType);
            // Both values are reset first, so a failed call leaves nothing behind from an earlier
            // success.
            ValidatedValue = default(TType);
            _isValid = false;

            try
            {
                // Any SystemException from Parse counts as bad format, for example
                // FormatException, OverflowException or InvalidCastException.
                result = Parse(value, cultureInfo);
                _isValid = true;
            }
            catch ( System.SystemException )
            {
                _isValid = false;
            }

            if ( !_isValid )
            {
                // FormatMessage returns null when no usable message is set, so the error content
                // can be null.
                return new ValidationResult(false, FormatMessage(value, Minimum, Maximum, InvalidFormatErrorMessage, cultureInfo));
            }

            // Both bounds are inclusive. With Minimum 1 and Maximum 10, the values 1 and 10 pass
            // while 0 and 11 fail.
            if ( Comparer<TType>.Default.Compare(result, Minimum) < 0 || Comparer<TType>.Default.Compare(result, Maximum) > 0 )
            {
                _isValid = false;
                return new ValidationResult(false, FormatMessage(value, Minimum, Maximum, OutOfRangeErrorMessage, cultureInfo));
            }

            ValidatedValue = result;
            return ValidationResult.ValidResult;
        }

        /// <summary>
        /// Derived types convert the raw value into TType here. Throwing a SystemException marks
        /// the input as unparseable.
        /// </summary>
        protected abstract TType Parse(object valueToParse, System.IFormatProvider formatProvider);
    }
}
