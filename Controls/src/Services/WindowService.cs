/*
 * Shows modal dialogs for view models and remembers where each dialog was placed. ShowDialog
 * resolves the window type from the view model's runtime type through the mapping service and gets
 * the window from the service locator. It then restores a saved WindowPosition or centres the
 * window on its owner, sets the main window as owner and the view model as DataContext, and stores
 * the window's position after it closes. Positions live in one settings container obtained in the
 * constructor. WindowPosition is a DataContract that pulls itself back onto the screen when it is
 * deserialized.
 */
namespace Controls.Services
{
    using Controls.DialogsNs.Common;
    using TORBEVIA.Core;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.ComponentModel.Composition;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using System.Windows;

    [DataContract(Namespace = "http://vendor.example")]
    public class WindowPosition
    {
        /// <summary>
        /// Margin in device-independent units used both as the minimum size and as the distance
        /// kept from the screen edges when a stored position is corrected.
        /// </summary>
        const double _offset = 100;

        [DataMember]
        public double Top;

        [DataMember]
        public double Left;

        [DataMember]
        public double Width;

        [DataMember]
        public double Height;

        public WindowPosition()
        {
        }

        public WindowPosition(Window wnd, ResizeMode resizeMode)
        {
            Top = wnd.Top;
            Left = wnd.Left;
            if (resizeMode == ResizeMode.CanResize ||
                resizeMode == ResizeMode.CanResizeWithGrip)
            {
                Width = wnd.Width;
                Height = wnd.Height;
            }
            else
            {
                // Fixed-size windows store NaN, and SetValues ignores the size for them, so only
                // their location is restored.
                Width = double.NaN;
                Height = double.NaN;
            }
        }

        public void SetValues(Window wnd, ResizeMode resizeMode)
        {
            if (wnd == null) throw new ArgumentNullException();
            wnd.Top = Top;
            wnd.Left = Left;
            if (resizeMode == ResizeMode.CanResize ||
              resizeMode == ResizeMode.CanResizeWithGrip)
            {
                wnd.Width = Width;
                wnd.Height = Height;
                // Switching SizeToContent to Manual lets the restored Width and Height take effect
                // instead of the content-driven size.
                wnd.SizeToContent = SizeToContent.Manual;
            }
        }

        /// <summary>
        /// Values below min move to min + offsetMin and values above max move to max - offsetMax;
        /// NaN fails both comparisons and stays unchanged.
        /// </summary>
        void CorrectPosition(ref double current, double min, double max, double offsetMin, double offsetMax)
        {
            if (current < min)
            {
                current = min + offsetMin;
            }
            else if (current > max)
            {
                current = max - offsetMax;
            }
        }

        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            var rc = SystemParameters.WorkArea;
            CorrectPosition(ref Width, _offset, rc.Width, _offset, _offset);
            CorrectPosition(ref Height, _offset, rc.Height, _offset, _offset);
            // Width and Height are corrected first because Top and Left use them as offsets. For
            // example, with a work area 0..1000 high, Height 300 and Top 900, Top becomes 1000 -
            // (100 + 300) = 600, so the whole window is visible.
            CorrectPosition(ref Top, rc.Top, rc.Bottom, _offset, _offset + Height);
            // Left is checked against the whole virtual screen rather than the work area, so a
            // window on a second monitor keeps its horizontal place.
            CorrectPosition(ref Left, SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth, _offset, _offset + Width);
        }
    }

    [Export(typeof(IWindowService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class WindowService : IWindowService
    {
        const string _windowsPositionProperty = "WindowsPositions";

        IServiceLocator ServiceLocator;
        IDialogModelViewMappingService DlgModelViewMappingService;
        ISettingsContainer _wndPosContainer;

        [ImportingConstructor]
        public WindowService(IServiceLocator serviceLocator, IDialogModelViewMappingService dlgModelViewMappingService, SettingsManager setManager)
        {
            if (serviceLocator == null ||
                dlgModelViewMappingService==null ||
                setManager == null)
                throw new ArgumentNullException();

            ServiceLocator = serviceLocator;
            DlgModelViewMappingService = dlgModelViewMappingService;
            // All dialog positions share this container, one entry per dialog.
            _wndPosContainer = setManager.GetContainer(_windowsPositionProperty, "Windows Positions");
        }

        public DialogButton ShowDialogRes<T>(T viewModel)
            where T : IDialogViewModel
        {
            ShowDialog(viewModel);
            // Result is read from the view model whatever ShowDialog returned.
            return viewModel.Result;
        }

        public bool ShowDialog<T>(T viewModel)
            where T : IDialogViewModel
        {
            if (viewModel == null) throw new ArgumentNullException();
            var type = DlgModelViewMappingService.GetMapping(viewModel);
            if (type == null) throw new ArgumentNullException("Window type not found");
            var wnd = ServiceLocator.GetInstance(type) as Window;
            if (wnd == null) throw new ArgumentNullException("Window is null");
            Type modelType = typeof(T);
            // The key is the simple name of the type argument T, not of the runtime type used for
            // the window mapping, so two view model classes with the same simple name share one
            // stored position.
            var wndPos = _wndPosContainer.GetValue<WindowPosition>(modelType.Name);
            if (wndPos != null)
            {
                wndPos.SetValues(wnd, viewModel.WindowResizeMode);
            }
            else
            {
                wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            wnd.Owner = Application.Current.MainWindow;
            wnd.DataContext = viewModel;
            // A null dialog result, as when the window is closed without setting DialogResult,
            // counts as false.
            bool dlgRes = wnd.ShowDialog() ?? false;
            // The position is captured after the window closes and saved on every call, so the
            // next dialog for this model opens where this one was left.
            wndPos = new WindowPosition(wnd, viewModel.WindowResizeMode);
            _wndPosContainer.SetValue(modelType.Name, wndPos);
            return dlgRes;
        }

        public void ShowError(string error)
        {
            MessageBox.Show(error, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }
}
