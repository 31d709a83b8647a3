using System;

using TORBEVIA.Core;

namespace Controls.Helpers
{
    /// <summary>
    /// Данные блокировок
    /// Вспомогательный класс. Инкапсулирует:
    /// 1) Хранение состояния lock - а
    /// 2) ИНтерфейс для временной установки заблокированного состояния
    /// </summary>
    public class LockData
    {
        /// <summary>
        /// Nesting counter: state stays locked until every wrapper taken is disposed.
        /// </summary>
        protected int _cnt = 0;

        #region public

        protected LockData() { }

        /// <summary>
        /// Заблокированно ли состояние
        /// </summary>
        public bool Locked { get { return (_cnt > 0); } }

        /// <summary>
        /// Получить объект, с помощью которого можно 
        /// временно установить заблокированное состояние
        /// </summary>
        /// <returns></returns>
        public LockWrapper GetLock()
        {
            return new LockWrapper(this);
        }

        /// <summary>
        /// Создать данные блокировки
        /// </summary>
        /// <returns></returns>
        public static LockData CreateLock()
        {
            // Only LockOp can change the counter, so outside code can lock only through GetLock.
            return new LockOp() as LockData;
        }


        class LockOp : LockData
        {
            /// <summary>
            /// Увеличить счетчик 
            /// </summary>
            internal void Increment() { _cnt++; }

            /// <summary>
            /// Уменьшить счетчик 
            /// </summary>
            internal void Decrement() { _cnt--; }
        }

        /// <summary>
        /// Класс оболочка для временной установки состояния "заблокировано"
        /// В конструкторе увеличивает счетчик
        /// В Dispose декрементит
        /// </summary>
        public class LockWrapper : IDisposable
        {
            private LockOp _lockOp;
            private Object _sync;

            /// <summary>
            /// The sync object is new for each wrapper, so it does not serialize access between
            /// wrappers. The counter itself is not thread safe.
            /// </summary>
            public LockWrapper(LockData locked)
            {
                _sync = new object();
                using (new DbgLock(_sync))
                {
                    _lockOp = locked as LockOp;
                    if (_lockOp != null)
                    {
                        _lockOp.Increment();
                    }
                }
            }

            public void Dispose()
            {
                // A second Dispose throws instead of decrementing twice.
                if (_sync == null)
                    throw new Exception("Repeated call of Dispose");

                using (new DbgLock(_sync))
                {
                    if (_lockOp != null)
                    {
                        _lockOp.Decrement();
                    }
                    _lockOp = null;
                    _sync = null;
                }
            }
        }
        #endregion
    }
}
