namespace MediaPlanner
{
    /// <summary>
    /// A screen update with its value (a progress step, a title…).
    /// </summary>
    public class UiEventMeta
    {
        public UiEventMeta(UiEvents uiEvent, object meta)
        {
            UiEvent = uiEvent;
            Meta = meta;
        }

        public UiEvents UiEvent { get; private set; }

        public object Meta { get; private set; }
    }
}
