using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NJM.Model;
using BriraVik.Properties;

namespace BriraVik.NewDesign.Layout.ConfigProvider
{
  using Settings = BriraVik.Properties.Settings;
  /// <summary>
  /// Provider for getting configs from local settings file.
  /// </summary>
  public class LocalSettingLayoutConfigProvider : ILayoutConfigProvider
  {
    /// <summary>
    /// object for thread locking.
    /// </summary>
    private readonly object _configLock = new object();

    /// <summary>
    /// Constructor for LocalSettingLayoutConfigProvider.
    /// </summary>
    public LocalSettingLayoutConfigProvider(IManager original_manager)
    {
      if (original_manager == null)
        throw new ArgumentNullException("original_manager");
      _originalManager = original_manager;
    }

    /// <summary>
    /// Getting allowed for linking group ids from local settings file.
    /// </summary>
    public List<string> GetAllowedLayoutGroupIds()
    {
      var ids = new List<string>();

      string config;
      lock (_configLock)
      {
        // Only the settings read is locked; parsing and the comparison run outside the lock.
        config = Settings.Default.AllowedLayoutGroupConfig;
      }
      if (string.IsNullOrEmpty(config))
        return ids;
      // The stored value is XML written by SaveAllowedLayoutGroupIds, one element per id;
      // malformed text throws here.
      var root = XElement.Parse(config);

      //Checking groups on existence and received real info from Manager.
      var exist_ids = _originalManager.GetGroups().Select(x => x.Id).ToList();
      var list_ids = root.Elements().Select(element => element.Value).ToList();
      // Ids of groups that no longer exist are dropped and the cleaned list is saved back. For
      // example, stored {a,b,c} with groups {a,c} returns {a,c} and persists it.
      if (list_ids.Any(id => !exist_ids.Contains(id)))
      {
        var cache = list_ids.Where(id => exist_ids.Contains(id)).ToList();
        ids.AddRange(cache);

        SaveAllowedLayoutGroupIds(cache);
      }
      else
        ids.AddRange(list_ids);

      return ids;
    }

    /// <summary>
    /// Save allowed for linking group ids to local settings file.
    /// </summary>
    public void SaveAllowedLayoutGroupIds(List<string> group_ids)
    {
      if (group_ids == null)
        throw new ArgumentNullException("group_ids");
      // Stored as <config><item>id</item>...</config>; an empty list saves an empty config
      // element, and reading it yields no ids.
      var root = new XElement("config", group_ids.Select(x => new XElement("item", x)));
      lock (_configLock)
      {
        // Assigning and saving under one lock keeps concurrent saves from interleaving.
        Settings.Default.AllowedLayoutGroupConfig = root.ToString();
        Settings.Default.Save();
      }
    }

    private readonly IManager _originalManager;
  }
}
