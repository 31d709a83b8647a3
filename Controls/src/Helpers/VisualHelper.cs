/*
 * Extension helpers for WPF windows and element trees. ShowModal shows a dialog modally over the
 * window that hosts a given visual, and it uses a Win32-level owner when that window's handles do
 * not match. TryFindParent walks up through GetParentObject, which prefers content and logical
 * parents and falls back to the visual parent. FindDescendant searches visual children.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TORBEVIA.Diagnostics;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Markup;

namespace Controls.Helpers
{
    public static class VisualHelper
    {
        /// <summary>
        /// ownerObj must be shown in an HwndSource. If the root handle and the source handle give
        /// the same value from GetWindowThreadProcessId, the dialog gets a normal WPF Owner.
        /// Otherwise the root is disabled, set as the dialog's Win32 owner through
        /// WindowInteropHelper, and re-enabled in finally, even if ShowDialog throws.
        /// </summary>
        public static bool? ShowModal(this Window wnd, Visual ownerObj)
        {
            HwndSource src = PresentationSource.FromVisual(ownerObj) as HwndSource;
            IntPtr mainControl = WinApiHelper.GetAncestor(src.Handle, WinApiHelper.GA_ROOT);

            uint mainControlPid = WinApiHelper.GetWindowThreadProcessId(mainControl, new IntPtr(0));
            uint modalControlPid = WinApiHelper.GetWindowThreadProcessId(src.Handle, new IntPtr(0));
            if (mainControlPid == modalControlPid)
            {
                Window window = Window.GetWindow(ownerObj);
                wnd.Owner = window;
                return wnd.ShowDialog();
            }

            WinApiHelper.EnableWindow(mainControl, false);
            try
            {
                // show modal
                WindowInteropHelper ihWindow = new WindowInteropHelper(wnd);
                ihWindow.Owner = mainControl;

                return wnd.ShowDialog();
            }
            finally
            {
                //enable parent window
                WinApiHelper.EnableWindow(mainControl, true);
            }
        }

        /// <summary>
        /// The starting object itself is never tested. Returns the nearest ancestor of type T that
        /// satisfies predicate, or any T when predicate is null, and returns null at the top of the
        /// tree. An ancestor of type T that fails the predicate is skipped and the search continues
        /// above it.
        /// </summary>
        public static T TryFindParent<T>(this DependencyObject child, Predicate<T> predicate = null) where T : DependencyObject
        {
            DependencyObject parentObject = GetParentObject(child);

            if (parentObject == null) return null;

            T parent = parentObject as T;
            if (parent != null)
            {
                if (predicate == null)
                {
                    return parent;
                }
                if (predicate(parent))
                {
                    return parent;
                }

                return TryFindParent<T>(parent, predicate);
            }
            return TryFindParent<T>(parentObject, predicate);
        }


        /// <summary>
        /// Content elements use ContentOperations.GetParent, then FrameworkContentElement.Parent. A
        /// FrameworkElement uses its logical Parent first. Everything else falls back to
        /// VisualTreeHelper.GetParent.
        /// </summary>
        public static DependencyObject GetParentObject(this DependencyObject child)
        {
            if (child == null) return null;

            ContentElement contentElement = child as ContentElement;

            if (contentElement != null)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null) return parent;

                FrameworkContentElement fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }

            FrameworkElement frameworkElement = child as FrameworkElement;
            if (frameworkElement != null)
            {
                DependencyObject parent = frameworkElement.Parent;
                if (parent != null) return parent;
            }

            return VisualTreeHelper.GetParent(child);
        }


        /// <summary>
        /// obj itself is not tested. Direct children are checked first, then each child's subtree
        /// is searched depth-first in order. A match under an earlier child therefore wins over a
        /// shallower match under a later child. Returns null when nothing matches.
        /// </summary>
        public static T FindDescendant<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj == null) return default(T);
            int numChildren = VisualTreeHelper.GetChildrenCount(obj);
            if (numChildren == 0) return default(T);
            for (int i = 0; i < numChildren; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is T) return (T)child;
            }
            for (int i = 0; i < numChildren; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                T desc = FindDescendant<T>(child);
                if (desc != default(T))
                {
                    return desc;
                }
            }
            return default(T);
        }
    }
}
