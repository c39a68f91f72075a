using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Autodesk.UI.Windows;
using Autodesk.UI.Windows.Input;
using Autodesk.UI.Windows.ValidationRules;

namespace Example
{
    /// <summary>
    /// A small program that uses the library: one dialog window whose bounds are saved on close
    /// and restored at the next start.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new Application().Run(new NumberWindow());
        }
    }

    public class NumberWindow : ChildWindow
    {
        public NumberWindow()
        {
            Title  = "Enter a number";
            Width  = 320;
            Height = 200;

            var input  = new TextBox();
            var result = new TextBlock();
            var check  = new Button { Content = "Check" };
            check.Command = new DelegateCommand(_ =>
                result.Text = IntegerValidationRule.TryValidate(input.Text, 1, 100, "{0} is not a whole number",
                    "Enter a number from {0} to {1}", out string message, out int value)
                    ? value.ToString()
                    : message);

            var showResult = new CheckBox { Content = "Show the result", IsChecked = true };
            result.SetBinding(VisibilityProperty, new Binding(nameof(CheckBox.IsChecked))
            {
                Source    = showResult,
                Converter = new Autodesk.UI.Windows.Converters.BooleanToVisibilityConverter()
            });

            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(input);
            panel.Children.Add(check);
            panel.Children.Add(showResult);
            panel.Children.Add(result);
            Content = panel;
        }

        protected override bool IsContextHelpButtonShown() => true;

        protected override bool OnContextHelp()
        {
            MessageBox.Show(this, "Type a whole number from 1 to 100 and press Check.", Title);
            return true;
        }
    }
}
