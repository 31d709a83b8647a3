/*
 * Observable list of the installed system font family names, copied into a temporary list and
 * sorted with the default string comparison before being added.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace RichTextModules.EditPanel
{
    class FontList : ObservableCollection<string>
    {
        public FontList()
        {
            List<string> list = new List<string>();
            foreach (FontFamily fontFamily in Fonts.SystemFontFamilies)
                list.Add(fontFamily.ToString());
            list.Sort();
            foreach (string fontFamily in list)
                Add(fontFamily);
        }
    }
}
