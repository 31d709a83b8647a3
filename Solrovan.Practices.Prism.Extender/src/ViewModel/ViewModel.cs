using System;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using Solrovan.Practices.Prism.Extender.View;


namespace Solrovan.Practices.Prism.Extender.ViewModel {

    /// <summary>
    /// Base class for ViewModels for Views with UserControl base class
    /// </summary>
    public abstract class ViewModel : ObservableObject {
        /// <summary>
        /// Instance of View
        /// </summary>
        public readonly IView View;

        /// <summary>
        /// Constructor create instance of ViewModel with instance of <see cref="IView"/>
        /// </summary>
        /// <param name="view">Instance for <see cref="IView"/></param>
        protected ViewModel( IView view ) {
            // The view is required; the view model attaches itself as its DataContext.
            if( (View = view) == null )
                throw new ArgumentNullException( "View cannot be a null" );

            // On a WPF dispatcher thread the DataContext is set later, after the derived
            // constructor has finished, so bindings never see a half-built view model. Elsewhere
            // it is set at once.
            if( SynchronizationContext.Current is DispatcherSynchronizationContext ) {
                Dispatcher.CurrentDispatcher.BeginInvoke( new Action( () => {
                    View.DataContext = this;
                } ) );
            } else {
                View.DataContext = this;
            }
        }
    }
}
