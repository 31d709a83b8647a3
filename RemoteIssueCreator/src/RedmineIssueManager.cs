/*
 * Opens the issues window as a modal dialog. It first sets the resource and UI culture so that
 * localized strings follow the caller's choice. It then builds a data provider from settings read
 * through the caller's function, binds an issues view model to a new view, and shows the window
 * owned by the current process's main window.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Solrovan;
using Solrovan.Plugins;
using D23API.Telemetry;
using RemoteIssueCreator.DjinDataProvider;
using RemoteIssueCreator.ViewModels;
using RemoteIssueCreator.Views;
using WpfUtils.Windows.Helpers;

namespace RemoteIssueCreator
{
    [Exporting(typeof(IRedmineIssueManager))]
    public class RedmineIssueManager : IRedmineIssueManager
    {
        public void ShowIssues(
            string service_uri, 
            CultureInfo culture, 
            Func<IValueContainerEditable> settings_node_provider_func)
        {            
            // The culture is set before the view and view model are built, so strings read
            // afterwards, such as the window title, use it.
            Properties.Resources.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            var djin_data_provider = new DjinDataProvider.DjinDataProvider(
                    DjinDataProviderSettingsFactory.BuildStandardSettings(settings_node_provider_func));
            var view = new IssuesView();
            var vm = new IssuesViewModel(djin_data_provider, service_uri);            

            var window = WindowBuilder.BuildWindow(view, view.GetType(), vm.WindowTitle);
            var main_window_handle = Process.GetCurrentProcess().MainWindowHandle;
            WindowShowHelper.ShowModal(vm, window, main_window_handle);
        }
    }    
}
