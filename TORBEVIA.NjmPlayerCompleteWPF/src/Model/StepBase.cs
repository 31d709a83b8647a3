namespace TORBEVIA.NjmPlayerCompleteWPF.Model
{
    using System.Windows.Input;

    using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Базовый класс для шагов страницы
    /// </summary>
    public class StepBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StepBase"/>.
        /// </summary>
        public StepBase(MainViewModel container)
        {
            // Every step holds a reference to the wizard view model and uses it to move between
            // steps.
            this.ParentWizard = container;
            this.CancelCommand = new RelayCommand(this.cancelExecute);
        }

        /// <summary>
        /// Ссылка на страницу родителя
        /// </summary>
        public MainViewModel ParentWizard { get; private set; }

        /// <summary>
        /// Комманда закрывает приложение
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Shutting down the dispatcher ends Dispatcher.Run in AppMain.Run, which then calls
        /// Engine.Quit(0).
        /// </summary>
        private void cancelExecute(object o)
        {
            AppMain.BootstrapperDispatcher.InvokeShutdown();
        }
    }
}
