/*
 * Plugin that holds the router's settings manager and matrix manager in static fields, so every
 * plugin instance shares them. Only the instance whose site id equals ManagingSiteId creates them
 * in OnCreate and shuts them down in OnShutdown. Other instances reach them through the static
 * accessors. A settings update restarts the matrix manager by deactivating and then activating it.
 */
using D3API.Common.Plugin;
using Solrovan;
using Solrovan.Helpers;
using Solrovan.Plugins;
using NetHelpers.Localized;

namespace RouterManualControl
{
  [Solrovan.Helpers.LocalizedDescription("txt_RouterMatrixManager_descr", typeof(Properties.Resources))]
  [NetHelpers.Localized.LocalizedDisplayName("txt_RouterMatrixManager", typeof(Properties.Resources))]
  [Solrovan.Helpers.LocalizedHelpURI("url_RouterMatrixManager_help", typeof(Properties.Resources))]
  [Extender("KernelPlugins")]
  public class RouterMatrixManager : BasePlugin
  {
    #region private fields.

    /// <summary>
    /// Static, so these exist once per process, no matter how many plugin instances are created.
    /// </summary>
    static IMatrixManager       matrixManager;
    static IRouterSettingsManager settingsManager;

    #endregion

    #region .ctor

    public RouterMatrixManager()
    {
    }

    #endregion

    #region Public Properties

    public static IMatrixManager MatrixManager { 
      get 
      {
        // Throws until OnCreate has run on the managing site, so callers must not use this before
        // then.
        if (matrixManager == null)
        {
          throw new FentetorAssException("matrixManager could not be null");
        }
        
        return matrixManager; 
      }
    }
    
    public static IRouterSettingsManager SettingsManager
    {
      get
      {
        if (settingsManager == null)
        {
          throw new FentetorAssException("settingsManager could not be null");
        }

        return settingsManager;
      }
    }
    #endregion

    /// <summary>
    /// Id of the site whose instance builds and shuts down the shared managers.
    /// </summary>
    private const string ManagingSiteId = "KernelPlugins.Kernel-RouterManualControl.RouterMatrixManager";

    #region overrides

    /// <summary>
    /// Инициализация плагина.
    /// </summary>
    protected override void OnCreate()
    {
      // Instances on any other site do nothing here and rely on the managing instance.
      if (Site.UniqueId != ManagingSiteId)
        return;

      // The null checks keep a repeated OnCreate from building second copies of the managers.
      if (settingsManager == null)
      {
        settingsManager = new RouterSettingsManager((IPluginSitePersist)Site);
        // Settings must be loaded before the matrix manager is built, because its constructor
        // reads settingsManager.Settings to set up both matrix controls.
        settingsManager.Load();
        settingsManager.OnSettingsUpdateEvent += OnSettingsUpdateEvent;
      }
      
      
      if ( matrixManager == null )
      {
        matrixManager = new MatrixControlManager(settingsManager.Settings);
      
        matrixManager.Activate();
      }
    }

    void OnSettingsUpdateEvent()
    {
      // Deactivate comes first, so both controls stop before being started again under the updated
      // settings.
      matrixManager.Deactivate();
      matrixManager.Activate();
    }

    /// <summary>
    /// Завершение работы.
    /// </summary>
    protected override void OnShutdown()
    {
      // Shutdown only acts on the managing site, and only when both managers were created.
      if (Site.UniqueId != ManagingSiteId
          || settingsManager == null || matrixManager == null)
        return;

      // Unsubscribing first keeps a settings update raised during Save from restarting the
      // matrices that are about to be deactivated.
      settingsManager.OnSettingsUpdateEvent -= OnSettingsUpdateEvent;
      settingsManager.Save();
      matrixManager.Deactivate();
    }
    #endregion
  }
}
