/*
 * WPF template selector for device panels that returns TemplateCommon for every item, whatever the
 * item or its container.
 */
using System.Windows;
using System.Windows.Controls;

namespace Intercom.TestWizard.ModuleResources
{
	public class DevicePanelTemplateSelector : DataTemplateSelector
	{
		public DataTemplate TemplateCommon { get; set; }
		public DataTemplate Template801 { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			return TemplateCommon;
		}
	}
}
