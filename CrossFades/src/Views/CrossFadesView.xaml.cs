/*
 * Exposes CrossFades as an IView exported under the name "CrossFades", with a new instance per
 * import. MEF passes a CrossFadesViewModel to the constructor, and it becomes the DataContext that
 * ViewModel returns. CanDestroyWindow always allows closing.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

using Contracts;

using CrossFades.ViewModels;

using Infrastructure.Plugin;

namespace CrossFades.Views
{
    [Export(typeof(IView)), PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportMetadata("Name", "CrossFades")]
    public partial class CrossFadesView : UserControl, IView
    {
        [ImportingConstructor]
        public CrossFadesView(CrossFadesViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }

        /// <summary>
        ///     Доступ до ViewModel
        /// </summary>
        public object ViewModel
        {
            get { return DataContext; }
        }

        public System.IDisposable LifeTimeContext { get; set; }

        /// <summary>
        ///     Может ли окно закрыться
        /// </summary>
        public bool CanDestroyWindow()
        {
            return true;
        }
    }
}
