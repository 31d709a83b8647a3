/*
 * Binding converter that indents a CellView by how deep its owner sits in a node tree. The
 * converter parameter gives the width of one level. The depth is the number of parent links above
 * the owner's Source. The result is a Thickness with only a left margin, and converting back is
 * not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Controls.ViewModels;

namespace Controls.Converters
{
    public class NodeListViewMarginConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double levelWidth = 0;

            if (parameter != null)
            {
                // If parsing fails, TryParse leaves levelWidth at 0. Values outside 0 to 1000 are
                // also reset to 0, which means no indent.
                if (double.TryParse(parameter.ToString(), out levelWidth))
                {
                    if (levelWidth < 0 || levelWidth > 1000)
                        levelWidth = 0;
                }
            }

            if (value is ViewModels.CellView)
            {
                var e = (value as ViewModels.CellView);
                if (e.Owner != null)
                {
                    int levels = GetLevel(e.Owner.Source);
                    // With parameter "16" and a node two parents below the root, the margin is 2 *
                    // 16 = 32.
                    double margin = levels * levelWidth;
                    return new Thickness(margin, 0, 0, 0);
                }
            }

            // Any value that is not a CellView with an owner gets a zero Thickness.
            return new Thickness();
        }

        private int GetLevel(ViewModels.INodeItem item)
        {
            if (item == null) return 0;

            // A root node returns 0. The int.MaxValue bound only keeps the counter from
            // overflowing.
            var parent = item.Parent;
            int result = 0;
            while (result < int.MaxValue)
            {
                if (parent == null)
                    break;
                parent = parent.Parent;
                result++;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
