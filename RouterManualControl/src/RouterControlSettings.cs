/*
 * Gathers the plugin's router settings (main and reserve matrix settings, a timeout and the
 * current pfl item) and persists them under a RouterControlSettings node in the plugin's personal
 * settings. Load reads each part from that node and keeps the constructor defaults when the node
 * is absent. Save creates the node first if needed. Both matrices write their own keys into that
 * shared node.
 */
using System;
using Solrovan;
using Solrovan.Plugins;
using D3API.Common.ValueContainer;
using Solrovan.Events;
using MatrixTypes;

namespace RouterManualControl
{
  public class RouterControlSettings : IRouterControlSettings
  {
    private IPluginSitePersist PluginSite;
    private IMatrixSettings firstMatrixSettings;
    private IMatrixSettings secondMatrixSettings;
    private IValueContainer settingsContainer
    {
      // Fetched again from the plugin site on every access, so the site passed to the constructor
      // must be available before Load or Save runs.
      get { return PluginSite.GetSettingsNode(SettingsScope.PluginPersonal); }
    }
    private int timeout = 30;
    private IPflItem currentPfl = new PflItem();
    private string rootNodeName = "RouterControlSettings";


    public RouterControlSettings(IPluginSitePersist environment)
    {
      PluginSite = environment;

      firstMatrixSettings = new MatrixSettings("MainMatrix", ActiveMatrixType.Main);
      secondMatrixSettings = new MatrixSettings("ReserveMatrix", ActiveMatrixType.Reserve);
    }

    public void Load()
    {
      IValueContainer rootSettings = settingsContainer.FindNode(rootNodeName);
      // Nothing has been saved yet, so the matrices, the pfl item and the timeout of 30 keep their
      // initial values.
      if (rootSettings == null)
        return;

      firstMatrixSettings.LoadSettings(rootSettings);
      secondMatrixSettings.LoadSettings(rootSettings);

      IValueContainer pflSettings = rootSettings.FindNode("pfl");
      // The pfl item loads from its own pfl child node, but only if that node exists.
      if (pflSettings != null)
        (currentPfl as IDefaultItemLoadEvent).Load(pflSettings);

      // Passes 30 to VCLoader.Load, the same value the field starts with.
      timeout = Convert.ToInt32(VCLoader.Load(rootSettings, "Timeout", 30));
    }

    public void Save()
    {
      IValueContainer rootSettings = settingsContainer.FindNode(rootNodeName);
      if (rootSettings == null)
        rootSettings = settingsContainer.CreateNode(rootNodeName, rootNodeName);

      firstMatrixSettings.SaveSettings(rootSettings);
      secondMatrixSettings.SaveSettings(rootSettings);

      (currentPfl as IDefaultItemSaveEvent).Save(rootSettings);

      rootSettings.SetValue("Timeout", timeout);
    }

    #region IRouterControlSettings members

    /// <summary>
    /// Основная матрица.
    /// </summary>
    public IMatrixSettings FirstMatrixSettings
    {
      get { return firstMatrixSettings; }
    }

    /// <summary>
    /// Резервная матрица.
    /// </summary>
    public IMatrixSettings SecondMatrixSettings
    {
      get { return secondMatrixSettings; }
    }

    /// <summary>
    /// Текущее значение таймаута.
    /// </summary>    
    public int Timeout
    {
      get { return timeout; }
      set { timeout = value; }
    }

    /// <summary>
    /// Используемый пфл.
    /// </summary>
    public IPflItem CurrentPfl
    {
      get { return currentPfl; }
      set { currentPfl = value; }
    }

    #endregion
  }
}
