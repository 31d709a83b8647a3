namespace TORBEVIA.NjmPlayerCompleteWPF.Model
{
    using TORBEVIA.NjmPlayerCompleteWPF.Controls;
    using TORBEVIA.NjmPlayerCompleteWPF.Properties;
    using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;

    /// <summary>
    /// Описывает последний шаг мастера установки
    /// </summary>
    internal class StepComplete : StepBase
    {
        /// <summary>
        /// Наименование приложения переданное из bootstrapper
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Текст заключительной страницы
        /// </summary>
        public string Text
        {
            get
            {
                return Resources.StepComplete_Text.Replace("[PRODUCTNAME]", this.ProductName);
            }
        }

        public StepComplete(MainViewModel container) : base(container)
        {
            // Back returns to the progress step, not to any earlier configuration step.
            this.BackCommand = new RelayCommand(o => this.ParentWizard.ChangeStep(StepsForWizard.Progress));
            ProductName = MainViewModel.Bootstrapper.Engine.StringVariables["ProductName"];
        }

        /// <summary>
        /// Вернуться к окну прогресса
        /// </summary>
        public RelayCommand BackCommand { get; set; }
    }
}
