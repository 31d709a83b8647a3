/*
 * Opens the matrix configuration dialog modally. It finds or creates the "MatrixConfigurator"
 * child of the configuration node, hands it with the input and output containers to a view model
 * bound to a new editor view, and returns the dialog result.
 */
using System;
using MatrixConfigurator.View;
using MatrixConfigurator.ViewModel;
using MatrixConfigurator.Model;
using D3API.Common.ValueContainer;
using Solrovan;

namespace MatrixConfigurator
{
    public class Configurator
    {
        private const string _matrixConfProp = "MatrixConfigurator";
        public static bool DoModalEdit(IValueContainer inputCont, IValueContainer outputCont, IValueContainer confNode)
        {
            // A null configuration node throws before any view is built.
            if (confNode == null)
                throw new ArgumentNullException();
            var node = confNode.FindNode(_matrixConfProp) ?? confNode.CreateNode(_matrixConfProp, string.Empty);
            var editor = new EditorView();
            var viewModel = new MatrixConfigViewModel(editor, inputCont, outputCont, node);
            return viewModel.ShowDialog(null);
        }

    }
}
