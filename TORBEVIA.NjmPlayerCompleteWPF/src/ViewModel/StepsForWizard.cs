/*
 * Names the wizard steps that MainViewModel.ChangeStep can switch to.
 */
namespace TORBEVIA.NjmPlayerCompleteWPF.ViewModel
{
    public enum StepsForWizard
    {
        Welcome, Complete, Error, SelectInstallFolder, ChangeD3Params, BeforeInstall, Progress, LicenseAgreement
    }
}
