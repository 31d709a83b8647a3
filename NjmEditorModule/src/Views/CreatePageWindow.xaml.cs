/*
 * Dialog that creates a page from a preset CommonJmPage exposed as EditablePage. On OK the title
 * is validated, the page is wrapped in a PageViewModel and handed to the layout. On success an
 * undo/redo entry is recorded and the window closes; on failure a duplicate-name error is shown.
 */
using System.Windows;
using NJM;
using NJM.Model;
using NjmEditorModule.Validation;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using Window = System.Windows.Window;
using NjmEditorModule.ViewModels;
using BriraVik.NewDesign.Pages;
using System;
using BriraVik.NewDesign.UndoRedoManagers;

namespace NjmEditorModule.Views
{
	/// <summary>
	/// Interaction logic for CreatePageWindow.xaml
	/// </summary>
	public partial class CreatePageWindow : Window
	{
		public IPage EditablePage
		{
			get { return _editablePage; }
		}
		/// <summary>
		/// The defaults are a 50x50 grid, corner rounding 4 and the title "New Page"; both font
		/// objects are created here so the constructor can set their face names.
		/// </summary>
		readonly IPage _editablePage = new CommonJmPage {ButtonTextFont = new FontInfo(), ButtonCounterFont = new FontInfo(), GridWidth = 50, GridHeight = 50, ButtonsCornerRound = 4, Title = "New Page"};

		public CreatePageWindow()
		{
			InitializeComponent();
			_editablePage.ButtonTextFont.FaceName = "Segoe UI";
			_editablePage.ButtonCounterFont.FaceName = "Segoe UI";
			
		}
		 
		
		
		private void Ok_OnClick(object sender, RoutedEventArgs e)
		{
			// An invalid title shows a message and keeps the window open for correction.
			if (!NameValidationRule.IsValidName(_editablePage.Title))
			{
				MessageBox.Show(Properties.Resources.textIncorrectName);
				return;
			}
			var vm = DataContext as NjmEditorViewModel;
			if (vm == null || vm.Layout == null)
				return;

			var newPage = new PageViewModel(EditablePage, vm.Layout);
			if (vm.Layout.CreatNewPage(newPage))
			{
				// The position is read right after insertion so the second callback restores the
				// page at the same index; the first callback deletes it.
				int index = vm.Layout.Pages.IndexOf(newPage);

				vm.Layout.UndoRedoManager.UpdateItemChanges(newPage.OriginalPage, vm.Layout, BriraVik.Properties.Resources.undoRedoAddPage,
					ChangeType.Add, newPage, (op, pvm) => vm.Layout.DeletePage(pvm as PageViewModel),
					(op, pvm) => vm.Layout.RestorePage(pvm as PageViewModel, index));
				Close();
			}
			else
			{
				// CreatNewPage returning false is reported as a duplicate name, and the window
				// stays open.
				MessageBox.Show(Properties.Resources.errorDublicateNames, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
		

		private void Cancel_OnClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

	}
}
