/*
 * Holds one value behind a private lock, so each single get or set of Item is atomic. A read
 * followed by a write is not covered by one lock, and when T is a reference type only the
 * reference is guarded, not the object it points to.
 */
namespace Solrovan.ManCamSystem.Objects
{
    /// <summary>
    /// Use for atomic access
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SafeObject<T>
    {
        #region Variables
        private T safeObject;
        private object locker = new object();
        #endregion

        #region Constructor
        public SafeObject() { }

        public SafeObject(T val)
        {
            safeObject = val;
        }
        #endregion

        #region Properties
        public T Item
        {
            get
            {
                // The value is copied inside the lock and returned after the lock is released.
                T val = default(T);

                lock (locker)
                {
                    val = safeObject;
                }

                return val;
            }
            set
            {
                lock (locker)
                {
                    this.safeObject = value;
                }
            }
        }
        #endregion
    }
}
