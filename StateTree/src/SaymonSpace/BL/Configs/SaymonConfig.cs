/*
 * Holds the deserialized integration settings: per-object configs and map configs, each keyed by a
 * string, both starting empty.
 */
using System.Collections.Generic;

namespace StateTree.SaymonSpace.BL.Configs {
  public class SaymonConfig {
    public Dictionary<string, SaymonObjectConfig> Configs { get; set; }

    public Dictionary<string, SaymonObjectMapConfig> Maps { get; set; }

    public SaymonConfig() {
      Configs = new Dictionary<string, SaymonObjectConfig>();
      Maps = new Dictionary<string, SaymonObjectMapConfig>();
    }
  }
}
