/*
 * Dialog for inserting a copy of a master page into the layout edited by an NjmEditorViewModel.
 * When the data context is set, it loads each master layout except Id "0" and lists the
 * integer-identified pages that no current page already uses as its master. The list is grouped by
 * layout and sorted by layout, then by page name. OK reloads the chosen page, links it to its
 * master as a new page, and adds it with its buttons to the model and view models. It then selects
 * the page and records an undo step.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Controls.AttachedProperties;
using NJM.Model;
using NjmEditorModule.Properties;
using NjmEditorModule.ViewModels;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using BriraVik.NewDesign.UndoRedoManagers;
// ReSharper disable ReturnTypeCanBeNotNullable

namespace NjmEditorModule.Views
{
  /// <summary>
  /// Interaction logic for InsertMasterPage.xaml
  /// </summary>
  public partial class InsertMasterPageWindow : Window
  {
    public InsertMasterPageWindow()
    {
      InitializeComponent();
      DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs event_args)
    {
      NjmEditorViewModel njm_editor = DataContext as NjmEditorViewModel;
      if (njm_editor == null)
        return;

      List<PageViewModel> pvm = new List<PageViewModel>();
      List<ILayoutInfo> masters = njm_editor.Layout.LayoutInfos.Select(x => x.LayoutInfo).Where(x => x.Master && x.Id != "0").ToList();
      foreach (ILayoutInfo layoutInfo in masters)
      {
        ILayout layout = njm_editor.Layout.OriginalManager.LoadLayout(layoutInfo.Id);
        List<IPage> pages = layout.Pages;
        // Example: a master page with Id "7" is skipped if any current page has MasterId 7, and a
        // page whose Id is not an integer is never offered.
        pvm.AddRange(pages.Where(page => {
          int master_id;
          return int.TryParse(page.Id, out master_id) && njm_editor.Layout.Pages.All(x => x.OriginalPage.MasterId != master_id || x.OriginalPage.MasterId == null);
          }).Select(
          page => new PageViewModel() { Name = page.Title, Layout = layout.Title, LayoutId = layout.Id }));
      }

      ListCollectionView cv = CollectionViewSource.GetDefaultView(pvm) as ListCollectionView;
      cv.GroupDescriptions.Add(new PropertyGroupDescription("Layout"));
      cv.SortDescriptions.Add(new SortDescription("Layout", ListSortDirection.Ascending));
      cv.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

      MasterPageListBox.ItemsSource = cv;

    }

    /// <summary>
    /// One list row; Ok_OnClick uses LayoutId and Name to reload the page, matching it by title.
    /// </summary>
    public class PageViewModel
    {
      public string Name { get; set; }
      public string Layout { get; set; }
      public string LayoutId { get; set; }
    }

    private void Ok_OnClick(object sender, RoutedEventArgs e)
    {
      NjmEditorViewModel njm_editor = DataContext as NjmEditorViewModel;
      if (njm_editor == null)
        return;

      PageViewModel selected_page = MasterPageListBox.SelectedItem as PageViewModel;
      if (selected_page == null)
        return;

      // The layout is loaded again instead of reusing the listed pages, and the first page with
      // the chosen title is taken.
      ILayout layout = njm_editor.Layout.OriginalManager.LoadLayout(selected_page.LayoutId);
      IPage page = layout.Pages.FirstOrDefault(x => x.Title == selected_page.Name);
      if (page == null)
        return;

      int master_id;
      if (int.TryParse(page.Id, out master_id))
        page.MasterId = master_id;

      // Emptying the Id while keeping the former Id as MasterId makes the inserted page a new page
      // that refers back to its master.
      page.Id = string.Empty;
      // A title clash stops with an error and leaves the dialog open.
      if (njm_editor.Layout.Pages.Any(p => p.OriginalPage.Title == page.Title))
      {
        MessageBox.Show(Properties.Resources.errorDublicateNames, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }

      BriraVik.NewDesign.Pages.PageViewModel page_vm = new BriraVik.NewDesign.Pages.PageViewModel(page, njm_editor.Layout);
      njm_editor.Layout.CurrentLayout.Pages.Add(page);
      njm_editor.Layout.Pages.Add(page_vm);
      // Each button of the new page also gets a view model registered on the layout.
      page_vm.OriginalPage.Buttons.ToList().ForEach(b => njm_editor.Layout.LayoutButtons.Add(new JingleButtonViewModel(b, page_vm, njm_editor.Layout)));
      njm_editor.Layout.SelectedPage = page_vm;
      // The two callbacks given to the undo step delete this page view model and restore it
      // through RestorePage with -1.
      njm_editor.Layout.UndoRedoManager.UpdateItemChanges(page, njm_editor.Layout, BriraVik.Properties.Resources.undoRedoAddPage, ChangeType.Add, page_vm, (op, pvm) => njm_editor.Layout.DeletePage(pvm as BriraVik.NewDesign.Pages.PageViewModel), (op, pvm) => njm_editor.Layout.RestorePage(pvm as BriraVik.NewDesign.Pages.PageViewModel, -1));
      Close();
    }

    private void Cancel_OnClick(object sender, RoutedEventArgs e)
    {
      Close();
    }

  }
}
