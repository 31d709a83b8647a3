/*
 * Holds the install folder chosen on the folder page and mirrors each change into the engine
 * variable SelectedInstallDirectory, which the install step writes again from this property before
 * planning.
 */
namespace TORBEVIA.NjmPlayerCompleteWPF.Model
{
    using System;
    using System.Windows.Input;

    using TORBEVIA.NjmPlayerCompleteWPF.Controls;
    using TORBEVIA.NjmPlayerCompleteWPF.Properties;
    using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;

    /// <summary>
    /// Шаг с возможность изменения папок установки компонентов
    /// </summary>
    public class StepSelectInstallFolder : StepBase
    {
        /// <summary>
        /// Описывает на что будет переходить визард при перемещении вперед
        /// </summary>
        public ICommand NextCommand { get; private set; }

        public string SelectedFolder 
        { 
            get
            {
                return this._SelectedFolder;
            }
            set 
            {
                // Writes the engine variable only when the value actually changed, so setting the
                // same path again does nothing.
                if (this.SetProperty(ref this._SelectedFolder, value, "SelectedFolder"))
                {
                    MainViewModel.Bootstrapper.Engine.StringVariables["SelectedInstallDirectory"] = value; 
                }
            }
        }
        /// <summary>
        /// Initialised from the engine variable with surrounding double quotes stripped, so
        /// "C:\Apps" becomes C:\Apps; this field initialiser runs before the constructor body.
        /// </summary>
        private string _SelectedFolder = MainViewModel.Bootstrapper.Engine.StringVariables["SelectedInstallDirectory"].Trim('"');

        public StepSelectInstallFolder(MainViewModel container)
            : base(container)
        {
            this.NextCommand = new RelayCommand(o => this.ParentWizard.ChangeStep(StepsForWizard.BeforeInstall));
            this.BackCommand = new RelayCommand(o => this.ParentWizard.ChangeStep(StepsForWizard.Welcome));
        }

        public RelayCommand BackCommand { get; set; }

    }
}
