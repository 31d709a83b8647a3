/*
 * Exposes a getter-only but mutable List of IEditCommand entries.
 */
using System.Collections.Generic;

namespace TORBEVIA.Schedule.Types
{ 
    public interface IEditOperationItems
    {
      List<IEditCommand> EditCommands { get;}
    }
}
