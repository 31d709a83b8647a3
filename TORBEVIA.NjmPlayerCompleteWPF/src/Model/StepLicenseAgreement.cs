namespace TORBEVIA.NjmPlayerCompleteWPF.Model
{
    using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;

    /// <summary>
    /// Шаг со страницей лицензионного соглашения
    /// </summary>
    public class StepLicenseAgreement : StepBase
    {
        public StepLicenseAgreement(MainViewModel container)
            : base(container)
        {
            // Both commands are fixed transitions: forward to folder selection, back to Welcome.
            this.NextCommand = new RelayCommand(o => this.ParentWizard.ChangeStep(StepsForWizard.SelectInstallFolder));
            this.BackCommand = new RelayCommand(o => this.ParentWizard.ChangeStep(StepsForWizard.Welcome));
        }

        /// <summary>
        /// Комманда перейти к шагу выбора папки установки.
        /// </summary>
        public RelayCommand NextCommand { get; set; }

        /// <summary>
        /// Комманда перехода к первой странице мастера установки
        /// </summary>
        public RelayCommand BackCommand { get; set; }
    }
}
