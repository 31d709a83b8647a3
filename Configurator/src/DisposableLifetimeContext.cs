namespace Configurator
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Обёртка для ExportLifetimeContext (MEF) и реализация IDisposavleValue как единый интерфейс с DisposableValue
    /// </summary>
    class DisposableLifetimeContext : IDisposableValue, IDisposable
    {
        /// <summary>
        /// Disposing releases the MEF lifetime context, which disposes the part it created; Value
        /// stays readable afterwards.
        /// </summary>
        IDisposable Context;
        object Instance;

        public DisposableLifetimeContext(IDisposable context, object value)
        {
            this.Context = context;
            this.Instance = value;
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
            this.Context.Dispose();
        }
    }
}
