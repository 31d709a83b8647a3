/*
 * Creates and shows the dialog window registered for a view model's exact runtime type, with the
 * model as DataContext. The owner is the caller's window or a stored default, or, in
 * ShowDialogModal, a window found from a given visual.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

using Controls.Helpers;
using BriraVik.NewDesign.Dialogs.ViewModels;
using BriraVik.NewDesign.Dialogs.Views;

namespace BriraVik.NewDesign.Dialogs
{
	public static class DialogFactory
	{
		#region fields

		private static Window _defaultParrent;
		/// <summary>
		/// Lookup uses GetType, so a subclass of a registered view model gets no window, and each
		/// call builds a fresh window.
		/// </summary>
		private static readonly Dictionary<Type, Func<Window>> _dataTemplates = new Dictionary<Type, Func<Window>>
			{
				{typeof (ImageSelectionDialogViewModel), () => new ImageSelectionDialogWindow()},
				{typeof (IconImageSelectionDialogViewModel), () => new IconSelectionDialogWindow()},
				{typeof (EditImageThemesDialogViewModel), () => new EditImageThemesDialogWindow()},
				{typeof (AddImageDialogViewModel), () => new AddImageDialogWindow()}
			};
		#endregion

		#region  public methods

		public static void SetDefaultParrent(Window parrent)
		{
			_defaultParrent = parrent;
		}

		public static bool? ShowDialog(BaseDialogViewModel model, Window parrent = null)
		{
			var type = model.GetType();
			if (!_dataTemplates.ContainsKey(type))
			{
				return null;
			}

			var view = _dataTemplates[type]();
			view.DataContext = model;

			// An explicit parent wins over the default; with neither, the dialog has no owner.
			var current_parrent = parrent ?? _defaultParrent;
			if (current_parrent != null)
			{
				view.Owner = current_parrent;
			}

			var result = view.ShowDialog();
			return result;
		}

		public static bool? ShowDialogModal(BaseDialogViewModel model, Visual owner_visual)
		{
			var type = model.GetType();
			if (!_dataTemplates.ContainsKey(type))
			{
				return null;
			}

			var view = _dataTemplates[type]();
			view.DataContext = model;

			// A visual that is not inside an HwndSource gives null, just as an unregistered model
			// type does.
			var hwnd_source = PresentationSource.FromVisual(owner_visual) as HwndSource;
			if (hwnd_source == null)
			{
				return null;
			}

			var root_window = WinApiHelper.GetAncestor(hwnd_source.Handle, 2);  // =GA_ROOT

			var adopter_window_process_id = WinApiHelper.GetWindowThreadProcessId(root_window, new IntPtr(0));
			var caller_window_process_id = WinApiHelper.GetWindowThreadProcessId(hwnd_source.Handle, new IntPtr(0));

			// When the ids match, WPF ownership is used. Otherwise the native root is disabled
			// while the dialog is open and re-enabled in finally, even if ShowDialog throws.
			if (adopter_window_process_id == caller_window_process_id)
			{
				Window wpf_adopter_window = Window.GetWindow(owner_visual);
				view.Owner = wpf_adopter_window;
				return view.ShowDialog();
			}
			else
			{
				WinApiHelper.EnableWindow(root_window, false);

				try
				{
					var windowInteropHelper = new WindowInteropHelper(view)
					{
						Owner = root_window
					};
					return view.ShowDialog();
				}
				finally
				{
					WinApiHelper.EnableWindow(root_window, true);
				}
			}
		}

		#endregion

	}

}
