using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Solrovan.Practices.Prism.Extender.View
{
    /// <summary>
    /// The OK and Cancel buttons of a dialog whose data context is a DialogValidatableViewModel,
    /// bound to its OkCommand and CancelCommand.
    /// </summary>
    public class ValidatableDialogControl : UserControl
    {
        public ValidatableDialogControl()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            panel.Children.Add(CreateButton("OK", "OkCommand", true, false));
            panel.Children.Add(CreateButton("Cancel", "CancelCommand", false, true));
            Content = panel;
        }

        static Button CreateButton(string text, string command, bool is_default, bool is_cancel)
        {
            var button = new Button { Content = text, Width = 75, Margin = new Thickness(3, 0, 3, 0), IsDefault = is_default, IsCancel = is_cancel };
            button.SetBinding(Button.CommandProperty, new Binding(command));
            return button;
        }
    }
}
