/*
 * Caches, for each database partition, a map from attribute id to attribute name. It is read once
 * so that many layouts can be built without querying the database again.
 */
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Schedule.Types.PropertyLayout
{
  public class PropertyLayoutBuildData
  {
    protected PropertyLayoutBuildData()
    {
    }

    public static PropertyLayoutBuildData Create(IDBApi mdb)
    {
      var r = new PropertyLayoutBuildData();
      r.MdbAttribs = new Dictionary<PartitionEnum, Dictionary<int, string>>();

      foreach (var partition in mdb.GetPartitions())
      {
        var attribs = mdb.GetAttribses(partition, false);
        r.MdbAttribs[partition] = attribs.ToDictionary(attr => attr.Id, attr => attr.Name);
      }

      // The undefined partition is loaded separately. If GetPartitions also listed it, this
      // replaces that entry.
      r.MdbAttribs[PartitionEnum.MT_UNDEFINED] = mdb.GetAttribses(PartitionEnum.MT_UNDEFINED, false).ToDictionary(attr => attr.Id, attr => attr.Name);
      return r;
    }

    public Dictionary<PartitionEnum, Dictionary<int, string>> MdbAttribs;
    private object CommonUserProperties;
  }

}
