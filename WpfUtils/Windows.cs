using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace WpfUtils.Windows.BaseViews
{
    /// <summary>The content of a dialog window that WindowBuilder makes.</summary>
    public class BaseView : UserControl
    {
    }
}

namespace WpfUtils.Windows.BaseViewModels
{
    /// <summary>
    /// The view model of a dialog window: its title, the window it is shown in, and whether the
    /// window may close now.
    /// </summary>
    public abstract class BaseWindowViewModel : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract string WindowTitle { get; set; }

        public virtual Window CurrentWindow { get; set; }

        public virtual bool CanCloseWindow { get; set; } = true;

        public virtual void Dispose()
        {
        }

        protected void OnPropertyChanged([CallerMemberName] string property_name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property_name));
        }
    }
}

namespace WpfUtils.Windows.Helpers
{
    using WpfUtils.Windows.BaseViewModels;

    public static class WindowBuilder
    {
        /// <summary>A window that holds the view, sized to it.</summary>
        public static Window BuildWindow(FrameworkElement view, Type view_type, string title)
        {
            return new Window
            {
                Content = view,
                Title = title,
                Name = view_type.Name + "Window",
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
            };
        }
    }

    public static class WindowShowHelper
    {
        /// <summary>Shows the window modally over the owner window, with the view model as its data context.</summary>
        public static bool? ShowModal(BaseWindowViewModel view_model, Window window, Window owner)
        {
            window.Owner = owner;
            return Show(view_model, window);
        }

        /// <summary>Shows the window modally over a window of the host program, given by its handle.</summary>
        public static bool? ShowModal(BaseWindowViewModel view_model, Window window, IntPtr owner_handle)
        {
            if (owner_handle != IntPtr.Zero)
                new WindowInteropHelper(window).Owner = owner_handle;
            return Show(view_model, window);
        }

        static bool? Show(BaseWindowViewModel view_model, Window window)
        {
            window.DataContext = view_model;
            view_model.CurrentWindow = window;
            window.Closing += (s, e) => e.Cancel = !view_model.CanCloseWindow;
            return window.ShowDialog();
        }

        /// <summary>Escape closes the window that holds the view.</summary>
        public static void CloseWindowByEscape(this FrameworkElement view)
        {
            view.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Escape)
                    Window.GetWindow(view)?.Close();
            };
        }
    }
}

namespace WpfUtils.Notifiers
{
    /// <summary>A command of a view model: an action and the condition under which it can run.</summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> can_execute = null)
        {
            _execute = execute;
            _canExecute = can_execute;
        }

        public RelayCommand(Action execute, Func<bool> can_execute = null)
            : this(x => execute(), can_execute == null ? (Predicate<object>)null : x => can_execute())
        {
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter) { return _canExecute == null || _canExecute(parameter); }

        public void Execute(object parameter) { _execute(parameter); }
    }
}

namespace WpfUtils.Converters
{
    public static class FileSizeToStringConverter
    {
        static readonly string[] Units = { "B", "KB", "MB", "GB" };

        /// <summary>The size in the largest unit that keeps it at 1 or more, e.g. 1536 gives "1.5 KB".</summary>
        public static string ConvertSize(long size)
        {
            double value = size;
            int unit = 0;
            while (value >= 1024 && unit < Units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return value.ToString(unit == 0 ? "0" : "0.#", System.Globalization.CultureInfo.InvariantCulture) + " " + Units[unit];
        }
    }
}
