/*
 * Static WPF helpers. They run delegates on a Dispatcher, either waiting for the result or just
 * queuing the call. They walk the visual tree down or up to find an element by type and/or name,
 * walk the logical tree up by type, and load a bitmap from a path. The tree searches call
 * ApplyTemplate on each FrameworkElement they pass, so template-generated children exist before
 * the children are counted. The downward searches are depth-first and return the first match in
 * that order, or null.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Controls.Helpers
{
    public static class Utils
    {
        /// <summary>
        /// Runs func on the given dispatcher's thread at Normal priority and blocks the caller
        /// until func has finished.
        /// </summary>
        public static void Sync(Dispatcher disp, System.Threading.ThreadStart func)
        {
            disp.Invoke(DispatcherPriority.Normal, func);
        }

        /// <summary>
        /// Uses the dispatcher of Application.Current, so it throws if no Application object exists
        /// yet.
        /// </summary>
        public static void Sync(System.Threading.ThreadStart func)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, func);
        }

        /// <summary>
        /// Same blocking call as above, but with a priority chosen by the caller.
        /// </summary>
        public static void Sync(Dispatcher disp, System.Threading.ThreadStart func, DispatcherPriority priority)
        {
            disp.Invoke(priority, func);
        }

        /// <summary>
        /// Queues func at Normal priority and returns at once without waiting. An exception thrown
        /// by func is raised on the dispatcher thread, not in the caller.
        /// </summary>
        public static void ASync(Dispatcher disp, System.Threading.ThreadStart func)
        {
            disp.BeginInvoke(DispatcherPriority.Normal, func);
        }

        /// <summary>
        /// Queues func on the Application.Current dispatcher and returns without waiting.
        /// </summary>
        public static void ASync(System.Threading.ThreadStart func)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, func);
        }

        /// <summary>
        /// Returns obj itself when it already is a T. Otherwise it searches its visual subtree.
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject obj) where T : class
        {
            if (obj is T)
            {
                return obj as T;
            }

            var rControl = obj as FrameworkElement;
            // ApplyTemplate creates the template's visual children, so the child count below
            // includes them even for a control that has not been shown yet.
            if (rControl != null) rControl.ApplyTemplate();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                // Each child is tested first. If it is not a match, its whole subtree is searched
                // before the next sibling, so the result is the first match in depth-first order.
                if (child != null && child is T)
                {
                    return child as T;
                }
                else
                {
                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same depth-first walk as FindVisualChild, but a node matches only if it is a
        /// FrameworkElement of type T whose Name equals name, ignoring case. For example,
        /// "okbutton" matches a Button named "OkButton".
        /// </summary>
        public static T FindVisualChildWithName<T>(DependencyObject obj, string name) where T : DependencyObject
        {
            FrameworkElement rControl = obj as FrameworkElement;
            if (rControl != null)
            {
              if (rControl is T && String.Compare(rControl.Name, name, true) == 0)
                return (T)obj;

              rControl.ApplyTemplate();
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                // Если объект не нашли, то будем просматривать дальше
                bool res = false;
                rControl = child as FrameworkElement;
                if (rControl != null)
                    res = String.Compare(rControl.Name, name, true) == 0;

                    // A child of type T with another name, or with the right name but another
                    // type, is not returned. The recursion below still searches its subtree.
                    if (child != null && child is T)
                    {
                        if (res)
                          return (T)child;
                    }

                    T childOfChild = FindVisualChildWithName<T>(child, name);
                    if (childOfChild != null)
                        return childOfChild;

            }
            return null;
        }

        /// <summary>
        /// A depth-first search like the ones above, but the name test here is case-sensitive and
        /// any FrameworkElement type matches. A child that is not a Visual becomes null and ends
        /// its branch at the first check.
        /// </summary>
        public static Visual GetDescendantByName(Visual element, string name) 
        {
            if (element == null) 
                return null;
            
            if (element is FrameworkElement && (element as FrameworkElement).Name == name)
                return element;

            Visual foundElement = null;
            
            if (element is FrameworkElement)
                (element as FrameworkElement).ApplyTemplate();
            
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                foundElement = GetDescendantByName(visual, name);
                if (foundElement != null)
                    break;
             }

             return foundElement;
        }

        /// <summary>
        /// Matches only the exact runtime type, so an element of a subclass of type is not found.
        /// The element itself is tested first, and children that are not Visual are skipped.
        /// </summary>
        public static Visual GetDescendantByType(Visual element, Type type)
        {
            if (element.GetType() == type)
                return element;

            Visual foundElement = null;
            
            if (element is FrameworkElement)
                (element as FrameworkElement).ApplyTemplate();
            
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Visual visual = VisualTreeHelper.GetChild(element, i) as Visual;
                if (visual == null)
                    continue;
                foundElement = GetDescendantByType(visual, type);
                if (foundElement != null)
                    break;
             }
             return foundElement;
        }

        /// <summary>
        /// Поиск родительского элемента с указанным типов
        /// </summary>
        /// <typeparam name="T">Тип родительского элемента</typeparam>
        /// <param name="obj">Дочерний элементе</param>
        /// <returns>Найденный элемент</returns>
        public static T FindVisualParent<T>(this DependencyObject obj) where T : class
        {
            // The object itself is never returned. The search starts at its visual parent and
            // climbs until it finds a T or reaches the root, whose parent is null.
            FrameworkElement rControl = obj as FrameworkElement;
            if (rControl != null) rControl.ApplyTemplate();

            // Поднимаемся на уровень выше
            DependencyObject parent = VisualTreeHelper.GetParent(obj);

            if (parent == null) return null;

            // Проверяем является ли родитель искомого типа, если да, то завершаем работу
            if (parent is T)
            {
                return parent as T;
            }
            else
            {
                // Если нет, то запускаем поиск выше
                return FindVisualParent<T>(parent);
            }
        }

        /// <summary>
        /// Поиск родительского элемента с указанным типов и именем
        /// </summary>
        /// <typeparam name="T">Тип родительского элемента</typeparam>
        /// <param name="obj">Дочерний элементе</param>
        /// <param name="name">Имя родительского элемента</param>
        /// <returns>Найденное значение</returns>
        public static T FindVisualParentByName<T>(DependencyObject obj, string name) where T : class
        {
            FrameworkElement rControl = obj as FrameworkElement;
            if ( rControl != null) rControl.ApplyTemplate();

            // Поднимаемся на уровень выше
            DependencyObject parent = VisualTreeHelper.GetParent(obj);

            // Проверяем если объект пустой, то искать больше нельзя
            // возвращаем, то что нашли
            if (parent == null) return null;

            // Проверяем является ли родитель искомого типа
            // Если да, то проверяем имя родителя
            if (parent is T)
            {
               // Name is compared case-sensitively here, unlike in FindVisualChildWithName. A
               // parent of type T with another name is passed over, and the climb goes on.
               rControl = parent as FrameworkElement;
                // Если имена совпали то завершаем работу
                if ( rControl!=null && rControl.Name == name)
                {
                    return parent as T;
                }
            }
            // Если нет, то запускаем поиск выше
            return FindVisualParentByName<T>(parent, name);
        }

        /// <summary>
        /// Поиск родителя указанного типа.
        /// </summary>
        /// <typeparam name="T">Тип родительского элемента.</typeparam>
        /// <param name="element">Элемент.</param>
        /// <returns></returns>
        public static T GetLogicalParent<T>(DependencyObject element) where T : DependencyObject
        {
            // Climbs the logical tree rather than the visual one, starting with element's parent,
            // so element itself is never returned. A node matches if its type is T or derives from
            // T. The result is null if the root is reached first.
            DependencyObject result = element;

            Type type = typeof(T);

            do
            {
                result = LogicalTreeHelper.GetParent(result);

            } while (result != null && !(result.GetType() == type || result.GetType().IsSubclassOf(type)));

            return result as T;
        }

        public static BitmapImage CreateImage(string path)
        {
            BitmapImage bitmap = new BitmapImage();
            // UriSource must be set between BeginInit and EndInit, and EndInit starts the load.
            // RelativeOrAbsolute accepts either a relative reference or a full URI.
            bitmap.BeginInit();
            
                bitmap.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
           
            bitmap.EndInit();

            return bitmap;
        }

        static int DebugIndex = 0;

        public static void WriteLog(string Text)
        {
        }
    }
}
