using System;
using Solrovan.Practices.Prism.Extender.View;

namespace Solrovan.Practices.Prism.Extender.ViewModel {

    /// <summary>
    /// Base class for Dialog ViewModel with Validation
    /// </summary>
    public abstract class DialogValidatableViewModelPosition : DialogValidatableViewModel {
        /// <summary>
        /// Configuration node where the window position is loaded from and saved to.
        /// </summary>
        public readonly IValueContainer RootConfigurationNode;

        protected DialogValidatableViewModelPosition( IDialogWindow view, IValueContainer rootNode )
            : base( view ) {
            if( (RootConfigurationNode = rootNode) == null ) {
                throw new ArgumentNullException();
            }
        }

        /// <summary>
        /// Virtual function which call non-model dialog window
        /// </summary>
        public override void Show() {
            // The saved position is applied before showing so the window opens in place.
            WindowPositionHelper.LoadPosition( ViewCore, RootConfigurationNode );
            base.Show();
        }

        /// <summary>
        /// Virtual function which call dialog form
        /// </summary>
        /// <param name="owner">Owner of modal dialog</param>
        /// <returns>Result of show dialog</returns>
        public override bool ShowDialog( Object owner ) {
            WindowPositionHelper.LoadPosition( ViewCore, RootConfigurationNode );
            // Goes through the helper so owner and startup centring are set before the modal loop.
            DialogWindowHelper.ShowDialog( ViewCore, owner );
            return _dialogResult;
        }

        /// <summary>
        /// Focus current window
        /// </summary>
        /// <returns></returns>
        public bool Focus() {
            // Position is reloaded before focusing, so an already open window returns to the saved
            // place.
            WindowPositionHelper.LoadPosition( ViewCore, RootConfigurationNode );
            return DialogWindowHelper.Focus( ViewCore );
        }

        /// <summary>
        /// Virtual function which close dialog window
        /// </summary>
        /// <param name="DialogResult">What need set for dialog result</param>
        public override void CloseWindow( Boolean DialogResult ) {
            // Saved before closing while the window still has its final bounds.
            WindowPositionHelper.SavePosition( ViewCore, RootConfigurationNode );
            base.CloseWindow( DialogResult );
        }
    }
}
