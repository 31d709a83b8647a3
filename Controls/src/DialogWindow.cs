/*
 * A WPF window base class whose template supplies its own title bar, caption buttons and resize
 * edges in place of the system frame. OnApplyTemplate looks up named template parts and attaches
 * handlers. Each handler reaches the owning window through the element's TemplatedParent, so it
 * only acts for elements built by a Window's template. Moving the window and the caption buttons
 * use WPF calls. Resizing and the window menu are handed to Win32 by sending system commands to
 * the window handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Controls
{
    /// <summary>
    /// Стандартное диалоговое окно
    /// </summary>
    public class DialogWindow : Window
    {
        #region Constants

        /// <summary>
        /// A part is used only if the template has an element with this exact name and the expected
        /// type: Border for the title bar, Image for the icon, Button for the caption buttons, and
        /// Rectangle for edges and corners.
        /// </summary>
        private const string PART_TitleBar = "PART_TitleBar";
        private const string PART_Icon = "PART_Icon";

        private const string PART_MinButton = "PART_MinButton";
        private const string PART_MaxButton = "PART_MaxButton";
        private const string PART_CloseButton = "PART_CloseButton";

        private const string PART_TopSide = "PART_TopSide";
        private const string PART_BottomSide = "PART_BottomSide";
        private const string PART_LeftSide = "PART_LeftSide";
        private const string PART_RightSide = "PART_RightSide";

        private const string PART_rectSizeNorthWest = "PART_rectSizeNorthWest";
        private const string PART_rectSizeNorthEast = "PART_rectSizeNorthEast";
        private const string PART_rectSizeSouthWest = "PART_rectSizeSouthWest";
        private const string PART_rectSizeSouthEast = "PART_rectSizeSouthEast";


        /// <summary>
        /// SC_SIZE plus a SizingAction value picks the edge to resize, and SC_KEYMENU asks for the
        /// window menu; both travel in the wParam of WM_SYSCOMMAND.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_SIZE = 0xF000;
        private const int SC_KEYMENU = 0xF100;

        /// <summary>
        /// The SWP flags tell SetWindowPos to keep position, size and z-order and only recompute
        /// the frame after the style change in RemoveIcon.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;

        #endregion

        #region Interop

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd,
            IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

        #endregion
        
        /// <summary>
        /// Points the default style key at this type, so the theme style defined for DialogWindow
        /// and its template parts is used instead of the plain Window style.
        /// </summary>
        static DialogWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(DialogWindow),
                new FrameworkPropertyMetadata(typeof(DialogWindow)));
        }

        #region Sides

        /// <summary>
        /// These edge codes are added to SC_SIZE in DragSize and follow the Win32 WMSZ_ numbering,
        /// so changing a value changes which edge moves. Example: South gives 0xF000 + 6 = 0xF006.
        /// </summary>
        public enum SizingAction
        {
            North = 3,
            South = 6,
            East = 2,
            West = 1,
            NorthEast = 5,
            NorthWest = 4,
            SouthEast = 8,
            SouthWest = 7
        }

        #endregion

        /// <summary>
        /// Every part is optional: when the template leaves one out, that behaviour is simply
        /// missing. The icon style change runs before the parts are wired.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            RemoveIcon(this);

            var titleBar = GetTemplateChild(PART_TitleBar) as Border;
            if (titleBar != null)
            {
                titleBar.MouseLeftButtonDown += TitleBarMouseLeftButtonDown;
                titleBar.MouseMove += TitleBarMouseMove;
            }

            var icon = GetTemplateChild(PART_Icon) as Image;
            if (icon != null)
            {
                icon.MouseLeftButtonDown += IconMouseLeftButtonDown;
            }

            var btnMin = GetTemplateChild(PART_MinButton) as Button;
            if (btnMin != null)
            {
                btnMin.Click += MinButtonClick;
            }

            var btnMax = GetTemplateChild(PART_MaxButton) as Button;
            if (btnMax != null)
            {
                btnMax.Click += MaxButtonClick;
            }

            var btnClose = GetTemplateChild(PART_CloseButton) as Button;
            if (btnClose != null)
            {
                btnClose.Click += CloseButtonClick;
            }

            var topSide = GetTemplateChild(PART_TopSide) as Rectangle;
            if (topSide != null)
            {
                topSide.MouseDown += OnSizeNorth;
            }

            var bottomSide = GetTemplateChild(PART_BottomSide) as Rectangle;
            if (bottomSide != null)
            {
                bottomSide.MouseDown += OnSizeSouth;
            }

            var leftSide = GetTemplateChild(PART_LeftSide) as Rectangle;
            if (leftSide != null)
            {
                leftSide.MouseDown += OnSizeWest;
            }

            var rightSide = GetTemplateChild(PART_RightSide) as Rectangle;
            if (rightSide != null)
            {
                rightSide.MouseDown += OnSizeEast;
            }

            var rectSizeNorthWest = GetTemplateChild(PART_rectSizeNorthWest) as Rectangle;
            if (rectSizeNorthWest != null)
            {
                rectSizeNorthWest.MouseDown += OnSizeNorthWest;
            }

            var rectSizeNorthEast = GetTemplateChild(PART_rectSizeNorthEast) as Rectangle;
            if (rectSizeNorthEast != null)
            {
                rectSizeNorthEast.MouseDown += OnSizeNorthEast;
            }

            var rectSizeSouthWest = GetTemplateChild(PART_rectSizeSouthWest) as Rectangle;
            if (rectSizeSouthWest != null)
            {
                rectSizeSouthWest.MouseDown += OnSizeSouthWest;
            }

            var rectSizeSouthEast = GetTemplateChild(PART_rectSizeSouthEast) as Rectangle;
            if (rectSizeSouthEast != null)
            {
                rectSizeSouthEast.MouseDown += OnSizeSouthEast;
            }
        }

        private void OnSizeSouth(object sender, MouseButtonEventArgs e)
        {
            OnSize(sender, SizingAction.South);
        }

        private void OnSizeNorth(object sender, MouseButtonEventArgs e)
        {
            OnSize(sender, SizingAction.North);
        }

        private void OnSizeEast(object sender, MouseButtonEventArgs e)
        {
            OnSize(sender, SizingAction.East);
        }

        private void OnSizeWest(object sender, MouseButtonEventArgs e)
        {
            OnSize(sender, SizingAction.West);
        }

        private void OnSizeNorthWest(object sender, MouseButtonEventArgs e)
        {
            OnSize(sender, SizingAction.NorthWest);
        }

        private void OnSizeNorthEast(object sender, MouseButtonEventArgs e)
        {
            OnSize(sender, SizingAction.NorthEast);
        }

        private void OnSizeSouthEast(object sender, MouseButtonEventArgs e)
        {
            OnSize(sender, SizingAction.SouthEast);
        }

        private void OnSizeSouthWest(object sender, MouseButtonEventArgs e)
        {
            OnSize(sender, SizingAction.SouthWest);
        }

        /// <summary>
        /// The edge handlers fire for any mouse button, so the left-button check filters out right
        /// and middle presses. Maximized and minimized windows ignore edge presses; only a Normal
        /// window enters the system resize.
        /// </summary>
        private void OnSize(object sender, SizingAction action)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                sender.ForWindowFromTemplate(
                    w =>
                    {
                        if (w.WindowState == WindowState.Normal)
                        {
                            DragSize(w.GetWindowHandle(), action);
                        }
                    });
            }
        }

        /// <summary>
        /// A double click on the icon closes the window. A single click sends SC_KEYMENU, the
        /// system command for keyboard access to the window menu, with an lParam that reuses the
        /// 0x20 value of SWP_FRAMECHANGED.
        /// </summary>
        private void IconMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                sender.ForWindowFromTemplate(w => w.Close());
            }
            else
            {
                sender.ForWindowFromTemplate(w =>
                {
                    SendMessage(w.GetWindowHandle(), WM_SYSCOMMAND, (IntPtr)SC_KEYMENU, (IntPtr)SWP_FRAMECHANGED);
                });
            }
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            sender.ForWindowFromTemplate(w => w.Close());
        }

        private void MinButtonClick(object sender, RoutedEventArgs e)
        {
            sender.ForWindowFromTemplate(w => w.WindowState = WindowState.Minimized);
        }

        private void MaxButtonClick(object sender, RoutedEventArgs e)
        {
            // Maximized goes back to Normal, and any other state, Minimized included, becomes
            // Maximized.
            sender.ForWindowFromTemplate(w => w.WindowState = w.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized);
        }

        private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click does nothing here. The pressed-button check is needed because
            // DragMove throws unless the left button is down.
            if (e.ClickCount > 1)
                return;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                sender.ForWindowFromTemplate(w => w.DragMove());
            }
        }

        /// <summary>
        /// Dragging the title bar of a maximized window restores the window first. The cursor is
        /// kept at the same relative spot of the restored window, and then DragMove takes over.
        /// </summary>
        private void TitleBarMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                sender.ForWindowFromTemplate(w =>
                {
                    if (w.WindowState == WindowState.Maximized)
                    {
                        w.BeginInit();
                        const double borderThickness = 40;
                        Point mousePosition = e.MouseDevice.GetPosition(w);
                        // Usable width is the width minus a 40-unit margin on each side, and never
                        // below 40. Example: a maximized width of 1920 gives 1840 and a restored
                        // width of 800 gives 720. With the cursor at X 1000, Left = (1000 - 40) *
                        // (1 - 720/1840) ≈ 584. That places the cursor at the same 52% point of
                        // the restored usable width.
                        double oldCusableWidth = Math.Max(w.ActualWidth - 2 * borderThickness, borderThickness);
                        w.WindowState = WindowState.Normal;
                        double newCusableWidth = Math.Max(w.ActualWidth - 2 * borderThickness, borderThickness);
                        w.Left = (mousePosition.X - borderThickness) * (1 - newCusableWidth / oldCusableWidth);
                        w.Top = -7;
                        w.EndInit();
                        // DragMove continues the same press, so the user keeps dragging the
                        // restored window without clicking again.
                        w.DragMove();
                    }
                }
                    );
            }
        }


        #region Drag/size functions

        /// <summary>
        /// The first SendMessage returns only when the system resize loop for that edge ends, so
        /// the second message is sent after the resize finishes.
        /// </summary>
        private void DragSize(IntPtr handle, SizingAction sizingAction)
        {
            SendMessage(handle, WM_SYSCOMMAND, (IntPtr)(SC_SIZE + (int)sizingAction), IntPtr.Zero);
            SendMessage(handle, 0x202, IntPtr.Zero, IntPtr.Zero);
        }

        private void RemoveIcon(Window window)
        {
            // Get this window's handle
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(window).Handle;

            // Change the extended window style to not show a window icon
            int exStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            // OR-ing keeps the other extended style bits already set on the window.
            SetWindowLong(hwnd, GWL_EXSTYLE, exStyle | WS_EX_DLGMODALFRAME);

            // Update the window's non-client area to reflect the changes
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
        }

        #endregion
    }

    internal static class LocalExtensions
    {
        /// <summary>
        /// Walks up the visual tree and runs the action on the first Window ancestor. The starting
        /// object itself is not tested. Nothing runs for a non-DependencyObject or when no Window
        /// is found.
        /// </summary>
        public static void ForWindowFromChild(this object childDependencyObject,
            Action<Window> action)
        {
            DependencyObject parent = childDependencyObject as DependencyObject;
            while (parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent is Window)
                {
                    action.Invoke(parent as Window);
                    return;
                }
            }
        }

        /// <summary>
        /// Uses TemplatedParent rather than the visual tree, so the window is found only for
        /// elements created by that Window's own template. The object is expected to be a
        /// FrameworkElement.
        /// </summary>
        public static void ForWindowFromTemplate(this object templateFrameworkElement,
            Action<Window> action)
        {
            Window window = (templateFrameworkElement as FrameworkElement).TemplatedParent as Window;
            if (window != null)
            {
                action.Invoke(window);
            }
        }

        public static IntPtr GetWindowHandle(this Window window)
        {
            WindowInteropHelper wih = new WindowInteropHelper(window);
            return wih.Handle;
        }
    }
}
