using System;
using System.Collections.Generic;
using Contracts;
using TORBEVIA.Administration.Base.Interfaces;

namespace D3Administration.Interfaces
{
    /// <summary>
    /// The administration tables of the media database (156's DBAdministration): groups with their rights, users with
    /// the names of their groups, and the media database rights; OnTableChanged tells that one of them changed.
    /// </summary>
    public interface IDBAdministration : IMdbService
    {
        event EventHandler OnTableChanged;

        IEnumerable<IPermission> LoadAccRights();

        IEnumerable<IPrincipal> LoadGroups();

        IEnumerable<IPrincipal> LoadUsers();
    }
}
