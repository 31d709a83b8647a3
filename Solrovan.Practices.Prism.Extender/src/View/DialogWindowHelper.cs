using System;
using System.Windows;

namespace Solrovan.Practices.Prism.Extender.View {

    /// <summary>
    /// Helper method for operation showing of <see cref="IDialogWindow"/>
    /// </summary>
    public class DialogWindowHelper {

        /// <summary>
        /// Setting focus for shown  <see cref="IDialogWindow"/>
        /// </summary>
        /// <param name="iwnd">Window to focus</param>
        public static bool Focus( IDialogWindow iwnd ) {
            // Accepts only real Window instances; anything else throws.
            var wnd = iwnd as Window;
            if( iwnd == null || wnd == null ) {
                throw new ArgumentNullException();
            }

            // A minimized window is restored first, as focusing it alone would leave it hidden.
            if( wnd.WindowState == WindowState.Minimized ) {
                wnd.WindowState = WindowState.Normal;
            }

            return wnd.Focus();
        }

        /// <summary>
        /// Method for shown modal dialog 
        /// </summary>
        /// <param name="iwnd"></param>
        /// <param name="owner"></param>
        public static void ShowDialog( IDialogWindow iwnd, Object owner ) {
            var wnd = ShowBase( iwnd, owner );
            wnd.ShowDialog();
        }

        /// <summary>
        /// Shown 
        /// </summary>
        /// <param name="iwnd"></param>
        /// <param name="owner"></param>
        public static void Show( IDialogWindow iwnd, Object owner ) {
            var wnd = ShowBase( iwnd, owner );
            wnd.Show();
        }

        /// <summary>
        /// Sets the owner, null when owner is not a Window, and centres on it only when no position
        /// was restored.
        /// </summary>
        private static Window ShowBase( IDialogWindow iwnd, Object owner ) {
            var wnd = iwnd as Window;
            if( wnd == null ) {
                throw new ArgumentNullException();
            }

            wnd.Owner = owner as Window;
            if( double.IsNaN( wnd.Top ) || double.IsNaN( wnd.Left ) ) {
                wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            return wnd;
        }
    }

}
