/*
 * Window that shows a document in its viewer and prints it: on Print, the user picks a printer,
 * the flow document is resized to the printable area as one column, then its paginator is sent to
 * the printer.
 */
namespace RichTextModules.EditPanel
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A small Print-Preview-Window Control-Implementation
    /// </summary>
    public partial class PrintPreviewWindow
    {
        public PrintPreviewWindow()
        {
            InitializeComponent();
        }

        private void ButPrint_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var myPrintDialog = new PrintDialog();
                // A null dialog result counts as cancel.
                if (myPrintDialog.ShowDialog()??false)
                {
                    var doc = viewer.Document;
                    doc.PageHeight = myPrintDialog.PrintableAreaHeight;
                    doc.PageWidth = myPrintDialog.PrintableAreaWidth;
                    doc.PagePadding = new Thickness(25);
                    doc.ColumnGap = 0;
                    // Example: an 800-wide printable area gives 800 - 0 - 25 - 25 = 750, one
                    // column spanning the page inside the padding.
                    doc.ColumnWidth = doc.PageWidth - doc.ColumnGap - doc.PagePadding.Left - doc.PagePadding.Right;
                    var docView = viewer;
                    var paginatorSource = docView.Document;
                    if (paginatorSource != null) myPrintDialog.PrintDocument(((System.Windows.Documents.IDocumentPaginatorSource)paginatorSource).DocumentPaginator, "Printing...");

                    Height += 1;
                    Height -= 1;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }
    }
}
