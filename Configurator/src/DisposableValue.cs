/*
 * Wraps any object; Dispose disposes it only if it is IDisposable, then clears it, so Value is
 * null afterwards and a second Dispose does nothing.
 */
namespace Configurator
{
    using System;
    class DisposableValue : IDisposableValue, IDisposable
    {
        object Instance;

        public DisposableValue(object instance)
        {
            this.Instance = instance;
        }
        public object Value
        {
            get
            {
                return this.Instance;
            }
        }
        public void Dispose()
        {
            if(this.Instance is IDisposable)
            {
                ((IDisposable)this.Instance).Dispose();
            }
            this.Instance = null;
        }
    }
}
