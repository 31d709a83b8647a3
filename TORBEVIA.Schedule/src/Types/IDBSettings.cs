using System;
using System.Data.Entity;
using System.Collections.Generic;
using TORBEVIA.Core;

namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Settings database access; OnTableChanged signals table changes to subscribers.
    /// </summary>
    public interface IDBSettings : Contracts.IMdbService, IDisposable
    {
      /// <summary>
      /// Exposed as a property despite its Get prefix.
      /// </summary>
      DbContext GetDbContext { get; }
		  IEnumerable<DbStorage> LoadStorages();
        event EventHandler OnTableChanged;
    }
}
