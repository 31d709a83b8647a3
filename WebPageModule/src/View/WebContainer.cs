/*
 * Provides a MEF-exported view that hosts a web page. Each import gets a new instance, tagged with
 * the view model's contract name and given the view model, debug log and settings. The browser is
 * built only when the control is loaded: the settings' browser choice picks it, then it navigates
 * to the default URL and is added to Panel.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Contracts;
using TORBEVIA.Core;
using WebPageModule.ViewModels;


namespace WebPageModule.View
{
    [Export(typeof (IView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportMetadata("Name", WebPageViewModel.ContractName)]
    public partial class WebContainer : UserControl, IView
    {
        [ImportingConstructor]
        public WebContainer(WebPageViewModel vm, IDebugLog debug_log, SettingsManager manager)
        {

            // DataContext is set inside the check, so a null vm throws here as well.
            if (debug_log == null || (DataContext = vm) == null || manager == null)
                throw new ArgumentNullException();

            IDebugLogStream stream = debug_log.GetStream(WebPageViewModel.ContractName);
            HardcodedSettings settings = manager.HardcodedSettingsInstance;
            
            stream.Write(LogLevelEnum.Info,"Navigate to: "+settings.DefualtUrl);

            Loaded += (sender, ea) =>
            {
                DataContext = vm;

                switch(settings.WebBrowser)
                {
                    case HardcodedSettings.WebBrowsers.IE:
                        stream.Write(LogLevelEnum.Info, "####Create: IE_WebBrowser####");
                        var IEBrowser = new WebBrowser { Name = "IE_WebBrowser" };
                        IEBrowser.Navigate(settings.DefualtUrl);
                        this.Panel.Children.Add(IEBrowser);
                        break;
                    default:
                        // Thrown from the Loaded handler, so an unsupported browser setting fails
                        // at load time, not during construction.
                        throw new NotSupportedException("WebBrowser not supported");
                }
            };

            InitializeComponent();
        }
        public object ViewModel { get { return this.DataContext; } }
        public bool CanDestroyWindow()
        {
            return true;
        }

        public IDisposable LifeTimeContext { get; set; }
    }
}
