using System;

namespace Solrovan
{
    /// <summary>
    /// A cloneable settings object that tells when it has been changed.
    /// </summary>
    public interface ICloneableVC : ICloneable
    {
        event EventHandler ObjectChanged;
    }
}
