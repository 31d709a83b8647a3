/*
 * Decides whether a tree menu command is enabled for a bound ITreeItem, with the command named by
 * a string ConverterParameter. A container allows any command except "Removing", and only when its
 * Children collection raises change notifications. Any other item is judged the same way by its
 * parent's Children. A null value, an empty parameter or a parentless non-container gives false.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Data;
using Contracts.Settings;

namespace TORBEVIA.Components.SettingsEditorControl.Converters
{
	public class MenuItemEnableConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter,
								System.Globalization.CultureInfo culture)
		{
			if (value == null)
				return false;

			var par = parameter as string;
			if (string.IsNullOrEmpty(par))
				return false;

			var item = value as ITreeItem;
			if (item != null && (item is ITreeItemsContainer))
			{
				switch (par)
				{
					case "Removing": return false;
					default: return CheckChildrenIsNotifyCollectionChanged(item);
				}
			}

			if (item != null && item.Parent != null)
			{
				return CheckChildrenIsNotifyCollectionChanged(item.Parent);
			}

			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter,
								  System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		private bool CheckChildrenIsNotifyCollectionChanged(ITreeItem item)
		{
			var container = item as ITreeItemsContainer;
			return (container != null && (container.Children is INotifyCollectionChanged));
		}

	}
}
