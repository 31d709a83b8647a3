using System;

namespace Configurator
{
    /// <summary>
    /// A service of the process root ("ApplicationRoot" container): it starts when its settings are
    /// set and stops when it is disposed.
    /// </summary>
    public interface IRootLevelService : ICreature, IDisposable
    {
    }
}
