using System.Windows;
using System.Windows.Media;

namespace BriraVik.NewDesign.Utils.ViewHelpers
{
    /// <summary>
    /// Implements method for finding parent object by it's type in generated visual tree by WPF
    /// </summary>
    public static class DependencyObjectFinder
    {

        /// <summary>
        /// Find in the tree parent of the specified type
        /// </summary>
        public static T FindDependencyObjectByType<T>(this DependencyObject child) where T : DependencyObject
        {
            if (child == null)
            {
                return null;
            }

            // The child itself counts as a match, so a child already of type T is returned.
            T parent = child as T;

            if (parent != null)
            {
                return parent;
            }

            // Climbs the visual tree only; past the root the parent is null and the search returns
            // null.
            DependencyObject parentDependencyObject = VisualTreeHelper.GetParent(child);

            return FindDependencyObjectByType<T>(parentDependencyObject);
        }
    }
}
