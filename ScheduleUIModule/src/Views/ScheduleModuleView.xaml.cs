/*
 * Code-behind for the schedule view, exported to MEF as a non-shared IView named by the view
 * model's contract name; every instance receives the one shared view model as its DataContext.
 */
using System;
using System.ComponentModel.Composition;
using Contracts;
using ScheduleUIModule.ViewModels;

namespace ScheduleUIModule.Views
{
  [Export(typeof(IView))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [ExportMetadata("Name", ScheduleModuleViewModel.ContractName)]
  public partial class ScheduleModuleView : IView
  {
    [ImportingConstructor]
    private ScheduleModuleView([Import(RequiredCreationPolicy = CreationPolicy.Shared)] ScheduleModuleViewModel vm)
    {
      InitializeComponent();
      DataContext = vm;
    }

    public object ViewModel
    {
      get { return DataContext; }
    }

    public IDisposable LifeTimeContext { get; set; }

    public bool CanDestroyWindow()
    {
      return true;
    }    
  }
}
