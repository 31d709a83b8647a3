/*
 * Exposes a state lookup by string id and a StateChanged event that passes the id and a state.
 */
namespace D23API.Crud
{
    public delegate void StateChangedEventHandler<TState>(string id, TState state);

    public interface IStateProvider<TState>
    {
        TState GetState(string id);
        event StateChangedEventHandler<TState> StateChanged;
    }
}
