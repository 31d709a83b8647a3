/*
 * Declares the factory contract. The basic factory creates, lists, reads, retunes and deletes
 * objects keyed by string ids. The advanced variant adds per-object state, factory state and
 * settings, and change events. Every type parameter is a reference type, so null can stand for "no
 * result".
 */
using System.Collections.Generic;
using System;

namespace Solrovan.Plugins
{
    public interface IManagedFactoryAdv<TObjSet, TObjState, TFactSet, TFactState> : IManagedFactory<TObjSet>
        where TObjSet : class
        where TObjState : class
        where TFactSet : class
        where TFactState : class
    {
        TObjState GetObjState(string uid);

        TFactState FactoryState { get; }

        TFactSet FactorySettings { get; set; }

        /// <summary>
        /// FactoryObject subscribes to this event and FactoryChanged by reflection, using their
        /// exact names.
        /// </summary>
        event Action<string, TObjState> ObjectChanged;

        event Action<TFactState> FactoryChanged;
    }

    /// <summary>
    /// Обертка над фабрикой, которая может создавать объекты типа TObjSet с помощью CreateObject
    /// </summary>
    public interface IManagedFactory<TObjSet> : IUnique, IKnownTypeSource where TObjSet : class
    {
        string CreateObject(TObjSet settings);

        IEnumerable<string> GetObjectIds();

        TObjSet GetSettings(string uid);

        bool TuneObject(string uid, TObjSet settings);

        bool DeleteObject(string uid);
    }
}
