/*
 * Turns a double-click on a row of the devices view's grid into choosing that row's device in the
 * DevicesViewModel. It then closes the window hosting the view, unless that window is the
 * application's main window. The grid handler is attached only once the view has loaded, and it is
 * removed when the behavior detaches.
 */
namespace Intercom.TestWizard.Behaviors
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Interactivity;
	using System.Windows.Media;

	using Controls.Helpers;

	using Intercom.TestWizard.Model;
	using Intercom.TestWizard.ViewModels;
	using Intercom.TestWizard.Views;

	using Window = System.Windows.Window;

	/// <summary>
	/// The select device behavior.
	/// </summary>
	internal class SelectDeviceBehavior : Behavior<IntercomDevicesView>
	{
		protected override void OnAttached() {
			AssociatedObject.Loaded += AssociatedObjectOnLoaded;
			base.OnAttached();
		}

		/// <summary>
		/// The grid handler is hooked here, after the view has loaded, rather than in OnAttached.
		/// </summary>
		private void AssociatedObjectOnLoaded(object sender, RoutedEventArgs routedEventArgs) {
			AssociatedObject.dgv.MouseDoubleClick += DgvOnMouseDoubleClick;
		}

		private void DgvOnMouseDoubleClick(object sender, MouseButtonEventArgs e) {
			var visual = e.OriginalSource as Visual;
			if (visual == null) {
				return;
			}

			// A double-click outside any row, such as on a header, finds no row and returns
			// without closing the window.
			var row = visual.TryFindParent<DataGridRow>();
			if (row == null) {
				return;
			}

			var viewModel = AssociatedObject.DataContext as DevicesViewModel;
			var device = row.Item as IntercomDevice;

			if (device != null && viewModel != null) {
				var change = false;

				if (viewModel.SelectedDevice == null) {
					change = true;
				}
				else {
					var result = MessageBoxResult.Yes;
					if (result == MessageBoxResult.Yes) {
						change = true;
					}
				}

				// An empty or unparsable configured IP address shows a message and cancels the
				// selection, but the window is still closed below.
				if (!IntercomDevice.HostIsReady(Appsettings.Instance.IpAddress)) {
					change = false;
				}

				if (change) {
					viewModel.SelectedDevice = device;
				}
			}

			CloseWindow();
		}

		private void CloseWindow() {
			var hasParentView = AssociatedObject.TryFindParent<Window>();
			if (hasParentView != null && !Equals(hasParentView, Application.Current.MainWindow)) {
				hasParentView.Close();
			}
		}

		protected override void OnDetaching() {
			AssociatedObject.Loaded -= AssociatedObjectOnLoaded;
			AssociatedObject.dgv.MouseDoubleClick -= DgvOnMouseDoubleClick;
			base.OnDetaching();
		}
	}
}
