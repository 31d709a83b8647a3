using System;
using System.Collections.Generic;

namespace NetHelpers
{
    /// <summary>
    ///     Очередь событий, обрабатываемых одним потоком (см. EventsProxy)
    /// </summary>
    public interface IEventsProxy : IDisposable
    {
        void AddReferenceHandler(ref List<IEventsQueue> handlersList, EventHandler handler, int defaultListSize = 2);

        void AddReferenceHandler<T>(ref List<IEventsQueue> handlersList, EventHandler<T> handler, int defaultListSize = 2);

        void RemoveReferenceHandler(List<IEventsQueue> handlersList, EventHandler handler);

        void RemoveReferenceHandler<T>(List<IEventsQueue> handlersList, EventHandler<T> handler);

        void CallReferenceHandlers(List<IEventsQueue> handlersList, object sender, EventArgs ea);

        void CallReferenceHandlers<T>(List<IEventsQueue> handlersList, object sender, T ea);
    }

    /// <summary>
    ///     Очередь событий одного обработчика
    /// </summary>
    public interface IEventsQueue : IDisposable
    {
        object Handler { get; }

        void EnqueueEvent(IEventContainer item);

        void CallHandlers();
    }

    /// <summary>
    ///     Отправитель и аргументы одного события
    /// </summary>
    public interface IEventContainer
    {
        object Sender { get; }

        object Arguments { get; }

        T GetArgument<T>();
    }
}
