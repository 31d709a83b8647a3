/*
 * Contract for a view shown modelessly or modally, closable, signalling when closed.
 */
using System;

namespace Solrovan.Practices.Prism.Extender.View 
{
    public interface IDialogWindow : IView
    {
        void Show();

        void ShowDialog(Object owner);

        event EventHandler Closed;

        void Close();
    }
}
