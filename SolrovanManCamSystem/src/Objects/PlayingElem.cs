namespace Solrovan.ManCamSystem.Objects
{
    /// <summary>
    /// кто проигрывается
    /// </summary>
    public enum PlayingElem
    {
        /// <summary>
        /// Shows which kind of media is currently playing.
        /// </summary>
        None    = 0,    //запись не ведется
        Audio   = 1,    //идет передача аудио
        Video   = 2     //идет передача видео
    }
}
