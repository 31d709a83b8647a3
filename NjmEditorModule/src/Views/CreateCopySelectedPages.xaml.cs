/*
 * Dialog that copies the selected pages into a layout chosen in comboLayouts, naming the copies
 * with the postfix from tbPostfix. On load it selects the postfix text and lists the view model's
 * layouts without the dummy one. OK passes the chosen layout Id and the postfix to
 * CopySelectedPages.
 */
using NjmEditorModule.ViewModels;
using NJM.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using Window = System.Windows.Window;
using System.Windows.Input;

namespace NjmEditorModule.Views
{
	/// <summary>
	/// Interaction logic for CreateCopySelectedPages.xaml
	/// </summary>
	public partial class CreateCopySelectedPages: Window
	{
		public string CurrentLayoutId { get; set; }
		private List<ILayoutInfo> _layoutList = new List<ILayoutInfo>();
		public CreateCopySelectedPages()
		{
			InitializeComponent();

			Loaded += CreateCopySelectedPages_Loaded;
			
		}

		private void CreateCopySelectedPages_Loaded(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(tbPostfix);
			tbPostfix.CaretIndex = tbPostfix.Text.Length;
			tbPostfix.SelectAll();
			var vm = DataContext as NjmEditorViewModel;
			if (vm != null)
			{
				// The dummy layout is left out so it can never be chosen as the target.
				_layoutList = vm.Layout.LayoutInfos.Where(x => x != vm.Layout.DummyLayout).Select(x => x.LayoutInfo).ToList();
				comboLayouts.ItemsSource = _layoutList;
				if (!ReferenceEquals(vm.Layout.SelectedLayoutInfo, vm.Layout.DummyLayout))
				{
					comboLayouts.SelectedItem = vm.Layout.SelectedLayoutInfo.LayoutInfo;
				}
				else if (_layoutList.Count > 0)
				{
					comboLayouts.SelectedIndex = 0;
				}
			}
		}

		private void OnButtonCancelClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void OnButtonOkClick(object sender, RoutedEventArgs e)
		{
			var vm = DataContext as NjmEditorViewModel;
			if (vm != null)
			{
				try
				{
					ILayoutInfo currentLayout = comboLayouts.SelectedItem as ILayoutInfo;
					// With no layout selected, OK returns before Close, so the window stays open.
					if (currentLayout == null)
						return;
					vm.CopySelectedPages(currentLayout.Id, tbPostfix.Text);
				}
				catch (Exception)
				{
					MessageBox.Show("Error while cloning selected pages.", "Error",
									MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			Close();
		}



	}
}
