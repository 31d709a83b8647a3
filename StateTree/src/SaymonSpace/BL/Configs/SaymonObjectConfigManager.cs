/*
 * Loads the integration JSON file and finds the per-object settings whose backslash-separated key
 * pattern matches a given path. Build deserializes the file and falls back to an empty
 * configuration on any error. The constructor splits each key of Configs into segments once, and
 * TryGetObjectConfig returns the first key whose segments match, where '*' matches any single
 * segment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Newtonsoft.Json;
using Solrovan.Sys;
using D3API.Common.Helpers;

namespace StateTree.SaymonSpace.BL.Configs {
  public class SaymonObjectConfigManager {

    public SaymonConfig Config { get; private set; }

    internal const char PATH_SEPARATOR = '\\';
    internal const string PATH_MASK_ANY = "*";

    private readonly List<Tuple<string, string[]>> _dstPathCache;

    protected SaymonObjectConfigManager(SaymonConfig config) {
      Config = config;

      // The list is sorted by key in descending order, so when several patterns match one path,
      // the earliest key in that order wins.
      _dstPathCache = Config.Configs.Keys.Select(x => new Tuple<string, string[]>(x, x.Split(PATH_SEPARATOR)))
        .OrderByDescending(x => x)
        .ToList();
    }

    public static SaymonObjectConfigManager Build() {
      SaymonConfig config = null;

      try {
        config = LoadConfigsUnsafe();
      } catch (Exception ex) {
        DebugLog.DoDbgLog(nameof(SaymonObjectConfigManager), nameof(Build), ExceptionToStringExpander.GetExpandedException(ex), EVT_LOG_TYPE.DL_ERROR);
      }

      return new SaymonObjectConfigManager(config ?? new SaymonConfig());
    }

    private static SaymonConfig LoadConfigsUnsafe() {
      var path_to_assembly = Assembly.GetExecutingAssembly().Location;

      // The '..' step drops the assembly file name, so the file is looked up in PluginConfigs
      // beside the assembly.
      var path = Path.Combine(path_to_assembly, "../PluginConfigs/SaymonConfig/IntegrationConfig.json");
      var is_ok = File.Exists(path);
      if (!is_ok)
        return null;

      var json = File.ReadAllText(path);
      return JsonConvert.DeserializeObject<SaymonConfig>(json);
    }

    public SaymonObjectConfig TryGetObjectConfig(string dst_path) {
      var path = dst_path.Split(PATH_SEPARATOR);
      if (path.Length == 0)
        return null;

      foreach (var pair in _dstPathCache) {
        if (ComparePaths(pair.Item2, path)) {
          if (Config.Configs.ContainsKey(pair.Item1))
            return Config.Configs[pair.Item1];
        }
      }

      return null;
    }

    /// <summary>
    /// Segment counts must be equal: mask A\*\C matches A\B\C but not A\B or A\B\C\D.
    /// </summary>
    private bool ComparePaths(string[] mask_path, string[] real_path) {
      if (mask_path.Length != real_path.Length || mask_path.Length == 0)
        return false;

      for (var i = 0; i < mask_path.Length; i++) {
        if (mask_path[i] != real_path[i] && mask_path[i] != PATH_MASK_ANY)
          return false;
      }

      return true;
    }
  }
}
