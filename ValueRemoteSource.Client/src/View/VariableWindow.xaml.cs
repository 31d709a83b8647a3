/*
 * Code-behind for the variable dialog. It loads its XAML, and ShowDialog throws
 * NotSupportedException, refusing modal display through IDialogWindow.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Solrovan.Practices.Prism.Extender.View;
using ValueRemoteSource.Client.ViewModel;

namespace ValueRemoteSource.Client.View
{
    /// <summary>
    /// Логика взаимодействия для VariableWindow.xaml
    /// </summary>
    public partial class VariableWindow : IDialogWindow
    {
        public VariableWindow()
        {
            InitializeComponent();
        }

        public void ShowDialog(Object owner)
        {
            throw new NotSupportedException();
        }
    }
}
