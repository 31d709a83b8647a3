namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// перечень типов состояний
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Power state. None means the state is unknown.
        /// </summary>
        None = 0,
        On = 1,     //включен
        Off = 2     //выключен
    }
}
