/*
 * Holds created creature instances under a lock, each with a unique instance UID. Clear disposes
 * every instance and keeps the list usable. Dispose also disposes them but sets the list to null,
 * after which Add is silently ignored and GetInstanceList returns nothing. Instances are disposed
 * from a snapshot after the lock is released.
 */
namespace Configurator
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using D3API.Common.Generic;

    using TORBEVIA.Core;

    class CreatureObject
    {
        public CreatureInstanceInfo InstanceInfo { get; protected set; }
        public IDisposableValue Instance { get; protected set; }

        public CreatureObject(IDisposableValue obj, CreatureInstanceInfo instance_info)
        {
            this.InstanceInfo = instance_info;
            this.Instance = obj;
        }

        /// <summary>
        /// Null when the held value is not an ICreature, including when the value is null.
        /// </summary>
        public ICreatureSettings Settings
        {
            get
            {
                var iobject = this.Instance.Value as ICreature;
                if(iobject == null)
                {
                    return null;
                }
                return iobject.Settings;
            }
        }
    }

    class CreatureObjectList : IEnumerable<CreatureObject>
    {
        List<CreatureObject> objects = new List<CreatureObject>();
        object objectsLock = new object();

        public void Add(CreatureObject obj)
        {
            using(new DbgLock(this.objectsLock))
            {
                if(this.objects == null)
                {
                    return;
                }
                // A second object with an equal UID throws and is not added.
                if(this.objects.Any(x => x.InstanceInfo.UID == obj.InstanceInfo.UID))
                {
                    throw new Exception("Instance duplication:" + obj.InstanceInfo.UID);
                }
                this.objects.Add(obj);
            }
        }

        private void Clear(bool dispose)
        {
            List<CreatureObject> copy;
            using(new DbgLock(this.objectsLock))
            {
                if(this.objects == null)
                {
                    return;
                }
                // The snapshot lets the instances be disposed below without holding the lock.
                copy = new List<CreatureObject>(this.objects);
                // Without dispose the same list is kept but emptied.
                if(dispose)
                {
                    this.objects = null;
                }
                else
                {
                    this.objects.Clear();
                }
            }
            foreach(var i in copy)
            {
                i.Instance.Dispose();
            }
        }

        public void Clear()
        {
            this.Clear(false);
        }

        public void Dispose()
        {
            this.Clear(true);
        }

        /// <summary>
        /// Returns a fresh list, so later Adds or Clears do not change what the caller holds.
        /// </summary>
        public IEnumerable<CreatureInstanceInfo> GetInstanceList()
        {
            using(new DbgLock(this.objectsLock))
            {
                if(this.objects == null)
                {
                    return Enumerable.Empty<CreatureInstanceInfo>();
                }
                var result = new List<CreatureInstanceInfo>();
                foreach(var i in this.objects)
                {
                    result.Add(i.InstanceInfo);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the live list without taking the lock; it is null after Dispose.
        /// </summary>
        public IEnumerable<CreatureObject> GetObjects()
        {
            return this.objects;
        }

        public IEnumerator<CreatureObject> GetEnumerator()
        {
            // The enumerator is handed the lock together with the list's enumerator.
            return new ThreadSafeEnumerator<CreatureObject>(this.objects.GetEnumerator(), this.objectsLock);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
