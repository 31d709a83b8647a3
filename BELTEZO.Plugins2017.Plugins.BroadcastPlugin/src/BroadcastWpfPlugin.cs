/*
 * Sets up the broadcast plugin: the constructor merges a shared flat style dictionary into the
 * running application's resources, hands the application model a factory for a broadcast model
 * manager, and exposes factories for the main view and view model through the base class's
 * overrides.
 */
using System;

using DJinUtils;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.ModelProviders;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Caches;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Managers;
using BELTEZO.Plugins2017.BL.BroadcastBL.UI.ViewModels;
using BELTEZO.Plugins2017.BL.BroadcastBL.UI.Views;

namespace BELTEZO.Plugins2017.Plugins.BroadcastPlugin
{
    public class BroadcastWpfPlugin : BaseWpfPlugin
    {
        private const string COMPONENT_ID = "BroadcastWpfPlugin";
        private const string COMPONENT_TITLE = "BroadcastWpfPlugin";

        protected override Func<System.Windows.Controls.UserControl> ViewFactory { get; }
        protected override Func<IDisposable> ViewModelFactory { get; }

        public BroadcastWpfPlugin() : base(COMPONENT_ID, COMPONENT_TITLE)
        {

            // Needs a running WPF Application, because the next line dereferences
            // Application.Current.
            System.Windows.ResourceDictionary styleDict = new System.Windows.ResourceDictionary { Source = new Uri("pack://application:,,,/WpfUtils;component/Styles/MainFlatStyleDictionary.xaml", UriKind.Absolute) };
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(styleDict);

            // Passes a delegate rather than a manager, and BroadcastDbContextFactory.Build goes as
            // a method group, so neither is called here.
            AppModel.Init(() =>
            {
                return new BroadcastModelManager(BroadcastDbContextFactory.Build, new GenericModelCache()
                    );
            }
            );

            // Each call to either factory creates a fresh instance.
            ViewFactory = () => new MainPluginView();
            ViewModelFactory = () => new MainPluginViewModel();
        }
    }
}
