/*
 * Builds the first wizard page and decides which of its actions are offered, based on what the
 * engine reports during detection. Detection events for the package with id NjmPackageId and for
 * any related bundle set two flags, and each such event recomputes the four enabled flags that the
 * page binds to. Next moves on to choosing a folder for a fresh install. Repair, Modify and
 * Uninstall plan the matching engine action and jump straight to the progress step, whose
 * plan-complete handler then applies it.
 */
namespace TORBEVIA.NjmPlayerCompleteWPF.Model
{
    using System;
    using System.Windows.Input;

    using TORBEVIA.NjmPlayerCompleteWPF.Properties;
    using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Первый шаг мастера установки
    /// </summary>
    public class StepWelcome : StepBase
    {
        private BootstrapperApplication Bootstrapper;

        private bool _uninstallEnabled;

        private bool _nextEnabled;

        private bool _modifyEnabled;

        private bool _repairEnabled;
        
        /// <summary>
        /// Set when the detected package is present; nothing here clears it, so a later absent
        /// report for the same package leaves it true.
        /// </summary>
        private bool njmPresented;

        /// <summary>
        /// Set by any related-bundle detection, whichever bundle is reported.
        /// </summary>
        private bool relatedBundle;

        /// <summary>
        /// Включено ли деинсталирование
        /// </summary>
        public bool UninstallEnabled
        {
            get
            {
                return this._uninstallEnabled;
            }
            set
            {
                this.SetProperty(ref this._uninstallEnabled, value, "UninstallEnabled");
            }
        }

        /// <summary>
        /// Включено ли следующия шаг
        /// </summary>
        public bool NextEnabled
        {
            get
            {
                return this._nextEnabled;
            }
            set
            {
                this.SetProperty(ref this._nextEnabled, value, "NextEnabled");
            }
        }

        /// <summary>
        /// Включено ли модифицирование
        /// </summary>
        public bool ModifyEnabled
        {
            get
            {
                return this._modifyEnabled;
            }
            set
            {
                this.SetProperty(ref this._modifyEnabled, value, "ModifyEnabled");
            }
        }

        /// <summary>
        /// Включено ли восстановление
        /// </summary>
        public bool RepairEnabled
        {
            get
            {
                return this._repairEnabled;
            }
            set
            {
                this.SetProperty(ref this._repairEnabled, value, "RepairEnabled");
            }
        }

        /// <summary>
        /// Наименование передаваемое из boostrapper
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Приветственный текст с передаваемым наименованием продукта
        /// </summary>
        public string WelcomeText
        {
            get { return Resources.StepWelcom_Text.Replace("[PRODUCTNAME]", this.ProductName); }
        }

        /// <summary>
        /// Команда перехода на следующий шаг
        /// </summary>
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// Команда запуска модификации
        /// </summary>
        public ICommand ModifyCommand { get; private set; }

        /// <summary>
        /// Команда запуска восстановления
        /// </summary>
        public ICommand RepairCommand { get; private set; }

        /// <summary>
        /// Команда запуска деинсталяции
        /// </summary>
        public ICommand UninstallCommand { get; private set; }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public StepWelcome(MainViewModel container)
            : base(container)
        {
            this.Bootstrapper = MainViewModel.Bootstrapper;
            // Handlers are attached at construction, so this step must exist before detection runs
            // for the flags to be filled in; until then all four enabled flags stay false.
            this.Bootstrapper.DetectPackageComplete += this.OnDetectPackageComplete;
            this.Bootstrapper.DetectRelatedBundle += this.BootstrapperOnDetectRelatedBundle;

            this.NextCommand = new RelayCommand(o => { this.ParentWizard.ChangeStep(StepsForWizard.SelectInstallFolder); });
            this.UninstallCommand = new RelayCommand(this.UninstallExecute);
            this.ModifyCommand = new RelayCommand(this.ModifyExecute);
            this.RepairCommand = new RelayCommand(this.RepairExecute);
            ProductName = Bootstrapper.Engine.StringVariables["ProductName"];
        }

        private void RepairExecute(object o)
        {
            // Only planning starts here; applying is left to the progress step's plan-complete
            // handler.
            this.Bootstrapper.Engine.Plan(LaunchAction.Repair);
            this.ParentWizard.ChangeStep(StepsForWizard.Progress);
        }

        private void ModifyExecute(object o)
        {
            this.Bootstrapper.Engine.Plan(LaunchAction.Modify);
            this.ParentWizard.ChangeStep(StepsForWizard.Progress);
        }

        private void UninstallExecute(object o)
        {
            this.Bootstrapper.Engine.Plan(LaunchAction.Uninstall);
            this.ParentWizard.ChangeStep(StepsForWizard.Progress);
        }

        public void ResetStep(params object[] prms)
        {
        }

        private void OnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            // Other packages are ignored. For the matching package, the flag is set only on
            // Present, yet the buttons are recomputed even when it is absent, which enables Next.
            if (e.PackageId == "NjmPackageId")
            {
                if (e.State == PackageState.Present)
                {
                    this.njmPresented = true;
                }
                this.UpdateButtonsVisibility();
            }
        }

        private void BootstrapperOnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            this.relatedBundle = true;
            this.UpdateButtonsVisibility();
        }

        /// <summary>
        /// Worked cases: with the package present, with or without a related bundle, Uninstall and
        /// Repair are enabled and Next and Modify are disabled; with the package not present, only
        /// Next is enabled. No branch enables Modify.
        /// </summary>
        private void UpdateButtonsVisibility()
        {
            if (this.relatedBundle && this.njmPresented)
            {
                this.ModifyEnabled = false;
                this.UninstallEnabled = true;
                this.NextEnabled = false;
                this.RepairEnabled = true;
            }
            else if (this.relatedBundle == false && njmPresented)
            {
                this.ModifyEnabled = false;
                this.UninstallEnabled = true;
                this.NextEnabled = false;
                this.RepairEnabled = true;
            }
            else if (this.njmPresented == false)
            {
                this.ModifyEnabled = false;
                this.UninstallEnabled = false;
                this.NextEnabled = true;
                this.RepairEnabled = false;
            }
        }
    }
}
