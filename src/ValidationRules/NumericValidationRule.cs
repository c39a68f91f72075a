using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Autodesk.UI.Windows.ValidationRules
{
    /// <summary>
    /// This is the base for the numeric rules. It holds the two user messages and fills them with
    /// the minimum, maximum and input value.
    /// </summary>
    public abstract class NumericValidationRule : ValidationRule
    {
        /// <summary>
        /// The maximum number of allowed format items that a custom InvalidFormatErrorMessage or OutOfRangeErrorMessage can contain. 
        /// <para>This must not exceed 10, being 0 through 9, which is the maximum number of format items allowed by <see cref="M:System.String.Format(String, Object[])"/>.</para>
        /// </summary>
        public static readonly int MaxFormatItemsForErrorMessage = 3;

        private string _invalidFormatErrorMessage;
        private string _outOfRangeErrorMessage;

        /// <summary>
        /// Error message to be displayed by the validated input UI
        /// when the input value is not a valid number.
        /// <para>The message can contain the following format items (tokens): {0}, {1}, and {2} 
        /// (which maps to the minimum, the maximum and the value, respectively).</para>
        /// <para>{0}, {1}, or {2} are allowed to occur more than once.</para> 
        /// <para>The message must not have any format items that are not zero-based integers
        /// (e.g. {b}, {1.1}, {+}, {01}, etc are all invalid).</para>
        /// <para>If there are more format items allowed, as per the value of <see cref="MaxFormatItemsForErrorMessage"/>, 
        /// the message is considered to be invalid.</para>
        /// <para>The message must be a non-empty string, and may not contain only white spaces.</para>
        /// </summary>
        /// <exception cref="System.ArgumentException">InvalidFormatErrorMessage cannot be an empty string.</exception>
        /// <exception cref="System.ArgumentException">InvalidFormatErrorMessage has invalid format items.</exception>
        public string InvalidFormatErrorMessage
        {
            get { return _invalidFormatErrorMessage; }
            set
            {
                // Null is allowed and clears the message. FormatMessage then yields null error
                // content.
                if ( value != null )
                {
                    // An empty string also counts as whitespace-only, because no non-space
                    // character is found.
                    if ( MessageHasOnlyWhitespace(value) )
                    {
                        throw new System.ArgumentException("InvalidFormatErrorMessage cannot be an empty string.", nameof(value));
                    }

                    if ( !CheckErrorMessage(value) )
                    {
                        throw new System.ArgumentException("InvalidFormatErrorMessage has invalid format items.", nameof(value));
                    }
                }

                _invalidFormatErrorMessage = value;
            }
        }

        /// <summary>
        /// String to be displayed by the validated input UI when the input value is
        /// greater than the maximum or less than the minimum.
        /// <para>The message can contain the following format items (tokens): {0}, {1}, and {2} 
        /// (which maps to the minimum, the maximum and the value, respectively).</para>
        /// <para>{0}, {1}, or {2} are allowed to occur more than once.</para>  
        /// <para>The message must not have any format items that are not zero-based integers
        /// (e.g. {b}, {1.1}, {+}, {01}, etc are all invalid).</para>
        /// <para>If there are more format items allowed, as per the value of <see cref="MaxFormatItemsForErrorMessage"/>, 
        /// the message is considered to be invalid.</para>
        /// <para>The message must be a non-empty string, and may not contain only white spaces.</para>
        /// </summary>
        /// <exception cref="System.ArgumentException">OutOfRangeErrorMessage cannot be an empty string.</exception>
        /// <exception cref="System.ArgumentException">OutOfRangeErrorMessage has invalid format items.</exception>
        public string OutOfRangeErrorMessage
        {
            get { return _outOfRangeErrorMessage; }
            set
            {
                if ( value != null )
                {
                    if ( MessageHasOnlyWhitespace(value) )
                    {
                        throw new System.ArgumentException("OutOfRangeErrorMessage cannot be an empty string.", nameof(value));
                    }

                    if ( !CheckErrorMessage(value) )
                    {
                        throw new System.ArgumentException("OutOfRangeErrorMessage has invalid format items.", nameof(value));
                    }
                }

                _outOfRangeErrorMessage = value;
            }
        }

        /// <summary>
        /// Formats the specified message, if a format items count is greater than 0;
        /// otherwise the message is returned as it is.
        /// </summary>
        /// <param name="minimum">The minimum value.</param>
        /// <param name="maximum">The maximum value.</param>
        /// <param name="value">The input value.</param>
        /// <param name="msg">The message.</param>
        /// <param name="formatProvider">The format provider.</param>
        protected static string FormatMessage(object value, object minimum, object maximum, string msg, IFormatProvider formatProvider)
        {
            // A null, empty or whitespace message gives null error content.
            if ( string.IsNullOrWhiteSpace(msg) )
            {
                return null;
            }

            // {0}, {1} and {2} get minimum, maximum and value, except that a lone {0} stands for
            // the value. Example: "{0} is not a number" with "abc" gives "abc is not a number".
            switch ( NumberOfUniqueFormatItems(msg) )
            {
                case 3:
                case 2:
                    return string.Format(formatProvider, msg, minimum, maximum, value);
                case 1:
                    return string.Format(formatProvider, msg, value, maximum, value);
            }

            // With no items the message is returned untouched, so doubled braces stay doubled.
            return msg;
        }

        /// <summary>
        /// Checks the error message to ensure that there is no more format items in the string than is allowed.
        /// <para>Any format item that is not a zero-based integer allowed by <see cref="M:System.String.Format(String, Object[])"/> 
        /// is considered invalid (e.g. {b}, {1.1}, {+}, {01}, etc. are all invalid).</para>
        /// </summary>
        private static bool CheckErrorMessage(string text)
        {
            // The pattern matches one or more '{', a single digit, then '}'.
            Regex regEx = new Regex("{+[0-9]}");
            MatchCollection matches = regEx.Matches(text);
            foreach ( Match match in matches )
            {
                // The braces are stripped so the digit can be parsed. For example, "{{2}" gives 2.
                string itemString  = Regex.Replace(match.ToString(), "[{}]", string.Empty);
                int    itemInteger = int.Parse(itemString, CultureInfo.InvariantCulture);
                // With MaxFormatItemsForErrorMessage at 3, only the digits 0, 1 and 2 pass.
                if ( (itemInteger < 0) || (itemInteger >= MaxFormatItemsForErrorMessage) )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Counts the number of unique format items in the input text. This is utilized by <see cref="FormatMessage"/>.
        /// <para>This method does not check the integrity of the format item themselves.</para>
        /// <para>Integrity is checked by <see cref="CheckErrorMessage"/>.</para>
        /// <para>Format item is valid, if it is a zero based integer bounded by curly brackets ({}). 
        /// For example, {0}, {1}, and {2} are valid, but {+}, {b}, or {1.1} are not.</para>
        /// </summary>
        private static int NumberOfUniqueFormatItems(string text)
        {
            // Matches are compared as text, so "{0}" appearing twice counts once.
            Regex regEx = new Regex("{+[0-9]}");
            MatchCollection matches = regEx.Matches(text);
            HashSet<string> formatItemsList = new HashSet<string>();
            foreach ( Match match in matches )
            {
                formatItemsList.Add(match.ToString());
            }

            return formatItemsList.Count;
        }

        /// <summary>
        /// This returns true for an empty string.
        /// </summary>
        private static bool MessageHasOnlyWhitespace(string text)
        {
            foreach ( var ch in text )
            {
                if ( !char.IsWhiteSpace(ch) )
                {
                    return false;
                }
            }

            return true;
        }
    }
}
