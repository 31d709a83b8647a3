/*
 * Keeps an integer text box in the style dictionary to digits by refusing typed or pasted text
 * that contains a non-digit.
 */
using ICSharpCode.TreeView;
using MdbHistoryBrowser.ViewModels;
using MdbHistoryBrowser.ViewModels.Filters;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MdbHistoryBrowser
{
	public partial class StyleResourceDictionary : ResourceDictionary
	{
		#region IntTextBox

		static bool IsTextAllowed(string text)
		{
			var regex = new System.Text.RegularExpressions.Regex("[^0-9]+", System.Text.RegularExpressions.RegexOptions.Compiled);
			// True when the text holds at least one character outside 0-9, e.g. "12a"; an empty
			// string gives false.
			return regex.IsMatch(text);
		}

		private void IntTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			e.Handled = IsTextAllowed(e.Text);
		}

		private void IntTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
		{
			if (e.DataObject.GetDataPresent(typeof(string)))
			{
				string text = (string)e.DataObject.GetData(typeof(string));
				if (IsTextAllowed(text))
					e.CancelCommand();
			}
			else
			{
				// Pastes carrying no string data are refused as well.
				e.CancelCommand();
			}
		}
		#endregion
	}
}
