/*
 * Adds nothing to its dialog view model base and only passes the dialog window and root value
 * container through its constructor.
 */
using Solrovan;
using Solrovan.Actions;
using Solrovan.Practices.Prism.Extender;
using Solrovan.Practices.Prism.Extender.View;
using Prism;
using Prism.Commands;

namespace TaskProgressIndication.ViewModels
{
    public class ProgressIndicationViewModel : Solrovan.Practices.Prism.Extender.ViewModel.DialogValidatableViewModelPosition
    {
        public ProgressIndicationViewModel(IDialogWindow wnd, IValueContainer rootNode)
            : base(wnd, rootNode)
        {
        }
    }
}
