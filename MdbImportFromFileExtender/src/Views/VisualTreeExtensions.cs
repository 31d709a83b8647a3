using System.Windows;
using System.Windows.Media;

namespace MdbImportFromFileExtender.Views
{
    internal static class VisualTreeExtensions
    {
        /// <summary>The nearest parent of the type in the visual tree, null when there is none.</summary>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return (T)parent;
        }
    }
}
