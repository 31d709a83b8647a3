using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace StationHost
{
    /// <summary>
    /// One plug-in of the station configuration: its site id, assembly and class, and the lines
    /// that go to its IConfigMember.ProcessConfig, each split into words.
    /// </summary>
    public class PluginEntry
    {
        public string Id;
        public string Assembly;
        public string Class;
        public readonly List<string[]> Lines = new List<string[]>();
    }

    /// <summary>
    /// The station configuration file. Lines, split into words at the spaces outside double quotes
    /// (a quoted text keeps its quotes and spaces; '#' starts a comment):
    ///   PLUGINS_DIR dir              folder of the plug-in assemblies
    ///   ENGINE file                  the engine file (media base and schedules)
    ///   ASSEMBLY name                an assembly searched for extenders only
    ///   PLUGIN id assembly class     a plug-in to create; the lines up to END are its config lines
    /// Relative paths are taken from the program folder.
    /// </summary>
    public class StationConfig
    {
        public string PluginsDir;
        public string EngineFile;
        public readonly List<string> Assemblies = new List<string>();
        public readonly List<PluginEntry> Plugins = new List<PluginEntry>();

        public static StationConfig Load(string file)
        {
            var cfg = new StationConfig();
            PluginEntry plugin = null;
            int n = 0;
            foreach (string line in File.ReadAllLines(file))
            {
                n++;
                string[] words = Regex.Matches(line, "(?:\"[^\"]*\"?|[^\\s\"])+").Cast<Match>().Select(m => m.Value).ToArray();
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                if (plugin != null)
                {
                    if (words[0] == "END")
                        plugin = null;
                    else
                        plugin.Lines.Add(words);
                    continue;
                }
                switch (words.Length == 2 || words[0] == "PLUGIN" && words.Length == 4 ? words[0] : null)
                {
                    case "PLUGINS_DIR": cfg.PluginsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, words[1]); break;
                    case "ENGINE": cfg.EngineFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, words[1]); break;
                    case "ASSEMBLY": cfg.Assemblies.Add(words[1]); break;
                    case "PLUGIN":
                        plugin = new PluginEntry { Id = words[1], Assembly = words[2], Class = words[3] };
                        cfg.Plugins.Add(plugin);
                        break;
                    default: throw new FormatException(file + "(" + n + "): unknown line: " + line);
                }
            }
            if (plugin != null)
                throw new FormatException(file + ": PLUGIN " + plugin.Id + " has no END");
            return cfg;
        }
    }
}
