using System;
using Solrovan.Practices.Prism.Extender.View;
using Microsoft.Practices.Prism.Commands;

namespace Solrovan.Practices.Prism.Extender.ViewModel {
    /// <summary>
    /// Base class for Dialog ViewModel with Validation
    /// </summary>
    public abstract class DialogValidatableViewModel : ValidatableViewModel {
        /// <summary>
        /// Written by CloseWindow and read after ShowDialog returns.
        /// </summary>
        protected bool _dialogResult;

        protected DelegateCommand _okCommand;
        protected DelegateCommand _cancelCommand;

        protected DialogValidatableViewModel( IDialogWindow view ) : base( view ) {
            // Closing by the window frame is routed through CloseWindow so the result becomes
            // false.
            ViewCore.Closed += CloseWindowEventHandler;
        }

        /// <summary>
        /// Property return View with base type of DialogWindow
        /// </summary>
        public IDialogWindow ViewCore { get { return (IDialogWindow)View; } }

        /// <summary>
        /// Virtual function which call dialog form
        /// </summary>
        /// <param name="owner">Owner of modal dialog</param>
        /// <returns>Result of show dialog</returns>
        public virtual bool ShowDialog( Object owner ) {
            // Blocks until the window closes, so the returned result is the one set by
            // CloseWindow.
            ViewCore.ShowDialog( owner );
            return _dialogResult;
        }

        /// <summary>
        /// Virtual function which call non-model dialog window
        /// </summary>
        public virtual void Show() {
            ViewCore.Show();
        }

        /// <summary>
        /// Runs only when the window is closed by something other than CloseWindow, as CloseWindow
        /// unhooks it first.
        /// </summary>
        private void CloseWindowEventHandler( object sender, EventArgs ea ) {
            CloseWindow( false );
        }

        /// <summary>
        /// Virtual function which close dialog window
        /// </summary>
        /// <param name="DialogResult">What need set for dialog result</param>
        public virtual void CloseWindow( Boolean DialogResult ) {
            // Unhooking first keeps the Closed event from calling back and overwriting the result
            // with false.
            ViewCore.Closed -= CloseWindowEventHandler;
            _dialogResult = DialogResult;

            ViewCore.Close();
        }

        /// <summary>
        /// Command for Okey button on Dialog form
        /// </summary>
        public virtual DelegateCommand OkCommand {
            get {
                // Created once on first access and cached, so bindings always get the same
                // command.
                return _okCommand = (_okCommand
                        ?? new DelegateCommand( () => { CloseWindow( true ); } ));
            }
        }

        /// <summary>
        /// Command for Cancel button on Dialog form
        /// </summary>
        public virtual DelegateCommand CancelCommand {
            get {
                return _cancelCommand = (_cancelCommand
                            ?? new DelegateCommand( () => { CloseWindow( false ); } ));
            }
        }
    }

    /// <summary>
    /// Extension for DialogWindow
    /// </summary>
    public static class DialogViewHelper {

        /// <summary>
        /// Extension for getting viewmodel of IDialogWindow
        /// </summary>
        /// <param name="view"> Instance of IDialogWindow</param>
        /// <returns>Instance of DialogValidatableViewModel</returns>
        public static DialogValidatableViewModel GetViewModel( this IDialogWindow view ) {
            if( view == null ) {
                throw new ArgumentNullException( "View can not be a null !" );
            }

            // Returns null when the DataContext is not a dialog view model.
            object _ds = view.DataContext;

            return _ds as DialogValidatableViewModel;
        }

        /// <summary>
        /// Extension for getting viewmodel of IDialogWindow
        /// </summary>
        /// <typeparam name="T">Type of Datacontext, must be inherited of DialogValidatableViewModel </typeparam>
        /// <param name="view">Instance of IDialogWindow</param>
        /// <returns>Instance of DialogValidatableViewModel of Type T</returns>
        public static T GetViewModel<T>( this IDialogWindow view ) where T : DialogValidatableViewModel {
            // Returns null when the view model is of another type.
            return GetViewModel( view ) as T;
        }

    }
}
