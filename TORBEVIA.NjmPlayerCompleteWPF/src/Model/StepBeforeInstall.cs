namespace TORBEVIA.NjmPlayerCompleteWPF.Model
{
    using System.Linq;
    using System.Windows.Input;

    using TORBEVIA.NjmPlayerCompleteWPF.Properties;
    using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Шаг перед непосредственной установкой, предоставляющий возможность перед установкой провести конфигурирование. 
    /// </summary>
    public class StepBeforeInstall : StepBase
    {
        /// <summary>
        /// Наименование приложения переданное из bootstrapper
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Заголовок с наименованием приложения
        /// </summary>
        public string HeaderText
        {
            get
            {
                return Resources.StepBeforeInstall_Header.Replace("[PRODUCTNAME]", this.ProductName);
            }
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="StepBeforeInstall"/>.
        /// </summary>
        public StepBeforeInstall(MainViewModel container)
            : base(container)
        {
            this.InstallCommand = new RelayCommand(this.InstallExecute);
            this.BackCommand = new RelayCommand(o => { this.ParentWizard.ChangeStep(StepsForWizard.SelectInstallFolder); });
            
            ProductName = MainViewModel.Bootstrapper.Engine.StringVariables["ProductName"];
        }

        /// <summary>
        /// The folder is written to the engine variable again just before planning. This makes sure
        /// the install uses the current selection even if the setter never fired.
        /// </summary>
        private void InstallExecute(object o)
        {
            // The step is found by type in StepsAll. If it is not there, the engine keeps its
            // existing SelectedInstallDirectory.
            StepSelectInstallFolder stepSelectInstallFolder = this.ParentWizard.StepsAll.FirstOrDefault(c => c is StepSelectInstallFolder) as StepSelectInstallFolder;
            if (stepSelectInstallFolder != null)
            {
                MainViewModel.Bootstrapper.Engine.StringVariables["SelectedInstallDirectory"] = stepSelectInstallFolder.SelectedFolder;
            }
            // Switching to Progress right after Plan relies on StepProgress having subscribed to
            // PlanComplete already.
            MainViewModel.Bootstrapper.Engine.Plan(LaunchAction.Install);
            this.ParentWizard.ChangeStep(StepsForWizard.Progress);
        }

        /// <summary>
        /// Комманда запуска установки
        /// </summary>
        public ICommand InstallCommand { get; set; }

        /// <summary>
        /// Вернуться к шагу выбора папки установки
        /// </summary>
        public RelayCommand BackCommand { get; set; }
    }
}
