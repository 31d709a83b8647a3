/*
 * Drives the progress page of the wizard by listening to engine events. Once planning succeeds it
 * starts applying the plan. While the engine runs, it shows the latest package id or installer
 * message as status, and a single bar that combines cache and execute progress. The handlers are
 * attached in the constructor, so this step must exist before a Plan call for its plan-complete
 * handler to run Apply.
 */
namespace TORBEVIA.NjmPlayerCompleteWPF.Model
{
    using System;
    using TORBEVIA.NjmPlayerCompleteWPF.Properties;
    using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    /// <summary>
    /// Шаг с отображением хода установки
    /// </summary>
    public class StepProgress : StepBase
    {
        private BootstrapperApplication Bootstrapper;

        private string _statusText = "status text";
        
        private double _progressValue;

        /// <summary>
        /// Latest overall percentages of the two phases, each 0 to 100, kept separately so that
        /// either event can recompute the average.
        /// </summary>
        private double cacheProgress;
        private double executeProgress; 

        public string StatusText
        {
            get
            {
                return this._statusText;
            }

            set
            {
                this.SetProperty(ref this._statusText, value, "StatusText");
            }
        }

        /// <summary>
        /// Значение прогресса бара для отображения хода установки
        /// </summary>
        public double ProgressValue
        {
            get
            {
                return this._progressValue;
            }

            set
            {
                this.SetProperty(ref this._progressValue, value, "ProgressValue");
            }
        }

        /// <summary>
        /// Наименование приложения переданное из bootstrapper
        /// </summary>
        public string ProductName { get; set; }

        public StepProgress(MainViewModel container)
            : base(container)
        {
            this.Bootstrapper = MainViewModel.Bootstrapper;
            this.Bootstrapper.PlanComplete += this.OnPlanComplete;
            this.Bootstrapper.ExecuteMsiMessage += this.BootstrapperOnExecuteMsiMessage;
            this.Bootstrapper.DetectPackageBegin += this.WixBootstrapperOnDetectPackageBegin;
            this.Bootstrapper.ExecuteProgress += this.BootstrapperOnExecuteProgress;
            this.Bootstrapper.CacheAcquireProgress += this.BootstrapperOnCacheAcquireProgress;
            ProductName = MainViewModel.Bootstrapper.Engine.StringVariables["ProductName"];
        }

        private void WixBootstrapperOnDetectPackageBegin(object sender, DetectPackageBeginEventArgs e)
        {
            this.StatusText = e.PackageId;
        }

        private void BootstrapperOnExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            this.StatusText = e.Message;
        }

        /// <summary>
        /// A negative status is a failure HRESULT; in that case nothing is applied and the bar
        /// stays where it is.
        /// </summary>
        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (e.Status >= 0)
            {
                this.Bootstrapper.Engine.Apply(new System.IntPtr());
            }
        }

        private void BootstrapperOnExecuteProgress(object sender, ExecuteProgressEventArgs args)
        {
            this.executeProgress = args.OverallPercentage;
            // The bar averages both phases; for example, cache at 100 and execute at 40 gives 70,
            // so it reaches 100 only when both do.
            this.ProgressValue = (this.cacheProgress + this.executeProgress) / 2;
        }

        private void BootstrapperOnCacheAcquireProgress(object sender, CacheAcquireProgressEventArgs args)
        {
            this.cacheProgress = args.OverallPercentage;
            this.ProgressValue = (this.cacheProgress + this.executeProgress) / 2;
        }
    }
}
