/*
 * A text filter that can also fill its StringValue from a modal data window. The window is opened
 * for the stored system property name and the filter's Mark.
 */
using System;
using MdbHistoryBrowser.Views;
using Microsoft.Practices.Prism.Commands;
using System.Runtime.Serialization;

namespace MdbHistoryBrowser.ViewModels.Filters
{
	[DataContract(Namespace="http://filters.example",Name="TextFilterWithDataOf{0}")]
	public class TextFilterWithData<T> : TextFilterBase<T>
	{
		public TextFilterWithData(string propName, string sysPropName, bool canDelete = true, Enum mark = null)
			:base(propName, canDelete, mark)
		{
			// The system property name is required; a null or empty name throws.
			if(string.IsNullOrEmpty(this._sysPropName = sysPropName))
				throw new ArgumentNullException();
		}

		[DataMember]
		string _sysPropName;
		
		DelegateCommand _openDataWindowCommand;
		
		public DelegateCommand OpenDataWindowCommand
		{
			get
			{
				if (this._openDataWindowCommand == null)
				{
					this._openDataWindowCommand = new DelegateCommand(() =>
					{
						DataWindowViewModel vm = 
							new DataWindowViewModel(new DataWindow(), this._sysPropName, this.Mark);
						
						// If the dialog is not confirmed, StringValue keeps its old value.
						if(!vm.ShowDialog(MainWindowViewModel.MainWindowView)) return;
						this.StringValue = vm.SelectedItem;
					});
				}
				return this._openDataWindowCommand;
			}
		}
	}
}
