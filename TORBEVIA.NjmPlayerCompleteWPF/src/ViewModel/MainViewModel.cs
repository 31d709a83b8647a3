/*
 * Runs the steps of a WiX bootstrapper setup wizard. The constructor fills StepsAll with the step
 * view models in order, selects the first one, subscribes to apply completion and starts engine
 * detection. ChangeStep sets CurrentStep to the first step in StepsAll of the matching type. When
 * the engine finishes applying, the wizard moves to the completion step.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using TORBEVIA.NjmPlayerCompleteWPF.ViewModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using TORBEVIA.NjmPlayerCompleteWPF.Model;

namespace TORBEVIA.NjmPlayerCompleteWPF.ViewModel
{
    public class MainViewModel : NotifyPropertyChangedBase
    {
        public const string NjmPackageId = "NjmPackageId";

        /// <summary>
        /// Static, so every instance shares it and each new MainViewModel replaces it.
        /// </summary>
        public static BootstrapperApplication Bootstrapper;
        public ObservableCollection<StepBase> StepsAll { get; private set; }

        private StepBase _currentStep;
        public StepBase CurrentStep
        {
            get { return _currentStep; }
            set { SetProperty(ref _currentStep, value); }
        }

        public string ProductName { get; set; }

        public string WindowHeader
        {
            get { return Properties.Resources.Window_Header.Replace("[PRODUCTNAME]", ProductName); }
        }

        public MainViewModel(BootstrapperApplication bootstrapper)
        {
            Bootstrapper = bootstrapper;
            StepsAll = new ObservableCollection<StepBase>();
            PrepareSteps();
            // PrepareSteps runs first, so the completion step is already in StepsAll if this
            // handler fires.
            Bootstrapper.ApplyComplete += OnApplyComplete;
            Bootstrapper.Engine.Detect();

            ProductName = Bootstrapper.Engine.StringVariables["ProductName"];
        }

        public void PrepareSteps()
        {
            StepsAll.Add(new StepWelcome(this));
            StepsAll.Add(new StepLicenseAgreement(this));
            StepsAll.Add(new StepSelectInstallFolder(this));
            StepsAll.Add(new StepBeforeInstall(this));
            StepsAll.Add(new StepProgress(this));
            StepsAll.Add(new StepComplete(this));
            // The welcome step was added first, so the wizard opens on it.
            CurrentStep = StepsAll[0];
        }

        /// <summary>
        /// The event arguments are not checked, so every apply result leads to the completion step.
        /// </summary>
        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e) { ChangeStep(StepsForWizard.Complete); }

        public void ChangeStep(StepsForWizard step)
        {
            switch (step)
            {
                case StepsForWizard.Welcome:
                    // First throws if StepsAll has no step of this type; PrepareSteps adds one of
                    // each type used here.
                    CurrentStep = StepsAll.First(c => c is StepWelcome);
                    break;
                case StepsForWizard.SelectInstallFolder:
                    CurrentStep = StepsAll.First(c => c is StepSelectInstallFolder);
                    break;
                case StepsForWizard.BeforeInstall:
                    CurrentStep = StepsAll.First(c => c is StepBeforeInstall);
                    break;
                case StepsForWizard.Progress:
                    CurrentStep = StepsAll.First(c => c is StepProgress);
                    break;
                case StepsForWizard.Complete:
                    CurrentStep = StepsAll.First(c => c is StepComplete);
                    break;
                case StepsForWizard.LicenseAgreement:
                    CurrentStep = StepsAll.First(c => c is StepLicenseAgreement);
                    break;
                // These values leave CurrentStep unchanged.
                case StepsForWizard.Error:
                case StepsForWizard.ChangeD3Params:
                    break;
            }
        }
    }
}
