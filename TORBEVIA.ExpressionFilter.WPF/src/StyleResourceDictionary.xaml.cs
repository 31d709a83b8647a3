/*
 * Code-behind for a resource dictionary that restricts integer text boxes to the digits 0 to 9,
 * for both typed and pasted text.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Windows;

namespace TORBEVIA.ExpressionFilter.WPF
{
    /// <summary>
    /// Логика взаимодействия для StyleResourceDictionary.xaml
    /// </summary>
    public partial class StyleResourceDictionary : ResourceDictionary
    {
        private static bool IsTextAllowed(string text)
        {
            // Returns true when the text contains any character other than 0-9, and callers treat
            // true as a reason to reject it. For example, "42" passes, "4a" and "-4" are refused,
            // and empty text passes.
            return Regex.IsMatch(text, "[^0-9]+", RegexOptions.Compiled);
        }

        private void IntTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true drops the typed text before the box receives it.
            e.Handled = IsTextAllowed(e.Text);
        }

        // Use the DataObject.Pasting Handler 
        private void IntTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                String text = (String)e.DataObject.GetData(typeof(string));
                if (IsTextAllowed(text))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                // Pastes with no string form are cancelled as well.
                e.CancelCommand();
            }
        }
    }
}
