/*
 * Tracks running creatures through weak references, so being registered does not keep them alive;
 * every access to the list happens under one lock.
 */
namespace RunningObjects
{
    using System;
    using System.Collections.Generic;

    using Configurator;

    using TORBEVIA.Core;

    internal class RunningObjectsManager : IRunningObjectsManager
    {
        #region Fields

        private readonly object Lock = new object();
        private List<WeakReference> RunningObjects = new List<WeakReference>();
        #endregion
        #region Interface Implementations

        public void Register(ICreature obj)
        {
            using(new DbgLock(this.Lock))
            {
                // Registering the same object twice adds two entries; Unregister removes both.
                this.RunningObjects.Add(new WeakReference(obj));
            }
        }

        public void Unregister(ICreature obj)
        {
            using(new DbgLock(this.Lock))
            {
                // Also drops entries whose object has already been collected.
                this.RunningObjects.RemoveAll(x => !x.IsAlive || object.Equals(x.Target, obj));
            }
        }

        public IEnumerable<ICreature> GetObjects()
        {
            var result = new List<ICreature>();
            using(new DbgLock(this.Lock))
            {
                this.RunningObjects.RemoveAll(x => !x.IsAlive);
                foreach(var i in this.RunningObjects)
                {
                    var obj = i.Target as ICreature;
                    // The target can be collected between the IsAlive pruning and this read, hence
                    // the null check.
                    if(obj != null)
                    {
                        result.Add(obj);
                    }
                }
            }
            return result;
        }
        #endregion
    }
}
