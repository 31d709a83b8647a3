/*
 * Code-behind for the data source dialog; it only loads its XAML.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Solrovan.Practices.Prism.Extender.View;

namespace ValueRemoteSource.Client.View
{
    /// <summary>
    /// Логика взаимодействия для DataSourceWindow.xaml
    /// </summary>
    public partial class DataSourceWindow : IDialogWindow
    {
        public DataSourceWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Modal display through IDialogWindow is refused with NotSupportedException.
        /// </summary>
        public void ShowDialog(Object owner)
        {
            throw new NotSupportedException();
        }
    }
}
