/*
 * Describes one mapping entry: a map type, a destination path, a property name and a child class
 * name.
 */
using System;

namespace StateTree.SaymonSpace.BL.Configs {
  public class SaymonObjectMapConfig {
    public SaymonObjectMapType Type { get; set; }
    public string DstPath { get; set; }
    public string PropName { get; set; }
    public string ChildClassName { get; set; }
  }
}
