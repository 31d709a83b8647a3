using System;
using Microsoft.Practices.Prism.Commands;
using Solrovan.Practices.Prism.Extender.View;

namespace Solrovan.Practices.Prism.Extender.ViewModel {
    /// <summary>
    /// Base class for Dialog ViewModel
    /// </summary>
    public abstract class DialogViewModel : ViewModel {

        /// <summary>
        /// Written by CloseWindow and read after ShowDialog returns.
        /// </summary>
        protected bool _dialogResult;

        protected DelegateCommand _okCommand;
        protected DelegateCommand _cancelCommand;

        protected DialogViewModel( IDialogWindow view ) : base( view ) {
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
        /// Runs only on a close not started by CloseWindow, which unhooks this handler first.
        /// </summary>
        private  void CloseWindowEventHandler( object sender, EventArgs ea ) {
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
            // Created once on first access and cached, so bindings always get the same command.
            get { return _okCommand = (_okCommand
                        ?? new DelegateCommand( () => { CloseWindow( true ); } )); }
        }

        /// <summary>
        /// Command for Cancel button on Dialog form
        /// </summary>
        public virtual DelegateCommand CancelCommand {
            get { return _cancelCommand = (_cancelCommand
                        ?? new DelegateCommand( () => { CloseWindow( false ); } )); }
        }
    }

}
