namespace Autodesk.UI.Windows.Converters
{
    using System.Windows.Data;
    using System.Windows;

    /// <summary>
    /// Converts a boolean value to a Visibility value: true to Visibility.Visible, false to Visibility.Collapsed.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public sealed class BooleanToVisibilityConverter : BooleanConverter<Visibility>
    {
        /// <summary>
        /// False maps to Collapsed rather than Hidden, so the element takes no space in layout.
        /// </summary>
        public BooleanToVisibilityConverter() : base(Visibility.Visible, Visibility.Collapsed)
        {
        }
    }
}
