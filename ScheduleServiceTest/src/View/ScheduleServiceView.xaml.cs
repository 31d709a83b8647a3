/*
 * Hosts the schedule test screen as an IView exported under the view model's contract name. MEF
 * injects the view model into the private constructor, where it becomes the DataContext and is
 * exposed again through ViewModel. CanDestroyWindow always returns true, so closing the view is
 * never blocked.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel.Composition;

using Controls;
using Contracts;
using ScheduleServiceTest.ViewModel;

namespace ScheduleServiceTest.View
{
    [Export(typeof(IView))]
    [ExportMetadata("Name", ScheduleServiceViewModel.ContractName)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ScheduleServiceView : UserControl, IView
    {
        [ImportingConstructor]
        private ScheduleServiceView(ScheduleServiceViewModel vm)
        {
            this.InitializeComponent();
            this.DataContext = vm;
        }

		#region IView Members
		public object ViewModel
		{
			get { return this.DataContext; }
		} 
		public System.IDisposable LifeTimeContext { get; set; }
		
		#endregion
		
		/// <summary>
		/// Can we destroy (close) our window.
		/// </summary>
		/// <returns>true if can, false otherwise</returns>
		public bool CanDestroyWindow()
		{
			return true;
		}	
    }
}
