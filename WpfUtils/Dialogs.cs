using System.Windows;
using System.Windows.Controls;

namespace WpfUtils.Windows.BaseViews.Dialogs
{
    /// <summary>A dialog frame: the view above a row of buttons on the right.</summary>
    public abstract class BaseDialogView : BaseView
    {
        protected readonly StackPanel Buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };

        protected BaseDialogView(FrameworkElement view)
        {
            var panel = new DockPanel();
            DockPanel.SetDock(Buttons, Dock.Bottom);
            panel.Children.Add(Buttons);
            panel.Children.Add(view);
            Content = panel;
        }

        protected Button AddButton(string text, RoutedEventHandler click)
        {
            var button = new Button { Content = text, MinWidth = 75, Margin = new Thickness(8, 0, 0, 0) };
            button.Click += click;
            Buttons.Children.Add(button);
            return button;
        }
    }

    /// <summary>A browser dialog: the view and a Close button.</summary>
    public class BaseBrowserDialogView : BaseDialogView
    {
        public BaseBrowserDialogView(FrameworkElement view) : base(view)
        {
            AddButton("Close", (s, e) => Window.GetWindow(this)?.Close()).IsCancel = true;
        }
    }

    /// <summary>A selection dialog: OK closes it with the choice (DialogResult true), Cancel without.</summary>
    public class BaseSelectDialogView : BaseDialogView
    {
        public BaseSelectDialogView(FrameworkElement view) : base(view)
        {
            AddButton("OK", (s, e) => Window.GetWindow(this).DialogResult = true).IsDefault = true;
            AddButton("Cancel", (s, e) => Window.GetWindow(this).DialogResult = false).IsCancel = true;
        }
    }
}
