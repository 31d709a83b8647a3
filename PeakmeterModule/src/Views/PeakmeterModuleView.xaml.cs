using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Contracts;
using Peakmeter.ViewModels;
using Peakmeter.Model;



namespace Peakmeter.Views
{
    /// <summary>
    /// Представление модуля 
    /// </summary>

    [ExportMetadata("Name", PeakmeaterViewModel.PeakmeaterProperty)]
    [Export(typeof(IView))]
    public partial class PeakmeterModuleView : UserControl, IView
    {

        #region Базовые свойства представления


        /// <summary>
        /// Виртуальное представление
        /// </summary>

        public object ViewModel
        {
            get
            {
                // The view model is the data context set in the constructor.
                return DataContext;
            }
        }


        /// <summary>
        /// Контекст жизни представления
        /// </summary>
        public IDisposable LifeTimeContext
        {
            get;
            set;
        }

        #endregion


        #region Инициализация класса и создание базовых представлений


        /// <summary>
        /// Представление пикового индикатора
        /// </summary>
        /// <param name="viewModel">Виртуальное представление</param>

        [ImportingConstructor]
        public PeakmeterModuleView(PeakmeaterViewModel viewModel)
        {
            // Data context is set before InitializeComponent so bindings in the XAML see the view
            // model from the start.
            if (viewModel == null)
            {
                throw new ArgumentNullException();
            }

            DataContext = viewModel;
            InitializeComponent();
            

        }


        #endregion

        #region Управление видимостью окна модуля

        /// <summary>
        /// Метод определяет возможность уничтожения окна в случае закрытия окна
        /// </summary>
        public bool CanDestroyWindow()
        {
            // The window holding this view can always be destroyed on close.
            return true;
        }


        #endregion


    }
}
